// Stand-in for the Tenpay SDK's PayRequestHandler and TenpayUtil: collects the payment parameters
// and builds the gateway URL signed with the merchant key (MD5 of the sorted "key=value&..." string
// followed by "&key=" and the key). The gateway is the appSetting Tenpay_Gateway.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace tenpay
{
    public class PayRequestHandler
    {
        readonly HttpContext httpContext;
        readonly SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
        string key = "";

        public PayRequestHandler(HttpContext httpContext)
        {
            this.httpContext = httpContext;
        }

        public void setKey(string key)
        {
            this.key = key;
        }

        /// <summary>默认参数：支付命令、日期、币种（人民币）</summary>
        public void init()
        {
            setParameter("cmdno", "1");
            setParameter("date", DateTime.Now.ToString("yyyyMMdd"));
            setParameter("fee_type", "1");
        }

        public void setParameter(string name, string value)
        {
            parameters[name] = value ?? "";
        }

        public string getRequestURL()
        {
            StringBuilder query = new StringBuilder();
            foreach (KeyValuePair<string, string> p in parameters)
            {
                query.Append(p.Key).Append('=').Append(p.Value).Append('&');
            }
            string sign = TenpayUtil.MD5(query + "key=" + key);
            StringBuilder url = new StringBuilder(ConfigurationManager.AppSettings["Tenpay_Gateway"] ?? "https://www.tenpay.com/cgi-bin/v1.0/pay_gate.cgi");
            url.Append('?');
            foreach (KeyValuePair<string, string> p in parameters)
            {
                url.Append(p.Key).Append('=').Append(HttpUtility.UrlEncode(p.Value, Encoding.GetEncoding("gb2312"))).Append('&');
            }
            return url.Append("sign=").Append(sign).ToString();
        }
    }

    public class TenpayUtil
    {
        static readonly Random random = new Random();

        /// <summary>length 位随机数字</summary>
        public static string BuildRandomStr(int length)
        {
            StringBuilder sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append(random.Next(10));
                }
            }
            return sb.ToString();
        }

        internal static string MD5(string text)
        {
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
