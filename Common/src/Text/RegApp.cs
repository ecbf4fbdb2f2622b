using System.Text.RegularExpressions;

namespace Common.Text
{
    //正则判断及规则
    public static class RegApp
    {
        #region 查询匹配内容
        /// <summary>
        /// 根据内容和正则表达式查询匹配内容
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="pattern">正则表达式</param>
        /// <returns>Match</returns>
        public static Match GetContentByReg(string content, string pattern)
        {
            return GetContentByReg(content, pattern, RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// 根据内容和正则表达式查询匹配内容
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="pattern">正则表达式</param>
        /// <param name="options">正则表达式选项，如忽略大小写等</param>
        /// <returns>Match</returns>
        public static Match GetContentByReg(string content, string pattern, RegexOptions options)
        {
            Regex reg = new Regex(pattern, options);
            Match m = reg.Match(content);
            return m;
        }
        #endregion

        /// <summary>
        /// 是否存在匹配的正则表达式
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="pattern">正则表达式</param>
        public static bool IsMatch(string content, string pattern)
        {
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            Match m = reg.Match(content);
            return m.Success;
        }
    }
}
