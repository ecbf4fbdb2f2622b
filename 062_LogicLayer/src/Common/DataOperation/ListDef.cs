/*
 * Filters and projects in-memory lists. One method slices a list by start and count. The other
 * three read a named property from each item through Tools.GetPropertyValue, then collect its
 * values, collect its distinct values, or keep the items whose value equals a given one. Each
 * method walks the input once in index order and builds a new list, leaving the input list
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Text;

namespace Common.DataOperation
{
    /// <summary>
    /// 针对List进行操作
    /// </summary>
    internal class ListDef
    {
        /// <summary>
        /// 获取指定集合的部分数据 select * from table limit start,count
        /// </summary>
        /// <param name="lst">泛型对象集合</param>
        /// <param name="start">开始位置，从0开始</param>
        /// <param name="count">读取条数</param>
        /// <returns>集合对象</returns>
        internal static IList<T> GetPartOfList<T>(IList<T> lst, int start, int count)
        {
            IList<T> lstT = new List<T>();

            // The loop stops at the list end, so a count past the end returns only the items that
            // exist: for a list of 5, start 3 and count 10 give items 3 and 4. A count of zero or
            // less returns an empty list.
            for (int i = start; i < start + count; i++)
            {
                if (i >= lst.Count)
                {
                    break;
                }
                lstT.Add(lst[i]);
            }

            return lstT;
        }

        /// <summary>
        /// 获取List中的字段集
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="fName"></param>
        /// <returns></returns>
        internal static ArrayList GetListItemByField<T>(IList<T> list, string fName)
        {            
            object valueVal;
            ArrayList lst = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                valueVal = Tools.GetPropertyValue(list[i], fName);
                // Items whose property reads as null are left out, so the result can be shorter
                // than the input.
                if (valueVal != null)
                {
                    lst.Add(valueVal);
                }
            }
            return lst;
        }

        /// <summary>
        /// 获取List中的字段集后进行去重处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="fName"></param>
        /// <returns></returns>
        internal static ArrayList GetListItemByFieldNoRepeat<T>(IList<T> list, string fName)
        {
            object valueVal;
            ArrayList lst = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                valueVal= Tools.GetPropertyValue(list[i], fName);
                if (valueVal != null)
                {
                    // ArrayList.Contains compares with Equals, so equal boxed values such as two
                    // ints of 7 count as duplicates; the first occurrence wins and input order is
                    // kept.
                    if (!lst.Contains(valueVal))
                    {
                        lst.Add(valueVal);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// 获取List集合中字段值等于给定值的所有的过滤集
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="fName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static IList<T> GetListItemByFieldValue<T>(IList<T> list, string fName, object value)
        {
            object tpValue;
            IList<T> lst = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                tpValue = Tools.GetPropertyValue(list[i], fName);
                // Equals is called on the given value, so value must not be null; an item whose
                // property reads as null is simply not matched.
                if (value.Equals(tpValue))
                {
                    lst.Add(list[i]);
                }
            }
            return lst;
        }
    }
}
