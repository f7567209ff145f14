using System;
using System.Reflection;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// What a view model may ask of its view.
    /// </summary>
    public interface IViewService
    {
        Window Parent { get; }
        IntPtr Handle { get; }
        bool? ShowDialog(Window dialog);
        void Show(Window dialog, EventHandler closeHandler);
        MessageBoxResult ShowMessage(string text, string caption);
        MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button);
        void Close(bool dialogResult = true);
    }

    public static class WindowExtensions
    {
        private static readonly FieldInfo ShowingAsDialog = typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// True while the window is shown with ShowDialog.
        /// </summary>
        public static bool IsModal(this Window window)
        {
            return (bool)ShowingAsDialog.GetValue(window);
        }
    }
}
