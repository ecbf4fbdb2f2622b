/*
 * Builds lookup columns that line up a source list with values from a related list, much like a
 * join done in memory. AddMap indexes the related list by one property (mapFieldr → resultField),
 * looks up each source item's mapFields value in that index, and stores the found values in source
 * order under Maps[resultField]. All property reads go through Tools.GetPropertyValue, so values
 * are matched by their string form. Each resultField can be added once per instance, since the
 * dictionary rejects duplicate keys.
 */
using System;
using System.Collections.Generic;
using Common.Text;

namespace Common.DataOperation
{
    internal class ExpandMaps<T>
    {
        private Dictionary<string, IList<object>> maps;
        /// <summary>
        /// 映射表字段集合
        /// </summary>
        internal Dictionary<string, IList<object>> Maps
        {
            get { return maps; }
            set { maps = value; }
        }

        internal ExpandMaps()
        {
            maps = new Dictionary<string, IList<object>>();
        }

        /// <summary>
        /// 获取指定表的数据，按一定顺序组成List
        /// </summary>
        /// <typeparam name="R">扩展表类型</typeparam>
        /// <param name="sourceList">数据源列表</param>
        /// <param name="mapFields">数据源列表的字段名</param>
        /// <param name="resultList">扩展列表</param>
        /// <param name="mapFieldr">扩展列表的字段名</param>
        /// <param name="resultField">扩展列表对应字段</param>
        private IList<object> GetMapFieldList<R>(IList<T> sourceList, string mapFields, IList<R> resultList, string mapFieldr, string resultField)
        {
            // Any missing list or field name yields null, and AddMap then stores that null under
            // the key.
            if (sourceList == null || sourceList.Count == 0 || string.IsNullOrEmpty(mapFields) ||
                resultList == null || resultList.Count == 0 || string.IsNullOrEmpty(mapFieldr) || string.IsNullOrEmpty(resultField))
            {
                return null;
            }

            //判断属性是否存在
            if (sourceList[0].GetType().GetProperty(mapFields) == null ||
                resultList[0].GetType().GetProperty(mapFieldr) == null ||
                resultList[0].GetType().GetProperty(resultField) == null)
            {
                return null;
            }

            //提升效率
            Dictionary<string, object> dict = GetDictionary(resultList, mapFieldr, resultField);

            IList<object> dataList = new List<object>();

            object dic = null;
            string strKey = string.Empty;
            for (int i = 0; i < sourceList.Count; i++)
            {
                //获取第一个对象的指定属性值
                strKey = Tools.GetPropertyValue(sourceList[i], mapFields) + string.Empty;
                if (dict.ContainsKey(strKey) == true)
                {

                    dic = dict[strKey];
                }
                else
                {
                    // A source item with no match gets a placeholder object, which keeps index i
                    // aligned with sourceList[i].
                    dic = new object();
                }
                dataList.Add(dic);
            }

            return dataList;
        }

        /// <summary>
        /// 生成键值对象
        /// </summary>
        private Dictionary<string, object> GetDictionary<R>(IList<R> list, string keyField, string valueField)
        {
            if (list == null || list.Count == 0 || string.IsNullOrEmpty(keyField) || string.IsNullOrEmpty(valueField))
            {
                return null;
            }

            if (list[0].GetType().GetProperty(keyField) == null)
            {
                return null;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();

            string strKey = string.Empty;
            object value = new object();
            for (int i = 0; i < list.Count; i++)
            {
                strKey = Tools.GetPropertyValue(list[i], keyField) + string.Empty;
                // Related items whose key is blank or whitespace are left out of the index.
                if (string.IsNullOrEmpty(strKey.Trim()))
                {
                    continue;
                }
                value = Tools.GetPropertyValue(list[i], valueField);
                // Add throws if two related items share the same key string.
                dict.Add(strKey, value);
            }

            return dict;
        }

        /// <summary>
        /// 添加映射到映射表，映射字段，映射列表，扩展字段
        /// </summary>
        /// <typeparam name="R">扩展实体类型</typeparam>
        /// <param name="sourceList">数据源列表</param>
        /// <param name="mapFields">当前映射字段</param>
        /// <param name="resultList">扩展映射对象</param>
        /// <param name="mapFieldr">扩展映射字段</param>
        /// <param name="resultField">扩展字段</param>
        internal void AddMap<R>(IList<T> sourceList, string mapFields, IList<R> resultList, string mapFieldr, string resultField)
        {
            IList<object> lstRes = GetMapFieldList(sourceList, mapFields, resultList, mapFieldr, resultField);
            // Example: sources with CityId 3 and 9, cities with Id 3 → Name "X":
            // AddMap(src,"CityId",cities,"Id","Name") stores ["X", placeholder] under "Name".
            maps.Add(resultField, lstRes);
        }
    }
}
