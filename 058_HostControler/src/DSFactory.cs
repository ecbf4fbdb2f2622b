/*
 * Hands out SqlConnection objects built from the "ConnectionString" entry of the connection
 * strings configuration, reading that entry once and reusing it for later calls.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace TalbeVex
{
    /// <summary>
    /// 数据连接工厂：按配置中的连接字符串（connectionStrings 的 ConnectionString）新建连接，由调用方打开
    /// </summary>
    public class DSFactory
    {
        private static string connectionString;

        public static SqlConnection Open()
        {
            // Read on the first call only; if the entry is missing, the indexer returns null and
            // this line throws NullReferenceException.
            if (connectionString == null)
            {
                connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            }
            return new SqlConnection(connectionString);
        }

        public static SqlConnection Open(bool isDesign)
        {
            return Open();
        }
    }
}
