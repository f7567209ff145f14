/*
 * Supplies a fixed mapping from theme names to four resource dictionaries located relative to the
 * executing assembly. DictionaryReferences builds the mapping on its first read and caches it in a
 * static field, so every later read, from any instance, returns the same array.
 */
namespace LORRIRIA
{
    using ActiproSoftware.Windows;
    using ActiproSoftware.Windows.Themes;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class CustomThemeCatalog : ThemeCatalogBase
    {
        /// <summary>
        /// Shared by all instances; stays null until the first DictionaryReferences read fills it.
        /// </summary>
        private static IEnumerable<ThemedResourceDictionaryReference> dictionaryReferences;

        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
        {
            get
            {
                ThemedResourceDictionaryReference reference;
                // Only the first read builds the references; later reads go straight to the
                // return.
                if (dictionaryReferences == null)
                {
                    // Each dictionary URI is this base followed by a per-dictionary suffix from
                    // StringResolver.A.
                    string baseLocation = ResourceHelper.GetLocationUriStringBase(Assembly.GetExecutingAssembly()) + global::StringResolver.A(-1284927690);
                    ThemedResourceDictionaryReference[] referenceArray = new ThemedResourceDictionaryReference[4];

                    reference = new ThemedResourceDictionaryReference();
                    reference.LocationUri = new Uri(baseLocation + global::StringResolver.A(-1284927521), UriKind.RelativeOrAbsolute);
                    // One dictionary can serve several themes, and theme names are stored as the
                    // ThemeName enum's ToString text, so both Office blue themes map to this first
                    // dictionary.
                    reference.Themes = new string[] { ThemeName.Office2007Blue.ToString(), ThemeName.Office2010Blue.ToString() };
                    referenceArray[0] = reference;

                    reference = new ThemedResourceDictionaryReference();
                    reference.LocationUri = new Uri(baseLocation + global::StringResolver.A(-1284927493), UriKind.RelativeOrAbsolute);
                    reference.Themes = new string[] { ThemeName.Office2007Black.ToString() };
                    referenceArray[1] = reference;

                    reference = new ThemedResourceDictionaryReference();
                    reference.LocationUri = new Uri(baseLocation + global::StringResolver.A(-1284927602), UriKind.RelativeOrAbsolute);
                    // Nine themes share this third dictionary, the largest group of the four.
                    reference.Themes = new string[] { ThemeName.LunaHomestead.ToString(), ThemeName.AeroNormalColor.ToString(), ThemeName.LunaNormalColor.ToString(), ThemeName.RoyaleNormalColor.ToString(), ThemeName.LunaMetallic.ToString(), ThemeName.AeroLiteNormalColor.ToString(), ThemeName.Aero2NormalColor.ToString(), ThemeName.MetroLight.ToString(), ThemeName.MetroDark.ToString() };
                    referenceArray[2] = reference;

                    reference = new ThemedResourceDictionaryReference();
                    reference.LocationUri = new Uri(baseLocation + global::StringResolver.A(-1284927597), UriKind.RelativeOrAbsolute);
                    reference.Themes = new string[] { ThemeName.HighContrast.ToString(), ThemeName.ClassicNormalColor.ToString() };
                    referenceArray[3] = reference;

                    // Cached as an array of exactly four entries, holding fourteen theme names in
                    // all.
                    dictionaryReferences = referenceArray;
                }
                return dictionaryReferences;
            }
        }
    }
}
