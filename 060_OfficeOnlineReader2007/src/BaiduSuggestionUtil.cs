using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 取百度搜索建议作为关键词：BaiduSuggestionUrl（{0} 为标题）返回 s:["..","..."]，以逗号连接
    /// </summary>
    public class BaiduSuggestionUtil
    {
        private static readonly string BaiduSuggestionUrl = ConfigurationSettings.AppSettings["BaiduSuggestionUrl"];

        public string GetKeyWords(string title)
        {
            // 标题按 gb2312 编码，每个字节写成 %XX
            string url = string.Format(BaiduSuggestionUrl, string.Concat(Encoding.GetEncoding("gb2312").GetBytes(title).Select(b => "%" + b.ToString("X2"))));
            WebClient client = new WebClient();
            client.Encoding = Encoding.GetEncoding("gb2312");
            string result = client.DownloadString(url);
            StringBuilder keywords = new StringBuilder();
            Match list = Regex.Match(result, @"s:\[(.*?)\]");
            foreach (Match word in Regex.Matches(list.Groups[1].Value, "\"([^\"]*)\""))
            {
                keywords.Append(word.Groups[1].Value).Append(",");
            }
            return keywords.ToString().TrimEnd(',');
        }
    }
}
