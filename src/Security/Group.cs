/*
 * Maps a row of the security store's group table to an Entity Framework entity, and declares its
 * one-to-many link to users. Secure.LogInUser finds the group whose GroupID equals the user's
 * GroupID, and Secure.HasPermission checks the group's Permissions bits.
 */
using System;
using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

[assembly: EdmRelationship("SecureModel", "FK_User_0", "Group", RelationshipMultiplicity.One, typeof(LORRIRIA.Security.Group), "User", RelationshipMultiplicity.Many, typeof(LORRIRIA.Security.User))]

namespace LORRIRIA.Security {

    /// <summary>
    /// A user group of the security store; every user belongs to one, and the group's
    /// permissions (a UserPermissions bit set) are what its users may do.
    /// </summary>
    [EdmEntityType(NamespaceName="SecureModel", Name="Group")]
    [Serializable()]
    [DataContract(IsReference = true)]
    public class Group : EntityObject {

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public long GroupID {
            get { return _GroupID; }
            set {
                // Only the key skips unchanged values; Name and Permissions report a change on
                // every set.
                if (_GroupID != value) {
                    ReportPropertyChanging("GroupID");
                    _GroupID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GroupID");
                }
            }
        }
        private long _GroupID;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Name {
            get { return _Name; }
            set {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        /// <summary>
        /// Read as UserPermissions, and a request passes only when all of its bits are set. For
        /// example, 24 (ManageWorkflows and RunWorkflows) checked against 40 (ManageWorkflows and
        /// ToggleWorkflows) gives 24 &amp; 40 = 8, which is not 40, so the check fails.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long Permissions {
            get { return _Permissions; }
            set {
                ReportPropertyChanging("Permissions");
                _Permissions = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Permissions");
            }
        }
        private long _Permissions;
    }

}
