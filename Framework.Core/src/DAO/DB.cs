/*
 * Wraps Enterprise Library Database objects behind static helpers. A default Database is built
 * once from configuration in the static constructor; named databases are resolved from
 * configuration, and Oracle or SQL Server databases can be built from a raw connection string and
 * wrapped in a container-resolved IDBHelper. The provider checks (IsOracle/IsSqlServer) drive
 * three things: the statement delimiter used when running script files, the parameter-name prefix,
 * and the DatabaseType that picks SqlParameter or OracleParameter. Overloads that take no
 * database, or a null IDBHelper, fall back to the default database, so the default configuration
 * decides the provider for them.
 */
using System;

using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.IO;
using System.Text.RegularExpressions;
using Framework.Core.Log;
using Framework.Core.Web.Container;

namespace Framework.Core.DAO
{
    public class DB
    {
        /// <summary>
        /// 系统库文件名
        /// </summary>
        public const string SM_DB_NAME = "SystemManage";
        /// <summary>
        /// 工作流库
        /// </summary>
        public const string WORKFLOW_DB_NAME = "WorkFlow";
        /// <summary>
        /// 业务库
        /// </summary>
        public const string BUSINESS_DB_NAME = "Business";
        /// <summary>
        /// 消息中心数据库
        /// </summary>
        public const string MESSAGE_CENTER_DB_NAME = "MessageCenter";
        /// <summary>
        /// 全新的系统管理（权限部分）库
        /// </summary>
        public const string RFSM_DB_NAME = "ElrerenSystemManage";

        /// <summary>
        /// Assigned only in the static constructor. Default, the parameterless
        /// IsOracle/IsSqlServer, GetDatabase with an empty name and BuildParameterName all read it.
        /// </summary>
        private static Database _db = null;
        private static readonly ILogger logger;

        /// <summary>
        /// Runs once, before the first use of any DB member. If CreateDatabase throws, for example
        /// because no default database is configured, type initialization fails and every later
        /// access to DB throws TypeInitializationException.
        /// </summary>
        static DB()
        {
            logger = new FileLogger();
            _db = DatabaseFactory.CreateDatabase();
        }

        public static Database Default
        {
            get
            {                
                return _db;
            }
        }

        /// <summary>
        /// A null or empty baseName yields the default database's connection string; any other name
        /// builds a Database from configuration only to read its string.
        /// </summary>
        public static string GetConnectString(string baseName)
        {
            return GetDatabase(baseName).ConnectionString;
        }

        /// <summary>
        /// A null or empty name returns the shared default instance; any other name asks
        /// DatabaseFactory for a Database on every call, and unknown names surface as the factory's
        /// exception.
        /// </summary>
        public static Database GetDatabase(string baseName)
        {
            Database db = Default;
            if (!string.IsNullOrEmpty(baseName))
                db = DatabaseFactory.CreateDatabase(baseName);

            return db;
        }

        public static Database GetDatabase(string connectString, DatabaseType dbType)
        {
            // The factory is used only by the GenericDatabase branch below; the Oracle and SQL
            // Server branches build their own provider-specific Database and ignore it.
            DbProviderFactory factory = null;
            if (DatabaseType.Oracle == dbType)
                factory = System.Data.OracleClient.OracleClientFactory.Instance;
            else if (DatabaseType.SqlServer == dbType)
                factory = System.Data.SqlClient.SqlClientFactory.Instance;

            // A DatabaseType value outside the two named members falls through to GenericDatabase.
            Database db = DatabaseType.Oracle == dbType ? (Database)new OracleDatabase(connectString)
                : DatabaseType.SqlServer == dbType ? (Database)new SqlDatabase(connectString)
                : new GenericDatabase(connectString, factory);
            return db;
        }

        public static IDBHelper GetDbHelper(string connectString, DatabaseType dbType)
        {
            Database db = GetDatabase(connectString, dbType);
            // The helper's database is overwritten with the one just built, so GetDbType(dbHelper)
            // and IsOracle(dbHelper) report this connection's provider rather than the default's.
            IDBHelper dbHelper = UContainer.Resolve<IDBHelper>();
            dbHelper.database = db;

            return dbHelper;
        }

        /// <summary>
        /// Probes by opening and closing a connection. Any exception is logged and turned into
        /// false, including a null db, whose CreateConnection call throws inside the try.
        /// </summary>
        public static bool TestDatabaseConnection(Database db)
        {
            try
            {
                System.Data.IDbConnection conn = db.CreateConnection();
                conn.Open();
                conn.Close();
                return true;
            }
            catch (Exception e)
            {
                logger.Error(string.Format("Unable to connect to database.{0}", e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file, splits it into statements with a provider-specific delimiter and
        /// runs them all in one transaction. Any failure rolls back every statement of the script
        /// and rethrows the error wrapped with the script path.
        /// </summary>
        public static void ExecuteSqlScript(String scriptFilePath, String baseName)
        {
            logger.Info("Executing script: " + scriptFilePath);
            Database db = GetDatabase(baseName);
            // The delimiter is resolved before the file is opened, so a database that is neither
            // Oracle nor SQL Server throws before any reading or connecting.
            String delimiter = GetDelimiter(db);

            using (StreamReader r = new StreamReader(scriptFilePath))
            {
                String sqlStr = r.ReadToEnd();

                using (DbConnection connection = db.CreateConnection())
                {
                    connection.Open();
                    // Every statement runs through this transaction; ExecuteNonQuery(command,
                    // transaction) uses the transaction's connection, which keeps the whole script
                    // atomic.
                    DbTransaction transaction = connection.BeginTransaction();

                    try
                    {
                        // The delimiter is matched only when followed by optional whitespace and a
                        // newline. Multiline makes SQL Server's "^go" match only at a line start,
                        // and IgnoreCase accepts GO. Example: "A\nGO\nB\nGO" splits into "A\n" and
                        // "B\nGO", and the replace below turns the last piece into "B\n". For
                        // Oracle, "x;\ny;" splits into "x" and "y;", which becomes "y".
                        String regexPattern = delimiter + "\\s*\\n";
                        // Split script
                        String[] sqlStatements = Regex.Split(sqlStr, regexPattern,
                                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        // Remove delimiters from last statement
                        sqlStatements[sqlStatements.Length - 1] =
                                            Regex.Replace(sqlStatements[sqlStatements.Length - 1],
                        delimiter, string.Empty, RegexOptions.IgnoreCase | RegexOptions.Multiline);

                        foreach (String sqlCmd in sqlStatements)
                        {
                            // Pieces that are empty or whitespace-only are skipped, such as the
                            // empty last piece left when the script ends with a delimiter and a
                            // newline.
                            if (sqlCmd.Trim().Length > 0)
                            {
                                logger.Info("Executing the follwing command: " + sqlCmd);
                                DbCommand command = db.GetSqlStringCommand(sqlCmd);
                                db.ExecuteNonQuery(command, transaction);
                            }
                        }

                        logger.Info("Committing transaction for script: " + scriptFilePath);
                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        // The rollback happens before logging. The thrown exception keeps the
                        // original error as InnerException.
                        transaction.Rollback();
                        logger.Info("Rolling back transaction for script: " + scriptFilePath);
                        logger.Error(string.Format("An error occured while executing the following script: " + scriptFilePath + "{0}", e.ToString()));
                        throw new Exception("An error occured while executing the following script: " + scriptFilePath, e);
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a regex fragment, not a literal: "^go" anchors GO to a line start, and ";" ends
        /// Oracle statements. Any other Database type, such as GenericDatabase, throws.
        /// </summary>
        private static String GetDelimiter(Database db)
        {
            if (IsSqlServer(db))
            {
                return "^go";
            }
            if (IsOracle(db))
            {
                return ";";
            }
            throw new Exception("Unknown database type.");
        }

        /// <summary>
        /// Checks the default database only.
        /// </summary>
        public static Boolean IsOracle()
        {
            return IsOracle(Default);
        }

        public static Boolean IsSqlServer()
        {
            return IsSqlServer(Default);
        }



        /// <summary>
        /// A null helper falls back to the default database; otherwise the helper's own database
        /// decides.
        /// </summary>
        public static Boolean IsOracle(IDBHelper dbHelper)
        {
            if (dbHelper == null)
            {
                return IsOracle();
            }
            else
            {
                return IsOracle(dbHelper.database);
            }
        }

        public static Boolean IsSqlServer(IDBHelper dbHelper)
        {
            if (dbHelper == null)
            {
                return IsSqlServer();
            }
            else
            {
                return IsSqlServer(dbHelper.database);
            }
        }


        /// <summary>
        /// True only for Enterprise Library OracleDatabase instances, so a GenericDatabase built on
        /// an Oracle provider gives false.
        /// </summary>
        private static Boolean IsOracle(Database db)
        {
            if (db != null && db is OracleDatabase) return true;
            return false;
        }

        private static Boolean IsSqlServer(Database db)
        {
            if (db != null && db is SqlDatabase) return true;
            return false;

        }

        /// <summary>
        /// Always decided by the default database, never by a particular helper. Under Oracle a
        /// missing ':' is prepended, so "id" becomes ":id" and ":id" stays as is; an empty name
        /// throws IndexOutOfRangeException at parameterName[0]. Under SQL Server the default
        /// SqlDatabase formats the name. For other providers the name is returned unchanged.
        /// </summary>
        public static String BuildParameterName(String parameterName)
        {
            if (IsOracle())
            {
                if (parameterName[0] != ':')
                {
                    return parameterName.Insert(0, new String(':', 1));
                }
                else
                    return parameterName;
            }
            else if (IsSqlServer())
            {
                return _db.BuildParameterName(parameterName);
            }
            return parameterName;
        }

        /// <summary>
        /// Each given parameter is re-added to the command as an input parameter, carrying over
        /// only its name, DbType and Value; its direction and provider-specific type are not
        /// copied.
        /// </summary>
        public static void BindParameters(Database db, DbCommand dbCommand, DbParameter[] cmdParms)
        {
            foreach (DbParameter p in cmdParms)
            {
                db.AddInParameter(dbCommand, p.ParameterName, p.DbType, p.Value);
            }
        }

        /// <summary>
        /// QuickMIS数据类型到SqlServer类型转换
        /// </summary>
        /// <param name="pt">数据类型</param>
        /// <returns>SqlServer类型</returns>
        public static System.Data.SqlDbType SqlConvert(ParameterType pt)
        {
            // Banary maps to Image and BigText to NText. Values outside the five members fall to
            // VarChar.
            switch (pt)
            {
                case ParameterType.Int:
                    return System.Data.SqlDbType.Int ;

                case ParameterType.Varchar:
                    return System.Data.SqlDbType.VarChar;

                case ParameterType.DateTime:
                    return System.Data.SqlDbType.DateTime ;

                case ParameterType.Banary:
                    return System.Data.SqlDbType.Image  ;

                case ParameterType.BigText:
                    return System.Data.SqlDbType.NText ;

                default:
                    return System.Data.SqlDbType.VarChar ;
            }
        }

        public static System.Data.OracleClient.OracleType  OracleConvert(ParameterType pt)
        {
            // The Oracle counterpart of SqlConvert: Banary maps to Blob, BigText to Clob, and
            // anything unlisted to VarChar.
            switch (pt)
            {
                case ParameterType.Int:   
                    return System.Data.OracleClient.OracleType.Int32 ;

                case ParameterType.Varchar:
                    return System.Data.OracleClient.OracleType.VarChar;

                case ParameterType.DateTime:
                    return System.Data.OracleClient.OracleType.DateTime  ;

                case ParameterType.Banary:
                    return System.Data.OracleClient.OracleType.Blob  ;

                case ParameterType.BigText:
                    return System.Data.OracleClient.OracleType.Clob  ;

                default:
                    return System.Data.OracleClient.OracleType.VarChar ;
            }
        }

        /// <summary>
        /// Anything that is not an OracleDatabase, including a GenericDatabase, is reported as
        /// SqlServer.
        /// </summary>
        public static DatabaseType GetDbType()
        {
            if ( IsOracle() ) return DatabaseType.Oracle ;

            return DatabaseType.SqlServer ;
        }
        /// <summary>
        /// A null helper is judged by the default database, through IsOracle(IDBHelper).
        /// </summary>
        public static DatabaseType GetDbType(IDBHelper dbHelper)
        {
            if (IsOracle(dbHelper)) return DatabaseType.Oracle;

            return DatabaseType.SqlServer;
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <param name="pt">类型</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameter(DatabaseType dt, string name, Object v, ParameterDirection direction, ParameterType pt )
        {
            // The name is used exactly as given; no prefix is added here. Any dt outside the two
            // members returns null.
            if( dt == DatabaseType.SqlServer)
            {	//----------------SqlServer参数--------------//
                SqlParameter para = new SqlParameter();

                para.ParameterName = name;
                para.Value = v;
                para.Direction = direction;
                para.SqlDbType = SqlConvert(pt);

                return para;
            }
            else if ( dt == DatabaseType.Oracle )
            {	//----------------Oracle参数--------------//
                OracleParameter para = new OracleParameter();

                para.ParameterName = name;
                para.Value =v ;
                para.Direction = direction ;
                para.OracleType = OracleConvert( pt );

                return para;
            }

            return null;
        }
        /// <summary>
        /// The provider comes from the default database.
        /// </summary>
        public static DbParameter CreateSqlParameter(string name, Object v, ParameterDirection direction, ParameterType pt)
        {
            return CreateSqlParameter(GetDbType(), name, v, direction, pt);
        }
        /// <summary>
        /// The provider comes from the helper's database, or from the default database when the
        /// helper is null.
        /// </summary>
        public static DbParameter CreateSqlParameter(IDBHelper dbhelper, string name, Object v, ParameterDirection direction, ParameterType pt)
        {
            return CreateSqlParameter(GetDbType(dbhelper), name, v, direction, pt);
        }

        /// <summary>
        /// 创建参数,不定长度的字符串
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameterVChar(DatabaseType dt, string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(dt, name, v, direction, ParameterType.Varchar);
        }
        public static DbParameter CreateSqlParameterVChar(string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(name, v, direction, ParameterType.Varchar);
        }
        public static DbParameter CreateSqlParameterVChar(IDBHelper dbhelper, string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(dbhelper, name, v, direction, ParameterType.Varchar);
        }

        /// <summary>
        /// 创建参数,整型
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameterInt(DatabaseType dt, string name, string v, ParameterDirection direction)
        {
            // The string value is stored on the parameter as given, not parsed here; only the
            // parameter's declared type becomes Int or Int32.
            return CreateSqlParameter(dt, name, v, direction, ParameterType.Int);
        }
        public static DbParameter CreateSqlParameterInt(string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(name, v, direction, ParameterType.Int);
        }
        public static DbParameter CreateSqlParameterInt(IDBHelper dbhelper, string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(dbhelper, name, v, direction, ParameterType.Int);
        }

        /// <summary>
        /// 创建参数,日期时间
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameterDateTime(DatabaseType dt, string name, string v, ParameterDirection direction)
        {
            // As with the Int variants, the string is stored unparsed while the declared type
            // becomes DateTime.
            return CreateSqlParameter(dt, name, v, direction, ParameterType.DateTime);
        }
        public static DbParameter CreateSqlParameterDateTime(string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(name, v, direction, ParameterType.DateTime);
        }
        public static DbParameter CreateSqlParameterDateTime(IDBHelper dbhelper, string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(dbhelper, name, v, direction, ParameterType.DateTime);
        }

        /// <summary>
        /// 创建参数,二进制
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameterBanary(DatabaseType dt, string name, byte[] v, ParameterDirection direction)
        {
            // The bytes v are the value of an Image or Blob typed parameter.
            return CreateSqlParameter(dt, name, v, direction, ParameterType.Banary);
        }
        public static DbParameter CreateSqlParameterBanary(string name, byte[] v, ParameterDirection direction)
        {
            return CreateSqlParameter(name, v, direction, ParameterType.Banary);
        }
        public static DbParameter CreateSqlParameterBanary(IDBHelper dbhelper, string name, byte[] v, ParameterDirection direction)
        {
            return CreateSqlParameter(dbhelper, name, v, direction, ParameterType.Banary);
        }

        /// <summary>
        /// 创建参数,长文本
        /// </summary>
        /// <param name="dt">数据库类型</param>
        /// <param name="name">参数名</param>
        /// <param name="v">参数值</param>
        /// <param name="direction">方向</param>
        /// <returns>参数</returns>
        public static DbParameter CreateSqlParameterBigText(DatabaseType dt, string name, string v, ParameterDirection direction)
        {
            // Chooses NText on SQL Server and Clob on Oracle.
            return CreateSqlParameter(dt, name, v, direction, ParameterType.BigText);
        }
        public static DbParameter CreateSqlParameterBigText(string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(name, v, direction, ParameterType.BigText);
        }
        public static DbParameter CreateSqlParameterBigText(IDBHelper dbhelper, string name, string v, ParameterDirection direction)
        {
            return CreateSqlParameter(dbhelper, name, v, direction, ParameterType.BigText);
        }


        /// <summary>
        /// 数据库类型清单
        /// </summary>
        public enum DatabaseType
        {
            Oracle,
            /// <summary>
            /// GetDbType reports every non-Oracle database as this member.
            /// </summary>
            SqlServer
        }

        /// <summary>
        /// 参数的几种类型，这样可以生成与适应不同数据库的参数对象
        /// </summary>
        public enum ParameterType
        {
            Int,
            Varchar,
            DateTime,
            Banary,
            BigText
        }
    }
}
