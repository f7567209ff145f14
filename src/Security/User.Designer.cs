using System;

using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace LORRIRIA.Security {

    [EdmEntityType(NamespaceName="SecureModel", Name="User")]
    [Serializable()]
    [DataContract(IsReference = true)]
    public class User : EntityObject {
        /// <summary>

        /// Create a new User object.

        /// </summary>

        /// <param name="userID">Initial value of the UserID property.</param>

        /// <param name="groupID">Initial value of the GroupID property.</param>

        /// <param name="username">Initial value of the Username property.</param>

        /// <param name="passwordHash">Initial value of the PasswordHash property.</param>

        /// <param name="passwordSalt">Initial value of the PasswordSalt property.</param>

        /// <param name="firstName">Initial value of the FirstName property.</param>

        /// <param name="lastName">Initial value of the LastName property.</param>

        /// <param name="email">Initial value of the Email property.</param>

        /// <param name="passwordLastChanged">Initial value of the PasswordLastChanged property.</param>

        /// <param name="lastLockoutDate">Initial value of the LastLockoutDate property.</param>

        /// <param name="isActive">Initial value of the IsActive property.</param>

        /// <param name="loginAttempts">Initial value of the LoginAttempts property.</param>

        public static User CreateUser(long userID, long groupID, global::System.String username, global::System.String passwordHash, global::System.String passwordSalt, global::System.String firstName, global::System.String lastName, global::System.String email, long passwordLastChanged, long lastLockoutDate, global::System.Boolean isActive, long loginAttempts) {
            User user = new User();
            user.UserID = userID;
            user.GroupID = groupID;
            user.Username = username;
            user.PasswordHash = passwordHash;
            user.PasswordSalt = passwordSalt;
            user.FirstName = firstName;
            user.LastName = lastName;
            user.Email = email;
            user.PasswordLastChanged = passwordLastChanged;
            user.LastLockoutDate = lastLockoutDate;
            user.IsActive = isActive;
            user.LoginAttempts = loginAttempts;
            return user;
        }

        #region Primitive Properties

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public long UserID {
            get {
                return _UserID;
            }
            set {
                if (_UserID != value) {
                    ReportPropertyChanging("UserID");
                    _UserID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UserID");
                }
            }
        }
        private long _UserID;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long GroupID {
            get {
                return _GroupID;
            }
            set {
                ReportPropertyChanging("GroupID");
                _GroupID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("GroupID");
            }
        }
        private long _GroupID;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Username {
            get {
                return _Username;
            }
            set {
                ReportPropertyChanging("Username");
                _Username = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Username");
            }
        }
        private global::System.String _Username;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String PasswordHash {
            get {
                return _PasswordHash;
            }
            set {
                ReportPropertyChanging("PasswordHash");
                _PasswordHash = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PasswordHash");
            }
        }
        private global::System.String _PasswordHash;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String PasswordSalt {
            get {
                return _PasswordSalt;
            }
            set {
                ReportPropertyChanging("PasswordSalt");
                _PasswordSalt = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PasswordSalt");
            }
        }
        private global::System.String _PasswordSalt;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String FirstName {
            get {
                return _FirstName;
            }
            set {
                ReportPropertyChanging("FirstName");
                _FirstName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("FirstName");
            }
        }
        private global::System.String _FirstName;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String LastName {
            get {
                return _LastName;
            }
            set {
                ReportPropertyChanging("LastName");
                _LastName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("LastName");
            }
        }
        private global::System.String _LastName;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Email {
            get {
                return _Email;
            }
            set {
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Email");
            }
        }
        private global::System.String _Email;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long PasswordLastChanged {
            get {
                return _PasswordLastChanged;
            }
            set {
                ReportPropertyChanging("PasswordLastChanged");
                _PasswordLastChanged = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PasswordLastChanged");
            }
        }
        private long _PasswordLastChanged;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long LastLockoutDate {
            get {
                return _LastLockoutDate;
            }
            set {
                ReportPropertyChanging("LastLockoutDate");
                _LastLockoutDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastLockoutDate");
            }
        }
        private long _LastLockoutDate;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsActive {
            get {
                return _IsActive;
            }
            set {
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
            }
        }
        private global::System.Boolean _IsActive;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long LoginAttempts {
            get {
                return _LoginAttempts;
            }
            set {
                ReportPropertyChanging("LoginAttempts");
                _LoginAttempts = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LoginAttempts");
            }
        }
        private long _LoginAttempts;

        #endregion

        #region Navigation Properties

        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("SecureModel", "FK_User_0", "Group")]
        public Group Group {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Group> GroupReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Group>("SecureModel.FK_User_0", "Group", value);
                }
            }
        }

        #endregion

    }

}
