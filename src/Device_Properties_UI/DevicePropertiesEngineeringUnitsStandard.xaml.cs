/*
 * Code-behind for a user control that only loads its XAML-defined layout at construction; all
 * content comes from the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesEngineeringUnitsStandard.xaml
    /// </summary>
    public partial class DevicePropertiesEngineeringUnitsStandard : UserControl
    {
        public DevicePropertiesEngineeringUnitsStandard()
        {
            InitializeComponent();
        }
    }
}
