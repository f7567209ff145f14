using System.Windows.Controls;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// A ComboBoxItem where the contents is a string that can be bound to a string property
    /// </summary>
    public class StringComboBoxItem : ComboBoxItem
    {
        public override string ToString()
        {
            // Content must be set; a null Content throws here.
            return this.Content.ToString();
        }
    }
}
