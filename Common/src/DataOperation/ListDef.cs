/*
 * Static helpers that slice a list, collect one property's values from each item, and filter items
 * by a property value, all reading properties through the GetPropertyValue extension.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Common.Text;

namespace Common.DataOperation
{
    public class ListDef
    {
        /// <summary>
        /// 按照要求截取List的内容（start开始个数，count 截取的个数）
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IList<T> GetPartOfList<T>(IList<T> lst, int start, int count)
        {
            
            IList<T> lsr = new List<T>();

            // Copies indexes start to start+count-1, stopping early at the end of the list; start
            // 2 and count 3 on four items returns items 2 and 3, and a start past the end returns
            // an empty list.
            for (int i = start; i < start + count; i++)
            {
                if (i >= lst.Count)
                    break;
                lsr.Add(lst[i]);
            }
            return lsr;
        }

        /// <summary>
        /// 根据字段名获取字段列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="fName"></param>
        /// <returns></returns>
        public static ArrayList GetListItemByField<T>(IList<T> list, string fName)
        {
            object value;
            ArrayList lsc = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                value = list[i].GetPropertyValue<T>(fName);
                // Null values are skipped, so the result can be shorter than the list and
                // positions need not line up with the items.
                if (value != null)
                {
                    lsc.Add(value);
                }
            }
            return lsc;
        }

        public static ArrayList GetListItemByFieldNoRepeat<T>(IList<T> list, string fName)
        {
            object value;
            ArrayList lsc = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                value = list[i].GetPropertyValue<T>(fName);
                if (value != null)
                {
                    // ArrayList.Contains compares with Equals, so the first occurrence of each
                    // value is kept in order; each check scans the whole result so far.
                    if (!lsc.Contains(value))
                    {
                        lsc.Add(value);
                    }
                }
            }
            return lsc;
        }

        public static IList<T> GetListItemByFieldValue<T>(IList<T> list, string fName, object value)
        {
            object keyV;
            IList<T> lsc = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                keyV = list[i].GetPropertyValue<T>(fName);
                // Matching uses value.Equals, so a boxed int 5 does not match a long 5, and a null
                // value throws NullReferenceException.
                if (value.Equals(keyV))
                {
                    lsc.Add(list[i]);
                }
            }
            return lsc;
        }
    }
}
