/*
 * Maps one row of the audit trail store to an Entity Framework entity, which
 * Secure.WriteToAuditTrail fills and saves through AuditTrailEntities. Each setter reports
 * changing and changed to the entity's change tracking around the assignment.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace LORRIRIA.Security.Audit
{
    /// <summary>
    /// One line of the audit trail: when (UTC, as DateTime.ToBinary), who and what.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="AuditTrailModel", Name="AuditTrailEntry")]
    public partial class AuditTrailEntry : EntityObject
    {
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public Int64 EntryID
        {
            get { return _EntryID; }
            set
            {
                // Only the key checks for an unchanged value; the other setters report a change on
                // every assignment.
                if (_EntryID != value)
                {
                    ReportPropertyChanging("EntryID");
                    _EntryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("EntryID");
                }
            }
        }
        private Int64 _EntryID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public Int64 Time
        {
            get { return _Time; }
            set
            {
                ReportPropertyChanging("Time");
                // Written from DateTime.UtcNow.ToBinary(), so DateTime.FromBinary turns it back
                // into a UTC DateTime.
                _Time = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Time");
            }
        }
        private Int64 _Time;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public String Username
        {
            get { return _Username; }
            set
            {
                ReportPropertyChanging("Username");
                // The false argument marks the column as not nullable, so a null user name is
                // rejected. WriteToAuditTrail stores an empty string when no one is logged in.
                _Username = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Username");
            }
        }
        private String _Username;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public String Description
        {
            get { return _Description; }
            set
            {
                ReportPropertyChanging("Description");
                // This column is also not nullable, so a null description is rejected.
                _Description = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Description");
            }
        }
        private String _Description;
    }
}
