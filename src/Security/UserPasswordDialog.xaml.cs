using System;
using System.Windows;
using LORRIRIA.Properties;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Asks for a new password twice and checks it against the password policy. When not setting a
    /// password outright (IsSetPassword), the current user's password is asked for as well.
    /// </summary>
    public partial class UserPasswordDialog : Window
    {
        public bool IsSetPassword { get; set; }

        /// <summary>
        /// A further check of the new password after the policy's; it shows its own message.
        /// </summary>
        public Func<string, bool> PerformAdditionalValidation { get; set; }

        /// <summary>
        /// The new password, once the dialog has returned true.
        /// </summary>
        public string Password { get; private set; }

        public UserPasswordDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsSetPassword)
                rowCurrent.Height = new GridLength(0);
            (IsSetPassword ? txtNew : txtCurrent).Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string message = txtNew.Password != txtConfirm.Password ? SecurityRes.PasswordsDoNotMatch
                : Secure.CheckPasswordPolicy(txtNew.Password, Secure.Settings);
            if (message == null && !IsSetPassword && !Secure.AuthenticateCurrentUser(txtCurrent.Password))
                message = LORRIRIA.Properties.Resources.IncorrectPassword;
            if (message != null)
            {
                MessageBox.Show(message);
                return;
            }
            if (PerformAdditionalValidation != null && !PerformAdditionalValidation(txtNew.Password))
                return;

            Password = txtNew.Password;
            DialogResult = true;
        }
    }
}
