/*
 * Two string cleaners for SQL text: SqlStrFormat removes ";" and "--" ("a;b--c" becomes "abc"),
 * SqlStrFormat2 doubles single quotes ("it's" becomes "it''s"), and both return null unchanged.
 */
namespace SolreNix.Core
{
    /// <summary>
    /// SQL字符串格式化
    /// </summary>
    public class CStringFormat
    {
        /// <summary>
        /// 去掉语句分隔符和注释符，保留引号（用于调用者已拼好引号的值列表）
        /// </summary>
        public static string SqlStrFormat(string value)
        {
            if (value == null)
                return value;
            return value.Replace(";", "").Replace("--", "");
        }

        /// <summary>
        /// 单引号转义，用于SQL字符串常量
        /// </summary>
        public static string SqlStrFormat2(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }
    }
}
