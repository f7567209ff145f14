namespace LORRIRIA.Security.Audit
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    using System.Xml.Serialization;
    
    public partial class AuditTrailEntities : ObjectContext
    {
        private ObjectSet<AuditTrailEntry> _AuditTrailEntries;
        private ObjectSet<Property> _Properties;

        /// <summary>
        /// Opens the audit store named by the "AuditTrailEntities" connection string of the
        /// application configuration.
        /// </summary>
        public AuditTrailEntities() : base("name=AuditTrailEntities", "AuditTrailEntities")
        {
        }

        public AuditTrailEntities(EntityConnection connection) : base(connection, "AuditTrailEntities")
        {
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the AuditTrailEntries EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToAuditTrailEntries(AuditTrailEntry auditTrailEntry)
        {
            base.AddObject("AuditTrailEntries", auditTrailEntry);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Properties EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }

        /// <summary>
        /// There are no comments for AuditTrailEntries in the schema.
        /// </summary>
        public ObjectSet<AuditTrailEntry> AuditTrailEntries
        {
            get
            {
                if ((_AuditTrailEntries == null))
                {
                    _AuditTrailEntries = base.CreateObjectSet<AuditTrailEntry>("AuditTrailEntries");
                }
                return _AuditTrailEntries;
            }
        }

        /// <summary>
        /// There are no comments for Properties in the schema.
        /// </summary>
        public ObjectSet<Property> Properties
        {
            get
            {
                if ((_Properties == null))
                {
                    _Properties = base.CreateObjectSet<Property>("Properties");
                }
                return _Properties;
            }
        }
    }
}
