/*
 * Code-behind for the statistics print template control; its constructor only loads the layout
 * declared in the matching XAML through InitializeComponent.
 */
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MTCommon.Extensions;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for StatisticsPrintTemplate.xaml
    /// </summary>
    public partial class StatisticsPrintTemplate : UserControl
    {
        public StatisticsPrintTemplate()
        {
            InitializeComponent();
        }
    }
}
