using System;
using System.Configuration;
using System.Data.EntityClient;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security.Audit;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Outcome of checking a user name and password.
    /// </summary>
    public enum LoginValidationResult
    {
        Valid,
        InvalidUsername,
        InvalidPassword,
        Deactivated
    }

    /// <summary>
    /// What a user may do; a group holds a set of these bits.
    /// </summary>
    [Flags]
    public enum UserPermissions : long
    {
        MoveDeleteDatasets = 1,
        MoveDeleteReports = 2,
        SavePrintDatasets = 4,
        ManageWorkflows = 8,
        RunWorkflows = 16,
        ToggleWorkflows = 32
    }

    /// <summary>
    /// Users, log-in, permissions and the audit trail. The rules take the user, group, policy and
    /// time as arguments; the other members read and write the security store around them.
    /// </summary>
    public static class Secure
    {
        /// <summary>
        /// Name of the security store's connection string in the application configuration.
        /// </summary>
        private const string StoreName = "SecureEntities";
        /// <summary>
        /// Name of the security store's property row that holds the serialized policy.
        /// </summary>
        private const string PolicyProperty = "SecuritySettings";
        private const int HashIterations = 10000;

        private static SecuritySettings _settings;
        private static Group _currentGroup;

        /// <summary>
        /// Security is on when the application configuration names a security store.
        /// </summary>
        public static bool IsEnabled
        {
            get { return ConfigurationManager.ConnectionStrings[StoreName] != null; }
        }

        /// <summary>
        /// The logged-in user, or null.
        /// </summary>
        public static User CurrentUser { get; private set; }

        /// <summary>
        /// The account policy: read once from the security store, the defaults where it holds none.
        /// </summary>
        public static SecuritySettings Settings
        {
            get
            {
                if (_settings == null)
                    _settings = WithStore(store =>
                    {
                        string name = PolicyProperty;
                        Property row = store.Properties.FirstOrDefault(p => p.PropertyName == name);
                        return row == null ? new SecuritySettings()
                            : (SecuritySettings)SerializerHelper.DeserializeFromDB(Convert.FromBase64String(row.PropertyValue));
                    });
                return _settings;
            }
        }

        /// <summary>
        /// Nothing the program stores grants use beyond the trial, so the trial reads as expired.
        /// </summary>
        public static bool IsTrialExpired
        {
            get { return true; }
        }

        public static LoginValidationResult LogInUser(string username, string password)
        {
            return WithStore(store =>
            {
                User user = store.Users.FirstOrDefault(u => u.Username == username);
                LoginValidationResult result = ValidateLogin(user, password);
                if (result == LoginValidationResult.Valid)
                {
                    _currentGroup = store.Groups.FirstOrDefault(g => g.GroupID == user.GroupID);
                    CurrentUser = user;
                }
                return result;
            });
        }

        public static bool AuthenticateCurrentUser(string password)
        {
            return CurrentUser != null && VerifyPassword(CurrentUser, password);
        }

        public static bool UserExists(string username)
        {
            return WithStore(store => store.Users.Any(u => u.Username == username));
        }

        public static int GetPasswordExpirationDaysLeft()
        {
            return PasswordDaysLeft(CurrentUser, Settings, DateTime.UtcNow);
        }

        public static void UpdateCurrentUserPassword(string password)
        {
            CurrentUser = WithUser(CurrentUser.Username, user => { SetPassword(user, password, DateTime.UtcNow); return user; });
        }

        public static void ResetLoginAttempts(string username)
        {
            WithUser(username, user => user.LoginAttempts = 0);
        }

        public static int IncrementLoginAttempts(string username)
        {
            return WithUser(username, CountFailedLogin);
        }

        public static void LockUser(string username)
        {
            WithUser(username, user => { Lock(user, DateTime.UtcNow); return true; });
        }

        /// <summary>
        /// Throws ArgumentException for an unknown user.
        /// </summary>
        public static TimeSpan GetLockoutTimeRemainingForUser(string username)
        {
            return WithUser(username, user => LockoutRemaining(user, Settings, DateTime.UtcNow));
        }

        /// <summary>
        /// Gives the user a new random password, already expired so that it must be replaced at the
        /// next log-in, and mails it to the user through the program's SMTP settings. Nothing is
        /// stored when the mail cannot be sent.
        /// </summary>
        public static void ResetPassword(string username)
        {
            string password = Convert.ToBase64String(NewBytes(9));
            var smtp = LORRIRIA.Properties.Settings.Default;
            WithUser(username, user =>
            {
                SetPassword(user, password, DateTime.MinValue);
                using (var client = new SmtpClient(smtp.SMTPName, smtp.SMTPPort) { EnableSsl = smtp.SMTPSecurity, Credentials = new NetworkCredential(smtp.SMTPUsername, smtp.SMTPPassword) })
                    client.Send(smtp.MailFrom, user.Email, SecurityRes.PasswordResetSubject, string.Format(SecurityRes.PasswordResetBodyFormat, username, password));
                return true;
            });
        }

        /// <summary>
        /// Every user may do everything while security is off.
        /// </summary>
        public static bool CurrentUserHasPermission(UserPermissions permission)
        {
            return !IsEnabled || (CurrentUser != null && HasPermission(_currentGroup, permission));
        }

        /// <summary>
        /// Adds a line for the current user to the audit trail; there is none while security is off.
        /// </summary>
        public static void WriteToAuditTrail(string description)
        {
            if (!IsEnabled)
                return;
            // The trail's store is AuditTrail.db of the program's data folder, made on first use.
            AppDomain.CurrentDomain.SetData("DataDirectory", Methods.Enviroment.DataFolder);
            using (var audit = new AuditTrailEntities())
            {
                MTDB.CreateTables(((EntityConnection)audit.Connection).StoreConnection, "Security.Audit.AuditTrailModel.sql");
                audit.AddToAuditTrailEntries(new AuditTrailEntry
                {
                    Time = DateTime.UtcNow.ToBinary(),
                    Username = CurrentUser == null ? String.Empty : CurrentUser.Username,
                    Description = description
                });
                audit.SaveChanges();
            }
        }

        /// <summary>
        /// Runs work on the security store and saves what it changed. The connection is ours to
        /// close: SecureEntities leaves it to the caller.
        /// </summary>
        private static T WithStore<T>(Func<SecureEntities, T> work)
        {
            using (var connection = new EntityConnection("name=" + StoreName))
            using (var store = new SecureEntities(connection))
            {
                T result = work(store);
                store.SaveChanges();
                return result;
            }
        }

        private static T WithUser<T>(string username, Func<User, T> work)
        {
            return WithStore(store =>
            {
                User user = store.Users.FirstOrDefault(u => u.Username == username);
                if (user == null)
                    throw new ArgumentException(SecurityRes.UserDoesNotExist, nameof(username));
                return work(user);
            });
        }

        #region Rules: the store and the stored policy are not read here

        internal static LoginValidationResult ValidateLogin(User user, string password)
        {
            if (user == null)
                return LoginValidationResult.InvalidUsername;
            if (!VerifyPassword(user, password))
                return LoginValidationResult.InvalidPassword;
            return user.IsActive ? LoginValidationResult.Valid : LoginValidationResult.Deactivated;
        }

        /// <summary>
        /// The message for the first policy rule the password breaks; null when it meets them all.
        /// </summary>
        public static string CheckPasswordPolicy(string password, SecuritySettings policy)
        {
            if (password.Length < policy.MinimumPasswordLength)
                return String.Format(SecurityRes.PasswordTooShortFormat, policy.MinimumPasswordLength);
            if (policy.PasswordMustIncludeSpecialChar && password.All(Char.IsLetterOrDigit))
                return SecurityRes.PasswordNeedsSpecialChar;
            if (policy.PasswordMustIncludeNumber && !password.Any(Char.IsDigit))
                return SecurityRes.PasswordNeedsNumber;
            if (policy.PasswordMustIncludeCapitalLetter && !password.Any(Char.IsUpper))
                return SecurityRes.PasswordNeedsCapitalLetter;
            return null;
        }

        /// <summary>
        /// Whole days left, rounded up, before the password expires: 0 or less once it has;
        /// int.MaxValue when passwords do not expire.
        /// </summary>
        internal static int PasswordDaysLeft(User user, SecuritySettings policy, DateTime utcNow)
        {
            if (!policy.IsPasswordExpirationEnabled)
                return Int32.MaxValue;
            TimeSpan left = DateTime.FromBinary(user.PasswordLastChanged) + policy.PasswordExpiration - utcNow;
            return (int)Math.Ceiling(left.TotalDays);
        }

        internal static int CountFailedLogin(User user)
        {
            return (int)++user.LoginAttempts;
        }

        /// <summary>
        /// Starts the lockout; the failures after it are counted afresh.
        /// </summary>
        internal static void Lock(User user, DateTime utcNow)
        {
            user.LastLockoutDate = utcNow.ToBinary();
            user.LoginAttempts = 0;
        }

        internal static TimeSpan LockoutRemaining(User user, SecuritySettings policy, DateTime utcNow)
        {
            TimeSpan left = DateTime.FromBinary(user.LastLockoutDate) + policy.LockoutTime - utcNow;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        internal static bool HasPermission(Group group, UserPermissions permission)
        {
            return group != null && ((UserPermissions)group.Permissions & permission) == permission;
        }

        internal static void SetPassword(User user, string password, DateTime changedUtc)
        {
            user.PasswordSalt = Convert.ToBase64String(NewBytes(16));
            user.PasswordHash = HashPassword(password, user.PasswordSalt);
            user.PasswordLastChanged = changedUtc.ToBinary();
        }

        /// <summary>
        /// Compares in constant time, so the time taken tells nothing about the stored hash.
        /// </summary>
        internal static bool VerifyPassword(User user, string password)
        {
            string actual = HashPassword(password, user.PasswordSalt), expected = user.PasswordHash;
            int diff = actual.Length ^ expected.Length;
            for (int i = 0; i < actual.Length && i < expected.Length; i++)
                diff |= actual[i] ^ expected[i];
            return diff == 0;
        }

        /// <summary>
        /// PBKDF2 (HMAC-SHA256) of the password with the user's salt, in Base64.
        /// </summary>
        internal static string HashPassword(string password, string salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), HashIterations, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
        }

        private static byte[] NewBytes(int count)
        {
            var bytes = new byte[count];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }

        #endregion
    }
}
