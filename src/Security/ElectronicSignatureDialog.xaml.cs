using System.Windows;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Signs for the current user once the user's password is given again, with the meaning of the
    /// signature and whether the changes are accepted; a locked signature keeps the report locked.
    /// </summary>
    public partial class ElectronicSignatureDialog : Window
    {
        /// <summary>
        /// The signature, once the dialog has returned true.
        /// </summary>
        public Signature Signature { get; private set; }

        public ElectronicSignatureDialog()
        {
            InitializeComponent();
        }

        private void btnSign_Click(object sender, RoutedEventArgs e)
        {
            if (!Secure.AuthenticateCurrentUser(txtPassword.Password))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword);
                return;
            }

            Signature = new Signature(Secure.CurrentUser, txtMeaning.Text, rbAccept.IsChecked == true);
            if (chkLock.IsChecked == true)
                Signature.Lock();
            DialogResult = true;
        }
    }
}
