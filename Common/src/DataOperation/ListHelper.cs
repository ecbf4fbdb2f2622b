/*
 * Sorts a list in place by a named property: LINQ builds a stably sorted copy, which is then
 * written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Text;

namespace Common.DataOperation
{
    /// <summary>
    /// 针对List进行操作：ListDef 的操作，另加排序
    /// </summary>
    public class ListHelper : ListDef
    {
        /// <summary>
        /// 按指定属性升序排列（就地排序，值相同的保持原顺序）
        /// </summary>
        public static void SortList<T>(IList<T> list, string fName)
        {
            List<T> sorted = list.OrderBy(item => item.GetPropertyValue<T>(fName)).ToList();
            // Copying back by index keeps the caller's own list object, so the list must allow
            // indexed assignment.
            for (int i = 0; i < sorted.Count; i++)
                list[i] = sorted[i];
        }
    }
}
