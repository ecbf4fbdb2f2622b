/*
 * Declares the database access contract built on an Enterprise Library Database. It covers plain
 * SQL execution, scalar, reader and DataSet queries, stored procedure calls, and lookup of the
 * transaction open in the current DbConnectionScope. Most query methods come in pairs: one takes
 * SQL text only, the other also takes a DbParameter array.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Framework.Core.DAO
{
    /// <summary>
    /// 数据库访问助手接口
    /// </summary>
    public interface IDBHelper
    {
        /// <summary>
        /// 当前的数据库
        /// </summary>
        Database database { get; set; }

        int ExecuteSql(string strSql);
        int ExecuteSql(string strSql, DbParameter[] parameters);
        /// <summary>
        /// 在给定的事务中执行SQL语句
        /// </summary>
        int ExecuteSql(string strSql, DbTransaction transaction);

        object ExecuteScalar(string strSql);
        object ExecuteScalar(string strSql, DbParameter[] parameters);

        DbDataReader ExecuteReader(string strSql);
        DbDataReader ExecuteReader(string strSql, DbParameter[] parameters);

        DataSet ExecuteDataSet(string strSql);
        DataSet ExecuteDataSet(string strSql, DbParameter[] parameters);

        /// <summary>
        /// Input parameters and the single output parameter are passed separately, and the affected
        /// row count comes back through the out argument.
        /// </summary>
        object RunProcedure(string storedProcName, DbParameter[] InParameters, DbParameter OutParameter, out int rowsAffected);
        DataSet RunProcedureDataSet(string storedProcName, DbParameter[] parameters);
        DataTable RunProcedureDataTable(string storedProcName, DbParameter[] parameters);

        /// <summary>
        /// 当前范围(DbConnectionScope)内本数据库的事务，没有则为null
        /// </summary>
        DbTransaction GetScopeTransaction();

        string BuildParameterName(string parameterName);
    }
}
