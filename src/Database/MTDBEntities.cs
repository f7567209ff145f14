using System.Data.Objects;

namespace LORRIRIA.Database
{
    public partial class MTDBEntities : ObjectContext
    {
        /// <summary>
        /// The file this context's database log is written to.
        /// </summary>
        public string LogFilename { get; set; }
    }
}
