using System;
using System.Data.Common;
using System.Data.SqlClient;
using Framework.Core.DAO;
using Xunit;

namespace Tests.Office
{
    /// <summary>
    /// The office tests that use the database run alone, after the parallel ones: on Mono, a
    /// request or page made by a test running beside them turns ConfigurationManager to the web
    /// configuration, and the connection strings go missing.
    /// </summary>
    [CollectionDefinition("Office database", DisableParallelization = true)]
    public class OfficeDatabaseCollection
    {
    }

    /// <summary>
    /// Rows the office tests put in the data dictionary, through the SQL Server stand-in.
    /// </summary>
    internal static class OfficeDb
    {
        public static IDBHelper Helper()
        {
            return DBHelperFactory.CreateInstance("business");
        }

        public static string NewCode(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static void AddTable(string code, string name, string module, int order)
        {
            Helper().ExecuteSql("insert into Config_Sys_Table (vTableCode, vTableName, vModuleID, nShowOrder, bView) values (@code, @name, @module, @order, 0)",
                new DbParameter[] { new SqlParameter("@code", code), new SqlParameter("@name", name), new SqlParameter("@module", module), new SqlParameter("@order", order) });
        }

        public static object TableName(string code)
        {
            return Helper().ExecuteScalar("select vTableName from Config_Sys_Table where vTableCode = @code",
                new DbParameter[] { new SqlParameter("@code", code) });
        }
    }
}
