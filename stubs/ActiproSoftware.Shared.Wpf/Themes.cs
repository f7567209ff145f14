// Stand-in for the shared library's theme support: the theme manager keeps the catalogs that
// programs register, each naming the resource dictionaries that style the built-in themes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ActiproSoftware.Windows
{
    public static class ResourceHelper
    {
        /// <summary>The pack URI of an assembly's resources, ending in a slash.</summary>
        public static string GetLocationUriStringBase(Assembly assembly)
        {
            return string.Format("pack://application:,,,/{0};component/", assembly.GetName().Name);
        }
    }
}

namespace ActiproSoftware.Windows.Themes
{
    public enum ThemeName
    {
        AeroNormalColor,
        Aero2NormalColor,
        AeroLiteNormalColor,
        ClassicNormalColor,
        HighContrast,
        LunaHomestead,
        LunaMetallic,
        LunaNormalColor,
        MetroDark,
        MetroLight,
        Office2007Black,
        Office2007Blue,
        Office2010Blue,
        RoyaleNormalColor,
        DynamicBlue
    }

    public class ThemedResourceDictionaryReference
    {
        public Uri LocationUri { get; set; }

        public string[] Themes { get; set; }
    }

    public abstract class ThemeCatalogBase
    {
        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences { get; }
    }

    public static class ThemeManager
    {
        private static readonly List<ThemeCatalogBase> catalogs = new List<ThemeCatalogBase>();

        public static void RegisterThemeCatalog(ThemeCatalogBase catalog)
        {
            if (!catalogs.Contains(catalog))
                catalogs.Add(catalog);
        }

        /// <summary>Sets the theme an element is shown in, by its name; the stand-in draws no themes.</summary>
        public static void SetTheme(object element, string themeName)
        {
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    // The program imports the suite's ribbon namespaces and uses nothing from them.
    internal static class Namespace
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Primitives
{
    internal static class Namespace
    {
    }
}

namespace ActiproSoftware.Windows.Media.Animation
{
    internal static class Namespace
    {
    }
}
