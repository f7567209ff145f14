using System.Reflection;
using System.Resources;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Keys of the command texts, and the resource set they are read from.
    /// </summary>
    public static class CommandTextKeys
    {
        public const string RESOURCE_SET = "LORRIRIA.Properties.Resources";
        public const string WORD_DELETE_FOLDER = "DeleteFolder";
        public const string WORD_REPORT_OPEN = "OpenReport";
        public const string WORD_REPORT_MOVE = "MoveToFolder";
        public const string WORD_REPORT_RENAME = "RenameReport";
        public const string WORD_REPORT_SAVE_TO_FILE = "SaveToFile";
        public const string WORD_REPORT_VIEW_PROPERTIES = "ViewProperties";
        public const string WORD_REPORT_DELETE = "Delete";
    }

    /// <summary>
    /// Sets an object's text property to a resource string in the culture the user interface is
    /// shown in.
    /// </summary>
    public static class LocalizationHelpers
    {
        /// <summary>
        /// Sets target's property to the string the program's resources hold under key. A
        /// property the target lacks, or a key with no string, leaves the target as it is.
        /// </summary>
        public static void BindLocalizedStringToObject(object target, string property, string key)
        {
            BindLocalizedStringToObject(target, property, key, LORRIRIA.Properties.Resources.ResourceManager);
        }

        /// <summary>
        /// Sets the command's name to the string that the named resource set holds under key.
        /// </summary>
        public static void BindLocalizedStringToObject(this CommandViewModel target, string key, string resourceSet)
        {
            BindLocalizedStringToObject(target, "Name", key, new ResourceManager(resourceSet, typeof(CommandTextKeys).Assembly));
        }

        private static void BindLocalizedStringToObject(object target, string property, string key, ResourceManager resources)
        {
            PropertyInfo info = target.GetType().GetProperty(property);
            if (info == null || !info.CanWrite)
                return;
            string text = resources.GetString(key, LocalizeDictionary.Instance.Culture);
            if (text != null)
                info.SetValue(target, text, null);
        }
    }
}
