/*
 * Code-behind for the acknowledgement window. The OK handler sets DialogResult to true, which
 * closes a window opened with ShowDialog and reports acceptance.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for AlarmAcknowledgementWindow.xaml
    /// </summary>
    public partial class AlarmAcknowledgementWindow : MTControls.IconlessWindow
    {
        public AlarmAcknowledgementWindow()
        {
            InitializeComponent();
        }

        void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
