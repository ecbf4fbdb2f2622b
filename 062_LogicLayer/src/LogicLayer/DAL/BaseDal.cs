/*
 * Builds parameterized INSERT, UPDATE and DELETE statements from entity objects by reflection,
 * runs them singly or as one transaction, and offers two row readers. Each entity supplies its
 * table name and primary-key column name through the properties named by BaseSet.TableName and
 * BaseSet.PrimaryKey. It marks which data properties to write through a companion boolean property
 * whose name is the property name plus BaseSet.ViewStatus. The Get*SQL builders return the SQL
 * text and its SqlParameter array. The single-object methods pass these to SQLPlus. The batch
 * methods collect one statement per object in argument order and hand the arrays to
 * SQLPlus.RunSqlByTransation, which returns IDs, or RunSqlByTransation2, which returns one bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Data.SqlClient;
using System.Collections;
using System.Data;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 常用方法及属性
    /// </summary>
    internal class BaseDal
    {
        #region Insert
        static StringBuilder GetInsertSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[] { };
            // tempPrimaryKey is the key column name read from the entity's PrimaryKey-named
            // property. The TableName-named property gives the table.
            string tempPrimaryKey = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey);
            string tempPrimaryKeyName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, tempPrimaryKey);
            string tempTableName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.TableName);

            Type t = obj.GetType();
            StringBuilder insertSQL = new StringBuilder();
            insertSQL.Append("insert into " + tempTableName + "(");
            string temp1 = "";
            string temp2 = "";
            SqlParameter insertSqlParameter = new SqlParameter();
            ArrayList list = new ArrayList();
            foreach (PropertyInfo p in t.GetProperties())
            {
                string tempName = "" + p.Name;
                string tempViewStatus = tempName + BaseSet.ViewStatus;
                string tempValue = "" + p.GetValue(obj, null);
                string tempNameLower = tempName.ToString().ToLower();
                // This skips the key column, the two metadata properties and every flag property,
                // meaning any name containing the ViewStatus text, compared in lower case. Only
                // data columns are left.
                if (tempNameLower != tempPrimaryKey.ToLower() && tempNameLower != BaseSet.PrimaryKey.ToLower() &&
                    tempNameLower != BaseSet.TableName.ToLower() && tempNameLower.IndexOf(BaseSet.ViewStatus.ToLower()) == -1)
                {
                    // Every remaining property needs a companion flag property, because
                    // GetProperty returns null when none exists and GetValue would then throw.
                    // Only properties whose flag is true are written, so for EmailErrorInfo only
                    // the fields assigned through their setters are inserted.
                    bool isValid = Convert.ToBoolean(t.GetProperty(tempViewStatus).GetValue(obj, null));
                    if (isValid)
                    {
                        // A property whose CLR type has no SqlDbType mapping (a null result) is
                        // left out of the statement without error.
                        object tempTypeObj = Common.DataOperation.DataConvert.GetSqlDbTypeByDataType(p.PropertyType.FullName);
                        if (tempTypeObj != null)
                        {
                            temp1 += Convert.ToString(tempName) + ",";
                            string tempValue1 = "@" + tempName + objFlag;
                            temp2 += tempValue1 + ",";
                            insertSqlParameter = new SqlParameter(tempValue1, (SqlDbType)tempTypeObj);
                            // The value is always passed in its string form, with null becoming an
                            // empty string, and is typed by the SqlDbType chosen above. For
                            // example, an int Flag of 1 is sent as "1".
                            insertSqlParameter.Value = tempValue;
                            list.Add(insertSqlParameter);
                        }
                    }
                }
            }
            temp1 = temp1.TrimEnd(',');
            temp2 = temp2.TrimEnd(',');

            // insertSqlParameter starts as a placeholder instance, so GetType yields SqlParameter
            // even when no column qualified. In that case the array has zero length.
            paras = list.ToArray(insertSqlParameter.GetType()) as SqlParameter[];

            insertSQL.Append(temp1);
            insertSQL.Append(") values (");
            insertSQL.Append(temp2);
            insertSQL.Append(")");
            insertSQL.Append(";SELECT @@IDENTITY;"); //获取当前新增记录的ID值操作                
            return insertSQL;
        }
        internal static int Insert<T>(T obj)
        {
            StringBuilder insertSQL = new StringBuilder();
            SqlParameter[] sqlParameters;
            // objFlag is empty because a lone statement has no parameter names to keep apart.
            insertSQL = GetInsertSQL<T>(obj, "", out sqlParameters);

            //执行插入操作，并返回插入数据的ID值
            object o = SQLPlus.ExecuteScalar(CommandType.Text, insertSQL, sqlParameters);
            // ExecuteScalar yields the @@IDENTITY value from the batch; DBNull maps to 0.
            // Convert.ToInt32 turns the decimal that @@IDENTITY returns into an int.
            int rtInt = Convert.IsDBNull(o) ? 0 : Convert.ToInt32(o);
            return rtInt;
        }
        /// <summary>
        /// 事务
        /// 插入多个实体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objs"></param>
        /// <returns>插入的ID值合集：用于后续一对多、多对多的数据插入操作用</returns>
        internal static int[] Inserts<T>(IList<T> objs)
        {
            // Builds one INSERT per item in list order, using the item index as the parameter
            // suffix (@Email0, @Email1, ...), and runs them all in one transaction. An empty list
            // returns an empty array with no database call, and a null list throws on objs.Count.
            int[] intRe = new int[objs.Count];
            string[] sqlEnumerable = new string[objs.Count];
            if (objs.Count == 0) return intRe;

            StringBuilder insertSQL = new StringBuilder();
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters;
            for (int i = 0; i < objs.Count; i++)
            {
                insertSQL = GetInsertSQL<T>(objs[i], i.ToString(), out sqlParameters);
                sqlEnumerable[i] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行插入操作，并返回插入数据的ID值
            intRe = SQLPlus.RunSqlByTransation(sqlEnumerable, lstParas);
            return intRe;
        }
        /// <summary>
        /// 事务
        /// 插入多个实体对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns>插入的ID值合集：用于后续一对多、多对多的数据插入操作用</returns>
        internal static int[] Inserts<T1, T2>(T1 obj1, T2 obj2)
        {
            // Two objects of possibly different types are inserted in one transaction, obj1 first.
            // The suffixes "0" and "1" keep parameter names apart when both types share a property
            // name such as Flag.
            int[] intRe = new int[2];
            string[] sqlEnumerable = new string[2];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };

            sqlEnumerable[0] = GetInsertSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetInsertSQL<T2>(obj2, "1", out sqlParameters2).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);

            //执行插入操作，并返回插入数据的ID值
            intRe = SQLPlus.RunSqlByTransation(sqlEnumerable, lstParas);
            return intRe;
        }
        /// <summary>
        /// 事务
        /// 插入多个实体对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns>插入的ID值合集：用于后续一对多、多对多的数据插入操作用</returns>
        internal static int[] Inserts<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int[] intRe = new int[3];
            string[] sqlEnumerable = new string[3];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };
            SqlParameter[] sqlParameters3 = new SqlParameter[] { };

            sqlEnumerable[0] = GetInsertSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetInsertSQL<T2>(obj2, "1", out sqlParameters2).ToString();
            sqlEnumerable[2] = GetInsertSQL<T3>(obj3, "2", out sqlParameters3).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);
            lstParas.Add(sqlParameters3);

            //执行插入操作，并返回插入数据的ID值
            intRe = SQLPlus.RunSqlByTransation(sqlEnumerable, lstParas);
            return intRe;
        }
        /// <summary>
        /// 事务
        /// 插入多个实体对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        internal static int[] Inserts<T1, T2>(IList<T1> obj1, IList<T2> obj2)
        {
            // k runs across both lists, so obj1's statements come first and then obj2's, each in
            // list order. A suffix is the list digit followed by the item index; for example, the
            // third item of obj2 gets "12".
            int iCount = obj1.Count + obj2.Count;

            int[] intRe = new int[iCount];
            if (iCount == 0) return intRe;

            StringBuilder insertSQL = new StringBuilder();
            int k = 0;

            string[] sqlEnumerable = new string[iCount];
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters;
            for (int i = 0; i < obj1.Count; i++)
            {
                insertSQL = GetInsertSQL<T1>(obj1[i], "0" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                insertSQL = GetInsertSQL<T2>(obj2[i], "1" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行插入操作，并返回插入数据的ID值
            intRe = SQLPlus.RunSqlByTransation(sqlEnumerable, lstParas);
            return intRe;
        }
        /// <summary>
        /// 插入多个实体对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        internal static int[] Inserts<T1, T2, T3>(IList<T1> obj1, IList<T2> obj2, IList<T3> obj3)
        {
            // Same scheme as the two-list overload extended to three lists: statements are ordered
            // obj1, obj2, obj3, with suffix prefixes "0", "1" and "2". An all-empty input returns
            // an empty array without a database call.
            int iCount = obj1.Count + obj2.Count + obj3.Count;

            int[] intRe = new int[iCount];
            if (iCount == 0) return intRe;

            StringBuilder insertSQL = new StringBuilder();
            SqlParameter[] sqlParameters;
            int k = 0;

            string[] sqlEnumerable = new string[iCount];
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            for (int i = 0; i < obj1.Count; i++)
            {
                insertSQL = GetInsertSQL<T1>(obj1[i], "0" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                insertSQL = GetInsertSQL<T2>(obj2[i], "1" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj3.Count; i++)
            {
                insertSQL = GetInsertSQL<T3>(obj3[i], "2" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = insertSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行插入操作，并返回插入数据的ID值
            intRe = SQLPlus.RunSqlByTransation(sqlEnumerable, lstParas);
            return intRe;
        }
        #endregion

        #region Update
        static StringBuilder GetUpdateSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[] { };
            string tempPrimaryKey = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey);//主键名
            string tempPrimaryKeyName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, tempPrimaryKey);//主键值
            string tempTableName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.TableName);

            StringBuilder updateSQL = new StringBuilder();
            // An int key of 0 still reads as "0", so only a null or empty key value returns this
            // empty builder.
            if (String.IsNullOrEmpty(tempPrimaryKeyName)) { return updateSQL; } //没有主键的直接返回

            Type t = obj.GetType();
            updateSQL.Append("update " + tempTableName + " set ");
            string where = " where " + tempPrimaryKey + "=@tbPK";
            string temp = "";
            SqlParameter updateSqlParameter = new SqlParameter();

            //构建Where参数
            ArrayList list = new ArrayList();
            // The key parameter takes its SqlDbType from the key property's CLR type. That
            // property must exist on the object, because a null from GetProperty would throw here.
            object tmpTypeObj = Common.DataOperation.DataConvert.GetSqlDbTypeByDataType(obj.GetType().GetProperty(tempPrimaryKey).PropertyType.FullName);
            updateSqlParameter = new SqlParameter("@tbPK", (SqlDbType)tmpTypeObj);
            updateSqlParameter.Value = tempPrimaryKeyName;
            list.Add(updateSqlParameter);

            //构建修改对象的有效字段参数
            foreach (PropertyInfo p in t.GetProperties())
            {
                string tempName = "" + p.Name;//属性名
                string tempViewStatus = tempName + BaseSet.ViewStatus;//属性名+ViewStatus，用于判属性定义的是否有效
                string tempValue = "" + p.GetValue(obj, null);//属性值
                string tempNameLower = tempName.ToString().ToLower();
                if (tempNameLower != tempPrimaryKey.ToLower() && tempNameLower != BaseSet.PrimaryKey.ToLower()
                    && tempNameLower != BaseSet.TableName.ToLower() && tempNameLower.IndexOf(BaseSet.ViewStatus.ToLower()) == -1)
                {
                    bool isValid = Convert.ToBoolean(t.GetProperty(tempViewStatus).GetValue(obj, null));
                    if (isValid)
                    {
                        object tempTypeObj = Common.DataOperation.DataConvert.GetSqlDbTypeByDataType(p.PropertyType.FullName);
                        if (tempTypeObj != null)
                        {
                            // Each parameter name carries both the batch suffix and the key value,
                            // so the same property on different rows gets different names.
                            string tempStrKey = "@" + tempName + objFlag + tempPrimaryKeyName;
                            temp += tempName + "=" + tempStrKey + ",";
                            updateSqlParameter = new SqlParameter(tempStrKey, (SqlDbType)tempTypeObj);
                            updateSqlParameter.Value = tempValue;
                            list.Add(updateSqlParameter);
                        }
                    }
                }
            }
            temp = temp.TrimEnd(',');
            updateSQL.Append(temp);
            updateSQL.Append(where);

            // The list always holds at least @tbPK here, so the array is never empty.
            paras = list.ToArray(updateSqlParameter.GetType()) as SqlParameter[];

            return updateSQL;
        }
        internal static bool Update<T>(T obj)
        {
            StringBuilder updateSQL = new StringBuilder();
            SqlParameter[] sqlParameters;
            updateSQL = GetUpdateSQL<T>(obj, "", out sqlParameters);
            // Returns false without touching the database when no SQL was built. Otherwise the
            // result is true only for a nonzero affected-row count from ExecuteNonQuery.
            if (string.IsNullOrEmpty(updateSQL.ToString()))
            {
                return false;
            }

            //执行修改操作
            int rtInt = SQLPlus.ExecuteNonQuery(CommandType.Text, updateSQL, sqlParameters);
            bool rtBool = rtInt == 0 ? false : true;
            return rtBool;
        }
        /// <summary>
        /// 事务
        /// 修改多个实体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objs"></param>
        /// <returns></returns>
        internal static bool Updates<T>(IList<T> objs)
        {
            // Each object becomes one UPDATE with its list index as the suffix. All statements go
            // to RunSqlByTransation2 together, and its single bool is returned.
            if (objs.Count == 0) return false;//保证有数据需要修改

            bool bl = true;
            string[] sqlEnumerable = new string[objs.Count];

            StringBuilder updateSQL = new StringBuilder();
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters;
            for (int i = 0; i < objs.Count; i++)
            {
                updateSQL = GetUpdateSQL<T>(objs[i], i.ToString(), out sqlParameters);
                sqlEnumerable[i] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行修改操作
            bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        /// <summary>
        /// 事务
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        internal static bool Update<T1, T2>(T1 obj1, T2 obj2)
        {
            // Both objects are updated in one transaction, obj1's statement first. An object
            // without a key value adds an empty string to the batch here instead of returning
            // false as Update<T> does.
            int rtCount = 2;
            bool bl = true;
            string[] sqlEnumerable = new string[rtCount];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };

            sqlEnumerable[0] = GetUpdateSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetUpdateSQL<T2>(obj2, "1", out sqlParameters2).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);

            //执行修改操作
            bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        /// <summary>
        /// 事务
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        internal static bool Update<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int rtCount = 3;
            bool bl = true;
            string[] sqlEnumerable = new string[rtCount];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };
            SqlParameter[] sqlParameters3 = new SqlParameter[] { };

            sqlEnumerable[0] = GetUpdateSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetUpdateSQL<T2>(obj2, "1", out sqlParameters2).ToString();
            sqlEnumerable[2] = GetUpdateSQL<T3>(obj3, "2", out sqlParameters3).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);
            lstParas.Add(sqlParameters3);

            //执行修改操作
            bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        /// <summary>
        /// 事务
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        internal static bool Updates<T1, T2>(IList<T1> obj1, IList<T2> obj2)
        {
            // Statements are ordered obj1's items and then obj2's, with suffixes formed as in the
            // two-list Inserts overload.
            int iCount = obj1.Count + obj2.Count;
            if (iCount == 0) return false;//保证有数据需要修改

            StringBuilder updateSQL = new StringBuilder();
            int k = 0;

            string[] sqlEnumerable = new string[iCount];
            SqlParameter[] sqlParameters = new SqlParameter[] { };
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            for (int i = 0; i < obj1.Count; i++)
            {
                updateSQL = GetUpdateSQL<T1>(obj1[i], "0" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                updateSQL = GetUpdateSQL<T2>(obj2[i], "1" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行修改操作
            bool bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        /// <summary>
        /// 事务
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        internal static bool Updates<T1, T2, T3>(IList<T1> obj1, IList<T2> obj2, IList<T3> obj3)
        {
            // Three-list form of the same scheme, ordered obj1, obj2, obj3, with suffix prefixes
            // "0", "1" and "2".
            int iCount = obj1.Count + obj2.Count + obj3.Count;
            if (iCount == 0) return false;//保证有数据需要修改

            StringBuilder updateSQL = new StringBuilder();
            int k = 0;

            string[] sqlEnumerable = new string[iCount];
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters = new SqlParameter[] { };
            for (int i = 0; i < obj1.Count; i++)
            {
                updateSQL = GetUpdateSQL<T1>(obj1[i], "0" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj2.Count; i++)
            {
                updateSQL = GetUpdateSQL<T2>(obj2[i], "1" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }
            for (int i = 0; i < obj3.Count; i++)
            {
                updateSQL = GetUpdateSQL<T3>(obj3[i], "2" + i.ToString(), out sqlParameters);
                sqlEnumerable[k++] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行修改操作
            bool bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        #endregion

        #region Delete
        protected static StringBuilder GetDeleteSQL<T>(T obj, string objFlag, out SqlParameter[] paras)
        {
            paras = new SqlParameter[] { };
            string tempPrimaryKey = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey);//主键名
            string tempPrimaryKeyName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, tempPrimaryKey);//主键值
            string tempTableName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.TableName);

            StringBuilder deleteSQL = new StringBuilder();
            if (String.IsNullOrEmpty(tempPrimaryKeyName)) { return deleteSQL; } //没有主键的直接返回
            string pkParameterName = "@keyValue" + objFlag;
            deleteSQL.Append(string.Format("delete from {0} where {1}={2}", tempTableName, tempPrimaryKey, pkParameterName));

            ArrayList list = new ArrayList();
            // The key property's CLR type picks the SqlDbType, and the value itself is passed as
            // its string form.
            object tempTypeObj = Common.DataOperation.DataConvert.GetSqlDbTypeByDataType(obj.GetType().GetProperty(tempPrimaryKey).PropertyType.FullName);
            SqlParameter pkSqlParameter = new SqlParameter(pkParameterName, (SqlDbType)tempTypeObj);
            pkSqlParameter.Value = tempPrimaryKeyName;
            list.Add(pkSqlParameter);

            paras = list.ToArray(pkSqlParameter.GetType()) as SqlParameter[];

            return deleteSQL;
        }
        internal static bool Delete<T>(T obj)
        {
            StringBuilder deleteSQL = new StringBuilder();
            SqlParameter[] sqlParameters;
            deleteSQL = GetDeleteSQL<T>(obj, "", out sqlParameters);

            //执行删除操作
            int rtInt = SQLPlus.ExecuteNonQuery(CommandType.Text, deleteSQL, sqlParameters);
            // True means ExecuteNonQuery reported a nonzero number of affected rows.
            bool rtBool = rtInt == 0 ? false : true;
            return rtBool;
        }
        /// <summary>
        /// 事务
        /// 
        /// 1、当删除一个主记录时，同时删除从记录
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objs"></param>
        /// <returns></returns>
        internal static bool Deletes<T>(IList<T> objs)
        {
            // Objects are deleted in list order within one transaction. Each is bound through
            // @keyValue plus its list index.
            if (objs.Count == 0) return false;//保证有数据需要删除

            string[] sqlEnumerable = new string[objs.Count];

            StringBuilder updateSQL = new StringBuilder();
            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters;
            for (int i = 0; i < objs.Count; i++)
            {
                updateSQL = GetDeleteSQL<T>(objs[i], i.ToString(), out sqlParameters);
                sqlEnumerable[i] = updateSQL.ToString();
                lstParas.Add(sqlParameters);
            }

            //执行删除操作
            bool bl = SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
            return bl;
        }
        /// <summary>
        /// 事务
        /// 
        /// 1、当删除一个主记录时，同时删除从记录
        /// 
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        internal static bool Deletes<T1, T2>(T1 obj1, T2 obj2)
        {
            int rtCount = 2;
            string[] sqlEnumerable = new string[rtCount];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };

            // obj1's DELETE is placed before obj2's in the batch, with suffixes "0" and "1".
            sqlEnumerable[0] = GetDeleteSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetDeleteSQL<T2>(obj2, "1", out sqlParameters2).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);

            //执行删除操作
            return SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
        }
        /// <summary>
        /// 事务
        /// 
        /// 1、当删除一个主记录时，同时删除从记录
        /// 
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <returns></returns>
        internal static bool Deletes<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3)
        {
            int rtCount = 3;
            string[] sqlEnumerable = new string[rtCount];

            List<SqlParameter[]> lstParas = new List<SqlParameter[]>();
            SqlParameter[] sqlParameters1 = new SqlParameter[] { };
            SqlParameter[] sqlParameters2 = new SqlParameter[] { };
            SqlParameter[] sqlParameters3 = new SqlParameter[] { };

            // Statements are placed in argument order, with suffixes "0", "1" and "2".
            sqlEnumerable[0] = GetDeleteSQL<T1>(obj1, "0", out sqlParameters1).ToString();
            sqlEnumerable[1] = GetDeleteSQL<T2>(obj2, "1", out sqlParameters2).ToString();
            sqlEnumerable[2] = GetDeleteSQL<T3>(obj3, "2", out sqlParameters3).ToString();

            lstParas.Add(sqlParameters1);
            lstParas.Add(sqlParameters2);
            lstParas.Add(sqlParameters3);

            //执行删除操作
            return SQLPlus.RunSqlByTransation2(sqlEnumerable, lstParas);
        }
        #endregion

        #region Get

        internal static IList<T> GetAllEntity<T>()
        {
            // T is instantiated only to read its TableName property, so T needs a parameterless
            // constructor. Every row of that table is then mapped to a list by
            // DataConvert.DataReaderToList.
            T obj = Activator.CreateInstance<T>();
            string tableName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.TableName);
            string primaryKey = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * FROM " + tableName);

            SqlDataReader sqlReader = SQLPlus.ExecuteReader(CommandType.Text, strSql);
            return Common.DataOperation.DataConvert.DataReaderToList<T>(sqlReader);
        }

        internal static T GetObjectByPK<T>(int keyValue)
        {
            T obj = Activator.CreateInstance<T>();
            string tableName = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.TableName);
            string primaryKey = "" + Common.Text.Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey);

            StringBuilder strSql = new StringBuilder();
            // The int key is formatted straight into the WHERE clause, so only integer keys fit
            // this method. For example, keyValue 7 for EmailErrorInfo gives "select * from
            // EmailError where EmailErrorID=7".
            strSql.Append(string.Format("select * from {0} where {1}={2}",tableName,primaryKey,keyValue));

            SqlDataReader sqlReader = SQLPlus.ExecuteReader(CommandType.Text, strSql);
            return Common.DataOperation.DataConvert.DataReaderToObj<T>(sqlReader);
        }
        #endregion
    }
}
