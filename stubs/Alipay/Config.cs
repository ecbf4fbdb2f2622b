// Stand-in for the Alipay SDK's Config, Config0 and Config2: the merchant settings, read from the
// site's appSettings (Alipay_Partner, Alipay_Key, Alipay_Seller_email, Alipay_Notify_url,
// Alipay_Return_url, Alipay_Gateway). The three classes serve the quick login (Config0), the direct
// payment (Config) and the escrow payment (Config2), which share one merchant.
using System.Configuration;

namespace Com.Alipay
{
    public static class Config
    {
        internal static string Setting(string name, string value)
        {
            return ConfigurationManager.AppSettings[name] ?? value;
        }

        public static string Partner { get { return Setting("Alipay_Partner", ""); } }
        internal static string Key { get { return Setting("Alipay_Key", ""); } }
        public static string Seller_email { get { return Setting("Alipay_Seller_email", ""); } }
        public static string Input_charset { get { return "utf-8"; } }
        /// <summary>支付宝网关（浏览器提交请求的地址）</summary>
        internal static string Gateway { get { return Setting("Alipay_Gateway", "https://mapi.alipay.com/gateway.do?"); } }
    }

    public static class Config0
    {
        public static string Partner { get { return Config.Partner; } }
        public static string Input_charset { get { return Config.Input_charset; } }
    }

    public static class Config2
    {
        public static string Partner { get { return Config.Partner; } }
        public static string Input_charset { get { return Config.Input_charset; } }
        public static string Seller_email { get { return Config.Seller_email; } }
        public static string Notify_url { get { return Config.Setting("Alipay_Notify_url", ""); } }
        public static string Return_url { get { return Config.Setting("Alipay_Return_url", ""); } }
    }
}
