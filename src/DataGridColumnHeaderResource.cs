/*
 * Declares an attached string property that can be set on any dependency object, such as a grid
 * column header; the static get and set methods read and write it through the dependency property
 * system.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA
{
    public static class DataGridColumnHeaderResource
    {
        /// <summary>
        /// The metadata has no change callback, so setting a value only stores it and runs no code
        /// here.
        /// </summary>
        public static readonly DependencyProperty HeaderResourceProperty =
            DependencyProperty.RegisterAttached(StringResolver.A(-1284917819), typeof(string), typeof(DataGridColumnHeaderResource), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public static string GetHeaderResource(DependencyObject obj)
        {
            return (string)obj.GetValue(HeaderResourceProperty);
        }

        public static void SetHeaderResource(DependencyObject obj, string value)
        {
            obj.SetValue(HeaderResourceProperty, value);
        }
    }
}
