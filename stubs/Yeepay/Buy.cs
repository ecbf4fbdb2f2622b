// Stand-in for the YeePay SDK's com.yeepay.icc.Buy: the merchant number and payment URL, read from
// the site's appSettings (Yeepay_MerId, Yeepay_Key, Yeepay_BuyUrl), and the hmac of a payment
// request: HMAC-MD5 with the merchant key over "Buy", the merchant number and the request fields in
// order, as gb2312 bytes, in lower-case hex.
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace com.yeepay.icc
{
    public class Buy
    {
        public static string GetMerId()
        {
            return ConfigurationManager.AppSettings["Yeepay_MerId"] ?? "";
        }

        public static string GetBuyUrl()
        {
            return ConfigurationManager.AppSettings["Yeepay_BuyUrl"] ?? "https://www.yeepay.com/app-merchant-proxy/node";
        }

        public static string CreateBuyHmac(string p2_Order, string p3_Amt, string p4_Cur, string p5_Pid, string p6_Pcat,
            string p7_Pdesc, string p8_Url, string p9_SAF, string pa_MP, string pd_FrpId, string pr_NeedResponse)
        {
            string text = "Buy" + GetMerId() + p2_Order + p3_Amt + p4_Cur + p5_Pid + p6_Pcat + p7_Pdesc + p8_Url + p9_SAF + pa_MP + pd_FrpId + pr_NeedResponse;
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            byte[] key = gb2312.GetBytes(ConfigurationManager.AppSettings["Yeepay_Key"] ?? "");
            byte[] hash = new HMACMD5(key).ComputeHash(gb2312.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
