/*
 * Doubles each single quote so the string can sit inside a quoted SQL literal; null stays null.
 */
using System;

namespace SolreNix.DictionaryAccess.Components
{
    internal static class SqlText
    {
        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        internal static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
