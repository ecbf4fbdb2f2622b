/*
 * Builds SQL text and SqlParameter arrays from entity objects by reflection and runs them through
 * SQLPlus. Each entity carries its table name and primary-key property name in properties named by
 * BaseSet.TableName and BaseSet.PrimaryKey. It also carries, for each data property, a companion
 * flag named property name + BaseSet.ViewStatus that decides whether the column is written.
 * Insert, update and delete each go through one builder (GetInsertSQL, GetUpdateSQL, GetDeleteSQL)
 * that returns command text plus an out parameter array. Single-object methods run that text
 * directly. Batch overloads collect texts and parameter arrays in matching index order and pass
 * both to SQLPlus.RunSqlByTransation or RunSqlByTransation2. Read methods assemble select text
 * from a table name, an optional condition and an optional order, then convert the result with
 * DataConvert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Reflection;
using System.Text;
using Common.DataOperation;
using Common.Text;
using Microsoft.ApplicationBlocks.Data;
using LogicLayer.DAL;

namespace HostControler
{
    /// <summary>
    /// Holds only static helpers apart from the constructor; no instance state exists, so all
    /// methods work purely on their arguments.
    /// </summary>
    public class BaseDalControl
    {
        /// <summary>
        /// Static methods do not run this constructor, so only the methods that call
        /// Hosts.CheckHost themselves run that check.
        /// </summary>
        public BaseDalControl()
        {
            Hosts.CheckHost();
        }

        // 执行插入一条记录
        /// <summary>
        /// 添加一个实体对象
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <returns></returns>
        public static int Insert<T>(T obj)
        {
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] paras;
            // An empty objFlag is enough here because only one statement runs, so parameters are
            // named plain @Name.
            strSql = GetInsertSQL(obj, "", out paras);
            // The built text ends with SELECT @@IDENTITY, so the scalar read back is the identity
            // value generated by the insert in this session.
            object returnObj = SQLPlus.ExecuteScalar(CommandType.Text, strSql, paras);
            int recevier = 0;
            try
            {
                // A DBNull scalar, or any value Convert.ToInt32 cannot handle, leaves recevier at
                // 0 because the exception is swallowed. A return of 0 therefore means no id was
                // obtained.
                recevier = Convert.IsDBNull(returnObj) ? 0 : Convert.ToInt32(returnObj);
            }
            catch (Exception)
            { }

            return recevier;

        }

        /// <summary>
        /// 批量添加一个实体对象
        /// </summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="objs">objs</param>
        /// <returns></returns>
        public static int[] Inserts<T>(IList<T> objs)
        {
            // The result array is sized to the list before the empty check, so an empty list
            // returns a zero-length array without touching the database.
            int[] recevier = new int[objs.Count];
            string[] sqls = new string[objs.Count];
            if (objs.Count == 0) return recevier;
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras;
            for (int i = 0; i < objs.Count; i++)
            {
                // The index is used as objFlag so each statement's parameter names differ. For
                // example, a property Title on item 3 becomes @Title3.
                strSql = GetInsertSQL(objs[i], i.ToString(), out paras);
                sqls[i] = strSql.ToString();
                listParas.Add(paras);
            }
            // sqls[i] and listParas[i] describe the same object, so the transaction helper must
            // receive them in this matched order; its result replaces the zero-filled array.
            recevier = SQLPlus.RunSqlByTransation(sqls, listParas);
            return recevier;
        }

        /// <summary>
        /// 添加两个类型的多个对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static int[] Inserts<T1, T2>(T1 obj1, T2 obj2)
        {
            int[] recevier = new int[2];
            string[] arrysSql = new string[2];

            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];


            // Fixed flags "0" and "1" keep the two objects' parameter names apart even when T1 and
            // T2 share property names.
            arrysSql[0] = GetInsertSQL(obj1, "0", out paras1).ToString();
            arrysSql[1] = GetInsertSQL(obj2, "1", out paras2).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);

            recevier = SQLPlus.RunSqlByTransation(arrysSql, listParas);
            return recevier;
        }

        /// <summary>
        /// 添加三个类型的多个对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        public static int[] Inserts<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int[] recevier = new int[3];

            string[] arrysSql = new string[3];

            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];
            SqlParameter[] paras3 = new SqlParameter[0];


            // Flags "0", "1" and "2" keep the three statements' parameter names distinct, and
            // array slots follow argument order.
            arrysSql[0] = GetInsertSQL(obj1, "0", out paras1).ToString();
            arrysSql[1] = GetInsertSQL(obj2, "1", out paras2).ToString();
            arrysSql[2] = GetInsertSQL(obj3, "2", out paras3).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);
            listParas.Add(paras3);

            recevier = SQLPlus.RunSqlByTransation(arrysSql, listParas);
            return recevier;

        }

        /// <summary>
        /// 批量添加 两个对象的多个数据
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static int[] Inserts<T1, T2>(IList<T1> obj1, IList<T2> obj2)
        {
            // The total count sizes both the SQL array and the result; when both lists are empty,
            // a zero-length array is returned with no database call.
            int maxCount = obj1.Count + obj2.Count;
            int[] recevier = new int[maxCount];
            if (maxCount == 0) return recevier;

            StringBuilder strSql = new StringBuilder();
            int index = 0;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras;
            for (int i = 0; i < obj1.Count; i++)
            {
                // The flag is the list prefix "0" followed by the item index, so the first list
                // gives @Name00, @Name01, and the second list, with prefix "1", gives @Name10,
                // @Name11. The leading digit keeps the two lists from producing the same suffix.
                strSql = GetInsertSQL(obj1[i], "0" + i.ToString(), out paras);
                // index keeps counting across both loops, so obj1 statements fill the first slots
                // and obj2 statements follow them. The returned array lines up with that order.
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                strSql = GetInsertSQL(obj2[i], "1" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }

            recevier = SQLPlus.RunSqlByTransation(sqls, listParas);
            return recevier;
        }

        /// <summary>
        /// 批量添加 三个对象的多个数据
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        public static int[] Inserts<T1, T2, T3>(IList<T1> obj1, IList<T2> obj2, IList<T3> obj3)
        {
            // Same scheme as the two-list overload with a third prefix "2". For example, list
            // sizes 2, 1 and 3 give six statements in slots 0–1, 2 and 3–5.
            int maxCount = obj1.Count + obj2.Count + obj3.Count;
            int[] recevier = new int[maxCount];
            if (maxCount == 0) return recevier;

            StringBuilder strSql = new StringBuilder();
            SqlParameter[] paras;
            int index = 0;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();

            for (int i = 0; i < obj1.Count; i++)
            {
                strSql = GetInsertSQL(obj1[i], "0" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                strSql = GetInsertSQL(obj2[i], "1" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj3.Count; i++)
            {
                strSql = GetInsertSQL(obj3[i], "2" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }

            recevier = SQLPlus.RunSqlByTransation(sqls, listParas);
            return recevier;
        }

        /// <summary>
        /// objFlag is appended to every parameter name so several statements built by this method
        /// can carry distinct names. paras is set to an empty array first so the out value is
        /// defined even before the loop runs.
        /// </summary>
        private static StringBuilder GetInsertSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[0];
            //参数设置
            string primaryKeyName = Tools.GetPropertyValue(obj, BaseSet.PrimaryKey) + "";  //获得主键的属性名称
            string primaryKeyValue = Tools.GetPropertyValue(obj, primaryKeyName) + "";     //获得主键名称的值
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + "";        //获得表名称

            // Reflection uses the runtime type of obj, so properties declared on a derived type
            // are included; obj.GetType() throws on a null obj.
            Type type = obj.GetType();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + tableName + "(");

            #region 列名

            string columns = "", values = "";//用于存放参数
            SqlParameter sqlParameter = new SqlParameter();//实例化参数
            ArrayList listSqlParameter = new ArrayList();//迭代并分割属性，添加到数组列表保存
            // Column names and parameter placeholders are appended in the same pass, so the two
            // lists stay in the same order whatever order GetProperties returns.
            foreach (PropertyInfo p in type.GetProperties())
            {
                string name = p.Name;
                string statusName = name + BaseSet.ViewStatus;
                string value = p.GetValue(obj, null) + "";//获得属性值
                string property = name.ToString().ToLower();
                // This skips the primary-key property and the two meta properties naming the key
                // and table. It also skips any property whose name contains the ViewStatus text,
                // which drops the companion flags themselves. Comparisons are case-insensitive.
                if (property != primaryKeyName.ToLower() && property != BaseSet.PrimaryKey.ToLower()
                    && property != BaseSet.TableName.ToLower() && property.IndexOf(BaseSet.ViewStatus.ToLower()) == -1)
                {
                    // Every property that passes the filter must have a companion property named
                    // name + BaseSet.ViewStatus. If it is missing, GetProperty returns null and
                    // the GetValue call throws. A false flag leaves the column out of the insert.
                    bool viewStatus = Convert.ToBoolean(type.GetProperty(statusName).GetValue(obj, null));
                    if (viewStatus == false)
                    {
                        continue;//当不显示字段，跳过
                    }
                    //属性值
                    object type2 = DataConvert.GetSqlDbTypeByDataType(p.PropertyType.FullName);
                    if (type2 != null)
                    {
                        columns += name + ",";
                        // Example: property Price with objFlag "01" gives the placeholder @Price01
                        // and the column list entry Price.
                        string parameter = "@" + name + objFlag;
                        values += parameter + ",";
                        SqlDbType type3 = (SqlDbType)type2;
                        sqlParameter = new SqlParameter(parameter, type3);
                        // The value was turned into a string by + "" above, so it is parsed back
                        // and reformatted as yyyy-MM-dd HH:mm:ss. Fractional seconds are dropped,
                        // e.g. 14:05:09.750 is stored as 14:05:09.
                        if (p.PropertyType.FullName.ToLower() == "system.datetime")
                        {
                            value = Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // Text-like column types are HTML-encoded before storage, so "<b>" is
                        // written as "&lt;b&gt;". Readers of these columns get the encoded form.
                        if (type3 == SqlDbType.NChar || type3 == SqlDbType.NText || type3 == SqlDbType.NVarChar || type3 == SqlDbType.VarChar || type3 == SqlDbType.Text)
                        {
                            value = HttpUtility.HtmlEncode(value);
                        }
                        // The parameter value is always a string. A null property value becomes an
                        // empty string through the + "" conversion, not DBNull.
                        sqlParameter.Value = value;
                        listSqlParameter.Add(sqlParameter);
                    }
                }
            }
            // Each loop iteration appends a trailing comma, so the last one is trimmed here from
            // both lists.
            columns = columns.TrimEnd(',');
            values = values.TrimEnd(',');
            //方程两个参数的使用
            paras = listSqlParameter.ToArray(sqlParameter.GetType()) as SqlParameter[];

            #endregion

            strSql.Append(columns);
            strSql.Append(") values (");
            strSql.Append(values);
            strSql.Append(")");
            // Example result: insert into Goods(Title,Price) values (@Title0,@Price0);SELECT
            // @@IDENTITY; — the trailing select lets Insert read the new key.
            strSql.Append(";SELECT @@IDENTITY;");

            return strSql;
        }

        //执行更新操作
        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="obj">更新的对象</param>
        /// <returns></returns>
        public static bool Update<T>(T obj)
        {
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] paras;
            strSql = GetUpdateSQL(obj, "", out paras);
            // Empty text means GetUpdateSQL found no primary-key value, so nothing is sent to the
            // database and false is returned.
            if (string.IsNullOrEmpty(strSql.ToString()))
            {
                return false;
            }
            else
            {
                int rowAffected = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, paras);
                // True when at least one row was changed; an update matching no row returns false.
                return rowAffected == 0 ? false : true;
            }
        }

        public static bool Updates<T>(IList<T> objs)
        {
            // An empty list returns false without a database call, unlike Inserts, which returns
            // an empty array.
            if (objs.Count == 0) return false;
            bool recevier = true;
            string[] sqls = new string[objs.Count];
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras;

            for (int i = 0; i < objs.Count; i++)
            {
                // The index is the objFlag, and GetUpdateSQL also appends the key value, so
                // parameter names stay distinct per item and per row.
                strSql = GetUpdateSQL(objs[i], i.ToString(), out paras);
                sqls[i] = strSql.ToString();
                listParas.Add(paras);
            }
            // Unlike the insert batches, the update batch result is a single bool from
            // RunSqlByTransation2 rather than one value per statement.
            recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Update<T1, T2>(T1 obj1, T2 obj2)
        {
            int maxCount = 2;
            bool recevier = true;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];

            // Flags "0" and "1" separate the two statements' parameters; the key parameter becomes
            // @tbPK0 and @tbPK1.
            sqls[0] = GetUpdateSQL(obj1, "0", out paras1).ToString();
            sqls[1] = GetUpdateSQL(obj2, "1", out paras2).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);

            recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Update<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int maxCount = 3;
            bool recevier = true;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];
            SqlParameter[] paras3 = new SqlParameter[0];

            // Three statements go into one RunSqlByTransation2 call, in argument order, with flags
            // "0" to "2".
            sqls[0] = GetUpdateSQL(obj1, "0", out paras1).ToString();
            sqls[1] = GetUpdateSQL(obj2, "1", out paras2).ToString();
            sqls[2] = GetUpdateSQL(obj3, "2", out paras3).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);
            listParas.Add(paras3);

            recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Updates<T1, T2>(IList<T1> obj1, IList<T2> obj2)
        {
            // Both lists together empty returns false with no database call; otherwise statements
            // are laid out obj1 first, then obj2.
            int maxCount = obj1.Count + obj2.Count;
            if (maxCount == 0) return false;
            StringBuilder strSql = new StringBuilder();
            int index = 0;
            string[] sqls = new string[maxCount];
            SqlParameter[] paras;
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            for (int i = 0; i < obj1.Count; i++)
            {
                // Prefix "0" plus item index, matching the insert batches; the second list uses
                // prefix "1".
                strSql = GetUpdateSQL(obj1[i], "0" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                strSql = GetUpdateSQL(obj2[i], "1" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            bool recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Updates<T1, T2, T3>(IList<T1> obj1, IList<T2> obj2, IList<T3> obj3)
        {
            // Same layout as the two-list update with a third prefix "2"; an all-empty input
            // returns false.
            int maxCount = obj1.Count + obj2.Count + obj3.Count;
            if (maxCount == 0) return false;
            StringBuilder strSql = new StringBuilder();
            int index = 0;
            string[] sqls = new string[maxCount];
            SqlParameter[] paras;
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            for (int i = 0; i < obj1.Count; i++)
            {
                strSql = GetUpdateSQL(obj1[i], "0" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                strSql = GetUpdateSQL(obj2[i], "1" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            for (int i = 0; i < obj3.Count; i++)
            {
                strSql = GetUpdateSQL(obj3[i], "2" + i.ToString(), out paras);
                sqls[index++] = strSql.ToString();
                listParas.Add(paras);
            }
            bool recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        private static StringBuilder GetUpdateSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[0];
            //参数设置
            string primaryKeyName = Tools.GetPropertyValue(obj, BaseSet.PrimaryKey) + "";  //获得主键的属性名称
            string primaryKeyValue = Tools.GetPropertyValue(obj, primaryKeyName) + "";     //获得主键名称的值
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + "";        //获得表名称

            StringBuilder strSql = new StringBuilder();
            // The key value is the string form of the key property, so a null key gives "" and
            // stops here. A numeric key of 0 gives "0" and still builds an update.
            if (string.IsNullOrEmpty(primaryKeyValue))
            {
                return strSql;
            }

            Type type = obj.GetType();

            strSql.Append("update " + tableName + " set ");

            #region 列名

            string columns = "";
            ArrayList listSqlParameter = new ArrayList();

            // The key placeholder uses a fixed @tbPK prefix, so it cannot collide with column
            // parameters built as @Name + flag + key value.
            string tbPK = "@tbPK" + objFlag;
            string newTbPK = string.Format(" where {0}={1}", primaryKeyName, tbPK);
            // The key's SqlDbType comes from the key property's CLR type. The property must exist
            // and its type must map, because casting a null result to SqlDbType throws.
            var sqlDbType = DataConvert.GetSqlDbTypeByDataType(obj.GetType().GetProperty(primaryKeyName).PropertyType.FullName);
            SqlParameter sqlParameter = new SqlParameter(tbPK, (SqlDbType)sqlDbType);
            sqlParameter.Value = primaryKeyValue;
            listSqlParameter.Add(sqlParameter);

            foreach (PropertyInfo p in type.GetProperties())
            {
                string name = p.Name;
                string statusName = name + BaseSet.ViewStatus;
                string value = p.GetValue(obj, null) + "";//获得属性值
                string property = name.ToString().ToLower();
                if (property != primaryKeyName.ToLower() && property != BaseSet.PrimaryKey.ToLower()
                    && property != BaseSet.TableName.ToLower() && property.IndexOf(BaseSet.ViewStatus.ToLower()) == -1)
                {
                    bool viewStatus = Convert.ToBoolean(type.GetProperty(statusName).GetValue(obj, null));
                    if (viewStatus == false)
                    {
                        continue;//当不显示字段，跳过
                    }
                    //属性值
                    object type2 = DataConvert.GetSqlDbTypeByDataType(p.PropertyType.FullName);
                    if (type2 != null)
                    {
                        // Example: column Title, objFlag "1", key value 57 gives @Title157.
                        // Appending the key value adds a further distinction between rows in one
                        // batch.
                        string parameter = "@" + name + objFlag + primaryKeyValue;
                        columns += name + "=" + parameter + ",";
                        SqlDbType type3 = (SqlDbType)type2;
                        sqlParameter = new SqlParameter(parameter, type3);
                        if (p.PropertyType.FullName.ToLower() == "system.datetime")
                        {
                            value = Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // Same HTML-encoding and date reformatting as the insert builder, so
                        // updated text columns are stored encoded too.
                        if (type3 == SqlDbType.NChar || type3 == SqlDbType.NText || type3 == SqlDbType.NVarChar || type3 == SqlDbType.VarChar || type3 == SqlDbType.Text)
                        {
                            value = HttpUtility.HtmlEncode(value);
                        }
                        sqlParameter.Value = value;
                        listSqlParameter.Add(sqlParameter);
                    }
                }
            }
            columns = columns.TrimEnd(',');
            strSql.Append(columns);
            // The where clause comes last, e.g. "update Goods set Title=@Title157,Price=@Price157
            // where ID=@tbPK1".
            strSql.Append(newTbPK);
            //方程两个参数的使用
            paras = listSqlParameter.ToArray(sqlParameter.GetType()) as SqlParameter[];

            #endregion

            return strSql;
        }

        //执行删除操作
        /// <summary>
        /// 删除指定对象
        /// </summary>
        /// <param name="obj">删除的对象</param>
        /// <returns></returns>
        public static bool Delete<T>(T obj)
        {
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] paras;
            // An empty objFlag suffices for a single statement, giving the parameter name
            // @keyValue.
            strSql = GetDeleteSQL(obj, "", out paras);
            int rowAffected = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, paras);
            // True when at least one row was deleted; a key that matches nothing returns false.
            return rowAffected == 0 ? false : true;
        }

        public static bool Deletes<T>(IList<T> objs)
        {
            // An empty list returns false without a database call; otherwise each item gets its
            // index as flag, e.g. @keyValue0, @keyValue1.
            if (objs.Count == 0) return false;
            bool recevier = true;
            string[] sqls = new string[objs.Count];
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras;

            for (int i = 0; i < objs.Count; i++)
            {
                strSql = GetDeleteSQL(objs[i], i.ToString(), out paras);
                sqls[i] = strSql.ToString();
                listParas.Add(paras);
            }
            recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Deletes<T1, T2>(T1 obj1, T2 obj2)
        {
            int maxCount = 2;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];

            // The flags give @keyValue0 and @keyValue1, so both deletes can share one transaction
            // call.
            sqls[0] = GetDeleteSQL(obj1, "0", out paras1).ToString();
            sqls[1] = GetDeleteSQL(obj2, "1", out paras2).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);

            bool recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }

        public static bool Deletes<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int maxCount = 3;
            string[] sqls = new string[maxCount];
            List<SqlParameter[]> listParas = new List<SqlParameter[]>();
            SqlParameter[] paras1 = new SqlParameter[0];
            SqlParameter[] paras2 = new SqlParameter[0];
            SqlParameter[] paras3 = new SqlParameter[0];

            // Three deletes in argument order, flags "0" to "2", run through one
            // RunSqlByTransation2 call.
            sqls[0] = GetDeleteSQL(obj1, "0", out paras1).ToString();
            sqls[1] = GetDeleteSQL(obj2, "1", out paras2).ToString();
            sqls[2] = GetDeleteSQL(obj3, "2", out paras3).ToString();

            listParas.Add(paras1);
            listParas.Add(paras2);
            listParas.Add(paras3);


            bool recevier = SQLPlus.RunSqlByTransation2(sqls, listParas);
            return recevier;
        }
        public static T GetLisSingletByFied<T>(T obj, string fielName, string FieldValue, int flag, string strCondition, string strOrder)
        {
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + ""; //获得表名称


            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("select top 1  * from {0}", tableName);
            strSql.AppendFormat(" Where {0}=@FieldValue", fielName);
            SqlParameter[] paras = new SqlParameter[] {
                new SqlParameter("@FieldValue",FieldValue)
            };
            if (flag != -1)
            {
                // Example: flag 1 yields "... Where Code=@FieldValue and  Flag='1'".
                strSql.AppendFormat(" and  Flag='{0}'", flag);
            }
            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat("  {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, paras);
            IList<T> list = DataConvert.DataTableToList<T>(dt);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return default(T);
            }
        }
        /// <summary>
        /// Unlike GetLisSingletByFied, this method adds the Where keyword itself, so strCondition
        /// must be a bare predicate. No parameters are passed, so any values must already be in the
        /// condition text.
        /// </summary>
        public static T GetListSingleByCondition<T>(T obj, string strCondition, string strOrder)
        {
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + ""; //获得表名称
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("select top 1  * from {0}", tableName);

            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat(" Where {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            // Passing null here means the query carries no SqlParameters.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return default(T);
            }
        }
        /// <summary>
        /// A flag of -1 returns every row of the table, optionally ordered; any other value filters
        /// on Flag='n'.
        /// </summary>
        public static IList<T> GetListByFlagOrder<T>(T obj, int flag, string order)
        {
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + ""; //获得表名称
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("select * from {0}", tableName);
            if (flag != -1)
            {
                strSql.AppendFormat(" Where Flag='{0}'", flag);
            }
            if (string.IsNullOrEmpty(order) == false)
            {
                strSql.AppendFormat(" order by {0}", order);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }

        protected static StringBuilder GetDeleteSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[0];
            //参数设置
            string primaryKeyName = Tools.GetPropertyValue(obj, BaseSet.PrimaryKey) + "";  //获得主键的属性名称
            string primaryKeyValue = Tools.GetPropertyValue(obj, primaryKeyName) + "";     //获得主键名称的值
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + "";        //获得表名称

            StringBuilder strSql = new StringBuilder();
            // A null key becomes "" through the + "" conversion and stops here, while a numeric
            // key 0 still produces a delete.
            if (string.IsNullOrEmpty(primaryKeyValue))
            {
                return strSql;
            }
            string sqlParaName = "@keyValue" + objFlag;
            strSql.Append(string.Format("delete from {0} where {1}={2}", tableName, primaryKeyName, sqlParaName));
            ArrayList listSqlParameter = new ArrayList();
            // The key property must exist and its type must map to a SqlDbType; otherwise the cast
            // to SqlDbType throws.
            var sqlDbType = DataConvert.GetSqlDbTypeByDataType(obj.GetType().GetProperty(primaryKeyName).PropertyType.FullName);
            SqlParameter sqlParameter = new SqlParameter(sqlParaName, (SqlDbType)sqlDbType);
            sqlParameter.Value = primaryKeyValue;
            listSqlParameter.Add(sqlParameter);
            paras = listSqlParameter.ToArray(sqlParameter.GetType()) as SqlParameter[];

            return strSql;
        }
       

        /// <summary>
        /// 获取指定表所有记录信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IList<T> GetAllEntity<T>()
        {
            // Activator.CreateInstance<T> requires T to have a public parameterless constructor.
            // The instance exists only so the table name can be read from it.
            T obj = Activator.CreateInstance<T>(); //实例化对象
            //参数设置
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + "";        //获得表名称
            string primaryKeyName = Tools.GetPropertyValue(obj, BaseSet.PrimaryKey) + "";  //获得主键的属性名称

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * FROM " + tableName);
            
            // The reader is passed straight to DataConvert.DataReaderToList, which builds the
            // returned list from it.
            SqlDataReader dr = SQLPlus.ExecuteReader(CommandType.Text, strSql);

            return DataConvert.DataReaderToList<T>(dr);
        }

        /// <summary>
        /// 获取指定对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public static T GetObjectByPK<T>(int keyValue)
        {
            // Example: keyValue 5 on table Goods with key ID gives "select * from Goods where
            // ID=5". As an int, the key is formatted directly into the text.
            Hosts.CheckHost();
            T obj = Activator.CreateInstance<T>(); //实例化对象
            
            //参数设置
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + "";        //获得表名称
            string primaryKeyName = Tools.GetPropertyValue(obj, BaseSet.PrimaryKey) + "";  //获得主键的属性名称

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format("select * from {0} where {1}={2}", tableName, primaryKeyName, keyValue));
            
            SqlDataReader dr = SQLPlus.ExecuteReader(CommandType.Text, strSql);

            // DataReaderToObj turns the first matching row into a T.
            return DataConvert.DataReaderToObj<T>(dr);
        }

        /// <summary>
        /// 获取指定条件下的集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="top"></param>
        /// <param name="strCondition"></param>
        /// <param name="strOrder"></param>
        /// <returns></returns>
        public static IList<T> GetTopListByCondition<T>(T obj, int top, string strCondition, string strOrder)
        {
            // The format places top before the table name, e.g. top 10 gives " select top 10  *
            // from Goods Where Flag=1 order by ID desc".
            Hosts.CheckHost();
            string tableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + ""; //获得表名称
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(" select top {1}  * from {0}", tableName, top);

            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat(" Where {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }

        /// <summary>
        /// Same query shape as the object overload, but the table name is given as a string; T only
        /// decides how DataConvert maps the rows.
        /// </summary>
        public static IList<T> GetTopListByCondition2<T>(string tableName, int top, string strCondition, string strOrder)
        {
            Hosts.CheckHost();

            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(" select top {1}  * from {0}", tableName, top);

            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat(" Where {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }
        /// <summary>
        /// An inner query picks the top N id values under the condition and order, and the outer
        /// query joins back on ID to return full rows. The table or view therefore needs an ID
        /// column. When "select" appears after the first character of tableName, as in a
        /// parenthesised query, the outer copy is wrapped in parentheses and aliased b.
        /// </summary>
        public static IList<T> GetTopListByCondition<T>(string tableName, int top, string strCondition, string strOrder)
        {
            Hosts.CheckHost();

            StringBuilder strSql = new StringBuilder();
            if (tableName.ToLower().IndexOf("select") > 0) strSql.AppendFormat("select b.* from ({0}) as b inner join ( select top {1}  id from {0}", tableName, top);
            else strSql.AppendFormat("select b.* from {0} as b inner join ( select top {1}  id from {0}", tableName, top);
            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat(" Where {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            // Example: "Book", 5, "Flag=1", "ID desc" gives "select b.* from Book as b inner join
            // ( select top 5  id from Book Where Flag=1 order by ID desc) as a on a.ID = b.ID".
            strSql.AppendFormat(") as a on a.ID = b.ID");

            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }
        public static IList<T> GetTopListByCondition_GetColomlist<T>(string tableName,string colomlist, int top, string strCondition, string strOrder)
        {
            Hosts.CheckHost();

            StringBuilder strSql = new StringBuilder();
            // colomlist replaces * in the select, e.g. "ID,Title" gives " select top 10 ID,Title
            // from Goods". DataConvert then maps only those columns onto T.
            strSql.AppendFormat(" select top {1} {2} from {0}", tableName, top,colomlist);

            if (string.IsNullOrEmpty(strCondition) == false)
            {
                strSql.AppendFormat(" Where {0}", strCondition);
            }
            if (string.IsNullOrEmpty(strOrder) == false)
            {
                strSql.AppendFormat(" order by {0}", strOrder);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }

        /// <summary>
        /// obj's table name only chooses the query shape. For "book" in any case, the ID-join form
        /// of the string overload above is used; every other type gets the plain top query. Rows
        /// always come from the tableName argument.
        /// </summary>
        public static IList<T> GetTopListByCondition<T>(T obj, string tableName, int top, string strCondition, string strOrder = "")
        {
            StringBuilder strSql = new StringBuilder();
            string objTableName = Tools.GetPropertyValue(obj, BaseSet.TableName) + ""; //获得表名称

            // The comparison lowercases the object's table name, so "Book" and "BOOK" both take
            // the join branch.
            if (objTableName.ToLower() == "book")
            {
              if(tableName.ToLower().IndexOf("select")>0) strSql.AppendFormat("select b.* from ({0}) as b inner join ( select top {1}  id from {0}", tableName, top);
              else strSql.AppendFormat("select b.* from {0} as b inner join ( select top {1}  id from {0}", tableName, top);
              if (string.IsNullOrEmpty(strCondition) == false)
              {
                  strSql.AppendFormat(" Where {0}", strCondition);
              }
              if (string.IsNullOrEmpty(strOrder) == false)
              {
                  strSql.AppendFormat(" order by {0}", strOrder);
              }
              strSql.AppendFormat(") as a on a.ID = b.ID");
          }
          else
          {
              // Same plain form as GetTopListByCondition2: top N rows with an optional Where
              // condition and order.
              strSql.AppendFormat(" select top {1}  * from {0}", tableName, top);

              if (string.IsNullOrEmpty(strCondition) == false)
              {
                  strSql.AppendFormat(" Where {0}", strCondition);
              }
              if (string.IsNullOrEmpty(strOrder) == false)
              {
                  strSql.AppendFormat(" order by {0}", strOrder);
              }
          }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }

        /// <summary>
        /// Runs the caller's text unchanged with no parameters and maps every returned row onto T.
        /// </summary>
        public static IList<T> GetTopListByCondition<T>(string sql)
        {
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql), null);
            IList<T> list = DataConvert.DataTableToList<T>(dt);

            return list;
        }
    }
}
