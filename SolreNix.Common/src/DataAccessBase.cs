/*
 * Saves DataSet rows to a relational database and answers schema and duplicate-value questions,
 * producing SQL text for either an Oracle database or a catalog-based one with bracketed names.
 * All database work goes through the DBHelper property, which finds its helper from the current
 * web page on first use. Two save paths exist. SaveData(DataSet) and both DeleteData overloads
 * build literal SQL for each row from its "RowStatus" column. The overloads that take table
 * mappings build parameterized commands and pass each table to the library's UpdateDataSet. Each
 * path first checks DBHelper.GetScopeTransaction(): if one exists the work runs under it;
 * otherwise the method opens its own connection and transaction, commits when it succeeds, and
 * rolls back and rethrows on error. Inserts and updates walk the tables in DataSet order, and
 * deletes walk them in reverse, so tables listed earlier are written first and deleted last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SolreNix.Core;
using System.Data;
using SolreNix.Core.DAO;
using Framework.Core.DAO;
using System.Web;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace SolreNix.Common
{
    /// <summary>
    /// Each instance caches one IDBHelper. All SQL text, command building and transaction handling
    /// go through that helper and its database object.
    /// </summary>
    public class DataAccessBase : IDataAccess
    {
        
        /// <summary>
        /// Both format strings are used by FormatDateType. The full timestamp form matches the
        /// Oracle mask 'yyyy-mm-dd hh24:mi:ss' used there, and the date-only form drops the time
        /// part.
        /// </summary>
        private const string DATETIMETYPE_KEY = "yyyy-MM-dd HH:mm:ss";
        private const string DATETYPE_KEY = "yyyy-MM-dd";
        //返回数据库帮助文件，统一初始化
        private IDBHelper dbHelper = null;
        /// <summary>
        /// Resolved lazily on first read and cached in the field after that. A null is not cached,
        /// so later reads retry the lookup. The result stays null when the current handler is not
        /// an EPPage or its DBHelpName is empty. HttpContext.Current must be available on that
        /// first read unless a helper was assigned through the setter beforehand.
        /// </summary>
        public Framework.Core.DAO.IDBHelper DBHelper
        {
            get
            {
                if (dbHelper == null)
                {
                    // The "as" cast gives null for any handler of another type, which leaves the
                    // helper unresolved instead of throwing.
                    EPPage page = HttpContext.Current.Handler as EPPage;
                    if (page != null)
                    {
                        if (!string.IsNullOrEmpty(page.DBHelpName))
                            dbHelper = DBHelperFactory.CreateInstance(page.DBHelpName);
                    }
                }

                return dbHelper;
            }
            set
            {
                dbHelper = value;
            }
        }

        /// <summary>
        /// 检查指定表中的某些字段值与输入的字段值是否有相同的存在
        /// </summary>
        /// <param name="sTableCode">表名</param>
        /// <param name="sFieldCode">字段名数组</param>
        /// <param name="sData">字段值数组</param>
        public bool CheckFieldValueExist(string sTableCode, string[] sFieldCode, object[] sData)
        {
            try
            {
                // sFieldCode and sData are parallel arrays, so sData needs at least as many items
                // as sFieldCode. Blank names are skipped, but the index still advances so each
                // name stays paired with its own value.
                string sSql = "";
                int i = 0;
                // Each usable field adds "name = 'value' and", or "name is null and" for DBNull.
                // For example, {"Code","Name"} with {"A'1", DBNull.Value} gives " Code  = 'A''1'
                // and  Name  is null and ". The trailing "1=1" closes the last "and", and with no
                // usable fields it makes the query count every row.
                while (i < sFieldCode.Length)
                {
                    if (sFieldCode[i] != null && sFieldCode[i].Trim() != "")
                    {
                        if (sData[i] == DBNull.Value)
                            sSql += " " + sFieldCode[i] + "  is null and ";
                        else
                            sSql += " " + sFieldCode[i] + "  = '" + EscapeSqlString(sData[i].ToString()) + "' and ";
                    }
                    ++i;
                }
                //处理Oracle中的关键字处理
                if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                    sSql = "select Count(1) from " + sTableCode + "  where " + sSql + "1=1";
                else
                    sSql = "select Count(1) from [" + sTableCode + "] where " + sSql + "1=1";
                // Count(1) comes back as the single cell of the first row. It is parsed as an int,
                // and any count above zero means a matching row exists.
                return (int.Parse(DBHelper.ExecuteDataSet(sSql).Tables[0].Rows[0][0].ToString()) > 0);
            }
            catch (System.Exception exc)
            {
                // Any exception, such as an unknown table, a null helper or arrays of different
                // lengths, returns false, the same answer as "no match".
                return false;
            }
        }



        /// <summary>
        /// 检查指定表中的某些字段值与输入的字段值是否有相同的存在(排除传入的主键的值)
        /// </summary>
        /// <param name="sTableCode">表名</param>
        /// <param name="sFieldCode">字段名数组</param>
        /// <param name="sData">字段值数组</param>
        /// <param name="sPKField">主键字段</param>
        /// <param name="sPKValue">主键字段对应的值</param>
        public bool CheckFieldValueExistExceptTheValue(string sTableCode, string[] sFieldCode, object[] sData, string sPKField, string sPKValue)
        {
            try
            {
                // Builds the same condition list as CheckFieldValueExist, but without a leading
                // space per term and without brackets around the table name for any database.
                string sSql = "";
                int i = 0;
                while (i < sFieldCode.Length)
                {
                    if (sFieldCode[i] != null && sFieldCode[i].Trim() != "")
                    {
                        if (sData[i] != DBNull.Value)
                            sSql = sSql + sFieldCode[i] + " = '" + EscapeSqlString(sData[i].ToString()) + "' and ";
                        else
                            sSql = sSql + sFieldCode[i] + " is null and ";
                    }
                    ++i;
                }
                // The primary-key test closes the trailing "and". For example, fields {"Code"}
                // with {"X"} and key Id = "7" gives "select Count(1) from T where Code = 'X' and
                // Id  <> '7'", which ignores the row being edited.
                sSql = "select Count(1) from " + sTableCode + " where " + sSql + " " + sPKField + "  <> '" + EscapeSqlString(sPKValue) + "'";
                return (int.Parse(DBHelper.ExecuteDataSet(sSql).Tables[0].Rows[0][0].ToString()) > 0);
            }
            catch (System.Exception exc)
            {
                // As in CheckFieldValueExist, every failure is reported as false.
                return false;
            }
        }


        /// <summary>
        /// 删除数据库中的数据
        /// </summary>
        /// <param name="deleteList">要删除的数据列表</param>
        public void DeleteData(List<IDeleteData> deleteList)
        {
            // On Oracle the statements, each ending in ";", become one anonymous PL/SQL block that
            // starts with "begin " and is closed with "end; " before it runs. Other databases
            // receive the bare ";"-separated batch.
            string sSaveSql = "";//存储主外键数据SQL语句
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                sSaveSql = "begin ";
            //执行数据库操作

            //优先合并事务，如果当前存在事务，则将DELETE合并到当前事务中
            if (DBHelper.GetScopeTransaction() != null)
            {
                // Each item is turned into a "delete ... in (...)" statement by the static
                // GenerateDeleteSql, so one item can remove several keys of one table. Items run
                // in list order.
                deleteList.ForEach(f =>
                    {
                        string sSql = GenerateDeleteSql(f.TableCode, f.PTKName, f.PTKValue);
                        if (sSql != "")
                        {
                            sSaveSql = sSaveSql + sSql + ";";
                        }
                    });
                if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                    sSaveSql = sSaveSql + "end; ";
                // The whole batch goes to the helper in one call without a transaction argument.
                // This is the branch taken when GetScopeTransaction() returned one.
                DBHelper.ExecuteSql(sSaveSql);
            }
            else
            {
                //事务开始执行保存
                using (DbConnection dcConn = DBHelper.database.CreateConnection())
                {
                    // Without a scope transaction a dedicated connection is opened, and the batch
                    // runs inside its own transaction so that either every delete takes effect or
                    // none does.
                    dcConn.Open();
                    DbTransaction tnTnx = dcConn.BeginTransaction();
                    try
                    {
                        deleteList.ForEach(f =>
                        {
                            string sSql = GenerateDeleteSql(f.TableCode, f.PTKName, f.PTKValue);
                            if (sSql != "")
                            {
                                sSaveSql = sSaveSql + sSql + ";";
                            }
                        });
                        if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                            sSaveSql = sSaveSql + "end; ";
                        DBHelper.ExecuteSql(sSaveSql, tnTnx);
                        tnTnx.Commit();
                    }
                    catch
                    {
                        // Rollback undoes the partial batch, and the rethrow keeps the original
                        // exception for the caller.
                        tnTnx.Rollback();
                        throw;
                    }
                    finally
                    {
                        // The connection is closed whether or not the commit succeeded. The using
                        // block disposes it afterwards.
                        dcConn.Close();

                    }

                }
            }
        }

        /// <summary>
        /// 删除数据库中数据
        /// </summary>
        /// <param name="dsSave">要删除的的DATASET</param>
        public void DeleteData(DataSet dsSave)
        {

            // Every table in dsSave must have a "RowStatus" column whose trimmed text converts to
            // an int. A missing column or non-numeric text throws before anything is executed.
            int i, iTableCount = dsSave.Tables.Count;
            string sSql = "";
            string sSaveSql = "";//存储主外键数据SQL语句
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                sSaveSql = "begin ";
            //执行数据库操作

            //优先合并事务，如果当前存在事务，则将DELETE合并到当前事务中
            if (DBHelper.GetScopeTransaction() != null)
            {

                // Tables are visited from last to first. When parent tables come before their
                // child tables in the DataSet, rows that reference a parent are deleted before the
                // parent.
                for (i = iTableCount - 1; i > -1; i--)
                {
                    //进行每行数据操作
                    foreach (DataRow dr in dsSave.Tables[i].Rows)
                    {
                        sSql = "";
                        // Only rows marked SaveStatus.Delete produce a statement; rows with any
                        // other status are left alone. The row's DataRowState is not checked here,
                        // so a row already in the Deleted state would throw when its RowStatus is
                        // read.
                        if (Convert.ToInt32(dr["RowStatus"].ToString().Trim()) == (int)SaveStatus.Delete)
                        {
                            // The statement keys on the first primary-key column of the row's
                            // DataTable, so that table needs a PrimaryKey set.
                            sSql = GenerateDeleteSql(dr);
                        }
                        if (sSql != "")
                        {
                            sSaveSql = sSaveSql + sSql + ";";
                        }
                    }
                }
                if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                    sSaveSql += "end; ";
                // As in the list overload, the collected batch runs in one call under the scope
                // transaction.
                DBHelper.ExecuteSql(sSaveSql);
            }
            else
            {
                //事务开始执行保存
                using (DbConnection dcConn = DBHelper.database.CreateConnection())
                {
                    dcConn.Open();
                    DbTransaction tnTnx = dcConn.BeginTransaction();
                    try
                    {


                        for (i = iTableCount - 1; i > -1; i--)
                        {
                            //进行每行数据操作
                            foreach (DataRow dr in dsSave.Tables[i].Rows)
                            {
                                sSql = "";
                                if (Convert.ToInt32(dr["RowStatus"].ToString().Trim()) == (int)SaveStatus.Delete)
                                {
                                    sSql = GenerateDeleteSql(dr);
                                }
                                if (sSql != "")
                                {
                                    sSaveSql = sSaveSql + sSql + ";";
                                }
                            }
                        }
                        if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                            sSaveSql += "end; ";
                        // The batch runs once on the new transaction and is committed only after
                        // the whole text succeeds.
                        DBHelper.ExecuteSql(sSaveSql, tnTnx);
                        tnTnx.Commit();
                    }
                    catch
                    {
                        // Any failure in generating or running the batch rolls back and rethrows.
                        tnTnx.Rollback();
                        throw;
                    }
                    finally
                    {
                        dcConn.Close();

                    }
                }
            }

        }

        /// <summary>
        /// 处理时间类型的相关问题
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        private string FormatDateType(string Date)
        {
            IFormatProvider fmProvider;
            // The parsing culture follows the thread's current culture, but only zh-CN, en-US and
            // ru-RU are matched. Any other culture name falls back to ru-RU.
            System.Globalization.CultureInfo cinfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            switch (cinfo.Name.ToUpper())
            {
                case "ZH-CN":
                    fmProvider = new System.Globalization.CultureInfo("zh-CN");
                    break;
                case "EN-US":
                    fmProvider = new System.Globalization.CultureInfo("en-US");
                    break;
                case "RU-RU":
                    fmProvider = new System.Globalization.CultureInfo("ru-RU");
                    break;
                default:
                    fmProvider = new System.Globalization.CultureInfo("ru-RU");
                    break;
            }

            // DateTime.Parse with the chosen culture reads the text that DateTime.ToString()
            // produced in FormatFieldDataForSql. Under en-US, for example, "03/04" is read as
            // month 3, day 4. Text that does not parse throws FormatException to the caller.
            System.DateTime datetime = System.DateTime.Parse(Date, fmProvider);

            string st;
            //如果存储的值采用的是年月日拼接，则去除时分秒拼接
            if ((datetime.Hour.ToString().Trim() == "0") && (datetime.Minute.ToString().Trim() == "00") && (datetime.Second.ToString().Trim() == "00"))
            {
                // The date-only branch writes just yyyy-MM-dd.
                st = datetime.ToString(DATETYPE_KEY);
            }
            else
            {
                st = datetime.ToString(DATETIMETYPE_KEY);
            }

            // Oracle needs an explicit to_date with a mask matching DATETIMETYPE_KEY. Other
            // databases get a plain quoted literal, for example '... 13:05:09' in yyyy-MM-dd
            // HH:mm:ss form.
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                return "to_date('" + st + "','yyyy-mm-dd hh24:mi:ss')";
            else
                return "'" + st + "'";
        }

        /// <summary>
        /// 将字符串值中的单引号转义，用于拼接SQL字符串常量
        /// </summary>
        /// <param name="value">字符串值</param>
        /// <returns></returns>
        private static string EscapeSqlString(string value)
        {
            // A null value is passed through unchanged, so callers concatenating the result get an
            // empty segment.
            if (value == null)
                return value;
            // Doubling single quotes lets the value sit between quotes as one literal. For
            // example, O'Neil becomes O''Neil.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 将不同的值格式化成SQL语句识别的字符
        /// </summary>
        /// <param name="fieldValue">字段值</param>
        /// <param name="fieldType">字段类型</param>
        /// <returns></returns>
        private string FormatFieldDataForSql(object fieldValue, Type fieldType)
        {
            // DBNull becomes the SQL keyword null without quotes, whatever the column type.
            if (fieldValue == DBNull.Value)
                return "null";

            switch (fieldType.FullName)
            {
                case "System.Boolean":
                    // Booleans become 1 or 0.
                    return (Convert.ToBoolean(fieldValue) ? "1" : "0");
                case "System.String":
                
                    // Strings get the N prefix to form a Unicode literal. The content is passed
                    // through CStringFormat.SqlStrFormat2 before quoting.
                    return "N'" + CStringFormat.SqlStrFormat2(fieldValue.ToString()) + "'";
                case "System.DateTime":
                    // Dates are formatted by the runtime and then parsed back in FormatDateType,
                    // so the result depends on the current thread culture.
                    return FormatDateType(fieldValue.ToString());
                default:
                    // Numbers and other types use the invariant culture, so 1234.5 stays "1234.5"
                    // and does not become "1234,5" under ru-RU.
                    return Convert.ToString(fieldValue, System.Globalization.CultureInfo.InvariantCulture); ;
            }

        }


        /// <summary>
        /// 生成行的删除SQL语句
        /// </summary>
        /// <param name="drInfo">要生成的DataRow</param>
        private string GenerateDeleteSql(DataRow drInfo)
        {
            string sSql, sTableCode, sPK;

            sTableCode = drInfo.Table.TableName;
            // PrimaryKey[0] requires the DataTable to have a primary key; otherwise the index
            // throws. Any further key columns are ignored.
            sPK = drInfo.Table.PrimaryKey[0].ColumnName;

            // The key value is always quoted as a string literal, even for numeric keys. Reading
            // drInfo[sPK] needs a row that is not in the Deleted state, which is why SaveData
            // calls RejectChanges before getting here.
            sSql = "delete " + sTableCode + " where " + sPK +
                " = '" + EscapeSqlString(drInfo[sPK].ToString()) + "'";

            return sSql;
        }

        /// <summary>
        /// 生成Delete Sql语句
        /// </summary>
        /// <param name="tableCode">表名</param>
        /// <param name="pkName">PK列名</param>
        /// <param name="pkValue">PK值</param>
        public static string GenerateDeleteSql(string tableCode, string pkName, string pkValue)
        {
            // A comma-separated key list is expanded into several quoted items. For example,
            // "1,2,3" becomes "1','2','3", which the surrounding quotes turn into in
            // ('1','2','3'). A string whose first comma is at position 0 is left as a single item.
            if (pkValue.IndexOf(",") > 0)
            {
                pkValue = pkValue.Replace(",", "','");
            }
            // The expanded list goes through CStringFormat.SqlStrFormat before it is wrapped in
            // "in ('...')".
            return "delete from  " + tableCode + " where " + pkName + " in ('" + CStringFormat.SqlStrFormat(pkValue) + "')";
        }

        /// <summary>
        /// 为行数据生成插入语句
        /// </summary>
        /// <param name="drInfo">要生成的DataRow</param>
        private string GenerateInsertSql(DataRow drInfo)
        {
            string sSql, sSqlValues, sTableCode;

            // The DataTable name is used directly as the target table, so it must match the
            // database table.
            sTableCode = drInfo.Table.TableName;
            sSql = "insert into " + sTableCode + "(";
            sSqlValues = "values (";
            //单独为每个字段赋值
            foreach (DataColumn dc in drInfo.Table.Columns)
            {
                // The "RowStatus" control column and a column named "<table>.ts" are left out of
                // the statement, compared case-insensitively. Every other column is written.
                if (dc.ColumnName.ToLower() != "RowStatus".ToLower() && dc.ColumnName.ToLower() != sTableCode.ToLower() + ".ts")
                {
                    sSql = sSql + " " + dc.ColumnName + ",";

                    //对于NULL值作特殊处理
                    if (drInfo[dc.ColumnName] == DBNull.Value)
                        sSqlValues += "null,";
                    else
                        sSqlValues = sSqlValues + FormatFieldDataForSql(drInfo[dc.ColumnName], dc.DataType) + " ,";
                }
            }
            // TrimEnd removes the last comma of each list. For example, columns Id=5 and Flag=true
            // give "insert into T( Id, Flag) values (5 ,1 )": the values text "values (5 ,1 ,"
            // loses its final comma, and the space before it stays.
            sSql = sSql.TrimEnd(',') + ")";
            sSqlValues = sSqlValues.TrimEnd(',') + ")";
            sSql = (sSql + " " + sSqlValues);
            return sSql;

        }

        /// <summary>
        /// Generates the modify SQL.
        /// </summary>
        /// <param name="drInfo">The dr info.</param>
        /// <returns></returns>
        private string GenerateModifySql(DataRow drInfo)
        {
            string sTableCode, sPK, sSql;
            sTableCode = drInfo.Table.TableName;
            // The first primary-key column is used for the WHERE clause and is left out of the SET
            // list, so this statement never changes the key.
            sPK = drInfo.Table.PrimaryKey[0].ColumnName;

            sSql = "update " + sTableCode + " set ";
            foreach (DataColumn dc in drInfo.Table.Columns)
            {
                // The same RowStatus and "<table>.ts" exclusions as in GenerateInsertSql apply,
                // plus the key column.
                if (dc.ColumnName.ToLower() != "RowStatus".ToLower() &&
                    dc.ColumnName.ToLower() != sTableCode.ToLower() + ".ts" &&
                    dc.ColumnName.ToLower() != sPK.ToLower())
                {
                    //NULL值特殊处理
                    if (drInfo[dc.ColumnName] == DBNull.Value)
                        sSql = sSql + " " + dc.ColumnName + " = null,";
                    else
                        sSql = sSql + dc.ColumnName + " = " +
                            FormatFieldDataForSql(drInfo[dc.ColumnName], dc.DataType) + " ,";

                }
            }
            if (sSql.Length > 0)
            {
                // sSql already holds "update ... set", so the where clause is added every time.
                // For example, Id=7 with Name changed gives "update T set Name = N'...' where Id =
                // '7'" once the trailing comma is trimmed.
                sSql = sSql.TrimEnd(',') + " where " + sPK +
                    " = '" + EscapeSqlString(drInfo[sPK].ToString()) + "'";
            }
            return sSql;
        }

        /// <summary>
        /// 得到关系型数据库的类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private DbType GetDBType(Type type)
        {
            // The mapping is coarse. decimal, double and float map to Decimal, and DateTime maps
            // to DateTime. Every other type, including int, bool and Guid, falls through to
            // String, so the provider converts those parameter values.
            DbType dbType = DbType.String;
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

        /// <summary>
        /// 得到删除方法的实例。主要用户DataAdapter
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <param name="tableMapping">表的映射</param>
        /// <param name="pk">主键字段</param>
        /// <returns></returns>
        private DbCommand GetDeleteCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            // Produces "DELETE <source table> WHERE <pk> = <param>". The parameter is named "PK_"
            // + pk through BuildParameterName, so it matches the name registered below.
            StringBuilder commandText = new StringBuilder("DELETE ");
            commandText.Append(tableMapping.SourceTable);
            commandText.Append(" WHERE ");
            commandText.Append(pk);
            commandText.Append(" = ");
            commandText.Append(DBHelper.BuildParameterName("PK_" + pk));
            commandText.Append(" ");

            DbCommand dbCommand = this.DBHelper.database.GetSqlStringCommand(commandText.ToString());

            // The parameter's source column is pk, so the data adapter fills it from each row's
            // key when the delete command runs.
            DBHelper.database.AddParameter(dbCommand,
                 "PK_" + pk, GetDBType(table.Columns[pk].DataType),
                 ParameterDirection.Input, pk, DataRowVersion.Current, null);
            return dbCommand;
        }

        /// <summary>
        /// 返回DataTable“有关表”信息
        /// </summary>
        /// <param name="tableName">表名称</param>
        public DataTable GetFKRefByOtherTables(string tableName)
        {
            string sSql = null;
            // Oracle lists the referencing tables and columns from user_constraints: foreign-key
            // ('R') constraints whose referenced primary-key ('P') constraint belongs to
            // tableName. The other branch reads the same thing from sysobjects and sysforeignkeys.
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
            {
                sSql = "SELECT t2.table_name as UseRefTableName ,t2.column_name as UseRefColumnName\r\n" +
                       "                        FROM User_Constraints t\r\n"+
                       "                        inner join User_Constraints t1 on t1.constraint_type = 'P'\r\n" +
                       "                                     and t1.constraint_name = t.r_constraint_name\r\n" +
                       "                                     and t1.table_name = '" + EscapeSqlString(tableName.ToUpper()) + "'\r\n" +
                       "                        left outer join user_cons_columns t2 on t2.table_name = t.table_name \r\n"+
                       "                                    and t2.constraint_name =  t.constraint_name\r\n" +
                       "                        WHERE t.constraint_type = 'R' ";
            }
            else
            {
                sSql = "SELECT   UseRefTableName = object_name(b.fkeyid)\r\n"+
                       "\t                        ,UseRefColumnName =(SELECT name FROM syscolumns WHERE colid=b.fkey AND id=b.fkeyid)\r\n"+
                       "                        FROM sysobjects a\r\n"+
                       "\t                        join sysforeignkeys b on a.id=b.constid\r\n"+
                       "\t                        join sysobjects c on a.parent_obj=c.id\r\n"+
                       "                        where a.xtype='f' AND c.xtype='U'\r\n"+
                       "\t                        and object_name(b.rkeyid)= ";
                sSql += "'" + EscapeSqlString(tableName.ToUpper()) + "'";
            }
            DataSet ds = DBHelper.ExecuteDataSet(sSql);
            // null is returned when the helper yields no DataSet or no tables. An empty table
            // means the query ran but found no references.
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// 得到插入方法的DbCommand实例
        /// </summary>
        /// <param name="table">要插入数据的DataTable</param>
        /// <param name="tableMapping">当前DataTable的列关系映射</param>
        /// <param name="pk">主键字段</param>
        /// <returns></returns>
        private DbCommand GetInserCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            StringBuilder sbCommandText = new StringBuilder("INSERT INTO ");
            sbCommandText.Append(tableMapping.SourceTable);
            sbCommandText.Append(" (");

            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                // A SqlDatabase with an AutoIncrement key column leaves the key out of the column
                // list, so the server assigns it. On Oracle, or without AutoIncrement, the key is
                // inserted like any other column.
                if (!((DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)
                    && string.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase)
                    && table.Columns[pk].AutoIncrement))
                {
                    sbCommandText.Append(columnMapping.SourceColumn);
                    sbCommandText.Append(",");
                }
            }

            // Removes the comma after the last column name before the VALUES list starts.
            sbCommandText.Remove(sbCommandText.Length - 1, 1);
            sbCommandText.Append(") VALUES (");

            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                //不响应主键设置
                if (!((DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)
                    && string.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase)
                    && table.Columns[pk].AutoIncrement))
                {
                    // Parameter names are built from the source column names and match the names
                    // passed to AddParameter below.
                    sbCommandText.Append(DBHelper.BuildParameterName(columnMapping.SourceColumn) + ",");
                }
            }

            sbCommandText.Remove(sbCommandText.Length - 1, 1);
            sbCommandText.Append(") ");
            //主键为自增IDENTITY情况时
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase
                && table.Columns[pk].AutoIncrement)
            {
                // For an identity key the new value is selected back in the same command and
                // aliased as the key column's name.
                sbCommandText.Append(";SELECT scope_identity() AS " + pk);
            }

            DbCommand dbCommand = DBHelper.database.GetSqlStringCommand(sbCommandText.ToString());


            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase && table.Columns[pk].AutoIncrement)
            {
                // FirstReturnedRecord makes the data adapter copy that selected row into the
                // DataRow, so the inserted row gets its server-generated key.
                dbCommand.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            }

            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                //不响应主键设置
                if (!((DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)
                    && string.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase)
                    && table.Columns[pk].AutoIncrement))
                {
                    // Each parameter is named after the source column and bound to the DataSet
                    // column, with its DbType taken from GetDBType for the column's runtime type.
                    DBHelper.database.AddParameter(dbCommand, columnMapping.SourceColumn,
                        GetDBType(table.Columns[columnMapping.DataSetColumn].DataType), ParameterDirection.Input,
                        columnMapping.DataSetColumn, DataRowVersion.Current, null);
                }

            }

            return dbCommand;
        }

        /// <summary>
        /// 返回DataTable“相关表的受限制索引信息”。哪本表的哪列
        /// </summary>
        /// <param name="tableName">表名称</param>
        public DataTable GetRestrictFKSInfo(string tableName)
        {
            string sSql = null;
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
            {
                // Oracle finds the foreign-key columns of tableName and the table and column each
                // one references. This text ends with "con.table_name = ", and the shared line
                // after the if/else completes it.
                sSql = "select distinct (col.column_name) as OwnKeyName ,\r\n                r.table_name as RefKeyTableName,\r\n                r.column_name  as  RefKeyColumnName       \r\n                　　from\r\n                　　user_constraints con,\r\n                　　user_cons_columns col,\r\n                　　 (select t2.table_name,\r\n                             t2.column_name,\r\n                             t1.r_constraint_name\r\n                             　　from user_constraints t1,\r\n                             user_cons_columns t2                 \r\n                             　　where t1.r_constraint_name = t2.constraint_name\r\n                             　　and t1.table_name ='" + EscapeSqlString(tableName.ToUpper()) + "'" +
                              "                    \r\n                             　　) r\r\n                　　where con.constraint_name = col.constraint_name\r\n                　　and con.r_constraint_name = r.r_constraint_name\r\n                　　and con.table_name = ";
            }
            else
            {
                // The catalog version reads the same three columns from sysforeignkeys and
                // syscolumns. It ends with "object_name(b.fkeyid) = ", which is completed by the
                // same shared append.
                sSql = "SELECT \r\n\t                             OwnKeyName=(SELECT name FROM syscolumns WHERE colid=b.fkey AND id=b.fkeyid)\r\n"+
                       "\t                            ,RefKeyTableName = object_name(b.rkeyid)\r\n"+
                       "\t                            ,RefKeyColumnName=(SELECT name FROM syscolumns WHERE colid=b.rkey AND id=b.rkeyid)\r\n"+
                       "                            FROM sysobjects a\r\n"+
                       "\t                            join sysforeignkeys b on a.id=b.constid\r\n"+
                       "\t                            join sysobjects c on a.parent_obj=c.id\r\n"+
                       "                            where a.xtype='f' AND c.xtype='U' and object_name(b.fkeyid) = ";
            }
            // Both branches end open at a comparison. This one append adds the uppercased, escaped
            // table name for either database.
            sSql +=  "'" + EscapeSqlString(tableName.ToUpper()) + "'";
            DataSet ds = DBHelper.ExecuteDataSet(sSql);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Like the other schema queries, this returns null when there is no result table.
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// 返回DataTable“表的UQ受限键”
        /// </summary>
        /// <param name="tableName">表名称</param>
        public DataTable GetRestrictUQInfoByTable(string tableName)
        {
            string sSql = null;

            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
            {
                // Lists the columns of the table's unique ('U') constraints together with each
                // constraint name. A constraint over several columns gives one row per column.
                sSql = " select col.column_name as ColName ,col.table_name as tbname, con.constraint_name as UniqueName\r\n" +
                       "                         from user_constraints con, user_cons_columns col\r\n" +
                       "                         where con.constraint_name = col.constraint_name\r\n" +
                       "                         and con.constraint_type = 'U'\r\n" +
                       "                         and col.table_name =";
            }
            else
            {
                // The catalog version joins index keys to the 'UQ' object of the same name, which
                // gives the same column, table and constraint-name triple.
                sSql = "   SELECT ColName = C.name,tbname = O.Name, UniqueName = OU.name\r\n"+
                       "                              FROM sysindexes IX, sysindexkeys IXK, syscolumns C, sysobjects OU, sysobjects O   \r\n"+
                       "                              WHERE   IX.indid   NOT   IN(0,   255)   \r\n"+
                       "                              AND   IX.id   =   IXK.id   \r\n"+
                       "                              AND   IX.indid   =   IXK.indid   \r\n"+
                       "                              AND   IX.id   =   c.id   \r\n"+
                       "                              AND   IXK.colid   =   C.colid   \r\n"+
                       "                              AND   OU.parent_obj   =   IX.id   \r\n"+
                       "                              AND   OU.xtype   =   'UQ'   \r\n"+
                       "                              AND   OU.name   =   IX.name   \r\n"+
                       "                              AND   O.xtype   =   'U'   \r\n"+
                       "                              AND   O.id   =   IX.id   \r\n"+
                       "                              AND   O.Name =";
            }
            // Both query texts end with "=", so the quoted name is appended here for either
            // database.
            sSql = sSql + "'" + EscapeSqlString(tableName.ToUpper()) + "'";
            DataSet ds = DBHelper.ExecuteDataSet(sSql);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// 得到查询方法的实例。
        /// </summary>
        /// <param name="table">要查一数据的表的DataTable</param>
        /// <param name="tableMapping">对应表的DataTableMapping</param>
        /// <returns></returns>
        private DbCommand GetSelectCommand(DataTable table, DataTableMapping tableMapping)
        {
            // Selects every mapped source column from the source table, with no filter.
            StringBuilder commandText = new StringBuilder("SELECT ");
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                commandText.Append(columnMapping.SourceColumn);
                commandText.Append(",");
            }
            // Drops the comma after the last column name.
            commandText.Remove(commandText.Length - 1, 1);
            commandText.Append(" FROM ");
            commandText.Append(tableMapping.SourceTable);
            return DBHelper.database.GetSqlStringCommand(commandText.ToString());
        }

        /// <summary>
        /// 得到更新方法的实例。
        /// </summary>
        /// <param name="table">更新数据的table</param>
        /// <param name="tableMapping">当前table的DataTable，一一对应关系。查询用</param>
        /// <param name="pk">主键</param>
        /// <returns></returns>
        private DbCommand GetUpdateCommand(DataTable table, DataTableMapping tableMapping, string pk)
        {
            StringBuilder commandText = new StringBuilder("UPDATE ");
            commandText.Append(tableMapping.SourceTable);
            commandText.Append(" SET ");
            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                // Every mapped column except the key, compared case-insensitively, is placed in
                // the SET list with a parameter named after its source column.
                if (!string.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase))
                {
                    commandText.Append(columnMapping.SourceColumn);
                    commandText.Append(" = ");
                    commandText.Append(DBHelper.BuildParameterName(columnMapping.SourceColumn));
                    commandText.Append(",");
                }
            }
            commandText.Remove(commandText.Length - 1, 1);
            commandText.Append(" WHERE ");

            // The WHERE clause uses the separate "PK_" parameter, so the key's SET entry and its
            // lookup value do not share a parameter name.
            commandText.Append(pk);
            commandText.Append(" = ");
            commandText.Append(DBHelper.BuildParameterName("PK_" + pk));
            commandText.Append(" ");

            DbCommand dbCommand = DBHelper.database.GetSqlStringCommand(commandText.ToString());


            foreach (DataColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                if (!string.Equals(columnMapping.SourceColumn, pk, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Parameters are added in the same order as the SET columns, which keeps the
                    // parameter names aligned with the placeholders in the text.
                    DBHelper.database.AddParameter(dbCommand, columnMapping.SourceColumn,
                        GetDBType(table.Columns[columnMapping.DataSetColumn].DataType), ParameterDirection.Input,
                        columnMapping.DataSetColumn, DataRowVersion.Current, null);
                }
            }
            // The key parameter is registered last, matching the WHERE placeholder.
            DBHelper.database.AddParameter(dbCommand,
                 "PK_" + pk, GetDBType(table.Columns[pk].DataType),
                 ParameterDirection.Input, pk, DataRowVersion.Current, null);
            return dbCommand;
        }

        /// <summary>
        /// 保存DataSet到数据库,如果表是垮表，则以物理表存储.
        /// </summary>
        /// <param name="dsSave">要保存到数据库中的数据</param>
        public void SaveData(DataSet dsSave)
        {
            // Each table needs a "RowStatus" column holding an integer SaveStatus. Rows whose
            // status is not Insert, Update or Delete produce no statement.
            int i, iTableCount = dsSave.Tables.Count;
            string sSql = "";
            string sSaveSql = ""; //存储主外键数据SQL语句
            if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                sSaveSql = "begin ";
            //执行数据库操作

            //优先合并事务，如果当前存在事务，则将DELETE合并到当前事务中
            DbTransaction dcTnx = DBHelper.GetScopeTransaction();
            // With a scope transaction, each generated statement runs at once on that transaction.
            // Nothing is batched here, so the "begin " prefix set above is not used on this path.
            if (dcTnx != null)
            {
                // First pass: inserts and updates in table order, so earlier tables, typically
                // parents, get their rows before later tables refer to them.
                for (i = 0; i < iTableCount; i++)
                {
                    //进行每行数据操作
                    foreach (DataRow dr in dsSave.Tables[i].Rows)
                    {
                        sSql = "";
                        // Rows in the Deleted state are skipped here, because their current values
                        // cannot be read. The second pass handles them.
                        if (dr.RowState == DataRowState.Deleted)
                            continue;
                        switch (Convert.ToInt32(dr["RowStatus"].ToString().Trim()))
                        {
                            case (int)SaveStatus.Insert:
                                sSql = GenerateInsertSql(dr);
                                break;
                            case (int)SaveStatus.Update:
                                sSql = GenerateModifySql(dr);
                                break;
                        }
                        if (!string.IsNullOrEmpty(sSql))
                        {
                            DBHelper.ExecuteSql(sSql, dcTnx);
                        }
                    }
                }
                // Second pass: deletes in reverse table order, so later tables lose their rows
                // before the earlier tables they may refer to.
                for (i = iTableCount - 1; i > -1; i--)
                {
                    foreach (DataRow dr in dsSave.Tables[i].Rows)
                    {
                        sSql = "";
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            // RejectChanges brings back a removed row so that its RowStatus and
                            // key can be read. It also reverts any other pending edits to that row
                            // in the caller's DataSet.
                            dr.RejectChanges();//DataRowState.Deleted 类型
                        }
                        // The statement is chosen only by RowStatus. A restored row is deleted
                        // only if it is marked Delete, and a row never removed from the DataTable
                        // but marked Delete is also deleted.
                        if (Convert.ToInt32(dr["RowStatus"].ToString().Trim()) == (int)SaveStatus.Delete)
                        {
                            sSql = GenerateDeleteSql(dr);
                        }

                        if (!string.IsNullOrEmpty(sSql))
                        {
                            DBHelper.ExecuteSql(sSql, dcTnx);
                        }
                    }
                }
            }
            else
            {
                //事务开始执行保存
                using (DbConnection dcConn = DBHelper.database.CreateConnection())
                {
                    dcConn.Open();
                    // Without a scope transaction, all statements from both passes are collected
                    // into one text and run once on a new transaction.
                    dcTnx = dcConn.BeginTransaction();
                    try
                    {
                        for (i = 0; i < iTableCount; i++)
                        {
                            //进行每行数据操作
                            foreach (DataRow dr in dsSave.Tables[i].Rows)
                            {
                                if (dr.RowState == DataRowState.Deleted)
                                {
                                    continue;
                                }
                                else
                                {
                                    sSql = "";
                                    switch (Convert.ToInt32(dr["RowStatus"].ToString().Trim()))
                                    {
                                        case (int)SaveStatus.Insert:
                                            sSql = GenerateInsertSql(dr);
                                            break;
                                        case (int)SaveStatus.Update:
                                            sSql = GenerateModifySql(dr);
                                            break;
                                    }


                                    if (!string.IsNullOrEmpty(sSql))
                                    {
                                        // Statements are joined with ";" so that on Oracle they
                                        // form the body of the "begin ... end;" block.
                                        sSaveSql = sSaveSql + sSql + ";";
                                    }
                                }
                            }
                        }
                        for (i = iTableCount - 1; i > -1; i--)
                        {
                            foreach (DataRow dr in dsSave.Tables[i].Rows)
                            {
                                sSql = "";
                                if (dr.RowState == DataRowState.Deleted)
                                {
                                    dr.RejectChanges();//DataRowState.Deleted 类型
                                }
                                if (Convert.ToInt32(dr["RowStatus"].ToString().Trim()) == (int)SaveStatus.Delete)
                                {
                                    sSql = GenerateDeleteSql(dr);
                                }

                                if (!string.IsNullOrEmpty(sSql))
                                {
                                    sSaveSql = sSaveSql + sSql + ";";
                                }
                            }
                        }

                        if (DBHelper.database is Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase)
                            sSaveSql = sSaveSql == "begin " ? "" : sSaveSql + "end; ";
                        if (!string.IsNullOrEmpty(sSaveSql))
                        {
                            DBHelper.ExecuteSql(sSaveSql, dcTnx);
                        }

                        // The commit comes after the single execute, so either every statement
                        // takes effect or the rollback discards them all.
                        dcTnx.Commit();
                    }
                    catch
                    {
                        dcTnx.Rollback();
                        throw;
                    }
                    finally
                    {
                        dcConn.Close();

                    }

                }
            }
        }

        /// <summary>
        /// 保存一个DataSet的数据到数据库
        /// </summary>
        /// <param name="dsOut">DataSet实例dsOut包含所有更改。新添加行将被会送回原DataSet</param>
        /// <param name="dsSave">DataSet包含要保存的数据</param>
        /// <param name="tables">每张表对应的实体表的表名称</param>
        /// <param name="primaryKeys">实体表主键名</param>
        public void SaveData(out DataSet dsOut, DataSet dsSave, string[] tables, string[] primaryKeys, IKeyGen[] keyGens)
        {
            // dsOut is always assigned before anything else, so it is never left unset even when
            // the method returns early.
            dsOut = new DataSet();

            DataTableMappingCollection tableMappingCollection = new DataTableMappingCollection();
            foreach (string tableName in tables)
            {
                DataTable dt = dsSave.Tables[tableName];
                // A name in tables with no matching DataTable stops the whole save, with nothing
                // written and dsOut left empty. Any tables already mapped are dropped too.
                if (dt == null) return;
                // Every mapping uses the DataTable name as the database table name. Its column
                // mappings list the columns in DataTable order, which the key-generation lookup in
                // the last SaveData overload relies on.
                DataTableMapping tableMapping = new DataTableMapping(tableName, tableName);
                foreach (DataColumn dc in dt.Columns)
                {
                    tableMapping.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                }
                tableMappingCollection.Add(tableMapping);
            }

            // primaryKeys and keyGens are matched to the mappings by position, so each needs an
            // entry for every name in tables. A keyGens entry can be null.
            SaveData(dsOut, dsSave, tableMappingCollection, primaryKeys, keyGens);
        }

        /// <summary>
        /// 保存一个DataSet的数据到数据库
        /// </summary>
        /// <param name="dsOut">DataSet实例dsOut包含所有更改。新添加行将被会送回原DataSet</param>
        /// <param name="dsSave">包含要保存的数据的DataSet</param>
        /// <param name="tableMappings">每张表对应的实体表的表名称</param>
        /// <param name="primaryKeys">对应每张表的实体表的主键名</param>
        /// <param name="keyGens">对应每张表的实体表的主键流水号生成类</param>
        public void SaveData(DataSet dsOut, DataSet dsSave, DataTableMappingCollection tableMappings, string[] primaryKeys, IKeyGen[] keyGens)
        {
            // GetChanges returns a copy holding only rows in the given state, or null when there
            // are none. Each kind is saved separately from its own copy, so dsSave itself is not
            // written through the adapter.
            int i, tableCount = tableMappings.Count;

            //将dsSave中新建的行与被修改的行分离;
            DataSet dsNew = dsSave.GetChanges(DataRowState.Added), dsModify = dsSave.GetChanges(DataRowState.Modified), dsDelete = dsSave.GetChanges(DataRowState.Deleted);

            // The mapping count controls the loops. primaryKeys[i] and keyGens[i] must exist for
            // every i below it.
            DbTransaction dbTrans = DBHelper.GetScopeTransaction();
            if (dbTrans != null)//如果在当前范围内存在事务
            {
                // Inserts and updates go in mapping order. Both happen for one table before the
                // next table is visited.
                for (i = 0; i < tableCount; i++)
                {
                    if (dsNew != null && dsNew.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        DataTable dtTemp = dsNew.Tables[tableMappings[i].DataSetTable];
                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            // Passing dsNew makes the adapter work on the copy of added rows, so
                            // generated keys and identity values are written into dsNew and not
                            // into dsSave.
                            SaveData(dsNew, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Insert);
                        }
                    }
                    if (dsModify != null && dsModify.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        DataTable dtTemp = dsModify.Tables[tableMappings[i].DataSetTable];
                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            SaveData(dsModify, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Update);
                        }
                    }
                }
                // Deletes walk the mappings in reverse, so tables mapped later lose their rows
                // first.
                for (i = tableCount - 1; i > -1; i--)
                {
                    if (dsDelete != null && dsDelete.Tables.Contains(tableMappings[i].DataSetTable))
                    {
                        DataTable dtTemp = dsDelete.Tables[tableMappings[i].DataSetTable];
                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            // Deleted rows are written from the dsDelete copy. The adapter binds
                            // the key parameter from those rows.
                            SaveData(dsDelete, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Delete);
                        }
                    }
                }

            }
            else//进行新的数据库事务
            {
                using (DbConnection dbConn = DBHelper.database.CreateConnection())
                {
                    dbConn.Open();
                    // Without a scope transaction, every per-table save for this call shares one
                    // new transaction, which is committed after the delete pass.
                    dbTrans = dbConn.BeginTransaction();
                    try
                    {
                        for (i = 0; i < tableCount; i++)
                        {
                            if (dsNew != null && dsNew.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                DataTable dtTemp = dsNew.Tables[tableMappings[i].DataSetTable];
                                if (dtTemp != null && dtTemp.Rows.Count > 0)
                                {
                                    SaveData(dsNew, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Insert);
                                }
                            }
                            if (dsModify != null && dsModify.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                DataTable dtTemp = dsModify.Tables[tableMappings[i].DataSetTable];
                                if (dtTemp != null && dtTemp.Rows.Count > 0)
                                {
                                    SaveData(dsModify, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Update);
                                }
                            }
                        }
                        for (i = tableCount - 1; i > -1; i--)
                        {
                            if (dsDelete != null && dsDelete.Tables.Contains(tableMappings[i].DataSetTable))
                            {
                                DataTable dtTemp = dsDelete.Tables[tableMappings[i].DataSetTable];
                                if (dtTemp != null && dtTemp.Rows.Count > 0)
                                {
                                    SaveData(dsDelete, dtTemp, tableMappings[i], primaryKeys[i], keyGens[i], dbTrans, SaveStatus.Delete);
                                }
                            }
                        }
                        // Commit happens only after every insert, update and delete succeeded. Any
                        // exception rolls back and rethrows, and the dsOut building below is then
                        // skipped.
                        dbTrans.Commit();
                    }
                    catch
                    {
                        // Rollback undoes all tables of this call.
                        dbTrans.Rollback();
                        throw;
                    }
                    finally
                    {
                        dbConn.Close();
                    }
                }
            }

            // Builds the result from a copy of dsSave with its Added rows removed. Calling Delete
            // on an Added row takes it out of the table, and AcceptChanges then removes rows that
            // were Deleted and marks the rest Unchanged.
            DataSet myDataSet = dsSave.Copy();
            List<DataRow> deletedRows = new List<DataRow>();
            // Added rows are collected first and removed afterwards, because deleting rows while
            // enumerating a table's Rows would change the collection being enumerated.
            foreach (DataTable myDataTable in myDataSet.Tables)
            {
                foreach (DataRow myDataRow in myDataTable.Rows)
                {
                    if (myDataRow.RowState == DataRowState.Added)
                    {
                        deletedRows.Add(myDataRow);
                    }
                }
            }
            //开始移除所有已经被标记为要删除的行
            foreach (DataRow myDataRow in deletedRows)
            {
                myDataRow.Delete();
            }
            myDataSet.AcceptChanges();
            // Merging dsNew after the copy adds the inserted rows in their saved form, including
            // keys from keyGen or scope_identity, in place of the unsaved originals.
            dsOut.Merge(myDataSet);
            if (dsNew != null) dsOut.Merge(dsNew);
            // AcceptChanges leaves dsOut with no pending changes, so it shows the state of the
            // database after the save.
            dsOut.AcceptChanges();
        }

        /// <summary>
        /// 保存数据库
        /// </summary>
        /// <param name="dsSave">要保存到数据库中的DataSet</param>
        /// <param name="table">包含要保存信息的DataTable,SaveStatus为All时，新增和更新的数据，update传入的table和dsUpdate对应的table的DataRow数相同</param>
        /// <param name="tableMapping">UpateTable与数据库表的映射关系</param>
        /// <param name="pk">主键</param>
        /// <param name="keyGen">主键流水号生成类</param>
        /// <param name="transaction">事务</param>
        public void SaveData(DataSet dsSave, DataTable table, DataTableMapping tableMapping, string pk, IKeyGen keyGen, DbTransaction transaction, SaveStatus saveStatus)
        {

            DbCommand dbCommandInser = null;
            DbCommand dbCommandUpdate = null;
            DbCommand dbCommandDelete = null;
            // Only the command for the requested kind is built; SaveStatus.All builds all three.
            // The adapter is given null for the kinds it does not need, which works because each
            // table passed in holds rows of a single state.
            if (saveStatus == SaveStatus.All)
            {
                dbCommandInser = GetInserCommand(table, tableMapping, pk);
                dbCommandUpdate = GetUpdateCommand(table, tableMapping, pk);
                dbCommandDelete = GetDeleteCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Insert)
            {
                dbCommandInser = GetInserCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Update)
            {
                dbCommandUpdate = GetUpdateCommand(table, tableMapping, pk);
            }
            else if (saveStatus == SaveStatus.Delete)
            {
                dbCommandDelete = GetDeleteCommand(table, tableMapping, pk);
            }

            // For a SequenceKeyGen, each Added row gets a key from GenKey before the update.
            // IndexOfDataSetColumn returns the mapping's position, and that position is used as
            // the row's column index, so the mappings must list columns in DataTable order. A key
            // missing from the mappings gives -1 and throws.
            if (keyGen != null && keyGen is SequenceKeyGen)
            {
                foreach (DataRow dr in table.Rows)
                {
                    if (dr.RowState == DataRowState.Added)
                    {
                        // The key is written into the row before UpdateDataSet, so the INSERT
                        // parameter bound to that column carries the generated value.
                        dr[tableMapping.ColumnMappings.IndexOfDataSetColumn(pk)] = keyGen.GenKey();
                    }
                }
            }

            // UpdateDataSet works on the named table of dsSave, which callers pass as the
            // GetChanges copy. It runs on the given transaction, so commit and rollback stay with
            // the caller.
            DBHelper.database.UpdateDataSet(dsSave, table.TableName, dbCommandInser, dbCommandUpdate, dbCommandDelete, transaction);
        }

    }
}
