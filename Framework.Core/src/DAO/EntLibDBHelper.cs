/*
 * Wraps an Enterprise Library Database so callers can run SQL text and stored procedures and get
 * back row counts, scalars, readers, DataSets, or large text and binary values. Most write paths
 * first ask GetScopeTransaction for an ambient transaction from DbConnectionScope, keyed by the
 * current connection string, and join it; without one they let the library open and close its own
 * connection. SaveData splits a DataSet's pending changes by row state, builds INSERT, UPDATE and
 * DELETE commands per mapped table, and applies them through UpdateDataSet inside a single
 * transaction, then merges the results into an output DataSet. The text and binary methods, and
 * BuildParameterName, branch on whether the database is Oracle or SQL Server. Logger must be
 * assigned before any method that logs is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data.Common;
using System.Data;
using System.Data.OracleClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Framework.Core.Log;

namespace Framework.Core.DAO
{
    /// <summary>
    /// Holds one Database at a time, and every call reads _db as it is at that moment, so
    /// reassigning database or DatabaseName redirects later commands and changes which scope
    /// transaction GetScopeTransaction finds.
    /// </summary>
    public class EntLibDBHelper : IDBHelper
    {
        /// <summary>
        /// Never set by the constructor, so it stays null until Logger is assigned; the logging
        /// methods dereference it without a check and throw NullReferenceException before running
        /// any SQL if it is missing.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Target of every command; its ConnectionString is also the key used to find the ambient
        /// scope connection and transaction.
        /// </summary>
        private Database _db;

        /// <summary>
        /// Only written through DatabaseName; assigning database directly leaves this holding
        /// whatever name was set before.
        /// </summary>
        private string _databaseName;

        public ILogger Logger
        {
            get
            {
                return _logger;
            }
            set
            {
                _logger = value;
            }
        }

        /// <summary>
        /// Replaces the Database outright without touching _databaseName, so DatabaseName may
        /// afterwards report a name that no longer matches _db.
        /// </summary>
        public Database database
        {
            get { return _db; }
            set { _db = value; }
        }

        public string DatabaseName
        {
            get { return _databaseName; }
            set
            {
                _databaseName = value;
                // The name is stored before the factory runs, so if CreateDatabase throws for an
                // unknown configuration name, _databaseName already holds the new name while _db
                // keeps the previous database.
                _db = DatabaseFactory.CreateDatabase(_databaseName);
            }
        }


        public EntLibDBHelper()
        {
            // Starts on DB.Default until DatabaseName or database is assigned; the logger is left
            // unset.
            _db = DB.Default;
        }

        #region BasicMethods

        #region 存在一条记录
        /// <summary> 
        /// 存在一条记录 
        /// </summary> 
        public bool Exists(string strSql)
        {

            // Runs outside any scope transaction and without logging, unlike ExecuteSql.
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);

            object obj = _db.ExecuteScalar(dbCommand);

            // Only a missing row (null) or a NULL column (DBNull) counts as absent; any other
            // value, including a COUNT(*) result of 0, makes this return true.
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        /// <summary> 
        /// 带参数的判断是否存在的方法 
        /// </summary> 
        /// <param name="strSql">判断是否存在的Sql语句</param> 
        /// <param name="parameters">参数列表</param> 
        /// <returns>存在返回true不存在返回false</returns> 
        public bool Exists(string strSql, DbParameter[] parameters)
        {


            // Same rule as the overload above: a scalar 0 still means true, so the query should
            // return no row or NULL when nothing matches.
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            // Parameters are handed to DB.BindParameters before execution; the values are sent to
            // the database rather than spliced into strSql.
            DB.BindParameters(_db, dbCommand, parameters);

            object obj = _db.ExecuteScalar(dbCommand);

            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        #endregion

        #region 增删改都用ExecuteSql方法

        #region 没有参数的ExecuteSql方法
        /// <summary> 
        /// 执行SQL语句，返回影响的记录数 
        /// </summary> 
        /// <param name="strSql">SQL语句</param> 
        /// <returns>影响的记录数</returns> 
        public int ExecuteSql(string strSql)
        {
            // Stays 0 only if the call throws, since both branches overwrite it.
            int rowsAffected = 0;
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteSql before execute sql is: " + strSql);
            // Joining the ambient transaction keeps this statement in the same unit of work as
            // other calls made inside the current DbConnectionScope; with no scope it commits on
            // its own.
            DbTransaction dbTrans = GetScopeTransaction();
            if (dbTrans != null)
            {
                rowsAffected = _db.ExecuteNonQuery(dbCommand, dbTrans);
            }
            else
            {
                // No scope: the library opens a connection for this one statement and closes it
                // afterwards.
                rowsAffected = _db.ExecuteNonQuery(dbCommand);
            }
            Logger.Info("execute success");
            return rowsAffected;

        }
        #endregion

        #region 有参数的ExecuteSql方法
        /// <summary> 
        /// 带参数的执行SQL语句方法，返回影响的记录数 
        /// </summary> 
        /// <param name="strSql">SQL语句</param> 
        /// <param name="parameters">参数列表</param> 
        /// <returns>影响的记录数</returns> 
        public int ExecuteSql(string strSql, DbParameter[] parameters)
        {
            int rowsAffected = 0;
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            DB.BindParameters(_db, dbCommand, parameters);

            Logger.Info("method ExecuteSql before execute sql is: " + strSql);
            // Same ambient-transaction choice as the parameterless overload.
            DbTransaction dbTrans = GetScopeTransaction();
            if (dbTrans != null)
            {
                rowsAffected = _db.ExecuteNonQuery(dbCommand, dbTrans);
            }
            else
            {
                rowsAffected = _db.ExecuteNonQuery(dbCommand);
            }
            Logger.Info("execute success");
            return rowsAffected;

        }

        /// <summary> 
        /// 在给定的事务中执行SQL语句，返回影响的记录数 
        /// </summary> 
        public int ExecuteSql(string strSql, DbTransaction transaction)
        {
            // Uses the caller's transaction as given and does not consult the scope, so the caller
            // owns commit and rollback.
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteSql before execute sql is: " + strSql);
            int rowsAffected = _db.ExecuteNonQuery(dbCommand, transaction);
            Logger.Info("execute success");
            return rowsAffected;
        }
        #endregion
        #endregion

        #region 执行Sql，返回单个对象
        /// <summary> 
        /// 执行一条计算查询结果语句，返回查询结果（object）。 
        /// </summary> 
        /// <param name="strSql">计算查询结果语句</param> 
        /// <returns>查询结果（object）</returns> 
        public object ExecuteScalar(string strSql)
        {

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteScalar before execute sql is: " + strSql);
            // Runs outside any scope transaction, so it cannot see rows written but not yet
            // committed by a scope that is still open.
            object obj = _db.ExecuteScalar(dbCommand);
            Logger.Info("execute success");
            // DBNull is folded into null, so callers only need a single null check whether the
            // query found no row or a NULL value.
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return null;
            }
            else
            {
                return obj;
            }

        }
        /// <summary> 
        /// 执行查询语句，返回查询结果（object）。 
        /// </summary> 
        /// <param name="strSql">查询语句</param> 
        /// <param name="parameters">参数列表</param> 
        /// <returns>查询结果（object）</returns> 
        public object ExecuteScalar(string strSql, DbParameter[] parameters)
        {

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            DB.BindParameters(_db, dbCommand, parameters);
            Logger.Info("method ExecuteScalar before execute sql is: " + strSql);
            // Like the parameterless overload, this ignores the scope transaction.
            object obj = _db.ExecuteScalar(dbCommand);
            Logger.Info("execute success");
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return null;
            }
            else
            {
                return obj;
            }

        }

        /// <summary>
        /// Used by InsertText and InsertBinary to read back the inserted row inside the transaction
        /// that wrote it, where that uncommitted row is visible.
        /// </summary>
        private object ExecuteScalar(string strSql, DbTransaction transation)
        {
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteScalar before execute sql is: " + strSql);
            // The transaction's connection is used, so the lookup sees the caller's uncommitted
            // changes.
            object obj = _db.ExecuteScalar(dbCommand,transation);
            Logger.Info("execute success");
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return null;
            }
            else
            {
                return obj;
            }
        }

        #endregion

        #region 执行查询语句，返回DbDataReader ( 用完后请务使用CommandBehavior.CloseConnection 参数关闭connection )

        /// <summary> 
        /// 执行查询语句，返回DbDataReader ( 用完后请务使用CommandBehavior.CloseConnection 参数关闭connection ) 
        /// </summary> 
        /// <param name="strSql">查询语句</param> 
        /// <returns>DbDataReader</returns> 
        public DbDataReader ExecuteReader(string strSql)
        {
            DbDataReader dataReader;

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteReader before execute sql is: " + strSql);

            // The reader keeps its connection open while it is being read; the caller must close
            // or dispose it, and it is not enlisted in any scope transaction.
            dataReader = (DbDataReader)_db.ExecuteReader(dbCommand);
            Logger.Info("execute success");
            return dataReader;

        }
        /// <summary> 
        /// 执行查询语句，返回DbDataReader ( 用完后请务使用CommandBehavior.CloseConnection 参数关闭connection ) 
        /// </summary> 
        /// <param name="strSql">查询语句</param> 
        /// <param name="parameters">参数列表</param> 
        /// <returns>DbDataReader</returns> 
        public DbDataReader ExecuteReader(string strSql, DbParameter[] parameters)
        {
            DbDataReader dataReader;

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            DB.BindParameters(_db, dbCommand, parameters);
            Logger.Info("method ExecuteReader before execute sql is: " + strSql);

            // Same ownership rule as the parameterless overload: the caller disposes the reader.
            dataReader = (DbDataReader)_db.ExecuteReader(dbCommand);
            Logger.Info("execute success");
            return dataReader;

        }
        #endregion

        #region 执行查询语句，返回DataSet
        /// <summary> 
        /// 执行查询语句，返回DataSet 
        /// </summary> 
        /// <param name="strSql">查询语句</param> 
        /// <returns>DataSet</returns> 
        public DataSet ExecuteDataSet(string strSql)
        {
            DataSet dataSet;

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            Logger.Info("method ExecuteReader before execute sql is: " + strSql);
            // Fills the whole result into memory, so the connection is released before returning;
            // the log text reuses the ExecuteReader label.
            dataSet = _db.ExecuteDataSet(dbCommand);
            Logger.Info("execute success");
            return dataSet;

        }
        /// <summary> 
        /// 执行查询语句，返回DataSet 
        /// </summary> 
        /// <param name="strSql">查询语句</param> 
        /// <param name="parameters">参数列表</param> 
        /// <returns>DataSet</returns> 
        public DataSet ExecuteDataSet(string strSql, DbParameter[] parameters)
        {
            DataSet dataSet;

            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            DB.BindParameters(_db, dbCommand, parameters);

            Logger.Info("method ExecuteReader before execute sql is: " + strSql);
            // Also runs outside the scope transaction.
            dataSet = _db.ExecuteDataSet(dbCommand);
            Logger.Info("execute success");
            return dataSet;
        }
        #endregion

        #region 执行存储过程
        /// <summary> 
        /// 执行存储过程，返回影响的记录数 
        /// </summary> 
        /// <param name="storedProcName">存储过程名</param> 
        /// <returns>影响的记录数</returns> 
        public int RunProcedure(string storedProcName)
        {


            // Builds a stored-procedure command with no parameters, then joins the ambient
            // transaction when one exists, as ExecuteSql does.
            DbCommand dbCommand = _db.GetStoredProcCommand(storedProcName);
            DbTransaction dbTrans = GetScopeTransaction();
            if (dbTrans != null)
            {
                return _db.ExecuteNonQuery(dbCommand, dbTrans);
            }
            else
            {
                return _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Returns the output parameter's value and reports the row count through rowsAffected;
        /// both InParameters and OutParameter must be non-null.
        /// </summary>
        public object RunProcedure(string storedProcName, DbParameter[] InParameters, DbParameter OutParameter, out int rowsAffected)
        {
            DbCommand dbCommand = _db.GetStoredProcCommand(storedProcName);

            // Null entries are skipped, so a sparse array is accepted; the DbParameter objects
            // themselves are added to this command rather than copies.
            foreach (DbParameter parameter in InParameters)
            {
                if (parameter != null)
                {
                    // An input parameter whose Value is null is switched to DBNull.Value so the
                    // provider sends SQL NULL instead of treating the value as unset; output-only
                    // and return-value parameters are left as they are.
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) && parameter.Value == null)
                    {
                        parameter.Value = DBNull.Value;
                    }

                    dbCommand.Parameters.Add(parameter);
                }
            }
            // Only the name, type and size of OutParameter are used; a fresh output parameter is
            // created on the command, so OutParameter itself never receives the result.
            _db.AddOutParameter(dbCommand, OutParameter.ParameterName, OutParameter.DbType, OutParameter.Size);

            DbTransaction dbTrans = GetScopeTransaction();
            if (dbTrans != null)
            {
                rowsAffected = _db.ExecuteNonQuery(dbCommand, dbTrans);
            }
            else
            {
                rowsAffected = _db.ExecuteNonQuery(dbCommand);
            }

            // The value is looked up under the name as rewritten by BuildParameterName, e.g.
            // "RESULT" becomes ":RESULT" on Oracle.
            return _db.GetParameterValue(dbCommand, BuildParameterName(OutParameter.ParameterName));
        }

        #endregion

        #region 执行存储过程，并返回结果集
        /// <summary> 
        /// 执行存储过程，返回结果集 
        /// </summary> 
        public DataSet RunProcedureDataSet(string storedProcName, DbParameter[] parameters)
        {
            // string.Empty fills the tableName argument, which the three-argument RunProcedure
            // does not read.
            return RunProcedure(storedProcName, parameters, string.Empty);
        }

        /// <summary> 
        /// 执行存储过程，返回第一个结果表 
        /// </summary> 
        public DataTable RunProcedureDataTable(string storedProcName, DbParameter[] parameters)
        {
            // Throws IndexOutOfRangeException if the procedure returns no result set.
            return RunProcedureDataSet(storedProcName, parameters).Tables[0];
        }

        /// <summary> 
        /// 执行存储过程，返回结果集 
        /// </summary> 
        /// <param name="storedProcName">存储过程名</param> 
        /// <param name="parameters">参数列表</param> 
        /// <param name="tableName">表名</param> 
        /// <returns>DataSet</returns> 
        public DataSet RunProcedure(string storedProcName, DbParameter[] parameters, string tableName)
        {


            // The given parameters are bound to the command as they are.
            DbCommand dbCommand = _db.GetStoredProcCommand(storedProcName);
            // Parameters are bound by DB.BindParameters, unlike the output overload, which adds
            // them one by one itself.
            DB.BindParameters(_db, dbCommand, parameters);
            // Joining the scope transaction lets the procedure see and take part in uncommitted
            // work from the same scope.
            DbTransaction dbTrans = GetScopeTransaction();
            if (dbTrans != null)
            {
                return _db.ExecuteDataSet(dbCommand, dbTrans);
            }
            else
            {
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        #endregion

        #region 保存数据
        /// <summary>
        /// 保存数据，保存后返回数据集,保存后得到的数据集，可能会因触发器和存储过程修改了某行/列的值，需要返回到客户端
        /// </summary>
        /// <param name="dsOut">save后返回的数据集</param> 
        /// <param name="dsSave">要保存（insert,update,delete）的数据集,包括了结构</param> 
        /// <param name="tableMappings">表名和列名的映射关系</param> 
        /// <param name="primaryKeys">各表的主键</param> 
        /// <param name="keyGens">各表的主键生成器</param> 
        public void SaveData(DataSet dsOut, DataSet dsSave, DataTableMappingCollection tableMappings, string[] primaryKeys, IKeyGen[] keyGens)
        {
            // tableMappings drives the loops; primaryKeys and keyGens are read at the same index
            // i, so both must have at least tableCount entries lined up with the mappings.
            int tableCount = tableMappings.Count;
            DataTable dtSave;

            // GetChanges returns a copy holding only rows in that state, or null when there are
            // none, hence the null checks below; dsSave itself is not changed by the saves.
            DataSet changeDataSet = dsSave.GetChanges(DataRowState.Added);
            DataSet updateDataSet = dsSave.GetChanges(DataRowState.Modified);
            DataSet deleteDataSet = dsSave.GetChanges(DataRowState.Deleted);
            DbTransaction trans = GetScopeTransaction();
            // Inside an existing scope the scope's transaction is used and neither committed nor
            // rolled back here, leaving that to the scope's owner.
            if (trans != null)
            {
                for (int i = 0; i < tableCount; i++)
                {
                    // A table named in the mappings but absent from a change set is skipped rather
                    // than treated as an error.
                    if (changeDataSet!=null && changeDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        dtSave = changeDataSet.Tables[tableMappings[i].DataSetTable];
                        if (dtSave != null && dtSave.Rows.Count > 0)
                            SaveData(changeDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Insert);
                    }
                    if (updateDataSet != null && updateDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        dtSave = updateDataSet.Tables[tableMappings[i].DataSetTable];
                        if (dtSave != null && dtSave.Rows.Count > 0)
                            SaveData(updateDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Update);
                    }
                }
                // Deletes run in reverse mapping order, while inserts and updates run forward:
                // with mappings [Order, OrderLine], inserts go Order then OrderLine, deletes go
                // OrderLine then Order, so child rows go before the parents they reference.
                for (int i = tableCount - 1; i > -1; i--)
                {
                    if (deleteDataSet != null && deleteDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        dtSave = deleteDataSet.Tables[tableMappings[i].DataSetTable];
                        if (dtSave != null && dtSave.Rows.Count > 0)
                        {
                            SaveData(deleteDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Delete);
                        }
                    }
                }
            }
            else
            {
                // 开启事务，让触发器也能在事务内
                using (DbConnection dbConnection = _db.CreateConnection())//尽量用using，因为OracleConnection需要捕获错误，所以用try{}finally{}毫无意义，还不如using减少代码输入
                {
                    dbConnection.Open();
                    // Without a scope, one local transaction spans every table so that a failure
                    // in any table, trigger included, undoes all of them.
                    trans = dbConnection.BeginTransaction();
                    try
                    {
                        for (int i = 0; i < tableCount; i++)
                        {
                            if (changeDataSet != null && changeDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                dtSave = changeDataSet.Tables[tableMappings[i].DataSetTable];
                                if (dtSave != null && dtSave.Rows.Count > 0)
                                    SaveData(changeDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Insert);
                            }
                            if (updateDataSet != null && updateDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                dtSave = updateDataSet.Tables[tableMappings[i].DataSetTable];
                                if (dtSave != null && dtSave.Rows.Count > 0)
                                    SaveData(updateDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Update);
                            }
                        }
                        for (int i = tableCount - 1; i > -1; i--)
                        {
                            if (deleteDataSet != null && deleteDataSet.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                dtSave = deleteDataSet.Tables[tableMappings[i].DataSetTable];
                                if (dtSave != null && dtSave.Rows.Count > 0)
                                {
                                    SaveData(deleteDataSet, dtSave, tableMappings[i], primaryKeys[i], keyGens[i], trans, SaveStatus.Delete);
                                }
                            }
                        }
                        // Commit only after every insert, update and delete across all tables has
                        // succeeded.
                        trans.Commit();
                    }
                    catch
                    {
                        // Any failure rolls back the whole batch and rethrows the original
                        // exception unchanged.
                        trans.Rollback();
                        throw;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }


            // Works on a copy so the caller's dsSave keeps its pending changes.
            DataSet tempSave = dsSave.Copy();
            List<DataRow> list = new List<DataRow>();
            foreach (DataTable dt in tempSave.Tables) 
            {
                foreach (DataRow dr in dt.Rows) 
                {
                    // Added rows are gathered into a list first, because deleting them removes
                    // them from dt.Rows, which would break the foreach enumerating that
                    // collection.
                    if (dr.RowState == DataRowState.Added) 
                    {
                        list.Add(dr);
                    }
                }
            }
            foreach (DataRow dr in list) 
            {
                // Deleting an Added row removes it outright, so AcceptChanges below leaves only
                // the rows that already existed, with their edits accepted and deleted rows gone.
                dr.Delete();
            }
            tempSave.AcceptChanges();
            
            // Pre-existing rows come from the copy, while inserted rows come from changeDataSet,
            // whose rows carry values written back during the insert, such as sequence keys or SQL
            // Server identity values.
            dsOut.Merge(tempSave);
            if (changeDataSet != null)
                dsOut.Merge(changeDataSet);
            // Everything in dsOut ends up Unchanged, so it can be edited and saved again.
            dsOut.AcceptChanges();
        }
        /// <summary>
        /// 保存数据，保存后返回数据集,保存后得到的数据集，可能会因触发器和存储过程修改了某行/列的值，需要返回到客户端
        /// </summary>
        /// <param name="dsOut">save后返回的数据集</param> 
        /// <param name="dsSave">要保存（insert,update,delete）的数据集,包括了结构</param> 
        /// <param name="tables">表名的映射关系</param> 
        /// <param name="primaryKeys">各表的主键</param> 
        /// <param name="keyGens">各表的主键生成器</param> 
        public void SaveData(out DataSet dsOut, DataSet dsSave, string[] tables, string[] primaryKeys, IKeyGen[] keyGens)
        {
            // dsOut is assigned first so it is always a valid, possibly empty, DataSet even on the
            // early return below.
            dsOut = new DataSet();
            DataTableMappingCollection tableMappings = new DataTableMappingCollection();
            foreach (string table in tables)
            {
                DataTable sourceTable = dsSave.Tables[table];
                // dsSave.Tables[table] gives null for an unknown name.
                if (sourceTable != null)
                {
                    // Source and dataset names are identical, so generated SQL uses the DataSet's
                    // table and column names as database names; every column of the table is
                    // mapped.
                    DataTableMapping tableMapping = new DataTableMapping(table, table);
                    foreach (DataColumn sourceColumn in sourceTable.Columns)
                        tableMapping.ColumnMappings.Add(sourceColumn.ColumnName, sourceColumn.ColumnName);
                    tableMappings.Add(tableMapping);
                }
                else
                {
                    // One unknown table name abandons the whole save, returning an empty dsOut
                    // with nothing written for any table.
                    return;
                }
            }
            // Array order of tables becomes mapping order, so parents should be listed before
            // children for insert and delete ordering to hold.
            SaveData(dsOut, dsSave, tableMappings, primaryKeys, keyGens);
        }
        #endregion

        /// <summary>
        /// 添加文本数据（已知：oracle sqlserver）,返回插入记录的返回ID
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="parameterName"></param>
        /// <param name="tableName"></param>
        /// <param name="returnFieldName">返回字段</param>
        /// <param name="value"></param>
        public object InsertText(string strSql, string parameterName, string tableName, string returnFieldName, string value)
        {
            // Only Oracle and SQL Server are handled; for any other Database type nothing is
            // executed and null is returned.
            if (_db is OracleDatabase)
            {
                OracleDatabase oracleDB = _db as OracleDatabase;
                // With a returnFieldName the inserted row is located by its ROWID and that field
                // is read back; otherwise the insert runs and the method returns null.
                if (!string.IsNullOrEmpty(returnFieldName))
                {
                    OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                    // value.Length, the character count, becomes the CLOB parameter size; a null
                    // value throws NullReferenceException here.
                    oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Clob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                    DbTransaction dbTrans = GetScopeTransaction();
                    if (dbTrans != null)
                    {
                        // ExecuteOracleNonQuery is called directly on the OracleCommand, so the
                        // command must be attached to the scope's connection and transaction by
                        // hand.
                        oracleCommand.Connection = (OracleConnection)GetScopeConnection();
                        oracleCommand.Transaction = (OracleTransaction)dbTrans;
                        OracleString rowId;
                        // ExecuteOracleNonQuery yields the ROWID of the inserted row, which is the
                        // only handle used to find it again.
                        oracleCommand.ExecuteOracleNonQuery(out rowId);
                        string sql = "select " + returnFieldName + " from " + tableName + " where rowid = '" + rowId.Value + "'";
                        // The lookup uses the same transaction, since the new row is not yet
                        // committed and other connections cannot see it.
                        return ExecuteScalar(sql, dbTrans);
                    }
                    else
                    {
                        using (OracleConnection oracleConnection = (OracleConnection)oracleDB.CreateConnection()) //尽量用using，因为OracleConnection需要捕获错误，所以用try{}finally{}毫无意义，还不如using减少代码输入
                        {
                            oracleConnection.Open();
                            // A new command from this connection replaces the one built above, so
                            // the CLOB parameter has to be added again.
                            oracleCommand = oracleConnection.CreateCommand();
                            oracleCommand.CommandText = strSql;
                            oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Clob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                            OracleString rowId;
                            oracleCommand.ExecuteOracleNonQuery(out rowId);
                            string sql = "select " + returnFieldName + " from " + tableName + " where rowid = '" + rowId.Value + "'";
                            // No transaction was opened, so the insert is already committed and
                            // the lookup on a separate connection can see the row.
                            return ExecuteScalar(sql);
                        }
                    }
                }
                else
                {
                    // Without a return field this is a plain insert that joins the scope
                    // transaction when present.
                    OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                    oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Clob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                    DbTransaction dbTrans = GetScopeTransaction();
                    if (dbTrans != null)
                    {
                        _db.ExecuteNonQuery(oracleCommand, dbTrans);
                    }
                    else
                    {
                        _db.ExecuteNonQuery(oracleCommand);
                    }
                }
                
            }
            else if (_db is SqlDatabase)
            {
                SqlDatabase sqlDB = _db as SqlDatabase;
                // Appending scope_identity() in the same batch makes the scalar result the
                // identity value generated by this insert; it is NULL if the table has no identity
                // column.
                strSql = strSql + ";select scope_identity();";
                DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
                sqlDB.AddParameter(dbCommand, parameterName, SqlDbType.NText, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    return _db.ExecuteScalar(dbCommand, dbTrans);
                }
                else
                {
                    return _db.ExecuteScalar(dbCommand);
                }
            }
            // Reached for the Oracle branch without a return field and for unsupported database
            // types.
            return null;
        }

        /// <summary>
        /// 修改文本数据（已支持sqlserver,oracle）
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="parameterName"></param>
        /// <param name="value"></param>
        public void UpdateText(string strSql, string parameterName, string value)
        {
            // Oracle binds value as a CLOB, SQL Server as NText; other database types run nothing.
            if (_db is OracleDatabase)
            {
                OracleDatabase oracleDB = _db as OracleDatabase;
                OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Clob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    _db.ExecuteNonQuery(oracleCommand, dbTrans);
                }
                else
                {
                    _db.ExecuteNonQuery(oracleCommand);
                }
            }
            else if (_db is SqlDatabase)
            {
                // Same ambient-transaction rule as the Oracle branch; no row count is returned.
                SqlDatabase sqlDB = _db as SqlDatabase;
                DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
                sqlDB.AddParameter(dbCommand, parameterName, SqlDbType.NText, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    _db.ExecuteNonQuery(dbCommand, dbTrans);
                }
                else
                {
                    _db.ExecuteNonQuery(dbCommand);
                }
            }
        }

        /// <summary>
        /// 查询文本数据（已知：oracle sqlserver）
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public string GetText(string strSql)
        {
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            object obj = _db.ExecuteScalar(dbCommand);
            // NULL or no row both become String.Empty, so callers cannot tell an empty value from
            // a missing one.
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return String.Empty;
            }
            else
            {
                // Any scalar type is converted with ToString.
                return (string)(obj.ToString());
            }
        }

        /// <summary>
        /// 添加流数据（已知：oracle sqlserver）,返回插入记录的返回ID
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="parameterName"></param>
        /// <param name="tableName"></param>
        /// <param name="returnFieldName">只针对oracle数据库</param>
        /// <param name="value"></param>
        public object InsertBinary(string strSql, string parameterName, string tableName, string returnFieldName, byte[] value)
        {
            // Follows InsertText step for step, binding a BLOB on Oracle and Image on SQL Server.
            if (_db is OracleDatabase)
            {
                OracleDatabase oracleDB = _db as OracleDatabase;
                if (!string.IsNullOrEmpty(returnFieldName))
                {
                    OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                    // value.Length is the byte count used as the BLOB size; a null array throws
                    // here.
                    oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Blob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                    DbTransaction dbTrans = GetScopeTransaction();
                    if (dbTrans != null)
                    {
                        // Attaches the scope's connection and transaction by hand so
                        // ExecuteOracleNonQuery can return the ROWID inside the open transaction.
                        oracleCommand.Connection = (OracleConnection)GetScopeConnection();
                        oracleCommand.Transaction = (OracleTransaction)dbTrans;
                        OracleString rowId;
                        oracleCommand.ExecuteOracleNonQuery(out rowId);
                        string sql = "select " + returnFieldName + " from " + tableName + " where rowid = '" + rowId.Value + "'";
                        return ExecuteScalar(sql, dbTrans);
                    }
                    else
                    {
                        using (OracleConnection oracleConnection = (OracleConnection)oracleDB.CreateConnection()) //尽量用using，因为OracleConnection需要捕获错误，所以用try{}finally{}毫无意义，还不如using减少代码输入
                        {
                            oracleConnection.Open();
                            // New command on the local connection, so the BLOB parameter is bound
                            // again.
                            oracleCommand = oracleConnection.CreateCommand();
                            oracleCommand.CommandText = strSql;
                            oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Blob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                            OracleString rowId;
                            oracleCommand.ExecuteOracleNonQuery(out rowId);
                            string sql = "select " + returnFieldName + " from " + tableName + " where rowid = '" + rowId.Value + "'";
                            return ExecuteScalar(sql);
                        }
                    }
                }
                else
                {
                    OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                    oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Blob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                    DbTransaction dbTrans = GetScopeTransaction();
                    if (dbTrans != null)
                    {
                        _db.ExecuteNonQuery(oracleCommand, dbTrans);
                    }
                    else
                    {
                        _db.ExecuteNonQuery(oracleCommand);
                    }
                }
            }
            else if (_db is SqlDatabase)
            {
                SqlDatabase sqlDB = _db as SqlDatabase;
                // The identity value returned here comes from scope_identity(); returnFieldName
                // and tableName are not used in this branch.
                strSql = strSql + ";select scope_identity();";
                DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
                sqlDB.AddParameter(dbCommand, parameterName, SqlDbType.Image, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    return _db.ExecuteScalar(dbCommand, dbTrans);
                }
                else
                {
                    return _db.ExecuteScalar(dbCommand);
                }
            }

            // Oracle without a return field, and any other database type, end here.
            return null;
        }

        /// <summary>
        /// 更新流数据（已知：oracle sqlserver）
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="parameterName"></param>
        /// <param name="value"></param>
        public void UpdateBinary(string strSql, string parameterName, byte[] value)
        {
            // Oracle binds a BLOB and SQL Server an Image parameter; other database types run
            // nothing.
            if (_db is OracleDatabase)
            {
                OracleDatabase oracleDB = _db as OracleDatabase;
                OracleCommand oracleCommand = (OracleCommand)_db.GetSqlStringCommand(strSql);
                oracleDB.AddParameter(oracleCommand, parameterName, OracleType.Blob, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    _db.ExecuteNonQuery(oracleCommand, dbTrans);
                }
                else
                {
                    _db.ExecuteNonQuery(oracleCommand);
                }
            }
            else if (_db is SqlDatabase)
            {
                SqlDatabase sqlDb = _db as SqlDatabase;
                DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
                sqlDb.AddParameter(dbCommand, parameterName, SqlDbType.Image, value.Length, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Default, value);
                DbTransaction dbTrans = GetScopeTransaction();
                if (dbTrans != null)
                {
                    _db.ExecuteNonQuery(dbCommand, dbTrans);
                }
                else
                {
                    _db.ExecuteNonQuery(dbCommand);
                }
            }
        }

        /// <summary>
        /// 查询流数据（已知：oracle sqlserver）
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public byte[] GetBinary(string strSql)
        {
            DbCommand dbCommand = _db.GetSqlStringCommand(strSql);
            object obj = _db.ExecuteScalar(dbCommand);
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                return null;
            }
            else
            {
                // Throws InvalidCastException if the selected column is not binary.
                return (byte[])(obj);
            }
        }

        #endregion

        #region Protected

        public DbTransaction GetScopeTransaction()
        {
            // With no current DbConnectionScope there is no ambient transaction and callers fall
            // back to their own connection.
            if (DbConnectionScope.Current != null)
            {
                // The scope is asked for a transaction keyed by this database's connection string,
                // so two helpers sharing one connection string share one transaction.
                DbTransaction tran = DbConnectionScope.Current.GetTransaction(_db.ConnectionString);
                return tran;
            }
            return null;
        }

        protected DbConnection GetScopeConnection()
        {
            if (DbConnectionScope.Current != null)
            {
                // Used by the Oracle insert paths, which need the scope's raw connection in
                // addition to its transaction.
                DbConnection connection = DbConnectionScope.Current.GetConnection(_db.ConnectionString);
                return connection;
            }
            return null;
        }
        #endregion
        #region 辅助函数

        public string BuildParameterName(string parameterName)
        {
            if (_db is OracleDatabase)
            {
                // Precondition: parameterName must be non-empty, or indexing [0] throws.
                if (parameterName[0] != ':')
                {
                    // Adds the Oracle bind prefix only if missing, e.g. "NAME" becomes ":NAME" and
                    // ":NAME" is left alone.
                    return parameterName.Insert(0, ":".ToString());
                }
                return parameterName;
            }
            else if (_db is SqlDatabase)
            {
                // SqlDatabase supplies the SQL Server form, e.g. "NAME" becomes "@NAME".
                return _db.BuildParameterName(parameterName);
            }

            // Names pass through unchanged for other database types.
            return parameterName;
        }
        /// <summary>
        /// Picks which of the insert, update and delete commands the private SaveData builds;
        /// SaveData only ever passes Insert, Update or Delete.
        /// </summary>
        private enum SaveStatus
        {
            Insert,
            Update,
            Delete,
            All
        }


        /// <summary>
        /// 支持了新增，删除，修改
        /// </summary>
        private void SaveData(DataSet dsSave, DataTable table, DataTableMapping tableMapping, string pk, IKeyGen keyGen, DbTransaction transaction, SaveStatus saveStatus)
        {
            DbCommand insertCommand = null;
            DbCommand updateCommand = null;
            DbCommand deleteCommand = null;
            // Only the command matching the rows in this change table is built, which suffices
            // because GetChanges put rows of one state in each table; the other commands stay
            // null.
            if (saveStatus == SaveStatus.All)
            {
                insertCommand = GetInserCommand(table, tableMapping, pk);
                updateCommand = GetUpdateCommand(table, tableMapping, pk);
                deleteCommand = GetDeleteCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Insert)
            {
                insertCommand = GetInserCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Update)
            {
                updateCommand = GetUpdateCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Delete)
            {
                deleteCommand = GetDeleteCommand(table, tableMapping, pk);
            }
            // Keys from a SequenceKeyGen are written into added rows before saving so the INSERT
            // carries them; other key generators are not called here.
            if (keyGen != null && keyGen is SequenceKeyGen)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Added)
                        row[tableMapping.ColumnMappings[pk].DataSetColumn] = keyGen.GenKey();
                }
            }
            // The adapter runs the commands for each row of table.TableName in dsSave inside
            // transaction and writes returned values, such as an identity, back into those rows.
            _db.UpdateDataSet(dsSave, table.TableName, insertCommand, updateCommand, deleteCommand, transaction);

        }

        private DbType GetDBType(Type type)
        {
            // String is the fallback, so any type not listed, e.g. int, bool or Guid, is sent as
            // DbType.String.
            DbType dbType = DbType.String;
            // Floating types are also sent as Decimal: a double column becomes DbType.Decimal.
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
            {
                dbType = DbType.Decimal;
            }
            if (type == typeof(string))
            {
                dbType = DbType.String;
            }
            if (type == typeof(DateTime))
            {
                dbType = DbType.DateTime;
            }
            return dbType;

        }
        private DbCommand GetSelectCommand(DataTable table, DataTableMapping tableMapping)
        {
            // Lists every mapped source column; e.g. mappings ID and NAME on T give "SELECT
            // ID,NAME FROM T".
            StringBuilder sqlBuilder = new StringBuilder("SELECT ");
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                sqlBuilder.Append(columnMapping.SourceColumn);
                sqlBuilder.Append(",");
            }
            // Removes the trailing comma left by the loop.
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            sqlBuilder.Append(" FROM ");
            sqlBuilder.Append(tableMapping.SourceTable);

            DbCommand dbCommand = _db.GetSqlStringCommand(sqlBuilder.ToString());
            return dbCommand;

        }
        private DbCommand GetInserCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            StringBuilder sqlBuilder = new StringBuilder("INSERT INTO ");
            sqlBuilder.Append(tableMapping.SourceTable);
            sqlBuilder.Append(" (");
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                // On SQL Server an auto-increment key is left out of the column list so the
                // database generates it; on Oracle every mapped column, key included, is inserted.
                if (_db is SqlDatabase
                    && String.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase )
                    && table.Columns[pk].AutoIncrement)
                { }
                else
                {
                    sqlBuilder.Append(columnMapping.SourceColumn);
                    sqlBuilder.Append(",");
                }
            }
            // Drops the trailing comma after the last column.
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            sqlBuilder.Append(") VALUES (");
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                // The VALUES list must skip exactly the same column as the column list so the two
                // stay aligned.
                if (_db is SqlDatabase
                    && String.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase)
                    && table.Columns[pk].AutoIncrement)
                { }
                else
                    sqlBuilder.Append(BuildParameterName(columnMapping.SourceColumn) + ",");
            }
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            sqlBuilder.Append(") ");
            // Here pk is used as a DataSet column name, so on SQL Server the table must have a
            // column named pk or this throws.
            if (_db is SqlDatabase
                && table.Columns[pk].AutoIncrement)
            {
                // e.g. ID auto-increment and NAME on T give "INSERT INTO T (NAME) VALUES (@NAME)
                // ;SELECT scope_identity() AS ID"; on Oracle the same mappings give "INSERT INTO T
                // (ID,NAME) VALUES (:ID,:NAME) ".
                sqlBuilder.Append(";SELECT scope_identity() AS " + pk);
            }
            DbCommand dbCommand = _db.GetSqlStringCommand(sqlBuilder.ToString());
            if (_db is SqlDatabase
                && table.Columns[pk].AutoIncrement)
            {
                // Makes the adapter copy the first returned row into the DataRow, so the new
                // identity lands in the row's ID column and later reaches dsOut.
                dbCommand.UpdatedRowSource = System.Data.UpdateRowSource.FirstReturnedRecord;
            }
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                // Each parameter is named after the source column, reads the row's Current value
                // from the mapped DataSet column, and takes its DbType from GetDBType.
                if (_db is SqlDatabase
                    && String.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase)
                    && table.Columns[pk].AutoIncrement)
                { }
                else
                    _db.AddParameter(dbCommand, columnMapping.SourceColumn, GetDBType(table.Columns[columnMapping.DataSetColumn].DataType), ParameterDirection.Input, columnMapping.DataSetColumn, DataRowVersion.Current, null);
            }
            return dbCommand;
        }
        private DbCommand GetUpdateCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE ");
            sqlBuilder.Append(tableMapping.SourceTable);
            sqlBuilder.Append(" SET ");
            // The key is compared case-insensitively and left out of SET, so only non-key columns
            // are updated; e.g. ID and NAME give "UPDATE T SET NAME = @NAME WHERE ID = @PK_ID ".
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                if (String.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                sqlBuilder.Append(columnMapping.SourceColumn);
                sqlBuilder.Append(" = ");
                sqlBuilder.Append(BuildParameterName(columnMapping.SourceColumn));
                sqlBuilder.Append(",");
            }
            // Precondition: at least one non-key column must be mapped, or this removes the space
            // after SET instead of a trailing comma.
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            sqlBuilder.Append(" WHERE ");
            sqlBuilder.Append(pk);
            sqlBuilder.Append(" = ");
            // The "PK_" prefix keeps the key parameter apart from any SET parameter of the same
            // column.
            sqlBuilder.Append(BuildParameterName("PK_" + pk));
            sqlBuilder.Append(" ");
            DbCommand dbCommand = _db.GetSqlStringCommand(sqlBuilder.ToString());
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                if (String.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                // SET values use each row's Current version, i.e. the edited values.
                _db.AddParameter(dbCommand, columnMapping.SourceColumn, GetDBType(table.Columns[columnMapping.DataSetColumn].DataType), ParameterDirection.Input, columnMapping.DataSetColumn, DataRowVersion.Current, null);
            }
            // The key parameter is bound to the dataset column named pk and uses its original
            // value, so a changed key still matches the row by its old value.
            _db.AddParameter(dbCommand, "PK_" + pk, GetDBType(table.Columns[pk].DataType), ParameterDirection.Input, pk, DataRowVersion.Original, null);
            return dbCommand;
        }
        private DbCommand GetDeleteCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            // e.g. key ID on T gives "DELETE T WHERE ID = :PK_ID " on Oracle.
            StringBuilder sqlBuilder = new StringBuilder("DELETE ");
            sqlBuilder.Append(tableMapping.SourceTable);
            sqlBuilder.Append(" WHERE ");
            sqlBuilder.Append(pk);
            sqlBuilder.Append(" = ");
            sqlBuilder.Append(BuildParameterName("PK_" + pk));
            sqlBuilder.Append(" ");
            DbCommand dbCommand = _db.GetSqlStringCommand(sqlBuilder.ToString());
            // The key parameter reads the DataSet column named pk, so that column must exist in
            // the change table.
            _db.AddParameter(dbCommand, "PK_" + pk, GetDBType(table.Columns[pk].DataType), ParameterDirection.Input, pk, DataRowVersion.Current, null);
            return dbCommand;
        }
        #endregion
    }
}
