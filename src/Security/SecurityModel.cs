/*
 * Holds an Entity Framework ObjectContext for three entity sets (groups, users and properties) and
 * a serializable settings object with login, lockout, inactivity and password-policy values. The
 * context builds each ObjectSet on first access and caches it in a private field. Each AddTo
 * method passes the same resolved entity-set name as the matching property, so added objects land
 * in that set. Settings setters return early on an unchanged value; otherwise they store it and
 * raise a change notification with a string resolved at runtime.
 */
using System;
using MT.Security;
using MTCommon;

namespace LORRIRIA.Security
{
    /// <summary>
    /// The connection goes to the ObjectContext base together with a default container name
    /// resolved from StringResolver, so every set below is looked up inside that container.
    /// </summary>
    public class SecureEntities : System.Data.Objects.ObjectContext
    {
        /// <summary>
        /// These stay null until their property is first read; nothing else assigns them.
        /// </summary>
        private System.Data.Objects.ObjectSet<Group> _Groups;
        private System.Data.Objects.ObjectSet<User> _Users;
        private System.Data.Objects.ObjectSet<Property> _Properties;

        public SecureEntities(System.Data.EntityClient.EntityConnection connection)
            : base(connection, global::StringResolver.A(-1285024835))
        {
        }

        public System.Data.Objects.ObjectSet<Group> Groups
        {
            get
            {
                // The set is created on the first read only. Later reads return the cached
                // instance, so callers share one ObjectSet per context.
                if (_Groups == null)
                {
                    // The resolved name must match the one used in AddToGroups, or the two would
                    // address different sets.
                    _Groups = base.CreateObjectSet<Group>(global::StringResolver.A(-1285029192));
                }
                return _Groups;
            }
        }

        public System.Data.Objects.ObjectSet<User> Users
        {
            get
            {
                if (_Users == null)
                {
                    _Users = base.CreateObjectSet<User>(global::StringResolver.A(-1285026190));
                }
                return _Users;
            }
        }

        public System.Data.Objects.ObjectSet<Property> Properties
        {
            get
            {
                if (_Properties == null)
                {
                    _Properties = base.CreateObjectSet<Property>(global::StringResolver.A(-1284918221));
                }
                return _Properties;
            }
        }

        public void AddToGroups(Group group)
        {
            // AddObject only attaches the group to this context in the added state; it reaches the
            // store when the context saves changes.
            base.AddObject(global::StringResolver.A(-1285029192), group);
        }

        public void AddToUsers(User user)
        {
            base.AddObject(global::StringResolver.A(-1285026190), user);
        }

        public void AddToProperties(Property property)
        {
            base.AddObject(global::StringResolver.A(-1284918221), property);
        }

    }

    /// <summary>
    /// Marked serializable so the whole settings object, including the defaults below, can be
    /// persisted or copied as one value.
    /// </summary>
    [Serializable()]
    public class SecuritySettings: MTCommon.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Default of 3. The setter accepts any int, including zero or negatives.
        /// </summary>
        int _loginAttempts = 3;
        public int LoginAttempts
        {
            get { return _loginAttempts; }
            // The equality check keeps listeners quiet on no-op writes. For example, assigning 3
            // while the field is already 3 raises no notification.
            set { if (_loginAttempts == value) return; _loginAttempts = value; OnPropertyChanged(global::StringResolver.A(-1284795773));}
        }


        /// <summary>
        /// Defaults to 30 minutes. It is stored separately from InactivityDuration, which has the
        /// same default.
        /// </summary>
        TimeSpan _lockoutTime = TimeSpan.FromMinutes(30.0);
        public TimeSpan LockoutTime
        {
            get { return _lockoutTime; }
            set { if (_lockoutTime == value) return; _lockoutTime = value; OnPropertyChanged(global::StringResolver.A(-1284795753));}
        }

        /// <summary>
        /// Defaults to true, while InactivityDuration keeps its own value whether this is on or
        /// off.
        /// </summary>
        bool _isInactivityLockoutEnabled = true;
        public bool IsInactivityLockoutEnabled
        {
            get { return _isInactivityLockoutEnabled; }
            set { if (_isInactivityLockoutEnabled == value) return; _isInactivityLockoutEnabled = value; OnPropertyChanged(global::StringResolver.A(-1284925755));}
        }

        TimeSpan _inactivityDuration = TimeSpan.FromMinutes(30.0);
        public TimeSpan InactivityDuration
        {
            get { return _inactivityDuration; }
            set { if (_inactivityDuration == value) return; _inactivityDuration = value; OnPropertyChanged(global::StringResolver.A(-1284925724));}
        }

        /// <summary>
        /// Defaults to 6. The three character-class flags below are independent booleans that all
        /// default to true.
        /// </summary>
        int _minimumPasswordLength = 6;
        public int MinimumPasswordLength
        {
            get { return _minimumPasswordLength; }
            set { if (_minimumPasswordLength == value) return; _minimumPasswordLength = value; OnPropertyChanged(global::StringResolver.A(-1284795739));}
        }

        bool _passMustIncludeSpecial = true;
        public bool PasswordMustIncludeSpecialChar
        {
            get { return _passMustIncludeSpecial; }
            set { if (_passMustIncludeSpecial == value) return; _passMustIncludeSpecial = value; OnPropertyChanged(global::StringResolver.A(-1284795583));}
        }

        bool _passMustIncludeNumber = true;
        public bool PasswordMustIncludeNumber
        {
            get { return _passMustIncludeNumber; }
            set { if (_passMustIncludeNumber == value) return; _passMustIncludeNumber = value; OnPropertyChanged(global::StringResolver.A(-1284795548));}
        }

        bool _passMustIncludeCapLetter = true;
        public bool PasswordMustIncludeCapitalLetter
        {
            get { return _passMustIncludeCapLetter; }
            set { if (_passMustIncludeCapLetter == value) return; _passMustIncludeCapLetter = value; OnPropertyChanged(global::StringResolver.A(-1284795644));}
        }

        bool _isPasswordExpirationEnabled = true;
        public bool IsPasswordExpirationEnabled
        {
            get { return _isPasswordExpirationEnabled; }
            set { if (_isPasswordExpirationEnabled == value) return; _isPasswordExpirationEnabled = value; OnPropertyChanged(global::StringResolver.A(-1284795587));}
        }

        /// <summary>
        /// The default is given in days (30), unlike the minute-based lockout and inactivity
        /// defaults.
        /// </summary>
        TimeSpan _passwordExpiration = TimeSpan.FromDays(30.0);
        /// <summary>
        ///  Property to indicate how long the password will be valid for 
        /// </summary>
        public TimeSpan PasswordExpiration
        {
            get { return _passwordExpiration; }
            set { if (_passwordExpiration == value) return; _passwordExpiration = value; OnPropertyChanged(global::StringResolver.A(-1284795437));}
        }

        /// <summary>
        /// Defaults to 3 days. The setter accepts any TimeSpan with no comparison against
        /// PasswordExpiration.
        /// </summary>
        TimeSpan _passwordWarning = TimeSpan.FromDays(3.0);
        /// <summary>
        ///  Property to indicate usres how many days until the password expires: warning period
        /// </summary>
        public TimeSpan PasswordWarning
        {
            get { return _passwordWarning; }
            set { if (_passwordWarning == value) return; _passwordWarning = value; OnPropertyChanged(global::StringResolver.A(-1284795398));}
        }


    }
}
