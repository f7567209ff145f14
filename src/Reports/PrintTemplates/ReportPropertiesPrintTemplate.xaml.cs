/*
 * Code-behind for a print template control; its constructor only loads the layout declared in the
 * matching XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using MTCommon.Extensions;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for ReportPropertiesPrintTemplate.xaml
    /// </summary>
    public partial class ReportPropertiesPrintTemplate : UserControl
    {
        public ReportPropertiesPrintTemplate()
        {
            InitializeComponent();
        }
    }
}
