/*
 * Lets the user edit a page margin. The constructor converts each side of the given Thickness into
 * display units and labels the four boxes with the unit text. OK converts the box values back and
 * stores them in MarginResult. Cancel stores an all-zero Thickness.
 */
using System.Windows;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Interaction logic for PrintMarginInputDialog.xaml
    /// </summary>
    public partial class PrintMarginInputDialog : Window
    {
        /// <summary>
        /// Read once from DisplayUnitConverter in the constructor and not refreshed afterwards.
        /// </summary>
        private string _unitText;
        private Thickness _marginResult;

        /// <summary>
        /// Shows the given margin, in display units, for editing.
        /// </summary>
        public PrintMarginInputDialog(Thickness margin)
        {
            InitializeComponent();
            UnitText = DisplayUnitConverter.UnitText;
            TopBox.Label = Properties.Resources.Top + " (" + UnitText + ")";
            LeftBox.Label = Properties.Resources.Left + " (" + UnitText + ")";
            BottomBox.Label = Properties.Resources.Bottom + " (" + UnitText + ")";
            RightBox.Label = Properties.Resources.Right + " (" + UnitText + ")";
            TopBox.Value = DisplayUnitConverter.Convert(margin.Top);
            LeftBox.Value = DisplayUnitConverter.Convert(margin.Left);
            BottomBox.Value = DisplayUnitConverter.Convert(margin.Bottom);
            RightBox.Value = DisplayUnitConverter.Convert(margin.Right);
        }

        public string UnitText
        {
            get { return _unitText; }
            private set { _unitText = value; }
        }

        public Thickness MarginResult
        {
            get { return _marginResult; }
            private set { _marginResult = value; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty box counts as 0 before conversion. The Thickness constructor takes left,
            // top, right, bottom, so the sides are reordered there.
            double t = DisplayUnitConverter.ConvertBack((TopBox.Value ?? 0));
            double b = DisplayUnitConverter.ConvertBack((BottomBox.Value ?? 0));
            double l = DisplayUnitConverter.ConvertBack((LeftBox.Value ?? 0));
            double r = DisplayUnitConverter.ConvertBack((RightBox.Value ?? 0));

            MarginResult = new Thickness(l, t, r, b);

            // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
            // MarginResult is already assigned by this point.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            // A cancelled result looks the same as four confirmed zero margins, so only the dialog
            // result tells them apart.
            MarginResult = new Thickness();
        }
    }
}
