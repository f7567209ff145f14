/*
 * Holds one binary data blob keyed by Index as an Entity Framework entity of MTDBModel. It links
 * back through the FK_Dataset_0 association to the Dataset rows that reference it. Index and Data
 * follow the same pattern as the dataset scalars: a backing field, optional partial hooks, and
 * change reports around each write, with the key write skipped when the value is unchanged.
 * Datasets is the collection end of the association whose single end is Dataset.Data.
 */
namespace LORRIRIA.Database {
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset_Data")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class Dataset_Data : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new Dataset_Data object.
        /// </summary>
        /// <param name="index">Initial value of the Index property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static Dataset_Data CreateDataset_Data(global::System.Int64 index, global::System.Byte[] data) {
            // Creates a detached instance. A null data argument throws in the Data setter, so the
            // factory never returns an instance without a byte array.
            Dataset_Data dataset_Data = new Dataset_Data();
            dataset_Data.Index = index;
            dataset_Data.Data = data;
            return dataset_Data;
        }
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 Index {
            get {
                return _Index;
            }
            set {
                // Same guard as the Dataset key: with index 0 on a fresh instance the block is
                // skipped, and no report is raised.
                if (_Index != value) {
                    OnIndexChanging(value);
                    ReportPropertyChanging("Index");
                    _Index = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Index");
                    OnIndexChanged();
                }
            }
        }
        private global::System.Int64 _Index;
        partial void OnIndexChanging(global::System.Int64 value);
        partial void OnIndexChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte[] Data {
            get {
                // The stored array goes through GetValidValue before it is returned, rather than
                // being handed out directly. Callers should assign a new array through the setter
                // instead of editing the bytes they read.
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_Data);
            }
            set {
                OnDataChanging(value);
                ReportPropertyChanging("Data");
                // The false flag rejects a null array with a ConstraintException. A zero-length
                // array passes.
                _Data = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Data");
                OnDataChanged();
            }
        }
        private global::System.Byte[] _Data;
        partial void OnDataChanging(global::System.Byte[] value);
        partial void OnDataChanged();

        #endregion

    
        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Dataset> Datasets {
            get {
                // Collection end of FK_Dataset_0. Every Dataset whose Data reference points at
                // this row appears here, through the same association string used in Dataset.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Dataset>("MTDBModel.FK_Dataset_0", "Dataset");
            }
            set {
                // A null assignment is ignored. A non-null collection is attached through
                // InitializeRelatedCollection.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Dataset>("MTDBModel.FK_Dataset_0", "Dataset", value);
                }
            }
        }

        #endregion

    }
}
