/*
 * Defines the Collection entity of the MTDBModel entity model: an id with an optional binary Data
 * payload, on the parent side of two one-to-many navigations, Reports and DatasetViewStates. Both
 * navigations return the live related collection from the RelationshipManager, and their setters
 * only initialize it from a non-null value.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="Collection")]
    public class Collection : EntityObject
    {
        private long _CollectionID;
        private byte[] _Data;

        /// <summary>
        /// Only the key is required, because Data is the one other scalar and it is mapped
        /// nullable.
        /// </summary>
        public static Collection CreateCollection(long collectionID)
        {
            return new Collection { CollectionID = collectionID };
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false), DataMember]
        public long CollectionID
        {
            get
            {
                return this._CollectionID;
            }
            set
            {
                // Key guard: notifications fire only when the id actually changes.
                if (this._CollectionID != value)
                {
                    this.ReportPropertyChanging(global::StringResolver.A(-1284919139));
                    this._CollectionID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(global::StringResolver.A(-1284919139));
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte[] Data
        {
            get
            {
                // GetValidValue passes the stored array through the entity framework's helper
                // instead of returning the field directly; null is a valid result.
                return StructuralObject.GetValidValue(this._Data);
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919134));
                // Passing isNullable true means null clears the payload instead of throwing,
                // unlike the string setters of the other entities.
                this._Data = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged(global::StringResolver.A(-1284919134));
            }
        }

        [XmlIgnore, DataMember, SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "FK_Report_0", "Report")]
        public EntityCollection<Report> Reports
        {
            get
            {
                // Returns the EntityCollection tracked by the RelationshipManager, so adding or
                // removing reports here changes the relationship itself.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>(global::StringResolver.A(-1284919105), global::StringResolver.A(-1284918949));
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>(global::StringResolver.A(-1284919105), global::StringResolver.A(-1284918949), value);
                }
            }
        }

        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("MTDBModel", "Assoc_DSVSCollection", "DatasetViewState")]
        public EntityCollection<DatasetViewState> DatasetViewStates
        {
            get
            {
                // The target role name here is the same resolved string the Annotation entity uses
                // for its DatasetViewState role.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DatasetViewState>(global::StringResolver.A(-1284918954), global::StringResolver.A(-1284919288));
            }
            set
            {
                // Null is ignored, so the collection already held by the RelationshipManager stays
                // in place.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DatasetViewState>(global::StringResolver.A(-1284918954), global::StringResolver.A(-1284919288), value);
                }
            }
        }
    }
}
