/*
 * Code-behind for the math channel properties window; its button handler closes the window.
 */
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    public partial class MathChannelProperties
    {
        public MathChannelProperties()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
