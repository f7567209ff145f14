using System.Reflection;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Helper_Classes
{
    public static class LocalizationHelpers
    {
        /// <summary>
        /// Sets a string property of the target to the resource of the given key in the user
        /// interface's culture, or to the key itself when no resource has that name.
        /// </summary>
        public static void BindLocalizedStringToObject(object target, string propertyName, string key)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            string text = Resources.ResourceManager.GetString(key, LocalizeDictionary.Instance.Culture) ?? key;
            property.SetValue(target, text, null);
        }
    }
}
