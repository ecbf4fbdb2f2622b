// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper (Microsoft Data Access Application Block):
// only the overloads that LogicLayer's SQLPlus calls, run for real through System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        private SqlHelper() { }

        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlCommand cmd = PrepareCommand(transaction, commandType, commandText, commandParameters))
            {
                int rows = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return rows;
            }
        }

        public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlCommand cmd = PrepareCommand(transaction, commandType, commandText, commandParameters))
            {
                object ret = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return ret;
            }
        }

        // Runs the stored procedure spName; the callers hand SqlParameter objects as the values.
        public static object ExecuteScalar(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            SqlParameter[] parameters = new SqlParameter[parameterValues == null ? 0 : parameterValues.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // The Data Access Application Block discovers the procedure's parameters and
                // assigns plain values to them in order; this stub does no discovery, so a plain
                // value is sent as @p followed by its position and matches only a parameter of
                // that name.
                parameters[i] = parameterValues[i] as SqlParameter ?? new SqlParameter("@p" + i, parameterValues[i]);
            }
            return ExecuteScalar(transaction, CommandType.StoredProcedure, spName, parameters);
        }

        private static SqlCommand PrepareCommand(SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand(commandText, transaction.Connection, transaction);
            cmd.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    if (p == null) continue;
                    if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
                    {
                        p.Value = System.DBNull.Value;
                    }
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
