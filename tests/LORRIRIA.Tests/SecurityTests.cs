/*
 * Exercises the static Secure helpers on in-memory users, groups and policy objects. The areas
 * covered are password hashing and login checks, password policy rules, expiry, lockout, group
 * permissions, the defaults with security off, and signature round trips. Each test builds its own
 * user through NewUser, whose password change time is pinned to T0. The time-based helpers take
 * the instant to judge against as an argument, so their results are computed from T0 offsets
 * rather than the clock.
 */
using System;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using Xunit;

namespace LORRIRIA.Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// Fixed UTC instant that every password change and expiry or lockout check is measured
        /// from.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Returns an active user whose password is set through Secure.SetPassword with change time
        /// T0, so the hash, salt and change time are filled the same way as in the application.
        /// </summary>
        private static User NewUser(string password)
        {
            var user = new User { UserID = 7, Username = "jdoe", FirstName = "Jane", LastName = "Doe", IsActive = true };
            Secure.SetPassword(user, password, T0);
            return user;
        }

        [Fact]
        public void LogIn_ChecksUserPasswordAndActiveState()
        {
            User user = NewUser("Secret1!");
            // SetPassword stores a hash, not the plain password.
            Assert.NotEqual("Secret1!", user.PasswordHash);
            Assert.Equal(LoginValidationResult.Valid, Secure.ValidateLogin(user, "Secret1!"));
            // Password comparison is case-sensitive: only the first letter differs here.
            Assert.Equal(LoginValidationResult.InvalidPassword, Secure.ValidateLogin(user, "secret1!"));
            // A null user, as for an unknown name, gives InvalidUsername rather than throwing.
            Assert.Equal(LoginValidationResult.InvalidUsername, Secure.ValidateLogin(null, "Secret1!"));
            user.IsActive = false;
            // A deactivated account is refused even with the right password.
            Assert.Equal(LoginValidationResult.Deactivated, Secure.ValidateLogin(user, "Secret1!"));

            // Setting the same password again draws a fresh salt, yet the new hash still verifies.
            string salt = user.PasswordSalt;
            Secure.SetPassword(user, "Secret1!", T0);
            Assert.NotEqual(salt, user.PasswordSalt);
            Assert.True(Secure.VerifyPassword(user, "Secret1!"));
        }

        [Fact]
        public void PasswordPolicy_LengthAndCharacterRules()
        {
            var policy = new SecuritySettings();
            // The default policy's minimum length is 6, and the length check comes before the
            // character rules, since "Ab1!" has every kind of character but is still refused for
            // length.
            Assert.Equal(string.Format(SecurityRes.PasswordTooShortFormat, 6), Secure.CheckPasswordPolicy("Ab1!", policy));
            // Each of these strings lacks exactly one kind of character, so each isolates one
            // rule; a string that passes every rule gives null rather than a message.
            Assert.Equal(SecurityRes.PasswordNeedsSpecialChar, Secure.CheckPasswordPolicy("Abcdef1", policy));
            Assert.Equal(SecurityRes.PasswordNeedsNumber, Secure.CheckPasswordPolicy("Abcdef!", policy));
            Assert.Equal(SecurityRes.PasswordNeedsCapitalLetter, Secure.CheckPasswordPolicy("abcdef1!", policy));
            Assert.Null(Secure.CheckPasswordPolicy("Abcdef1!", policy));

            // With every character rule off and a minimum of 3, a plain three-letter password
            // passes.
            policy.MinimumPasswordLength = 3;
            policy.PasswordMustIncludeSpecialChar = policy.PasswordMustIncludeNumber = policy.PasswordMustIncludeCapitalLetter = false;
            Assert.Null(Secure.CheckPasswordPolicy("abc", policy));
        }

        [Fact]
        public void PasswordExpiry_DaysLeftAndWarningPeriod()
        {
            var policy = new SecuritySettings();
            User user = NewUser("Secret1!");
            double warnDays = Math.Ceiling(policy.PasswordWarning.TotalDays);

            // With the default policy a password changed at T0 has 4 days left on day 26 and 0 on
            // day 30, so it lasts 30 days.
            Assert.Equal(4, Secure.PasswordDaysLeft(user, policy, T0.AddDays(26)));
            // On day 27 three days remain, which falls inside the default warning period.
            Assert.True(Secure.PasswordDaysLeft(user, policy, T0.AddDays(27)) <= warnDays);
            // Half a day before expiry still counts as 1 day left, so partial days round up.
            Assert.Equal(1, Secure.PasswordDaysLeft(user, policy, T0.AddDays(29.5)));
            Assert.Equal(0, Secure.PasswordDaysLeft(user, policy, T0.AddDays(30)));

            // A reset password is stored as changed at the start of time: it has expired.
            Secure.SetPassword(user, "Temp", DateTime.MinValue);
            Assert.True(Secure.PasswordDaysLeft(user, policy, T0) <= 0);

            policy.IsPasswordExpirationEnabled = false;
            // With expiration off, PasswordDaysLeft returns int.MaxValue regardless of the change
            // time.
            Assert.Equal(int.MaxValue, Secure.PasswordDaysLeft(user, policy, T0));
        }

        [Fact]
        public void Lockout_AfterConfiguredAttempts_ForLockoutTime()
        {
            // Locks after 2 failed attempts for 10 minutes.
            var policy = new SecuritySettings { LoginAttempts = 2, LockoutTime = TimeSpan.FromMinutes(10) };
            User user = NewUser("Secret1!");
            // A user who has never been locked has no lockout time left.
            Assert.Equal(TimeSpan.Zero, Secure.LockoutRemaining(user, policy, T0));

            // CountFailedLogin increments and returns the user's count: 1 is below the limit of 2,
            // and 2 reaches it.
            Assert.True(Secure.CountFailedLogin(user) < policy.LoginAttempts);
            Assert.True(Secure.CountFailedLogin(user) >= policy.LoginAttempts);
            // The lockout starts at T0.
            Secure.Lock(user, T0);

            // Lock resets the failed-attempt counter.
            Assert.Equal(0, user.LoginAttempts);
            // 10 minutes of lockout minus 4 elapsed leaves 6; at exactly 10 minutes nothing
            // remains.
            Assert.Equal(TimeSpan.FromMinutes(6), Secure.LockoutRemaining(user, policy, T0.AddMinutes(4)));
            Assert.Equal(TimeSpan.Zero, Secure.LockoutRemaining(user, policy, T0.AddMinutes(10)));
        }

        [Fact]
        public void Permissions_ArePerGroup()
        {
            // Group permissions are stored as a long holding the UserPermissions flags.
            var operators = new Group { GroupID = 2, Name = "Operators", Permissions = (long)(UserPermissions.RunWorkflows | UserPermissions.ToggleWorkflows) };

            Assert.True(Secure.HasPermission(operators, UserPermissions.RunWorkflows));
            Assert.False(Secure.HasPermission(operators, UserPermissions.ManageWorkflows));
            // A combined request passes only if the group holds every flag in it.
            Assert.False(Secure.HasPermission(operators, UserPermissions.RunWorkflows | UserPermissions.MoveDeleteReports));
            // A null group has no permissions.
            Assert.False(Secure.HasPermission(null, UserPermissions.RunWorkflows));
        }

        [Fact]
        public void SecurityOff_AllowsAllAndTrialStaysExpired()
        {
            // Reads static state: these assertions hold only while security is disabled in the
            // test process.
            Assert.False(Secure.IsEnabled);
            // With security off, the current user is granted any permission.
            Assert.True(Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets));
            Assert.True(Secure.IsTrialExpired);
        }

        [Fact]
        public void Signature_LocksAndIsReadBack()
        {
            // The Signature is built from the user, a comment and whether changes were accepted.
            var signature = new Signature(NewUser("Secret1!"), "Reviewed", true);
            signature.Lock();

            // Serialize and Deserialize round-trip the user name, full name, comment, sign time,
            // acceptance and lock state.
            Signature back = Signature.Deserialize(Signature.Serialize(signature));
            Assert.Equal("jdoe", back.UserName);
            Assert.Equal("Jane Doe", back.FullName);
            Assert.Equal("Reviewed", back.Comment);
            Assert.Equal(signature.SignTime, back.SignTime);
            Assert.True(back.ChangesAccepted);
            Assert.True(back.IsLocked);

            back.Unlock();
            // Unlock clears the lock state, and the instance Serialize carries that cleared state
            // through a second round trip.
            Assert.False(Signature.Deserialize(back.Serialize()).IsLocked);
        }
    }
}
