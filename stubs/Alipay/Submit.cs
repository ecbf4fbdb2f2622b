// Stand-in for the Alipay SDK's Submit, Submit0 and Submit2: signs the request parameters (MD5 of
// the sorted "key=value&..." string followed by the merchant key) and writes the HTML form that sends
// them to the gateway. Submit2's server-to-server call reaches no Alipay server here and answers that
// the request failed.
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Com.Alipay
{
    public static class Submit
    {
        /// <summary>待签名字符串：按键排序，去掉空值、sign 与 sign_type</summary>
        static Dictionary<string, string> BuildRequestPara(SortedDictionary<string, string> sParaTemp)
        {
            Dictionary<string, string> para = new Dictionary<string, string>();
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> p in sParaTemp)
            {
                if (string.IsNullOrEmpty(p.Value) || p.Key == "sign" || p.Key == "sign_type")
                {
                    continue;
                }
                para.Add(p.Key, p.Value);
                prestr.Append(prestr.Length > 0 ? "&" : "").Append(p.Key).Append('=').Append(p.Value);
            }
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(prestr + Config.Key));
            StringBuilder sign = new StringBuilder();
            foreach (byte b in hash)
            {
                sign.Append(b.ToString("x2"));
            }
            para.Add("sign", sign.ToString());
            para.Add("sign_type", "MD5");
            return para;
        }

        public static string BuildRequest(SortedDictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            StringBuilder html = new StringBuilder();
            html.AppendFormat("<form id='alipaysubmit' name='alipaysubmit' action='{0}_input_charset={1}' method='{2}'>",
                Config.Gateway, Config.Input_charset, strMethod.ToLower());
            foreach (KeyValuePair<string, string> p in BuildRequestPara(sParaTemp))
            {
                html.AppendFormat("<input type='hidden' name='{0}' value='{1}'/>", p.Key, HttpUtility.HtmlAttributeEncode(p.Value));
            }
            html.AppendFormat("<input type='submit' value='{0}' style='display:none;'></form>", strButtonValue);
            html.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return html.ToString();
        }
    }

    public static class Submit0
    {
        public static string BuildRequest(SortedDictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            return Submit.BuildRequest(sParaTemp, strMethod, strButtonValue);
        }
    }

    public static class Submit2
    {
        public static string BuildRequest(SortedDictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            return Submit.BuildRequest(sParaTemp, strMethod, strButtonValue);
        }

        /// <summary>服务器间请求（如确认发货）：这里没有支付宝服务器，回答失败</summary>
        public static string BuildRequest(SortedDictionary<string, string> sParaTemp)
        {
            // The SDK posts the signed parameters to the gateway and returns Alipay's reply; this
            // stub ignores sParaTemp and sends nothing.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><alipay><is_success>F</is_success><error>ILLEGAL_PARTNER</error></alipay>";
        }
    }
}
