/*
 * Builds a list that runs parallel to a list of source objects. Each entry is taken from a second
 * list by matching a property of the source item against a key property of the result items, as in
 * a lookup join. GetDictionary indexes the result list as key text to value. GetMapFieldList walks
 * the source list in order and picks the matching value for each item. AddMap stores that list in
 * Maps under the result property's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Common.Text;

namespace Common.DataOperation
{
    public class ExpandMaps<T>
    {
        /// <summary>
        /// Keyed by resultField; each list has one entry per source item, in source order.
        /// </summary>
        private Dictionary<string, IList<object>> maps;
        public Dictionary<string, IList<object>> Maps
        {
            get { return maps; }
            set { maps = value; }
        }
        public ExpandMaps()
        {
            maps = new Dictionary<string, IList<object>>();
        }
        private IList<object> GetMapFieldList<R>(IList<T> sourceList, string mapFields, IList<R> resultList, string mapFieldr, string resultField)
        {
            // Returns null for any null or empty input.
            if (sourceList == null || sourceList.Count == 0 || string.IsNullOrEmpty(mapFields)
                                   || resultList == null || resultList.Count == 0 || string.IsNullOrEmpty(mapFieldr) || string.IsNullOrEmpty(resultField))
                return null;
            // Also returns null when the first item of either list lacks a named property; only
            // the first item is checked.
            if (sourceList[0].GetType().GetProperty(mapFields) == null || resultList[0].GetType().GetProperty(mapFieldr) == null
                || resultList[0].GetType().GetProperty(resultField) == null)
                return null;
            Dictionary<string, object> dictionary = GetDictionary<R>(resultList, mapFieldr, resultField);

            IList<object> sl = new List<object>();
            object obj;
            string key = "";
            for (int i = 0; i < sourceList.Count; i++)
            {
                // Keys are compared as text: appending "" turns the property value into its string
                // form, and null into an empty string.
                key = sourceList[i].GetPropertyValue<T>(mapFields) + "";
                if (dictionary.ContainsKey(key))
                    obj = dictionary[key];
                else
                    obj = new object();
                // Unmatched items still get a placeholder object, keeping positions aligned with
                // sourceList.
                sl.Add(obj);
            }
            return sl;
        }
        private Dictionary<string, object> GetDictionary<R>(IList<R> list, string keyField, string valueField)
        {
            if (list == null || list.Count == 0 || string.IsNullOrEmpty(keyField) || string.IsNullOrEmpty(valueField))
                return null;
            if (list[0].GetType().GetProperty(keyField) == null)
                return null;

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            string key = string.Empty;
            object value = new object();
            for (int i = 0; i < list.Count; i++)
            {
                key = list[i].GetPropertyValue<R>(keyField) + "";
                // Items whose key text is blank are left out of the index.
                if (key.Trim() == string.Empty)
                    continue;
                value = list[i].GetPropertyValue<R>(valueField);
                // Dictionary.Add throws ArgumentException if two result items share the same key
                // text.
                dictionary.Add(key,  value);
            }
            return dictionary;
        }
        public void AddMap<R>(IList<T> sourceList, string mapFields, IList<R> resultList, string mapFieldr, string resultField)
        {
            IList<object> resultValues = GetMapFieldList<R>(sourceList, mapFields, resultList, mapFieldr, resultField);
            // A null list from GetMapFieldList is stored as is; calling AddMap twice with the same
            // resultField throws because Add rejects duplicate keys.
            maps.Add(resultField, resultValues);
        }
    }
}
