using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MTCommon.Extensions;
using LORRIRIA.Service_Classes;
using LORRIRIA.Helper_Classes.Utilities;
using LORRIRIA.Reports.Produce.Internal;
using LORRIRIA.Security;
using LORRIRIA.Views;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for StatisticsPrintTemplate.xaml
    /// </summary>
    public partial class StatisticsPrintTemplate : UserControl
    {
        public StatisticsPrintTemplate()
        {
            // Creates the named elements, such as txtSig and StatisticsGridPanel, so code using
            // them must run after this call.
            InitializeComponent();
        }
    }
}
