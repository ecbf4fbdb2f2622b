using System.Text.RegularExpressions;

namespace Common.Regular
{
    /// <summary>
    /// 正则式的操作
    /// </summary>
    internal class Regular
    {
        /// <summary>
        /// 用指定的正则式去正则一个字符串.
        /// </summary>
        /// <param name="str">指定的字符串</param>
        /// <param name="pattern">正则式</param>
        /// <returns>true,false</returns>
        internal static bool IsMatch(string str, string pattern)
        {
            // There are no options and no timeout, so matching is case-sensitive. A null str or
            // pattern throws ArgumentNullException.
            return Regex.IsMatch(str, pattern);
        }
    }
}
