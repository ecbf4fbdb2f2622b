/*
 * Sends one email over SMTP with a UTF-8 subject and body, building its recipient lists from
 * semicolon-separated strings and keeping only entries that pass Common.Text.Check.IsEmail. If the
 * SMTP send throws, it tries to text the mobiles from NoticeInfo.GetNoticeObject, using an SMS
 * account from NoticeInfo.GetSMSAccount. That SMS goes out only while
 * DB_EmailError.GetCurrentTimeCount for the sending userName is below 2, and it is followed by an
 * EmailErrorInfo insert. Each SMTP failure is logged and reported through errorInfo with a false
 * result.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Net;
using Common.Config;
using System.IO;
using System.Data.SqlClient;
using LogicLayer.DAL;
using LogicLayer.Model;
using SendEmailList.EmailSMS;
using System.ServiceModel;

namespace Common.Email
{
    internal class SendEmail
    {
        #region 系统.Net.Mail发送邮件（SMTP）
        /// <summary>
        ///  通过SMTP发送邮件
        /// </summary>
        /// <param name="smtpAddress">smtp服务器</param>
        /// <param name="smtpPort">smtp端口号 默认：25</param> 
        /// <param name="fromAddress">发件人邮箱</param>
        /// <param name="userName">smtp用户名</param>
        /// <param name="fromDisplayName">发件人显示名</param>
        /// <param name="pwd">smtp密码</param>
        /// <param name="toEmails">收件人邮箱</param>
        /// <param name="toDisplayNames">收件人显示名</param>
        /// <param name="ccEmails">抄送人邮箱</param>
        /// <param name="bccEmails">密抄</param>
        /// <param name="subject">邮件标题</param>
        /// <param name="body">邮件文本</param>
        /// <param name="isBodyHtml">是否是HTML格式</param>
        /// <param name="attachmentPaths"></param>
        /// <param name="errorInfo"></param>
        /// <returns>发送成功返回true,否则false</returns>
        internal static bool SenMailBySMTP(string smtpAddress, int smtpPort, string fromAddress, string userName, string fromDisplayName, string pwd,
            string toEmails, string toDisplayNames, string ccEmails, string bccEmails, string subject, string body, bool isBodyHtml, string[] attachmentPaths, out string errorInfo)
        {
            // errorInfo stays empty on success and on the early false return; only the catch fills
            // it.
            errorInfo = string.Empty;
            System.Net.Mail.MailMessage message = new MailMessage();
            // fromDisplayName, toEmails, toDisplayNames, ccEmails and bccEmails must not be null
            // because Length and Split are called on them; an empty display name falls back to
            // userName.
            message.From = new MailAddress(fromAddress, fromDisplayName.Length > 0 ? fromDisplayName : userName);
            //添加收件人
            string[] strToEmailArr, strToNameArr;
            strToEmailArr = toEmails.Split(';');
            strToNameArr = toDisplayNames.Split(';');
            if (strToEmailArr.Length == strToNameArr.Length)
            {
                for (int i = 0; i < strToEmailArr.Length; i++)
                {
                    if (strToEmailArr[i].Length > 0 && Common.Text.Check.IsEmail(strToEmailArr[i]))
                    {
                        if (strToNameArr[i].Length > 0)
                        {
                            message.To.Add(new MailAddress(strToEmailArr[i], strToNameArr[i]));
                        }
                        else
                        {
                            message.To.Add(strToEmailArr[i]);
                        }
                    }
                }
            }
            else
            {
                foreach (string strTemp in strToEmailArr)
                {
                    if (strTemp.Length > 0 && Common.Text.Check.IsEmail(strTemp))
                    {
                        message.To.Add(strTemp);
                    }
                }
            }
            //添加抄送收件人
            if (ccEmails.Length > 0)
            {
                // CC and BCC take no display names; empty segments, such as one after a trailing
                // semicolon, are skipped.
                strToEmailArr = ccEmails.Split(';');
                foreach (string strTemp in strToEmailArr)
                {
                    if (strTemp.Length > 0 && Common.Text.Check.IsEmail(strTemp))
                    {
                        message.CC.Add(strTemp);
                    }
                }
            }

            //添加暗送收件人
            if (bccEmails.Length > 0)
            {
                strToEmailArr = bccEmails.Split(';');
                foreach (string strTemp in strToEmailArr)
                {
                    if (strTemp.Length > 0 && Common.Text.Check.IsEmail(strTemp))
                    {
                        message.Bcc.Add(strTemp);
                    }
                }
            }

            // Returns false without sending when no address of any kind passed the checks.
            if (message.To.Count == 0 && message.CC.Count == 0 && message.Bcc.Count == 0)
            {
                return false;
            }

            //添加附件 - Attachments property of MailMessage
            if (attachmentPaths != null)
            {
                foreach (string strPath in attachmentPaths)
                {
                    // Paths that do not exist are skipped silently, so a missing attachment does
                    // not stop the send.
                    if (File.Exists(strPath))
                    {
                        message.Attachments.Add(new Attachment(strPath));
                    }
                }
            }

            message.SubjectEncoding = Encoding.UTF8;
            message.Subject = subject;
            message.IsBodyHtml = isBodyHtml;
            message.BodyEncoding = Encoding.UTF8;//设置邮件体编码
            message.Body = body;

            // A port of 0 selects the SMTP default 25.
            SmtpClient smtp = new SmtpClient(smtpAddress, smtpPort == 0 ? 25 : smtpPort);
            smtp.Credentials = new NetworkCredential(userName, pwd);
            bool blResult = true;

            try
            {
                smtp.Send(message);
                
            }
            catch (Exception ex)
            {
                try
                {
                    // The SMS alert is best effort: any exception here lands in the inner catch
                    // and never escapes, so the method still returns false.
                    SendMessageSoapClient client = new SendMessageSoapClient(new BasicHttpBinding(), new EndpointAddress(SmsConfig.SendMessageUrl));
                    //获得短信帐户（多用户负载功能）
                    string account = "", password = "";
                    NoticeInfo.GetSMSAccount(ref account, ref password);
                    //获得管理员收短信手机号码（多个用逗号分隔）
                    string mobiles = NoticeInfo.GetNoticeObject();
                    //缓解压力；一个发送邮箱 一天只发送2次短信通知
                    int count = DB_EmailError.GetCurrentTimeCount(userName);
                    // With fewer than two counted alerts for this userName, an SMS is sent and an
                    // EmailErrorInfo row with Flag 1 is inserted; otherwise nothing is sent.
                    if(count < 2)
                    {
                        //向管理员发送反馈短信
                        string bkInfoRe = client.SendSmsAtOnce(account, password, mobiles,
                            "您好，示例邮件发送系统中的“" + userName + "”邮箱在本次邮件发送中没有成功，请检查此帐户的可用性，谢谢。[示例营销]");

                        BaseDal.Insert<EmailErrorInfo>(new EmailErrorInfo { Email = userName, Flag = 1 });
                    }
                }
                catch
                {
                    // The logged details are those of the SMTP exception ex, under the
                    // SendSMS_Error name; the SMS exception itself is not recorded.
                    errorInfo = "Source:" + ex.Source + ",Message:" + ex.Message + ",StackTrace:" + ex.StackTrace;
                    Common.Log.WebLogs.Add("SendSMS_Error", "", ex.Message, errorInfo, "", "", "", "");
                }

                // Runs after the SMS attempt whether or not it succeeded, so errorInfo ends with
                // the SMTP exception's details.
                errorInfo = "Source:" + ex.Source + ",Message:" + ex.Message + ",StackTrace:" + ex.StackTrace;
                Common.Log.WebLogs.Add("SendEmail_Error", "", ex.Message, errorInfo, "", "", "", "");
                blResult = false;
            }
            finally
            {
                // Disposing the MailMessage also releases its attachments' file streams.
                message.Dispose();
                smtp.Dispose();
            }
            return blResult;
        }
       

        #endregion
    }
}
