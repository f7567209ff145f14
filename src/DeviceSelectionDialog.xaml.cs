/*
 * Lets the user pick a device model and optionally a serial number and ID, with the first
 * supported model preselected. Callers read the choices through the internal properties once
 * DialogResult becomes true. OK_Click only closes the dialog when a model is selected and any
 * requested serial has the right digit count.
 */
using VelleNix;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    using System.Linq;
    using System.Collections.Generic;

    public partial class DeviceSelectionDialog : Window
    {
        Dictionary<Device.DeviceModel, string> modelDict;

        public DeviceSelectionDialog()
        {
            InitializeComponent();

            modelDict = PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();
            this.elModels.ItemsSource = modelDict;
            Model = modelDict.First().Key;
        }

        internal Device.DeviceModel Model
        {
            // The cast throws when nothing is selected, which is why OK_Click checks SelectedValue
            // before reading Model.
            get { return (Device.DeviceModel)this.elModels.SelectedValue; }
            set { this.elModels.SelectedValue = value; }
        }

        internal bool UseSerial
        {
            get { return this.cbUseSerial.IsChecked.GetValueOrDefault(); }
        }

        internal string Serial
        {
            get { return this.txtSerial.Text; }
        }

        internal bool UseID
        {
            get { return this.cbUseID.IsChecked.GetValueOrDefault(); }
        }

        internal string ID
        {
            get { return this.txtID.Text; }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (this.elModels.SelectedValue == null)
            {
                MessageBox.Show(Properties.Resources.DeviceModelMustBeSelected, Properties.Resources.SelectModel);
                return;
            }

            //Test serial for RF modules
            Regex RFRegex = new Regex(string.Format(@"^[0-9]{{{0},{0}}}$", (int)this.Model < 256 ? 6 : 7)); //Only RF Modules currently have 7 characters
            // The regex above needs exactly 6 digits when the model's numeric value is below 256
            // and 7 otherwise, because the tripled braces in the format produce patterns such as
            // ^[0-9]{6,6}$. The serial is checked only when UseSerial is ticked.
            if (this.UseSerial && !RFRegex.IsMatch(this.Serial))
            {
                MessageBox.Show(Properties.Resources.SerialIncorrectFormat, Properties.Resources.InvalidSerialNumber);
                return;
            }

            //Close
            this.DialogResult = true;
        }
    }
}
