/*
 * Reflection-based SQL builders for entity objects. An entity exposes, under the property names
 * BaseSet.PrimaryKey and BaseSet.TableName, the name of its key property and its table. A
 * composite entity derives from a base entity type whose properties go to the base table, while
 * the rest go to the derived table. Insert2 and UpdateCompositeObject build one statement per
 * table and pass the pair to SQLPlus. Delete, GetAllEntity and GetList run single statements, and
 * ExecuteNonQuery runs a command the caller prepares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.ApplicationBlocks.Data;
using Common.Text;
using Common.DataOperation;
using HostControler;

namespace LogicLayer.DAL
{
    /// <summary>
    /// All members are static helpers used inside the assembly.
    /// </summary>
    internal class ExpandDal
    {
        #region 增加
        /// <summary>
        /// 添加复合对象
        /// </summary>
        /// <typeparam name="T">复合实体对象类型</typeparam>
        /// <param name="obj">复合实体对象</param>
        /// <returns>新增的主键和影响条数</returns>
        internal static int[] Insert2<T>(T obj)
        {
            //复合实体对象主键名
            string keyName = Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey) + "";
            string keyValue = Tools.GetPropertyValue<T>(obj, keyName) + "";
            // Table of the derived part, which is the target of sqlBuilder2.
            string tablename = Tools.GetPropertyValue<T>(obj, BaseSet.TableName) + "";
            //sql1
            StringBuilder sqlBuilder1 = new StringBuilder();
            //sql2
            StringBuilder sqlBuilder2 = new StringBuilder();
            sqlBuilder2.Append("insert into " + tablename + "(");
            //复合实体对象类型
            Type type = obj.GetType();
            //获取父类（抽象类）类型
            Type baseType = type.BaseType;
            //获取父类抽象类的实现（）
            object baseObj = Activator.CreateInstance(baseType);
            //获取父类（抽象类）主键名
            string tableName = Convert.ToString(baseType.GetProperty(BaseSet.PrimaryKey).GetValue(baseObj, null));
            // Base metadata comes from a new default instance of the base type, not from obj.
            // tableName here holds the base key's property name.
            string baseKeyValue = Convert.ToString(baseType.GetProperty(tableName).GetValue(baseObj, null));
           
         
        
            
            //父类（抽象类）的表名
            string TableName = Convert.ToString(baseType.GetProperty(BaseSet.TableName).GetValue(baseObj, null));
            //组合sql1
            sqlBuilder1.Append("insert into " + TableName + "(");
            //取出复合实体对象的 俩实体对象的属性字段字符串
            string con = "";
            string con2 = "";

            string val = "";
            string val2 = "";
            // Every public property, inherited ones included, is checked. It goes to the base
            // insert if the base type declares a property of that name, and to the derived insert
            // otherwise.
            foreach (PropertyInfo p in type.GetProperties())
            {
                object pName = p.Name;
                // Values become quoted literals with single quotes doubled, so O'Neil is written
                // as 'O''Neil'.
                string pValue = Convert.ToString(p.GetValue(obj, null)).Replace("'","''");
                string name = pName.ToString().ToLower();
                // Skipped: empty values, the derived and base key properties, the two metadata
                // properties, and values equal to BaseSet.DateTimeLongNull or
                // BaseSet.DateTimeShortNull.
                if (!string.IsNullOrEmpty(pValue) && name != keyName.ToLower() && name != tableName.ToLower() && name != BaseSet.PrimaryKey.ToLower() && name != BaseSet.TableName.ToLower() && pValue != BaseSet.DateTimeLongNull && pValue != BaseSet.DateTimeShortNull)
                {
                    // A value equal to BaseSet.NULL is written as an empty literal rather than
                    // skipped.
                    if (pValue == BaseSet.NULL)
                    {
                        pValue = "";
                    }
                    if (baseType.GetProperty(pName.ToString())!=null)
                    {
                        con = con + Convert.ToString(pName) + ",";
                        val =val+ "'" + pValue + "',";
                    }
                    else
                    {
                        con2 = con2 + Convert.ToString(pName) + ",";
                        val2 = val2 + "'" + pValue + "',";
                    }
                }
            }
            // Removes the trailing comma each list picked up in the loop.
            con = con.TrimEnd(',');
            val = val.TrimEnd(',');
            con2 = con2.TrimEnd(',');
            val2 = val2.TrimEnd(',');
            
            sqlBuilder1.Append(con);
            sqlBuilder1.Append(") values (");
            sqlBuilder1.Append(val);
            sqlBuilder1.Append(")");
            // Each insert ends with SELECT @@IDENTITY, the last identity value made in the
            // session.
            sqlBuilder1.Append(";SELECT @@IDENTITY");
            sqlBuilder2.Append(con2);
            sqlBuilder2.Append(") values (");
            sqlBuilder2.Append(val2);
            sqlBuilder2.Append(")");
            sqlBuilder2.Append(";SELECT @@IDENTITY");
            // Base insert first, then derived; the int[] from RunSqlByTransation is returned as it
            // is.
            return SQLPlus.RunSqlByTransation(new string[] { sqlBuilder1.ToString(), sqlBuilder2.ToString() });
        }
        #endregion

        #region 修改
        /// <summary>
        /// Updates both tables of a composite entity. Unlike Insert2, empty strings are written;
        /// only null values are skipped.
        /// </summary>
        internal static  bool UpdateCompositeObject<T>(T obj)
        {
            //复合实体对象类型
            Type type = obj.GetType();
            string tableName = Tools.GetPropertyValue<T>(obj, BaseSet.TableName) + "";
            string keyName = Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey) + "";
            string keyValue = Tools.GetPropertyValue<T>(obj, keyName) + "";
            StringBuilder sqlBuilder1 = new StringBuilder();

            //获取父类（抽象类）类型
            Type baseType = type.BaseType;
            //获取父类抽象类的实现（）
            object baseObj = Activator.CreateInstance(baseType);
            // Base table and key names come from a default base instance, while the base key value
            // is read from obj itself.
            string baseTableName = Tools.GetPropertyValue<object>(baseObj, BaseSet.TableName) + "";
            string baseKey = Tools.GetPropertyValue<object>(baseObj, BaseSet.PrimaryKey) + "";
            string baseKeyValue = Tools.GetPropertyValue<T>(obj, baseKey) + "";
            StringBuilder sqlBuilder2 = new StringBuilder();

            //复合实体对象的属性
            PropertyInfo[] ps = type.GetProperties();
            foreach (PropertyInfo p in ps)
            {
                string pName = p.Name;
                object pObject = p.GetValue(obj, null);
                string pValue = pObject == null ? null : pObject + "";
                // Skipped: nulls, the two date values, key properties and metadata properties, so
                // the loop never rewrites key columns.
                if (pValue == null || pValue==BaseSet.DateTimeLongNull || pValue==BaseSet.DateTimeShortNull || pName.ToLower() == keyName.ToLower() || pName.ToLower() == baseKey.ToLower() || pName.ToLower() == BaseSet.PrimaryKey.ToLower() || pName.ToLower() == BaseSet.TableName.ToLower())
                {
                    continue;
                }
                else
                {
                    // BaseSet.NULL sets the column to an empty string; other values have their
                    // quotes doubled.
                    pValue = pValue == BaseSet.NULL ? "" : pValue.Replace("'", "''");
                    // Base-declared properties go to sqlBuilder2 (base table) and the rest to
                    // sqlBuilder1 (derived table), the reverse of Insert2's naming.
                    if (baseType.GetProperty(pName.ToString())!=null)
                    {
                        sqlBuilder2.Append(string.Format("{0}='{1}',", pName, pValue));
                    }
                    else
                    {
                        sqlBuilder1.Append(string.Format("{0}='{1}',", pName, pValue));
                    }
                }
            }
            //拼接修改语句
            string sql1 = "update {0} set {1} where {2}='{3}'";
            // For example, table T, key Id with value 5 and one changed column give: update T set
            // Col='x' where Id='5'.
            string sqlStr1 = string.Format(sql1, tableName, sqlBuilder1.ToString().TrimEnd(','), keyName, keyValue.Replace("'", "''"));

            //拼接修改语句
            string sql2 = "update {0} set {1} where {2}='{3}'";
            string sqlStr2 = string.Format(sql2, baseTableName, sqlBuilder2.ToString().TrimEnd(','), baseKey, baseKeyValue.Replace("'", "''"));
            string[] script = { sqlStr1, sqlStr2 };
            // Derived update first, then base, passed together to RunSqlByTransation2, whose bool
            // is returned.
            bool bl = SQLPlus.RunSqlByTransation2(script);
            return bl;
           
        }
        #endregion

        #region 删除


        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="tableKey">主键名</param>
        /// <param name="keyValue">主键值</param>
        /// <returns>删除是否成功</returns>
        internal static bool Delete(string tableName, string tableKey, string keyValue)
        {
            // A null or empty key returns false without touching the database.
            if (string.IsNullOrEmpty(keyValue))
            {
                return false;
            }
            StringBuilder query = new StringBuilder();
            query.Append("delete from  " + tableName);
            query.Append(" where " + tableKey + "='" + keyValue.Replace("'", "''") + "'");
            object c = SQLPlus.ExecuteNonQuery(CommandType.Text, query, null);
            // True only when at least one row was affected.
            int pageCount = Convert.IsDBNull(c) ? 0 : Convert.ToInt32(c);
            bool res = false;
            if (pageCount > 0)
            {
                res = true;
            }
            return res;
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        internal static bool Delete(string tableName, string tableKey, string[] keyValues)
        {
            // An empty array returns false; a null array throws on Length.
            if (keyValues.Length < 1)
            {
                return false;
            }
            string ids = "";
            foreach (var keyValue in keyValues)
            {
                string val = keyValue.Replace("'", "''");
                // For example, keys 1 and a'b build the IN list '1','a''b'.
                ids += "'" + val + "',";
            }
            ids = ids.TrimEnd(new char[] { ',' });
            StringBuilder query = new StringBuilder();
            query.Append("delete from  " + tableName);
            query.Append(" where " + tableKey + " in (" + ids + ")");
            object c = SQLPlus.ExecuteNonQuery(CommandType.Text, query, null);
            int pageCount = Convert.IsDBNull(c) ? 0 : Convert.ToInt32(c);
            bool res = false;
            // As in the single-key Delete, true only when some row was affected.
            if (pageCount > 0)
            {
                res = true;
            }
            return res;
        }
        #endregion

        #region 查询
        internal static IList<T> GetAllEntity<T>(T obj)
        {
            // obj only supplies the table name. Every row of that table is read and mapped to T by
            // DataConvert.
            string keyName = Tools.GetPropertyValue<T>(obj, BaseSet.PrimaryKey) + "";
            string keyValue = Tools.GetPropertyValue<T>(obj, keyName) + "";
            string tablename = Tools.GetPropertyValue<T>(obj, BaseSet.TableName) + "";
            StringBuilder query = new StringBuilder();
            query.Append("SELECT * FROM " + tablename);
            SqlDataReader reader = SQLPlus.ExecuteReader(CommandType.Text, query);

            return DataConvert.DataReaderToList<T>(reader);
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="sql">查询语句</param>
        /// <param name="parm">参数</param>
        /// <returns>实体列表</returns>
        internal static IList<T> GetList<T>(StringBuilder sql, SqlParameter[] parm)
        {
            // Parameterized query; the whole result loads into a DataTable before mapping to T.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sql, parm);
            IList<T> list = DataConvert.DataTableToList<T>(dt);
            return list;
        }

        #endregion

        #region 无返回结果

        /// <summary>
        /// 执行IDbCommand对象， 返回受影响的行数
        /// </summary>
        /// <param name="cmd">IDbCommand对象</param>
        /// <returns></returns>
        internal static int ExecuteNonQuery(IDbCommand cmd)
        {
            // The caller owns cmd and its connection. The connection must already be open, and
            // this method neither opens, closes nor disposes anything.
            int result = cmd.ExecuteNonQuery();

            return result;
        }

        #endregion
    }
}
