/*
 * Code-behind for a WPF user control whose constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Realtime
{
    public partial class AlarmTriggeredTemplate : UserControl
    {
        public AlarmTriggeredTemplate()
        {
            InitializeComponent();
        }
    }
}
