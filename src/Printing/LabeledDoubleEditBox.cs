using System.Globalization;
using System.Windows.Controls;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A label and a box for a number; Value is null while the box is empty or not a number.
    /// </summary>
    public class LabeledDoubleEditBox : DockPanel
    {
        private readonly Label _label = new Label();
        private readonly TextBox _box = new TextBox { MinWidth = 60 };

        public LabeledDoubleEditBox()
        {
            Children.Add(_label);
            Children.Add(_box);
        }

        public object Label
        {
            get { return _label.Content; }
            set { _label.Content = value; }
        }

        public double? Value
        {
            get
            {
                double value;
                return double.TryParse(_box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
            }
            set { _box.Text = value.HasValue ? value.Value.ToString("0.##", CultureInfo.CurrentCulture) : string.Empty; }
        }
    }
}
