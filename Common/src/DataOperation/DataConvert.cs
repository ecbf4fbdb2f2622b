/*
 * Converts data between ADO.NET tables and readers, XML, enums, streams and plain typed objects.
 * The methods that build objects create each T through its parameterless constructor. They fill it
 * column by column or element by element through Tools.SetPropertyValue, which matches property
 * names ignoring case and converts the value to the property's type. ListToDataTable goes the
 * other way, reading public properties into columns. Both reader methods close and dispose the
 * SqlDataReader they are given, so a reader can be passed to only one of them and can't be used
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Common.Text;

namespace Common.DataOperation
{
    /// <summary>
    /// Holds no state; every member is static, so calls can be made in any order.
    /// </summary>
    public class DataConvert
    {
        #region datatable 转换 list
        /// <summary>
        /// 数据集转列表，列表的类型应与数据集的字段匹配，以数据集的为准，不足的属性项为系统默认值
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <returns>列表T</returns>
        public static IList<T> DataTableToList<T>(DataTable dt)
        {
            // Rows map to list items in order; a null table gives an empty list, not null.
            IList<T> lstRes = new List<T>();

            if (dt == null)
            {
                return lstRes;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A new T is made for each row, so T needs a public parameterless constructor.
                T model = Activator.CreateInstance<T>();
                Type type = model.GetType();
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    object obj = null;
                    // DBNull cells are skipped, leaving the property at its default; columns with
                    // no matching property are ignored because SetPropertyValue just returns false
                    // for them.
                    if (dt.Rows[i][j] != DBNull.Value)
                    {
                        obj = dt.Rows[i][j];
                        Tools.SetPropertyValue(model, dt.Columns[j].ColumnName, obj);
                    }
                }

                lstRes.Add(model);
            }

            return lstRes;
        }
        #endregion

        /// <summary>
        /// list转datatable
        /// </summary>
        internal static DataTable ListToDataTable<T>(IList<T> i_objlist)
        {
            // Unlike DataTableToList, a null or empty input gives null rather than an empty table.
            if (i_objlist == null || i_objlist.Count <= 0)
            {//if list data is empty,return null
                return null;
            }
            DataTable resultTable = new DataTable(typeof(T).Name);
            DataColumn _datacolumn;
            DataRow _datarow;
            foreach (T entity in i_objlist)
            {
                if (entity == null)
                {//if entity is empty pass it
                    continue;
                }
                // Only public instance properties declared on typeof(T) become columns, so
                // properties added by a subclass of T are not included.
                System.Reflection.PropertyInfo[] Propertys = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);//获取实体的反射属性
                _datarow = resultTable.NewRow();
                for (int i = 0, j = Propertys.Length; i < j; i++)
                {//T 泛型类型
                    System.Reflection.PropertyInfo pi = Propertys[i];
                    string colName = pi.Name;//column name
                    // A column is added the first time its property is seen, so the first non-null
                    // entity defines the schema; if every entity is null the table has no columns
                    // and no rows.
                    if (resultTable.Columns[colName] == null)
                    {//datatable has'nt the column ? create it
                        // Nullable types are unwrapped because a DataColumn can't use Nullable<T>;
                        // an int? property becomes an Int32 column.
                        _datacolumn = new DataColumn(colName, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                        resultTable.Columns.Add(_datacolumn);
                    }
                    // A null property value is stored as DBNull, the table's marker for a missing
                    // value.
                    _datarow[colName] = pi.GetValue(entity, null) ?? DBNull.Value;
                }
                resultTable.Rows.Add(_datarow);
            }
            return resultTable;
        }

        #region enum 转 dt
        /// <summary>
        /// 获取枚举转换方法
        /// </summary>
        /// <param name="enumType">Type</param>
        /// <returns>DataTable</returns>
        /// <remarks>
        /// 如：EnumTOTable(typeof(GoodType))
        /// </remarks>
        internal static DataTable EnumToTable(Type enumType)
        {
            // Only enum types are accepted; anything else throws InvalidOperationException.
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }

            // Build the Data Table.
            DataTable resultTable = new DataTable();
            resultTable.Columns.Add("Text", typeof(string));
            resultTable.Columns.Add("Content", typeof(string));
            resultTable.Columns.Add("Value", typeof(int));
            // Enumerate each enum set.
            Type DescriptionAttributeType = typeof(System.ComponentModel.DescriptionAttribute);
            // GetFields also returns the enum's instance field holding the underlying value; the
            // IsEnum test on the field type below keeps only the named members.
            FieldInfo[] fields = enumType.GetFields();
            foreach (FieldInfo field in fields)
            {
                if (field.FieldType.IsEnum)
                {
                    DataRow dr = resultTable.NewRow();
                    dr["Content"] = field.Name;
                    object[] objs = field.GetCustomAttributes(DescriptionAttributeType, true);
                    // The member's value is read reflectively and unboxed to int, which requires
                    // an enum whose underlying type is int.
                    dr["Value"] = (int)enumType.InvokeMember(
                        field.Name, System.Reflection.BindingFlags.GetField, null, null, null
                        );

                    // The first Description attribute supplies the display text, otherwise Text
                    // falls back to the member name; for [Description("Apple")] A = 1 the row is
                    // Text "Apple", Content "A", Value 1.
                    if (objs.Length > 0)
                    {

                        System.ComponentModel.DescriptionAttribute dar = (System.ComponentModel.DescriptionAttribute)objs[0];

                        dr["Text"] = dar.Description; ;
                    }
                    else
                    {
                        dr["Text"] = field.Name;
                    }
                    resultTable.Rows.Add(dr);
                }
            }

            return resultTable;
        }

        #endregion

        /// <summary>
        /// 将数组以逗号分离成字符串
        /// </summary>
        /// <param name="s_array">数组</param>
        internal static string ArrayToString(string[] s_array, string SeparateChar)
        {
            // A separator is appended after every element and the trailing one is removed
            // afterwards; an empty array gives an empty string.
            StringBuilder strTemp = new StringBuilder();
            foreach (string s in s_array)
            {
                strTemp.Append(s);
                strTemp.Append(SeparateChar);
            }
            // SeparateChar is escaped before use as a regex pattern, so it is matched literally;
            // for {"a","b"} and "," the result is "a,b".
            return Regex.Replace(strTemp.ToString(), Regex.Escape(SeparateChar) + "$", string.Empty);
        }

        /// <summary>
        /// 时间转换为00：00：00格式的时间
        /// </summary>
        internal static string SwitchTimeSpan(TimeSpan Time, bool haveSeconds, bool haveMilliseconds)
        {
            // Each part is zero-padded to two digits, and Hours is only the hour component, so
            // whole days are dropped; milliseconds appear only when seconds do. For 01:02:03.450
            // with both flags true the result is "01:02:03.4".
            return Time.Hours.ToString("D2") + ":" + Time.Minutes.ToString("D2") + (haveSeconds == true ? ":" + Time.Seconds.ToString("D2") + (haveMilliseconds == true ? "." + Time.Milliseconds.ToString().Substring(0, 1) : "") : "");
        }

        /// <summary>
        /// 把Stream对象转成byte数组
        /// </summary>
        /// <param name="stream">Stream对象</param>
        internal static byte[] StreamToBytes(Stream stream)
        {
            // Reads from the start, filling a buffer sized by total length, and rewinds
            // afterwards, so the stream is left at its start.
            byte[] bytes = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            int offset = 0, read;
            // Read may return fewer bytes than requested, so the loop continues until the buffer
            // is full or the stream ends; the stream must support Length and Seek.
            while (offset < bytes.Length && (read = stream.Read(bytes, offset, bytes.Length - offset)) > 0)
            {
                offset += read;
            }
            //设置当前流的位置为流的开始
            stream.Seek(0, SeekOrigin.Begin);
            return bytes;
        }

        #region 数据类型转换

        /// <summary>
        /// 根据数据类型获取SqlDbType
        /// </summary>
        public static object GetSqlDbTypeByDataType(string dataType)
        {
            // The input is lowercased before the comparisons, so it must not be null. Any name
            // matching no DataType constant maps to SqlDbType.Variant, and the result comes back
            // as a boxed SqlDbType.
            dataType = dataType.ToLower();
            if (dataType == DataType.String)
            {
                return SqlDbType.NVarChar;
            }
            if (dataType == DataType.Int16)
            {
                return SqlDbType.SmallInt;
            }
            if (dataType == DataType.Int32)
            {
                return SqlDbType.Int;
            }
            if (dataType == DataType.Int64)
            {
                return SqlDbType.BigInt;
            }
            if (dataType == DataType.Boolean)
            {
                return SqlDbType.Bit;
            }
            if (dataType == DataType.DateTime)
            {
                return SqlDbType.DateTime;
            }
            if (dataType == DataType.Double)
            {
                return SqlDbType.Float;
            }
            return SqlDbType.Variant;
        }
        #endregion

        #region XML 转换
        /// <summary>
        /// XML信息转换为实体对象信息
        /// </summary>
        internal static T XmlToObject<T>(XmlDocument xd)
        {
            // Returns default(T) for a null document, for a root element with no children, or for
            // a T with no property names from GetPropertyNames.
            if (xd == null)
            {
                return default(T);
            }

            XmlElement xe = xd.DocumentElement;

            if (xe.ChildNodes.Count == 0)
            {
                return default(T);
            }

            //判断是否转换成功
            if (Tools.GetPropertyNames<T>().Length == 0)
            {
                return default(T);
            }

            T model = Activator.CreateInstance<T>();

            object value;
            for (int i = 0; i < Tools.GetPropertyNames<T>().Length; i++)
            {
                // Each property name is used as an XPath child-element name under the root, so the
                // lookup is case-sensitive even though SetPropertyValue ignores case; the
                // element's InnerText is then converted by SetPropertyValue.
                XmlNode node = xe.SelectSingleNode(Tools.GetPropertyNames<T>()[i]);
                if (node == null)
                {
                    continue;
                }
                value = node.InnerText;
                Tools.SetPropertyValue(model, Tools.GetPropertyNames<T>()[i], value);
            }

            return model;
        }

        /// <summary>
        /// XML信息转换为实体对象信息
        /// </summary>
        internal static IList<T> XmlToList<T>(XmlNodeList nodes)
        {
            // A null or empty node list, or a T with no mappable properties, gives null rather
            // than an empty list.
            if (nodes == null || nodes.Count == 0)
            {
                return null;
            }

            //判断是否转换成功
            if (Tools.GetPropertyNames<T>().Length == 0)
            {
                return null;
            }

            IList<T> lstRes = new List<T>();
            T model;
            object value;
            for (int i = 0; i < nodes.Count; i++)
            {
                // Text, comment and other non-element nodes are skipped, so only element nodes
                // produce items.
                if (nodes[i].NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                model = Activator.CreateInstance<T>();
                for (int j = 0; j < Tools.GetPropertyNames<T>().Length; j++)
                {
                    // Values are looked up as child elements of each node, and a missing child
                    // leaves that property at its default.
                    XmlNode node = nodes[i].SelectSingleNode(Tools.GetPropertyNames<T>()[j]);
                    if (node == null)
                    {
                        continue;
                    }
                    value = node.InnerText;
                    Tools.SetPropertyValue(model, Tools.GetPropertyNames<T>()[j], value);
                }

                lstRes.Add(model);
            }

            return lstRes;
        }
        #endregion

        #region SqlReader转换
        /// <summary>
        /// 读取对象信息
        /// </summary>
        public static T DataReaderToObj<T>(SqlDataReader rdr)
        {
            if (rdr == null)
            {
                return default(T);
            }

            // The instance is created before reading; if there is no row it is discarded and
            // default(T) is returned.
            T model = Activator.CreateInstance<T>();

            // Only the first row is read. The reader is closed whether or not a row was found.
            if (rdr.Read() == true)
            {
                for (int i = 0; i < rdr.FieldCount; i++)
                {
                    object value = null;
                    // DBNull columns are skipped, leaving the property at its default.
                    if (rdr.IsDBNull(i) == false)
                    {
                        value = rdr.GetValue(i);
                        Tools.SetPropertyValue(model, rdr.GetName(i), value);
                    }
                }

                if (rdr.IsClosed == false)
                {
                    //断开读取的连接关闭
                    rdr.Close();
                    rdr.Dispose();
                }

                return model;
            }

            if (rdr.IsClosed == false)
            {
                rdr.Close();
                rdr.Dispose();
            }

            return default(T);
        }

        /// <summary>
        /// 获取查询数据相关的实体对象列表
        /// </summary>
        public static IList<T> DataReaderToList<T>(SqlDataReader rdr)
        {
            IList<T> lstRes = new List<T>();
            if (rdr == null)
            {
                return lstRes;
            }
            // An empty result still closes the reader before returning the empty list.
            if (rdr.HasRows == false)
            {
                if (rdr.IsClosed == false)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                return lstRes;
            }

            //不更新之前的对象
            T model = default(T);

            while (rdr.Read() == true)
            {
                //更新对象
                model = Activator.CreateInstance<T>();

                for (int i = 0; i < rdr.FieldCount; i++)
                {
                    object value = null;
                    if (rdr.IsDBNull(i) == false)
                    {
                        value = rdr.GetValue(i);
                        Tools.SetPropertyValue(model, rdr.GetName(i), value);
                    }
                }

                lstRes.Add(model);
            }

            // The reader is closed only after all rows are consumed.
            if (rdr.IsClosed == false)
            {
                //断开读取的连接关闭
                rdr.Close();
                rdr.Dispose();
            }

            return lstRes;
        }
        #endregion

        #region 类型转换

        #region 转换条件的lambda表达式

        public static string[] ToStringArr(int[] arr)
        {
            Converter<int, string> ChgToString
                  = new Converter<int, string>((i) =>
                                {
                                    return Convert.ToString(i);

                                });


            // Each int becomes its string form in the same order, so {1, 20} gives {"1", "20"}.
            string[] resultArr = Array.ConvertAll(arr, ChgToString);

            return resultArr;

        }

        /// <summary>
        /// RoleInfo and UserInfo are type parameters here, not concrete types.
        /// </summary>
        private static UserInfo ChgRoleToUser<RoleInfo, UserInfo>(RoleInfo role)
        {
            Converter<RoleInfo, UserInfo> ChgRoleToUser
                = new Converter<RoleInfo, UserInfo>((r) =>
                            {
                                // The converter ignores its input and returns a new UserInfo from
                                // the parameterless constructor, so no values carry over from
                                // role.
                                UserInfo user = Activator.CreateInstance<UserInfo>();

                                return user;

                            });


            UserInfo userInfo = ChangeToAnyType(role, ChgRoleToUser);

            return userInfo;

        }


        #endregion


        #region 委托方式

        /// <summary>
        /// Applies the converter once and returns its output.
        /// </summary>
        private static O ChangeToAnyType<I, O>(I input, Converter<I, O> converter)
        {
            O outPut = converter(input);

            return outPut;
        }


        /// <summary>
        /// Produces one output per input in the same order; inputList must not be null.
        /// </summary>
        private static IList<O> GetListUseChgType<I, O>(IList<I> inputList, Converter<I, O> converter)
        {
            IList<O> outList = new List<O>();

            O output = default(O);

            for (int i = 0; i < inputList.Count; i++)
            {
                output = ChangeToAnyType(inputList[i], converter);

                outList.Add(output);
            }

            return outList;
        }

        #endregion

        #endregion

    }
}
