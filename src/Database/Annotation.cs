/*
 * Defines the Annotation entity of the MTDBModel entity model: a text note keyed by the DSVS_ID
 * and DS_Index pair and linked to one DatasetViewState. Each scalar setter wraps its assignment in
 * ReportPropertyChanging and ReportPropertyChanged with the same resolved property name, so the
 * entity framework's change tracking records the edit. Navigation properties go through the
 * RelationshipManager using a relationship name and a target role name.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="Annotation")]
    public class Annotation : EntityObject
    {
        private string _AnnotationText;
        private long _DSVS_ID;
        private long _DS_Index;

        /// <summary>
        /// Sets all three non-nullable scalars; a null annotationText throws from the
        /// AnnotationText setter.
        /// </summary>
        public static Annotation CreateAnnotation(string annotationText, long dSVS_ID, long dS_Index)
        {
            return new Annotation { 
                AnnotationText = annotationText, 
                DSVS_ID = dSVS_ID, 
                DS_Index = dS_Index
             };
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string AnnotationText
        {
            get
            {
                return this._AnnotationText;
            }
            set
            {
                this.ReportPropertyChanging(global::StringResolver.A(-1284927557));
                // Passing isNullable false makes SetValidValue reject null, matching
                // IsNullable=false on the attribute.
                this._AnnotationText = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(global::StringResolver.A(-1284927557));
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long DSVS_ID
        {
            get
            {
                return this._DSVS_ID;
            }
            set
            {
                // The key setters report a change only when the value actually differs, so
                // assigning the current key leaves change tracking untouched; AnnotationText, not
                // a key, reports on every assignment.
                if (this._DSVS_ID != value)
                {
                    this.ReportPropertyChanging(global::StringResolver.A(-1284919218));
                    this._DSVS_ID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(global::StringResolver.A(-1284919218));
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long DS_Index
        {
            get
            {
                return this._DS_Index;
            }
            set
            {
                if (this._DS_Index != value)
                {
                    // Same guard as DSVS_ID; the two properties together form the entity key.
                    this.ReportPropertyChanging(global::StringResolver.A(-1284919208));
                    this._DS_Index = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(global::StringResolver.A(-1284919208));
                }
            }
        }

        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("MTDBModel", "FK_Annotations_0", "DatasetViewState")]
        public DatasetViewState DatasetViewState
        {
            get
            {
                // Value is the related DatasetViewState, or null when none is related or it has
                // not been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>(global::StringResolver.A(-1284919191), global::StringResolver.A(-1284919288)).Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>(global::StringResolver.A(-1284919191), global::StringResolver.A(-1284919288)).Value = value;
            }
        }

        [Browsable(false), DataMember]
        public EntityReference<DatasetViewState> DatasetViewStateReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>(global::StringResolver.A(-1284919191), global::StringResolver.A(-1284919288));
            }
            set
            {
                // A null assignment is ignored and the existing reference stays in place; only a
                // non-null EntityReference is attached through InitializeRelatedReference.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DatasetViewState>(global::StringResolver.A(-1284919191), global::StringResolver.A(-1284919288), value);
                }
            }
        }
    }
}
