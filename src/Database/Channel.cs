/*
 * Defines the Channel entity of the MTDBModel entity model, identified by ChannelID. It carries a
 * device id, a number, a name, a type id and a Maximum and Minimum value, and links to its Dataset
 * through the FK_Channel_0 relationship. CreateChannel fills every non-nullable scalar in one
 * call. Each scalar setter brackets the store with ReportPropertyChanging and
 * ReportPropertyChanged under one resolved name so the entity's change tracking sees the edit.
 * Dataset and DatasetReference are two views of the same related reference.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="Channel")]
    public class Channel : EntityObject
    {
        private long _ChannelID;
        private long _DeviceID;
        private long _Number;
        private string _Name;
        private int _ChannelTypeEnumID;
        private double _Maximum;
        private double _Minimum;

        /// <summary>
        /// All seven scalars are mapped non-nullable, so this factory takes each one; only Name can
        /// fail here, throwing from its setter when null.
        /// </summary>
        public static Channel CreateChannel(long channelID, long deviceID, long number, string name, int channelTypeEnumID, double maximum, double minimum)
        {
            return new Channel { 
                ChannelID = channelID, 
                DeviceID = deviceID, 
                Number = number, 
                Name = name, 
                ChannelTypeEnumID = channelTypeEnumID, 
                Maximum = maximum, 
                Minimum = minimum
             };
        }

        /// <summary>
        /// ChannelID is the only key property of this entity.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false), DataMember]
        public long ChannelID
        {
            get
            {
                return this._ChannelID;
            }
            set
            {
                // This is the only setter that skips the change notifications when the new value
                // equals the old one; every other setter reports even an unchanged value.
                if (this._ChannelID != value)
                {
                    this.ReportPropertyChanging(global::StringResolver.A(-1284919279));
                    this._ChannelID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(global::StringResolver.A(-1284919279));
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long DeviceID
        {
            get
            {
                return this._DeviceID;
            }
            set
            {
                // The same resolved name goes to both the changing and the changed call, which
                // pairs the two notifications for this one property.
                this.ReportPropertyChanging(global::StringResolver.A(-1284926526));
                this._DeviceID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(global::StringResolver.A(-1284926526));
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public long Number
        {
            get
            {
                return this._Number;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919263));
                this._Number = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(global::StringResolver.A(-1284919263));
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284926937));
                // Passing isNullable false means a null name throws here instead of being stored.
                this._Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(global::StringResolver.A(-1284926937));
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public int ChannelTypeEnumID
        {
            get
            {
                return this._ChannelTypeEnumID;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919236));
                // Stored as a plain int; the setter accepts any value without checking it against
                // an enum.
                this._ChannelTypeEnumID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(global::StringResolver.A(-1284919236));
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public double Maximum
        {
            get
            {
                return this._Maximum;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919100));
                // The setter takes any double, and Maximum and Minimum are set independently of
                // each other.
                this._Maximum = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(global::StringResolver.A(-1284919100));
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public double Minimum
        {
            get
            {
                return this._Minimum;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919082));
                this._Minimum = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(global::StringResolver.A(-1284919082));
            }
        }

        /// <summary>
        /// Excluded from XML and SOAP serialization but kept as a DataContract member.
        /// </summary>
        [SoapIgnore, DataMember, EdmRelationshipNavigationProperty("MTDBModel", "FK_Channel_0", "Dataset"), XmlIgnore]
        public Dataset Dataset
        {
            get
            {
                // Returns the related Dataset through Value, which is null when no Dataset is
                // related or it has not been loaded; the setter replaces the related Dataset.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>(global::StringResolver.A(-1284919072), global::StringResolver.A(-1284919165)).Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>(global::StringResolver.A(-1284919072), global::StringResolver.A(-1284919165)).Value = value;
            }
        }

        [Browsable(false), DataMember]
        public EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>(global::StringResolver.A(-1284919072), global::StringResolver.A(-1284919165));
            }
            set
            {
                // Null is ignored so the existing reference stays; a non-null one is attached
                // through InitializeRelatedReference.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>(global::StringResolver.A(-1284919072), global::StringResolver.A(-1284919165), value);
                }
            }
        }
    }
}
