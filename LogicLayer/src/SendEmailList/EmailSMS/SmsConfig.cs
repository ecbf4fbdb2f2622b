/*
 * Reads the SMS send-service address from the appSettings key SMS_SendMessageUrl on each access;
 * an absent key yields null.
 */
using System.Configuration;

namespace Common.Config
{
    /// <summary>
    /// 短信服务设置（appSettings）
    /// </summary>
    internal class SmsConfig
    {
        /// <summary>
        /// 短信发送服务地址（SendMessage.asmx）
        /// </summary>
        internal static string SendMessageUrl
        {
            get { return ConfigurationManager.AppSettings["SMS_SendMessageUrl"]; }
        }
    }
}
