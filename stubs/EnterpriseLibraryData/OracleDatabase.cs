// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase (Enterprise Library
// Data Access Application Block): a Database over System.Data.OracleClient, parameters named with
// ":". It needs an Oracle client library at run time; without one, opening a connection throws.
using System.Data;
using System.Data.OracleClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Oracle
{
    public class OracleDatabase : Database
    {
        public OracleDatabase(string connectionString)
            : base(connectionString, OracleClientFactory.Instance)
        {
        }

        public override string BuildParameterName(string name)
        {
            if (name == null || name.Length == 0 || name[0] == ':') return name;
            return ":" + name;
        }

        public void AddParameter(OracleCommand command, string name, OracleType oracleType, int size, ParameterDirection direction,
            bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            OracleParameter parameter = new OracleParameter(BuildParameterName(name), oracleType, size, direction, nullable,
                precision, scale, sourceColumn, sourceVersion, value ?? System.DBNull.Value);
            command.Parameters.Add(parameter);
        }
    }
}
