/*
 * Entity Framework entity for a name/value pair keyed by PropertyID in the SecureModel model. Each
 * setter wraps the store in ReportPropertyChanging and ReportPropertyChanged, so an attached
 * ObjectContext tracks the change, and the optional partial hooks run before and after it. The key
 * setter does nothing when the value is unchanged, while the string setters report a change on
 * every assignment. The string properties are non-nullable, so SetValidValue throws a
 * ConstraintException for null.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace LORRIRIA.Security
{
    ///<summary>
    /// No Metadata Documentation available.
    ///</summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="SecureModel", Name="Property")]
    public partial class Property : EntityObject
    {
        /// <summary>
        /// Create a new Property object.
        /// </summary>
        /// <param name="propertyID">Initial value of the PropertyID property.</param>
        /// <param name="propertyName">Initial value of the PropertyName property.</param>
        /// <param name="propertyValue">Initial value of the PropertyValue property.</param>
        public static Property CreateProperty(Int64 propertyID, String propertyName, String propertyValue)
        {
            // Assigns through the property setters, so the null checks and change reporting apply
            // and a null name or value throws here.
            Property property = new Property();
            property.PropertyID = propertyID;
            property.PropertyName = propertyName;
            property.PropertyValue = propertyValue;
            return property;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 PropertyID
        {
            get
            {
                return _PropertyID;
            }
            set
            {
                // The equality check means that assigning the same key to a tracked entity reports
                // nothing, so it is harmless.
                if (_PropertyID != value)
                {
                    // Order matters: the partial hook sees the new value first, then the old value
                    // is reported as changing, then stored, then reported as changed.
                    OnPropertyIDChanging(value);
                    ReportPropertyChanging("PropertyID");
                    _PropertyID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("PropertyID");
                    OnPropertyIDChanged();
                }
            }
        }
        private global::System.Int64 _PropertyID;
        /// <summary>
        /// Partial methods with no implementing part are removed by the compiler, so these calls
        /// cost nothing unless implemented.
        /// </summary>
        partial void OnPropertyIDChanging(global::System.Int64 value);
        partial void OnPropertyIDChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PropertyName
        {
            get
            {
                return _PropertyName;
            }
            set
            {
                // There is no equality check here, so assigning the same string still reports a
                // change.
                OnPropertyNameChanging(value);
                ReportPropertyChanging("PropertyName");
                // The false argument marks the value non-nullable, so assigning null throws
                // instead of storing it.
                _PropertyName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PropertyName");
                OnPropertyNameChanged();
            }
        }
        private global::System.String _PropertyName;
        partial void OnPropertyNameChanging(global::System.String value);
        partial void OnPropertyNameChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PropertyValue
        {
            get
            {
                return _PropertyValue;
            }
            set
            {
                OnPropertyValueChanging(value);
                ReportPropertyChanging("PropertyValue");
                // The value is non-nullable like PropertyName, so an empty string is allowed but
                // null is not.
                _PropertyValue = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PropertyValue");
                OnPropertyValueChanged();
            }
        }
        private global::System.String _PropertyValue;
        partial void OnPropertyValueChanging(global::System.String value);
        partial void OnPropertyValueChanged();
    }
}
