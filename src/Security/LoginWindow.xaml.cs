/*
 * Handles two modes of the same form. With IsPasswordCheck set, only the current user's password
 * is re-checked. Otherwise a full login runs: both fields are required, Secure.LogInUser picks a
 * branch, and a valid login passes the lockout check and password-expiration handling. It then
 * resets the attempt counter, writes the audit entry, raises LoginSuccessful and closes. A wrong
 * password counts an attempt and locks the user at the configured limit. IsPasswordCheck and
 * IsAdminLogin must be set before the window loads, because the Loaded handler reads them to fill
 * in the username.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Properties;
using System.Data.Objects;
using LORRIRIA.Security.Legacy;
using System.Data.Objects.DataClasses;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        private String lastUsername = String.Empty;
        private Dictionary<String, int> dictLoginAttempts = new Dictionary<string, int>();
        /// <summary>
        /// Raised only just before Close, on a successful password check or a completed login; a
        /// cancel or failed attempt never raises it.
        /// </summary>
        internal event EventHandler LoginSuccessful;

        /// <summary>
        /// When true, the username box is ignored by the login button and is filled from
        /// Secure.CurrentUser on load.
        /// </summary>
        public bool IsPasswordCheck { get; set; }
        public bool IsAdminLogin { get; set; }

        public LoginWindow()
        {
            InitializeComponent();
        }

        private void btnLogIn_Click(object sender, RoutedEventArgs e)
        {
            String username = txtUsername.Text;
            String password = txtPassword.Password;

            // Password-check mode skips LogInUser, the lockout check, the attempt counting and the
            // audit entry.
            if (IsPasswordCheck)
            {
                if (String.IsNullOrWhiteSpace(password) || !Secure.AuthenticateCurrentUser(password))
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword);
                    return;
                }
                
                // call login success event so software will unlock
                LoginSuccessful?.Invoke(this, EventArgs.Empty);
                Close();
                return;
            }

            if (String.IsNullOrWhiteSpace(username) || (String.IsNullOrWhiteSpace(password)))
            {
                MessageBox.Show(SecurityRes.BothUsernameAndPasswordRequired);
                return;
            }

            // Check credentials
            LoginValidationResult loginAttempt = Secure.LogInUser(username, password);
            switch (loginAttempt)
            {
                case LoginValidationResult.Valid:
                   
                    // Even correct credentials are refused while a lockout is still running;
                    // CheckUserCanLogIn shows its own message.
                    if (!CheckUserCanLogIn())
                    {
                        return;
                    }

                    // The window stays hidden while the expiration prompts run and is shown again
                    // only if the new-password dialog is cancelled.
                    Hide();

                    int expDaysLeft = Secure.GetPasswordExpirationDaysLeft();
                    if (expDaysLeft <= 0)
                    {
                        MessageBox.Show(SecurityRes.PasswordExpiredMessage);

                        UserPasswordDialog userPasswordDialog = new UserPasswordDialog();
                        userPasswordDialog.IsSetPassword = true;
                        // A new password that still authenticates as the current user is the old
                        // one, so it is rejected.
                        userPasswordDialog.PerformAdditionalValidation = pass =>
                        {
                            if (Secure.AuthenticateCurrentUser(pass))
                            {
                                MessageBox.Show(SecurityRes.TheSamePasswordCannotBeUsedTwice);
                                return false;
                            }

                            return true;
                        };

                        if (userPasswordDialog.ShowDialog() == true)
                        {
                            Secure.UpdateCurrentUserPassword(userPasswordDialog.Password);
                        }
                        else
                        {
                            // Cancelling returns to a blank login without resetting attempts,
                            // auditing or raising LoginSuccessful.
                            txtUsername.Text = txtPassword.Password = String.Empty;
                            Show();
                            return;
                        }
                    }
                    else if (expDaysLeft <= Math.Ceiling(Secure.Settings.PasswordWarning.TotalDays))
                    {
                        MessageBox.Show(String.Format(SecurityRes.PasswordExpirationWarningMultiDayFormat, expDaysLeft));
                    }

                    // Reached only after any forced password change has succeeded.
                    Secure.ResetLoginAttempts(username);

                    Secure.WriteToAuditTrail(AuditTrailRes.LoggedIn);

                    // login success event so software will unlock
                    this.LoginSuccessful?.Invoke(this, EventArgs.Empty);
                    Close();

                    break;
                case LoginValidationResult.InvalidUsername:
                    MessageBox.Show(SecurityRes.UserDoesNotExist);
                    break;
                case LoginValidationResult.InvalidPassword:
                    // The lockout check comes first, so wrong passwords during an active lockout
                    // are not counted.
                    if (!CheckUserCanLogIn())
                    {
                        return;
                    }

                    int numAttempts = Secure.IncrementLoginAttempts(username);
                    // With LoginAttempts set to 3, the first two failures show "1 of 3" and "2 of
                    // 3", and the third calls LockUser.
                    if (numAttempts >= Secure.Settings.LoginAttempts)
                    {
                        Secure.LockUser(username);

                        // Rounded up so a partial minute shows as a whole one: a 90-second lockout
                        // shows 2.
                        double minutes = Math.Ceiling(Secure.Settings.LockoutTime.TotalMinutes);
                        MessageBox.Show(String.Format(SecurityRes.LockedOutMessageMultiMinuteFormat, username, minutes));
                    }
                    else
                    {
                        MessageBox.Show(String.Format(SecurityRes.IncorrectPasswordAttemptsFormat,
                            numAttempts, Secure.Settings.LoginAttempts));
                    }
                    break;
                case LoginValidationResult.Deactivated:
                    MessageBox.Show(String.Format(SecurityRes.AccountDeactivatedFormat, username));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the username from the text box, not from the caller. Returns false with a message
        /// while lockout time remains, and false with no message if the lookup throws
        /// ArgumentException.
        /// </summary>
        private Boolean CheckUserCanLogIn()
        {
            Boolean userCanLogIn = true;

            // is user currently locked out
            try
            {
                TimeSpan timeLeft = Secure.GetLockoutTimeRemainingForUser(txtUsername.Text);
                if (timeLeft > TimeSpan.Zero)
                {
                    // 30 seconds left is shown as 1 minute.
                    double minutes = Math.Ceiling(timeLeft.TotalMinutes);
                    MessageBox.Show(String.Format(SecurityRes.UserStillLockedMultiMinuteFormat, txtUsername.Text, minutes));
                    userCanLogIn = false;
                }
            }
            catch (ArgumentException)
            {
                userCanLogIn = false;
            }

            return userCanLogIn;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Selecting the whole entry lets typing replace a previous password.
        /// </summary>
        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as PasswordBox).SelectAll();
        }

        private void IconlessWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAdminLogin)
            {
                txtUsername.Text = "admin";
                txtPassword.Focus();
            }

            // Runs after the admin prefill, so in password-check mode the current user's name
            // wins.
            if (IsPasswordCheck)
            {
                txtUsername.Text = Secure.CurrentUser.Username;
            }
        }

        /// <summary>
        /// Only a non-empty name of an existing user reaches ResetPassword; each other case shows a
        /// message and stops.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string username = this.txtUsername.Text;

            if (string.IsNullOrWhiteSpace(username))
            {
                MessageBox.Show(SecurityRes.UsernameCannotBeEmpty, SecurityRes.InvalidUsername);
                return;
            }

            if (!Secure.UserExists(username))
            {
                MessageBox.Show(SecurityRes.UserDoesNotExist, SecurityRes.InvalidUsername);
                return;
            }

            Secure.ResetPassword(username);
        }
    }
}
