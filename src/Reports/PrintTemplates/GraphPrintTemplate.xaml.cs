/*
 * Code-behind for a graph print template that fills in the electronic signature text each time its
 * DataContext changes. It writes only when the DataContext is an MTReport and Secure.IsEnabled is
 * true. A signed report shows the accepted or rejected text with the signer's names, user name and
 * sign time, plus the reason. An unsigned report shows the not-signed text and collapses the
 * reason. In all other cases the text blocks keep their earlier content.
 */
using LORRIRIA.Security;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GraphPrintTemplate.xaml
    /// </summary>
    public partial class GraphPrintTemplate : UserControl
    {
        public GraphPrintTemplate()
        {
            InitializeComponent();
            DataContextChanged += GraphPrintTemplate_DataContextChanged;
        }

        private void GraphPrintTemplate_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var report = DataContext as MTReport;

            if (report != null && Secure.IsEnabled)
            {
                if (report.SignedUser != null)
                {
                    var user = report.SignedUser;

                    string approveOrReject;
                    if (user.ChangesAccepted)
                    {
                        approveOrReject = Properties.Resources.ElectronicSignatureAcceptedText;
                    }
                    else
                    {
                        approveOrReject = Properties.Resources.ElectronicSignatureRejectedText;
                    }

                    // The format arguments are first name, last name, user name and sign time, in
                    // that order.
                    txtSig.Text = string.Format(approveOrReject, user.FirstName, user.LastName, user.UserName,
                                                user.SignTime);
                    txtReason.Text = string.Format(Properties.Resources.ElectronicSignatureMeaningFormat,
                                                   user.Comment);
                }
                else
                {
                    txtSig.Text = Properties.Resources.ReportNotSigned;
                    // Collapsed removes the reason from the layout, so it takes no space.
                    txtReason.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
