using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using LORRIRIA.Database;

// The entity classes are mapped to the model by their attributes; these name the model's
// relationships with their ends, as the metadata in MTDBModel.csdl has them.
[assembly: EdmSchema]
[assembly: EdmRelationship("MTDBModel", "FK_Directory_0", "Directory", RelationshipMultiplicity.One, typeof(Directory), "Directory1", RelationshipMultiplicity.Many, typeof(Directory), true)]
[assembly: EdmRelationship("MTDBModel", "RPTDirectoryReport", "RPTDirectory", RelationshipMultiplicity.One, typeof(RPTDirectory), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "DSDirectoryDataset", "DSDirectory", RelationshipMultiplicity.One, typeof(DSDirectory), "Dataset", RelationshipMultiplicity.Many, typeof(Dataset), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Report_0", "Collection", RelationshipMultiplicity.One, typeof(Collection), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Report_01", "Report_Data", RelationshipMultiplicity.One, typeof(Report_Data), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Dataset_0", "Dataset_Data", RelationshipMultiplicity.One, typeof(Dataset_Data), "Dataset", RelationshipMultiplicity.Many, typeof(Dataset), true)]
[assembly: EdmRelationship("MTDBModel", "FK_DatasetViewState_0", "Dataset", RelationshipMultiplicity.ZeroOrOne, typeof(Dataset), "DatasetViewState", RelationshipMultiplicity.Many, typeof(DatasetViewState), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Channel_0", "Dataset", RelationshipMultiplicity.One, typeof(Dataset), "Channel", RelationshipMultiplicity.Many, typeof(Channel), false)]
[assembly: EdmRelationship("MTDBModel", "FK_RealTimePoints_0", "Dataset", RelationshipMultiplicity.One, typeof(Dataset), "RealTimePoint", RelationshipMultiplicity.Many, typeof(RealTimePoint), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Annotations_0", "DatasetViewState", RelationshipMultiplicity.One, typeof(DatasetViewState), "Annotation", RelationshipMultiplicity.Many, typeof(Annotation), true)]
[assembly: EdmRelationship("MTDBModel", "Assoc_DSVSCollection", "Collection", RelationshipMultiplicity.Many, typeof(Collection), "DatasetViewState", RelationshipMultiplicity.Many, typeof(DatasetViewState), false)]
