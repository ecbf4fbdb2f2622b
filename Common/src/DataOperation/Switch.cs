/*
 * String helpers that escape text into SQL literals and HTML, reverse that escaping, remove
 * markup, normalise comma-separated input and rewrite relative link and image addresses in HTML.
 * Each method is independent and returns a new string; four of them return an empty string for
 * null input.
 */
using System.Web.UI;
using System.Text.RegularExpressions;
using System;

// 作用：过滤HTML语句
namespace Common.DataOperation
{
    public static class Switch
    {
        public static string ToSqlValueString(string input)
        {
            if (input == null)
                return "";
            // Doubles each single quote for use inside a quoted SQL string literal: O'Neil becomes
            // O''Neil.
            return input.Replace("'", "''");
        }

        public static string ChgInput(string strInput)
        {
            string t_strTemp = strInput;
            if (t_strTemp == null) t_strTemp = "";
            // Uses numeric character references and leaves "&" untouched, so text already holding
            // "&#39;" keeps it unchanged.
            t_strTemp = t_strTemp.Replace("'", "&#39;");
            t_strTemp = t_strTemp.Replace("<", "&#60;");
            t_strTemp = t_strTemp.Replace(">", "&#62;");
            t_strTemp = t_strTemp.Replace("\"", "&#34;");
            return t_strTemp;
        }

        public static string EncodingToHTML(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";
            // "&" is replaced first so the ampersands in the entities added below are not escaped
            // again; "a<b" becomes "a&lt;b", not "a&amp;lt;b".
            input = input.Replace("&", "&amp;");
            input = input.Replace("™", "&#8482;");
            input = input.Replace("<", "&lt;");
            input = input.Replace(">", "&gt;");
            input = input.Replace("\"", "&quot;");
            input = input.Replace("©", "&copy;");
            input = input.Replace("®", "&reg;");
            input = input.Replace("￥", "&yen;");
            input = input.Replace(" ", "&nbsp;");
            // Runs after "<" is escaped so the inserted <br/> stays markup; a lone line feed is
            // not converted.
            input = input.Replace("\r\n", "<br/>");

            return input;
        }

        public static string DecodingFromHTML(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";
            // Maps each entity produced by EncodingToHTML back, and also accepts <br> and <BR> as
            // line breaks.
            input = input.Replace("&amp;", "&");
            input = input.Replace("&#8482;", "™");
            input = input.Replace("&lt;", "<");
            input = input.Replace("&gt;", ">");
            input = input.Replace("&quot;", "\"");
            input = input.Replace("&copy;", "©");
            input = input.Replace("&reg;", "®");
            input = input.Replace("&yen;", "￥");
            input = input.Replace("&nbsp;", " ");
            input = input.Replace("<br/>", "\r\n");
            input = input.Replace("<br>", "\r\n");
            input = input.Replace("<BR>", "\r\n");
            return input;
        }

        public static string StripHTML(string strHtml)
        {
            // Each pattern is replaced by the entry at the same index in aryRep, in array order,
            // so both arrays must keep the same length and order. Script blocks are removed first;
            // otherwise the tag pattern would strip only their tags and leave the script text.
            string[] aryReg ={
                            @"(?s)<script[^>]*?>.*?</script>",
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

            string[] aryRep ={
                   "",
                   "",
                   "",
                   "\"",
                   "&",
                   "<",
                   ">",
                   " ",
                   "\xa1",
                   "\xa2",
                   "\xa3",
                   "\xa9",
                   "",
                   "\r\n",
                   "",
                  };

            string strOutput = strHtml;
            // Matches are case-insensitive, and a new Regex is built for each pattern on every
            // call. A null strHtml makes Regex.Replace throw ArgumentNullException.
            for (int i = 0; i < aryReg.Length; i++)
            {
                Regex regex = new Regex(aryReg[i], RegexOptions.IgnoreCase);
                strOutput = regex.Replace(strOutput, aryRep[i]);
            }

            // Any angle brackets left are removed, including those decoded from &lt; and &gt;, and
            // so are all CRLF pairs.
            strOutput = strOutput.Replace("<", "");
            strOutput = strOutput.Replace(">", "");
            strOutput = strOutput.Replace("\r\n", "");

            return strOutput;
        }


        /// <summary>
        /// 转换特殊字符
        /// </summary>
        /// <param name="strChar"></param>
        /// <returns></returns>
        public static string CharTransact(string strChar)
        {
            // Turns ASCII and full-width commas into spaces, removes form feed, newline, carriage
            // return, tab and vertical tab, then appends one comma: "a,b" followed by a line break
            // becomes "a b,". A null strChar throws NullReferenceException.
            string strOutput = strChar.Replace(",", " ").Replace("，", " ");

            strOutput = Regex.Replace(strOutput, "[\f\n\r\t\v]", string.Empty);

            strOutput = strOutput + ",";
            return strOutput;
        }

        public static string RelToAbsUrl(string content,string Url)
        {
            string strContent = content;

            // First pair: href and src values whose first character is not "h" or "." get Url
            // prepended, so with Url "site/" the value "img/a.png" becomes "site/img/a.png". Links
            // are only rewritten when their text contains no line break.
            strContent = System.Text.RegularExpressions.Regex.Replace(strContent, @"(<a[^<>]*?href=['""])([^h.][^'""]*)(['""][^<>]*?>(.*?)</a>)",
       "$1" + Url + "$2$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            strContent = System.Text.RegularExpressions.Regex.Replace(strContent, @"(<img[^<>]*?src=['""])([^h.][^'""]*)(['""][^<>]*?>)",
                 "$1" + Url + "$2$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Second pair: values starting with one or more non-word characters have them replaced
            // by Url, so "../a.png", skipped by the first pair, becomes "site/a.png". Values
            // rewritten above now start with Url, so they change again only if Url itself starts
            // with a non-word character.
            strContent = System.Text.RegularExpressions.Regex.Replace(strContent, @"(<a[^<>]*?href=['""])([^\w]+)([^'""]*)(['""][^<>]*?>(.*?)</a>)",
                  "$1" + Url + "$3$4", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            strContent = System.Text.RegularExpressions.Regex.Replace(strContent, @"(<img[^<>]*?src=['""])([^\w]+)([^'""]*)(['""][^<>]*?>)",
                  "$1" + Url + "$3$4", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return strContent;
        }
    }

}
