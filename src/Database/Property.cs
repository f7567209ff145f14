/*
 * Maps two entity types of the MTDBModel entity model onto Entity Framework EntityObject classes.
 * Property is a name/value pair keyed by a long. RealTimePoint is a binary payload keyed jointly
 * by dataset, point and data, and linked to one Dataset through relationship FK_RealTimePoints_0.
 * Each setter calls ReportPropertyChanging before storing and ReportPropertyChanged after, so the
 * object context's change tracking records every edit. The factory methods assign through these
 * setters, so initial values get the same validation and notifications.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LORRIRIA.Database
{
    /// <summary>
    /// Entity type "Property" in MTDBModel, with PropertyID as its only key column.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Property")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Property : EntityObject
    {
        private long _PropertyID;
        private string _PropertyName;
        private string _PropertyValue;

        /// <summary>
        /// Create a new Property object.
        /// </summary>
        /// <param name="propertyID">Initial value of the PropertyID property.</param>
        /// <param name="propertyName">Initial value of the PropertyName property.</param>
        /// <param name="propertyValue">Initial value of the PropertyValue property.</param>
        public static Property CreateProperty(long propertyID, string propertyName, string propertyValue)
        {
            // The object initializer runs each setter, so a null name or value is rejected here
            // rather than at save time.
            return new Property()
            {
                PropertyID = propertyID,
                PropertyName = propertyName,
                PropertyValue = propertyValue
            };
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long PropertyID
        {
            get
            {
                return this._PropertyID;
            }
            set
            {
                // Assigning the same ID again raises no change events, so an unchanged key is not
                // reported to the change tracker.
                if (this._PropertyID != value)
                {
                    this.ReportPropertyChanging("PropertyID");
                    this._PropertyID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PropertyID");
                }
            }
        }
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyName
        {
            get
            {
                return this._PropertyName;
            }
            set
            {
                // Unlike the key, there is no equality check: every assignment raises both events,
                // even when the same string is set again.
                this.ReportPropertyChanging("PropertyName");
                // Passing false marks the column non-nullable, so assigning null throws instead of
                // storing null.
                this._PropertyName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PropertyName");
            }
        }
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyValue
        {
            get
            {
                return this._PropertyValue;
            }
            set
            {
                this.ReportPropertyChanging("PropertyValue");
                this._PropertyValue = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PropertyValue");
            }
        }
    }
    
    /// <summary>
    /// Entity type "RealTimePoint", whose key spans DatasetID, PointID and Data, with a many-to-one
    /// link to Dataset.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RealTimePoint")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RealTimePoint : EntityObject
    {
        private long _DatasetID;
        private long _PointID;
        private byte[] _Data;

        /// <summary>
        /// Create a new RealTimePoint object.
        /// </summary>
        /// <param name="datasetID">Initial value of the DatasetID property.</param>
        /// <param name="pointID">Initial value of the PointID property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static RealTimePoint CreateRealTimePoint(long datasetID, long pointID, byte[] data)
        {
            // As in CreateProperty, values pass through the setters, so a null data array is
            // rejected during construction.
            return new RealTimePoint()
            {
                DatasetID = datasetID,
                PointID = pointID,
                Data = data
            };
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long DatasetID
        {
            get
            {
                return this._DatasetID;
            }
            set
            {
                if (this._DatasetID != value)
                {
                    this.ReportPropertyChanging("DatasetID");
                    this._DatasetID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DatasetID");
                }
            }
        }
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long PointID
        {
            get
            {
                return this._PointID;
            }
            set
            {
                if (this._PointID != value)
                {
                    this.ReportPropertyChanging("PointID");
                    this._PointID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PointID");
                }
            }
        }
    
        /// <summary>
        /// Data is the third part of the composite key, so two points may share dataset and point
        /// IDs if their bytes differ.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(this._Data);
            }
            set
            {
                // BinaryEquals compares array contents, so assigning a new array with the same
                // bytes raises no change events.
                if (!StructuralObject.BinaryEquals(this._Data, value))
                {
                    this.ReportPropertyChanging("Data");
                    this._Data = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("Data");
                }
            }
        }

        [XmlIgnore()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "Dataset")]
        public Dataset Dataset
        {
            get
            {
                // Reads the related Dataset from the relationship manager under role "Dataset" of
                // FK_RealTimePoints_0. The result is null if that reference was never loaded or
                // set.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value = value;
            }
        }
        /// <summary>
        /// Exposes the EntityReference itself, so callers can load the related Dataset or read its
        /// key without the navigation property. Browsable(false) keeps it out of property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset");
            }
            set
            {
                // A null assignment is silently ignored. A non-null reference is attached with
                // InitializeRelatedReference and replaces the one this entity holds.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset", value);
                }
            }
        }
    }
}
