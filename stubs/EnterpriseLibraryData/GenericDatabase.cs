// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase (Enterprise Library Data
// Access Application Block): a Database over any ADO.NET provider factory.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }
    }
}
