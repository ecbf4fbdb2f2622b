/*
 * Thin wrappers over Regex that build a new Regex on each call. GetContentByReg returns the first
 * Match of a pattern, ignoring case unless other options are passed. IsMatch reports whether any
 * match exists, also ignoring case.
 */
namespace Common.Regular
{
    #region 扩展类
    /// <summary>
    /// .NET的正则表达式提供正则表达式引擎 的执行方法。这些静态方法允许使用单个调用执行 正则表达式匹配，而无需显式 创建 Regex 类的新实例。
    /// 所有静态方法都用实例属性的默认值重载相应的实例方法。
    /// </summary>
    internal static class Regular
    {
        /// <summary>
        /// 获取content 满足 pattern 的值
        /// 正则表达式模式 忽略大小写
        /// </summary>
        internal static System.Text.RegularExpressions.Match GetContentByReg(string content, string pattern)
        {
            // The two-argument form always passes IgnoreCase.
            return GetContentByReg(content, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        internal static System.Text.RegularExpressions.Match GetContentByReg(string content, string pattern, System.Text.RegularExpressions.RegexOptions options)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern, options);

            System.Text.RegularExpressions.Match match = r.Match(content);

            return match;
        }

        internal static bool IsMatch(string content, string pattern)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = r.Match(content);
            // Success is true when the pattern matches anywhere in content, not only when it
            // matches the whole string.
            return match.Success;
        }



    }
    #endregion //扩展类


}
