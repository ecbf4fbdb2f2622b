/*
 * Sends one queued email through an SMTP account chosen from the configured sender accounts.
 * SendEmails loads every account and lets GetEmailsInfo pick one for the item's ProjectID. If the
 * project has no accounts, GetEmailsInfo falls back to ProjectID 0 accounts, and it chooses at
 * random among several. SendEmails then passes the account's host, port and credentials, along
 * with the item's fields, to SendEmail.SenMailBySMTP and returns its result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Common;
using Common.Email;
using Common.Log;

using LogicLayer.Model;

namespace LogicLayer.DAL
{
    class DB_SendEmail
    {
        internal static bool SendEmails(SendEmailListInfo seli, string[] attachmentPaths)
        {
            // Accounts are loaded on every call; nothing is kept between sends.
            IList<Model.EmailsInfo> emailsInfos = DB_Emails.GetAllEmails();

            if (emailsInfos.Count > 0)
            {
                Model.EmailsInfo ei = GetEmailsInfo(seli.ProjectID, emailsInfos);
                // If accounts exist but none match the project or 0, control falls through to
                // return false with no log entry.
                if (ei != null)
                {
                    string msg;
                    bool isSend = SendEmail.SenMailBySMTP(ei.SmtpHost,
                        ei.Port, ei.UserName, ei.UserName, seli.FromName,
                        ei.Password, seli.ToEmail,
                        seli.ToName, seli.CcEmail, seli.BccEmail,
                        seli.Subject, seli.Body, seli.IsBodyHtml,
                        attachmentPaths, out msg);
                    return isSend;
                }
            }
            else
            {
                // Only the case of no accounts at all is logged, to the SendEmailLog file via
                // WebLogs.
                WebLogs.Add("SendEmailLog", "Admni", "DB_SendEmail.SendEmails", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 没有获取到发件箱", "", "", "", "");
            }
            return false;
        }

        /// <summary>
        /// 根据 业务标识 获取相关的发件邮箱
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="emailsInfos"></param>
        /// <returns></returns>
        private static Model.EmailsInfo GetEmailsInfo(int projectID, IList<Model.EmailsInfo> emailsInfos)
        {
            IList<Model.EmailsInfo> newEmailInfo = new List<Model.EmailsInfo>();
            foreach (Model.EmailsInfo info in emailsInfos)
            {
                Model.EmailsInfo ei = info;
                if (ei.ProjectID == projectID)
                {
                    newEmailInfo.Add(ei);
                }
            }

            #region 获取通用发件箱
            // ProjectID 0 accounts are used only when the project has none of its own; the two
            // groups are never mixed.
            if (newEmailInfo.Count == 0)
            {
                /**
                 * @projectId = 0 为所有业务通用配置
                 */
                foreach (Model.EmailsInfo info in emailsInfos)
                {
                    Model.EmailsInfo ei = info;
                    if (ei.ProjectID == 0)
                    {
                        newEmailInfo.Add(ei);
                    }
                }
            }
            #endregion

            // With several candidates, RNG.Next(0, Count - 1) calls Next(Count - 1), which takes a
            // random int modulo Count; for 3 candidates, value % 3 with the sign removed gives
            // index 0, 1 or 2.
            if (newEmailInfo.Count == 1)
            {
                return newEmailInfo[0];
            }
            else if(newEmailInfo.Count>1){
                /**
                 * 如果存在多个发送箱，那么随机获取一个发送箱
                 */
                return newEmailInfo[Common.RandomNumber.RNG.Next(0, newEmailInfo.Count - 1)];
            }
            else
            {
                return null;
            }
        }
    }
}
