/*
 * Maps the MTDBModel entity DatasetViewState, which holds a titled binary blob keyed by
 * DatasetViewID, may be tied to one Dataset, and links to Collection and Annotation entities.
 * Scalar values live in private fields, and each setter wraps the write in ReportPropertyChanging
 * and ReportPropertyChanged so the object context's change tracker sees the edit. Navigation
 * properties keep no fields; they read and write through the relationship manager by association
 * name. The factory fills the three non-nullable values and leaves DatasetID null.
 */
using System;
using System.ComponentModel;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MT.Cloud.Common.Database.Base;
using MT.Cloud.Common.Database.ContextUtilities;
namespace LORRIRIA.Database {
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DatasetViewState")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DatasetViewState : EntityObject {
        public static DatasetViewState CreateDatasetViewState(long datasetViewID, string title, byte[] data) {
            DatasetViewState datasetViewState = new DatasetViewState();
            datasetViewState.DatasetViewID = datasetViewID;
            datasetViewState.Title = title;
            datasetViewState.Data = data;
            return datasetViewState;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long DatasetViewID {
            get {
                return _DatasetViewID;
            }
            set {
                // Unlike the other setters, an unchanged value returns early, so assigning the
                // same key raises no change notifications.
                if (_DatasetViewID != value) {
                    ReportPropertyChanging("DatasetViewID");
                    _DatasetViewID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DatasetViewID");
                }
            }
        }
        private long _DatasetViewID;
        /// <summary>
        /// Nullable, so a view state may exist without a dataset id; its setter reports a change
        /// even when the value is the same.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> DatasetID {
            get {
                return _DatasetID;
            }
            set {
                ReportPropertyChanging("DatasetID");
                _DatasetID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DatasetID");
            }
        }
        private Nullable<long> _DatasetID;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Title {
            get {
                return _Title;
            }
            set {
                ReportPropertyChanging("Title");
                // Passing false makes SetValidValue reject null with a ConstraintException,
                // matching IsNullable=false.
                _Title = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public byte[] Data {
            get {
                // The getter also goes through StructuralObject, unlike the other properties,
                // which return their field as is.
                return StructuralObject.GetValidValue(_Data);
            }
            set {
                ReportPropertyChanging("Data");
                // As with Title, a null array is rejected here.
                _Data = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Data");
            }
        }
        private byte[] _Data;
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "Assoc_DSVSCollection", "Collection")]
        public EntityCollection<Collection> Collections {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection");
            }
            set {
                // A null assignment is skipped, leaving the current Collections set untouched.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection", value);
                }
            }
        }
        [SoapIgnoreAttribute()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_DatasetViewState_0", "Dataset")]
        public Dataset Dataset {
            get {
                // Reads the same FK_DatasetViewState_0 reference that DatasetReference exposes, so
                // setting Dataset here and setting DatasetReference.Value change the same link;
                // Value is null when no dataset is related or loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value = value;
            }
        }
        /// <summary>
        /// Hidden from designers by Browsable(false); it exposes the reference object itself, for
        /// example to check or load the link, while Dataset gives only its target.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Dataset> DatasetReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Annotations_0", "Annotation")]
        public EntityCollection<Annotation> Annotations {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation");
            }
            set {
                // Null is ignored, as for the other collection setters.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation", value);
                }
            }
        }
    }
}
