/*
 * Sends one UTF-8 HTML mail through an SMTP server read from app settings, logging in only when a
 * user name is set, and reports success as a bool instead of throwing.
 */
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Common.Web
{
    /// <summary>
    /// 发送邮件，SMTP服务器取自设置：EmailSend_SmtpServer、EmailSend_SmtpPort（默认25）、
    /// EmailSend_UserName、EmailSend_Password（无用户名时不登录）
    /// </summary>
    public class Email
    {
        /// <summary>
        /// 发送HTML邮件，成功返回true
        /// </summary>
        public static bool Send(string from, string to, string subject, string body)
        {
            // Every exception is caught, including a bad address, a non-numeric port setting or a
            // missing server, so callers only see false.
            try
            {
                using (MailMessage message = new MailMessage(from, to, subject, body))
                {
                    message.IsBodyHtml = true;
                    message.BodyEncoding = Encoding.UTF8;
                    message.SubjectEncoding = Encoding.UTF8;
                    string port = ConfigurationManager.AppSettings["EmailSend_SmtpPort"];
                    // An empty or missing port setting falls back to 25; any other value must
                    // parse as an integer.
                    SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["EmailSend_SmtpServer"], string.IsNullOrEmpty(port) ? 25 : int.Parse(port));
                    string userName = ConfigurationManager.AppSettings["EmailSend_UserName"];
                    // With no user name no credentials are set, so the password setting is then
                    // ignored.
                    if (!string.IsNullOrEmpty(userName))
                        client.Credentials = new NetworkCredential(userName, ConfigurationManager.AppSettings["EmailSend_Password"]);
                    client.Send(message);
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
