/*
 * Splits a request URL at its first '?' into the path and a decoded query collection; ParseObject
 * combines both into a URLContent.
 */
using System.Collections.Specialized;
using System.Web;

namespace Framework.Core.Util
{
    /// <summary>
    /// 页面地址：不带参数的地址和参数
    /// </summary>
    public class URLContent
    {
        public URLContent(string noParameterURL, NameValueCollection parameters)
        {
            NoParameterURL = noParameterURL;
            Parameters = parameters;
        }

        public string NoParameterURL { get; private set; }

        public NameValueCollection Parameters { get; private set; }

        public string GetParameterValue(string name)
        {
            // Returns null when the name is absent. A repeated name such as "a=1&a=2" yields the
            // comma-joined value "1,2".
            return Parameters[name];
        }
    }

    /// <summary>
    /// 解析请求地址
    /// </summary>
    public class HttpRequestParser
    {
        /// <summary>
        /// 地址的参数
        /// </summary>
        public static NameValueCollection Parse(string url)
        {
            int index = url.IndexOf('?');
            // Without a '?' an empty string is parsed, which gives an empty collection rather than
            // null.
            return HttpUtility.ParseQueryString(index < 0 ? string.Empty : url.Substring(index + 1));
        }

        /// <summary>
        /// 地址和参数，如 "/a/b.aspx?TmpID=1" 得到 "/a/b.aspx" 和 TmpID=1
        /// </summary>
        public static URLContent ParseObject(string url)
        {
            int index = url.IndexOf('?');
            return new URLContent(index < 0 ? url : url.Substring(0, index), Parse(url));
        }
    }
}
