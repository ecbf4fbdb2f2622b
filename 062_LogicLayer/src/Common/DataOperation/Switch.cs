/*
 * Static string helpers convert text between plain, HTML and SQL-literal forms by running fixed
 * sequences of literal or regex replacements, so the order of steps in each method decides the
 * result. Encoding and decoding are separate, independent passes, StripHTML reduces markup to bare
 * text, RelToAbsUrl rewrites link and image addresses, and the input helpers escape quotes and
 * angle brackets; no state is shared between calls.
 */
using System;
using System.Text.RegularExpressions;

namespace Common.DataOperation
{
    internal static class Switch
    {
        #region 数据库及服务器转换
        #region  转换为Html格式字符串
        /// <summary>
        /// 转换为Html格式字符串
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns>Html字符串</returns>
        internal static string EncodingToHTML(string input)
        {
            //如果字符串为空 则返回空字符串
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            else
            {
                // The ampersand is escaped first so the entities added by later steps are not
                // escaped again; otherwise "<" would end as "&amp;lt;".
                input = input.Replace("&", "&amp;");
                input = input.Replace("™", "&#8482;");
                input = input.Replace("<", "&lt;");
                input = input.Replace(">", "&gt;");
                // Line breaks become a tag only after angle brackets were escaped, so the inserted
                // "<br/>" survives as real markup.
                input = input.Replace("\r\n", "<br/>");
                input = input.Replace("\"", "&quot;");
                input = input.Replace("©", "&copy;");
                input = input.Replace("®", "&reg;");
                input = input.Replace("￥", "&yen;");
                // Spaces are replaced last; none of the earlier replacement texts contain a space,
                // so they are left intact.
                input = input.Replace(" ", "&nbsp;");

                return input;
            }
        }
        #endregion

        #region 转换为文本格式字符串
        /// <summary>
        /// Html代码反格式化
        /// </summary>
        /// <param name="input">要换的字符串</param>
        /// <returns>普通文本</returns>

        internal static string DecodingFromHTML(string input)
        {
            //如果字符串为空 则返回空字符串
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            else
            {
                // The ampersand is decoded first, so an input of "&amp;lt;" ends as "<".
                input = input.Replace("&amp;", "&");
                input = input.Replace("&#8482;", "™");
                input = input.Replace("&lt;", "<");
                input = input.Replace("&gt;", ">");
                input = input.Replace("&quot;", "\"");
                input = input.Replace("&copy;", "©");
                input = input.Replace("&reg;", "®"); ;
                input = input.Replace("&yen;", "￥");
                input = input.Replace("&nbsp;", " ");
                // Only the exact "<br>" and "<BR>" spellings are turned back into line breaks.
                input = input.Replace("<br>", "\r\n");
                input = input.Replace("<BR>", "\r\n");
                return input;
            }
        }
        #endregion

        #region 取得HTML中所有文本
        /// <summary>
        /// 取得HTML中所有文本
        /// </summary>
        internal static string StripHTML(string strHtml)
        {
            // Each pattern is paired by index with the entry in aryRep below, so both arrays must
            // keep the same length and order.
            string[] aryReg ={
            @"<script[^>]*?>.*?</script>",
            @"<(\/\s*)?!?((\w+:)?\w+)(\w+(\s*=?\s*(([""'])(\\[""'tbnr]|[^\7])*?\7|\w+)|.{0})|\s)*?(\/\s*)?>",
            @"([\r\n])[\s]+",
            @"&(quot|#34);",
            @"&(amp|#38);",
            @"&(lt|#60);",
            @"&(gt|#62);",
            @"&(nbsp|#160);",
            @"&(iexcl|#161);",
            @"&(cent|#162);",
            @"&(pound|#163);",
            @"&(copy|#169);",
            @"&#(\d+);",
            @"-->",
            @"<!--.*\n"
            };

            string[] aryRep ={ "", "", "", "\"", "&", "<", ">", " ", "\xa1",//chr(161), 
			"\xa2",//chr(162), 
			"\xa3",//chr(163), 
			"\xa9",//chr(169), 
			"", "\r\n", ""};
            string newReg = aryReg[0];
            string strOutput = strHtml;

            // Patterns run in array order and case-insensitively, each on the previous result;
            // script blocks go before general tags so their contents are removed too.
            for (int i = 0; i < aryReg.Length; i++)
            {
                Regex regex = new Regex(aryReg[i], RegexOptions.IgnoreCase);
                strOutput = regex.Replace(strOutput, aryRep[i]);
            }
            // Any angle brackets and CRLF pairs left after the regex passes are removed outright.
            strOutput = strOutput.Replace("<", "");
            strOutput = strOutput.Replace(">", "");
            strOutput = strOutput.Replace("\r\n", "");

            return strOutput;
        }
        #endregion

        #region 将输入字符串中的逗号替换为空格并以逗号结尾
        internal static string CharTransact(string strChar)
        {
            // Both ASCII and full-width commas become spaces, control whitespace is removed, and
            // one comma is appended, so "a,b\n" becomes "a b,"; a null input throws.
            return System.Text.RegularExpressions.Regex.Replace(strChar.Replace(",", " ").Replace("，", " "), @"[\f\n\r\t\v]", string.Empty) + ",";
        }
        #endregion

        /// <summary>
        /// 将文本中的相对地址替换为绝对地址
        /// </summary>
        internal static string RelToAbsUrl(string content, string Url)
        {
            string newcontent = content;
            // The first two passes prefix Url to href or src values whose first character is not
            // "h" or "."; anchors must have a closing </a> to match.
            newcontent = System.Text.RegularExpressions.Regex.Replace(newcontent, @"(<a[^<>]*?href=['""])([^h.][^'""]*)(['""][^<>]*?>(.*?)</a>)", @"$1" + Url + @"$2$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            newcontent = System.Text.RegularExpressions.Regex.Replace(newcontent, @"(<img[^<>]*?src=['""])([^h.][^'""]*)(['""][^<>]*?>)", @"$1" + Url + @"$2$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The last two passes drop a leading run of non-word characters and prefix Url, so src
            // "../pic.png" with Url "base/" becomes "base/pic.png".
            newcontent = System.Text.RegularExpressions.Regex.Replace(newcontent, @"(<a[^<>]*?href=['""])([^\w]+)([^'""]*)(['""][^<>]*?>(.*?)</a>)", @"$1" + Url + @"$3$4", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            newcontent = System.Text.RegularExpressions.Regex.Replace(newcontent, @"(<img[^<>]*?src=['""])([^\w]+)([^'""]*)(['""][^<>]*?>)", @"$1" + Url + @"$3$4", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return newcontent;
        }
        #endregion

        #region 页面数据输入转换方法
        /// <summary>
        /// 将单引号替换成两个单引号，用于含有数据库敏感字符的数据的查询和插入
        /// </summary>
        /// <param name="input">输入的字符串</param>
        /// <returns>将单引号替换成两个单引号</returns>
        internal static string ToSqlValueString(string input)
        {
            // A null input yields an empty string rather than throwing.
            if (input == null) return "";
            // Doubling quotes turns "it's" into "it''s", the SQL literal form of one quote.
            return input.Replace("'", "''");
        }

       /// <summary> 页面数据输入检查 </summary>
        /// <param name="strInput">输入的字符串</param>
        /// <returns>页面输入字符串转换后值</returns>
        internal static string ChgInput(string strInput)
        {
            string _str;
            string InputString = strInput ?? "";
            // Unlike EncodingToHTML, the ampersand is left unescaped; only quotes and angle
            // brackets become numeric entities.
            _str = InputString.Replace("'", "&#39;");
            _str = _str.Replace("<", "&#60;");
            _str = _str.Replace(">", "&#62;");
            _str = _str.Replace("\"", "&#34;");
            return (_str);
        }
        #endregion

    }
}
