/*
 * Helper layer over ADO.NET and SqlHelper. Each query method gets its connection from
 * DSFactory.Open, opens it, runs a single command, and closes the connection in finally, so no
 * connection outlives a call. ExecuteReader is the exception: it hands connection ownership to the
 * returned reader. The transaction helpers reuse one command on one connection, commit after the
 * last statement, and roll back on any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using TalbeVex;

namespace HostControler
{
    /// <summary>
    /// SQLHelper的封装类.
    /// </summary>
    public class SQLPlus
    {
        private static readonly string ConnectionString;
        
        #region private utility methods & constructors 

        public static string DataConnectionString
        {
          get
          {
            return ConnectionString;
          }
        }

        static SqlConnection GetConnection()
        {
            SqlConnection conn = DSFactory.Open();
            return conn;
        }

        /// <summary>
        /// 获取连接
        /// </summary>
        /// <returns></returns>
        static SqlConnection GetConnection(bool isDesign)
        {
            SqlConnection conn = DSFactory.Open(isDesign);
            return conn;
        }

        #endregion

        /// <summary>
        /// Converts null to DBNull.Value for use as a parameter value. Non-null values are returned
        /// unchanged.
        /// </summary>
        public static object GetValueObject(object obj)
        {
            if (obj == null)
            {
                obj = DBNull.Value;
            }
            return obj;
        }

        /// <summary>
        /// Runs on the supplied transaction's connection through SqlHelper. The caller opens the
        /// connection and commits or rolls back.
        /// </summary>
        public static int ExecuteNonQuery(CommandType cType, SqlConnection conn, SqlTransaction trans,
            StringBuilder sb, params SqlParameter[] paras)
        {
            int rowCount = 0;
            if (cType == CommandType.StoredProcedure)
            {
                rowCount = SqlHelper.ExecuteNonQuery(trans, cType, sb.ToString(), paras);
            }
            else
            {
                rowCount = SqlHelper.ExecuteNonQuery(trans, cType, sb.ToString(), paras);
            }
            return rowCount;
        }

        public static object ExecuteScalar(CommandType cType, SqlConnection conn, SqlTransaction trans,
            StringBuilder sb, params SqlParameter[] paras)
        {
            if (cType == CommandType.StoredProcedure)
            {
                return SqlHelper.ExecuteScalar(trans, sb.ToString(), paras);
            }
            else
            {
                // Text commands go through the SqlHelper overload that takes the command type with
                // the transaction.
                return SqlHelper.ExecuteScalar(trans, cType, sb.ToString(), paras);
            }
        }

        /// <summary>
        /// 执行语句,返回bool值表示成功与否.
        /// </summary>
        /// <param name="sb">SQL</param>
        /// <returns></returns>
        public static bool Execute(StringBuilder sb)
        {
            // The statement runs without parameters. Any exception is swallowed and reported only
            // as false.
            SqlConnection cnn = GetConnection();
            try
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// 执行update, insert, delete语句.
        /// </summary>
        /// <param name="cType">语句类型</param>
        /// <param name="sb">SQL</param>
        /// <param name="paras">参数列表</param>
        /// <returns>被影响的行/record的数目.</returns>
        public static int ExecuteNonQuery(CommandType cType, StringBuilder sb, params SqlParameter[] paras)
        {
            // Returns the rows affected as reported by ADO.NET, which is -1 for statements that
            // change no rows by count, such as a procedure with NOCOUNT on. Exceptions are
            // rethrown after the connection is closed.
            int rowCounts;
            SqlConnection cnn = GetConnection();
            try
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.CommandType = cType;
                if (paras != null && paras.Length > 0)
                {
                    cmd.Parameters.AddRange(paras);
                }
                rowCounts = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return rowCounts;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// 执行语句,得到查询集的首个记录的首个字段.
        /// </summary>
        /// <param name="cType">语句类型</param>
        /// <param name="sb">SQL语句或存储过程名称</param>
        /// <param name="paras">参数列表</param>
        /// <returns></returns>
        public static object GetScaler(CommandType cType, StringBuilder sb, params SqlParameter[] paras)
        {
            // Returns the first column of the first row, or null when the result has no rows.
            SqlConnection cnn = GetConnection();
            try
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.CommandType = cType;
                if (paras != null && paras.Length > 0)
                {
                    cmd.Parameters.AddRange(paras);
                }
                object ret = cmd.ExecuteScalar();
                cmd.Dispose();
                return ret;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// 执行语句,得到查询集的首个记录的首个字段的整数值.
        /// </summary>
        /// <param name="cType">语句类型</param>
        /// <param name="commandText">SQL语句或存储过程名称</param>
        /// <param name="paras">参数列表</param>
        /// <returns></returns>
        public static int GetScaler(CommandType cType, string commandText, params SqlParameter[] paras)
        {
            // Null and DBNull map to 0. Otherwise the value is converted, so a numeric 42 from an
            // identity query becomes 42. A non-numeric result throws.
            object ret = GetScaler(cType, new StringBuilder(commandText), paras);
            if (ret == null || ret == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(ret);
        }

        /// <summary>
        /// 执行SP or SQL with OUTPUT.
        /// </summary>
        /// <param name="cType">SP or SQL</param>
        /// <param name="sb">语句</param>
        /// <param name="paras">参数列表</param>
        /// <returns>返回结果集</returns>
        public static SqlParameterCollection ExecuteOutputParams(CommandType cType, StringBuilder sb, ref SqlParameter[] paras)
        {
            // After execution the command's collection holds the output and return values. It is
            // copied into a new array that replaces the caller's paras, and it is also returned.
            // There is no catch, so errors propagate after cleanup.
            SqlParameterCollection paramNameValue;
            SqlConnection cnn = GetConnection();
            SqlCommand cmd = null;
            try
            {
                cnn.Open();
                cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.CommandType = cType;
                if (paras != null && paras.Length > 0)
                {
                    cmd.Parameters.AddRange(paras);
                }
                cmd.ExecuteNonQuery();
                paramNameValue = cmd.Parameters;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                cnn.Close();
            }
            paras = new SqlParameter[paramNameValue.Count];
            paramNameValue.CopyTo(paras, 0);
            return paramNameValue;
        }

        /// <summary>
        /// Execute SP or SQL return DataTable.
        /// </summary>
        /// <param name="cType">SP or SQL.</param>
        /// <param name="sb">Procedure name or statement.</param>
        /// <returns>DataTable with KeyName KeyValue format.</returns>
        public static DataTable ExecuteDataTable(CommandType cType, StringBuilder sb)
        {
            return ExecuteDataTable(cType, sb, null);
        }

        /// <summary>
        /// Execute SP or SQL return DataTable.
        /// </summary>
        /// <param name="cType">SP or SQL.</param>
        /// <param name="sb">Procedure name or statement.</param>
        /// <param name="paras">Parameter list.</param>
        /// <returns>DataTable with KeyName KeyValue format.</returns>
        public static DataTable ExecuteDataTable(CommandType cType, StringBuilder sb, SqlParameter[] paras)
        {
            // The reader is fully loaded into the DataTable before the connection closes, so the
            // table stays usable afterward.
            SqlConnection cnn = GetConnection();
            try
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.CommandType = cType;
                if (paras != null && paras.Length > 0)
                {
                    cmd.Parameters.AddRange(paras);
                }
                SqlDataReader dr = cmd.ExecuteReader();
                DataTable tb = new DataTable();
                tb.Load(dr);
                dr.Close();
                cmd.Dispose();
                return tb;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
        }
    

        /// <summary>
        /// 执行语句,得到查询集的首个记录的首个字段.
        /// </summary>
        public static object ExecuteScalar(CommandType cType, StringBuilder sb, params SqlParameter[] paras)
        {
            return GetScaler(cType, sb, paras);
        }

        /// <summary>
        /// 执行SQL语句,得到查询集的首个记录的首个字段.
        /// </summary>
        public static object GetObjScaler(string sql, SqlParameter[] paras)
        {
            return GetScaler(CommandType.Text, new StringBuilder(sql), paras);
        }

        /// <summary>
        /// 执行查询,返回SqlDataReader(关闭reader时关闭连接).
        /// </summary>
        public static SqlDataReader ExecuteReader(CommandType cType, StringBuilder sb)
        {
            return ExecuteReader(cType, sb, null);
        }

        /// <summary>
        /// 执行查询,返回SqlDataReader(关闭reader时关闭连接).
        /// </summary>
        public static SqlDataReader ExecuteReader(CommandType cType, StringBuilder sb, SqlParameter[] paras)
        {
            // CloseConnection ties the connection to the reader. The caller must close or dispose
            // the reader to release it. The connection is closed here only if opening or executing
            // fails.
            SqlConnection cnn = GetConnection();
            try
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sb.ToString(), cnn);
                cmd.CommandType = cType;
                if (paras != null && paras.Length > 0)
                {
                    cmd.Parameters.AddRange(paras);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cnn.Close();
                throw;
            }
        }

        /// <summary>
        /// 在一个事务中执行多条语句(每条以SELECT @@IDENTITY结尾),返回各条语句的首个字段(新增的主键).
        /// </summary>
        public static int[] RunSqlByTransation(string[] sqls)
        {
            return RunSqlByTransation(sqls, null);
        }

        /// <summary>
        /// 在一个事务中执行多条语句(每条以SELECT @@IDENTITY结尾),返回各条语句的首个字段(新增的主键).
        /// 第i条语句使用第i组参数.
        /// </summary>
        public static int[] RunSqlByTransation(string[] sqls, List<SqlParameter[]> paras)
        {
            // One slot per statement. A statement whose scalar is null or DBNull leaves 0 in its
            // slot.
            int[] ids = new int[sqls.Length];
            RunInTransation(sqls, paras, delegate(SqlCommand cmd, int i)
            {
                object ret = cmd.ExecuteScalar();
                ids[i] = (ret == null || ret == DBNull.Value) ? 0 : Convert.ToInt32(ret);
            });
            return ids;
        }

        /// <summary>
        /// 在一个事务中执行多条语句,全部成功返回true,否则回滚并返回false.
        /// </summary>
        public static bool RunSqlByTransation2(string[] sqls)
        {
            return RunSqlByTransation2(sqls, null);
        }

        /// <summary>
        /// 在一个事务中执行多条语句,全部成功返回true,否则回滚并返回false.
        /// 第i条语句使用第i组参数;没有或为空的一组沿用前一条语句的参数.
        /// </summary>
        public static bool RunSqlByTransation2(string[] sqls, List<SqlParameter[]> paras)
        {
            // Only SqlException becomes false. Other exceptions are rethrown after the rollback in
            // RunInTransation.
            try
            {
                RunInTransation(sqls, paras, delegate(SqlCommand cmd, int i) { cmd.ExecuteNonQuery(); });
                return true;
            }
            catch (SqlException)
            {
                return false;
            }
        }

        /// <summary>
        /// One command object runs every statement inside one transaction. The i-th parameter set
        /// replaces the attached ones only when it exists and is non-empty.
        /// </summary>
        static void RunInTransation(string[] sqls, List<SqlParameter[]> paras, Action<SqlCommand, int> run)
        {
            SqlConnection cnn = GetConnection();
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = trans;
                for (int i = 0; i < sqls.Length; i++)
                {
                    if (paras != null && i < paras.Count && paras[i] != null && paras[i].Length > 0)
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddRange(paras[i]);
                    }
                    cmd.CommandText = sqls[i];
                    run(cmd, i);
                }
                // Detaches the last parameter set from the command before commit. A SqlParameter
                // can belong to only one collection at a time, so this lets the caller reuse the
                // arrays.
                cmd.Parameters.Clear();
                trans.Commit();
            }
            catch
            {
                // Any failure undoes every statement already run before the exception is rethrown.
                trans.Rollback();
                throw;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// 把值变成SQL字符串常量中可用的文本(单引号成对).
        /// </summary>
        public static string ToSqlValueString(string value)
        {
            // Null becomes "", and each single quote is doubled, so O'Neil becomes O''Neil.
            // Surrounding quotes are not added.
            return (value ?? "").Replace("'", "''");
        }
    }
}
