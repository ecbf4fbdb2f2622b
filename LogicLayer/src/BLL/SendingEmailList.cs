/*
 * Business rules for outgoing mail records. Insert copies a public SendEmailInfo into a
 * SendEmailListInfo row, trims its text, and validates it. When asked, it sends the mail through
 * DB_SendEmail.SendEmails before storing the row with DB_SendEmailList.Insert. It then writes the
 * new id, status, dates and messages back onto the caller's object. The update and delete paths
 * for timed mail validate first and hand off to stored procedures. The select methods build SQL
 * text and run it through SQLPlus or ExpandDal. A validation failure returns -9999 and leaves the
 * collected messages in the alert text instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LogicLayer.DAL;
using System.Collections.Generic;
using Common.DataOperation;
using Common.Text;

using SendEmailList;
using SendEmailList.Model;
using LogicLayer.Model;
using HostControler;



namespace LogicLayer.BLL
{
    /// <summary>
    /// 发送邮箱列表
    /// </summary>
    internal class SendingEmailList
    {
        /// <summary>
        /// 添加邮箱发送记录
        /// </summary>
        internal static IList<SendEmailInfo> Insert(IList<SendEmailInfo> emailList,bool isSend,string[] attachmentPaths)
        {            
            // The same list instance is returned. Each element is filled in place by the
            // single-item Insert, so the caller's objects carry the results.
            IList<SendEmailInfo> sendList = emailList;
            SendEmailInfo seInfo = new SendEmailInfo();
            for (int i = 0; i < emailList.Count;i++ )
            {
                seInfo = emailList[i];
                Insert(seInfo, isSend, attachmentPaths);
            }
            return sendList;            
        }

        /// <summary>
        /// 添加邮箱发送记录
        /// </summary>
        internal static SendEmailInfo Insert(SendEmailInfo SendEmailCondition, bool isSend, string[] attachmentPaths)
        {
            // The same reference, not a copy: every field set on sendInfo below is visible to the
            // caller.
            SendEmailInfo sendInfo = SendEmailCondition;
            SendEmailListInfo sendListInfo = new SendEmailListInfo();   
            sendListInfo.ProjectID = sendInfo.ProjectID;
            // The SendEmailInfo getters return "" for null, so these Trim calls cannot hit a null.
            // Body is copied untrimmed.
            sendListInfo.Marking = sendInfo.Marking.Trim();
            sendListInfo.FromName = sendInfo.FromEmailDisplayNames.Trim();
            sendListInfo.Subject = sendInfo.Subject.Trim();
            sendListInfo.ToEmail = sendInfo.ToEmails.Trim();
            sendListInfo.ToName = sendInfo.ToEmailDisplayNames.Trim();
            sendListInfo.CcEmail = sendInfo.CcEmails.Trim();
            sendListInfo.BccEmail = sendInfo.BccEmails.Trim();
            sendListInfo.Body = sendInfo.Body;
            sendListInfo.IsBodyHtml = sendInfo.IsBodyHtml;
            sendListInfo.SendType =(int) sendInfo.SendType;
            if (sendInfo.SendingTime.HasValue)
            {
                sendListInfo.SendingTime = sendInfo.SendingTime.Value;
            }
            else 
            {
                // DateTime.MinValue stands for "no scheduled time". DB_SendEmailList.Insert turns
                // it into a database NULL, and validation treats it as missing when SendType is 1.
                sendListInfo.SendingTime = DateTime.MinValue;
            }
            sendListInfo.ApplyUser = sendInfo.ApplyUser;
            sendListInfo.Remark = sendInfo.Remark;
            string alertInfo;
            // The private overload fills SendStatus, SendDate and CreateDate on sendListInfo. Its
            // return is the new id, -9999 on validation failure, or whatever the database returned
            // when the insert did not produce an id.
            int seId = Insert(sendListInfo, isSend, attachmentPaths,out alertInfo);
            sendInfo.AlertInfo = alertInfo;
            sendInfo.SendEmailListID = seId;
            sendInfo.SendStatus = GetSendStatus(sendListInfo.SendStatus);
            // SendDate stays MinValue when no send was attempted or validation failed, so the
            // caller's SendDate is only overwritten after a real send attempt.
            if (sendListInfo.SendDate!=DateTime.MinValue)
            {
                sendInfo.SendDate = sendListInfo.SendDate;
            }            
            sendInfo.CreateDate = sendListInfo.CreateDate;
            return sendInfo;
        }

        /// <summary>
        /// Maps the stored status code to the enum: 0 waiting, 1 success, 2 failure. Any other
        /// code, including 3, which the queries below label as cancelled, falls back to
        /// WaitSending.
        /// </summary>
        private static EmailSendStatus GetSendStatus(int status)
        {
          EmailSendStatus emailSendStatus;
          switch (status)
          {
            case 0:
              emailSendStatus = EmailSendStatus.WaitSending;//等待发送
              break;
            case 1:
              emailSendStatus = EmailSendStatus.SendSuccess;//发送成功
              break;
            case 2:
              emailSendStatus = EmailSendStatus.SendFail; //发送失败
              break;
            default:
              emailSendStatus = EmailSendStatus.WaitSending;//默认等待发送
              break;
          }
          return emailSendStatus;
        }

        /// <summary>
        /// 添加邮箱发送记录
        /// </summary>
        /// <returns>大于0 成功</returns>
        private static int Insert(LogicLayer.Model.SendEmailListInfo seli, bool isSend, string[] attachmentPaths, out string alertInfo)
        {
            // Every check appends to one buffer instead of returning early, so the caller gets all
            // problems at once.
            StringBuilder errorInfo = new StringBuilder();
            if (seli.ProjectID <= 0)
            {
              errorInfo.AppendFormat("项目ID有误！\r\n");
            }
            if (seli.Subject.Length == 0)
            {
              errorInfo.AppendFormat("邮件主题必填！\r\n");
            }
            if (seli.ToEmail.Length == 0)
            {
              errorInfo.AppendFormat("收件人邮箱必填！\r\n");
            }
            string[] emailList = seli.ToEmail.Trim(';').Split(';');
            foreach (string toEmail in emailList)
            {
                if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                {
                    errorInfo.Append("收件人邮箱" + toEmail + "有误！\r\n");
                }
            }
            // Cc and Bcc are optional: their address lists are only checked when text is present.
            if (seli.CcEmail.Length > 0)
            {
                emailList = seli.CcEmail.Trim(';').Split(';');
                foreach (string toEmail in emailList)
                {
                    if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                    {
                        errorInfo.Append("抄送人邮箱" + toEmail + "有误！\r\n");
                    }
                }
            }
            if (seli.BccEmail.Length>0)
            {
                emailList = seli.BccEmail.Trim(';').Split(';');
                foreach (string toEmail in emailList)
                {
                    if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                    {
                        errorInfo.Append("密送人邮箱" + toEmail + "有误！\r\n");
                    }
                }
            }
            if (seli.Body.Length == 0)
            {
              errorInfo.AppendFormat("邮件主题必填！\r\n");
            }
            // SendType 1 is scheduled sending and must carry a time. Immediate sending (0) may
            // leave SendingTime at MinValue.
            if (seli.SendType == 1 && seli.SendingTime == DateTime.MinValue)
            {
              errorInfo.AppendFormat("发送时间必填！\r\n");
            }
            if (errorInfo.Length > 0)
            {
              alertInfo = errorInfo.ToString();
                return -9999;
            }

            alertInfo = string.Empty;
            // Status 0 (waiting) and no SendDate are the defaults, so a record stored with isSend
            // false is saved as pending.
            seli.SendStatus = 0;
            seli.SendDate = DateTime.MinValue;
            if (isSend)
            {
                // Sending happens before the insert so that the outcome, 1 or 2, and the send time
                // are saved in the same row.
                if (LogicLayer.DAL.DB_SendEmail.SendEmails(seli, attachmentPaths))
                {
                    seli.SendStatus = 1;
                    alertInfo += "发送邮件成功！\r\n";
                }
                else 
                {
                    seli.SendStatus = 2;
                    alertInfo += "发送邮件失败！\r\n";
                }
                seli.SendDate = DateTime.Now;
            }
            
            // DB_SendEmailList.Insert returns the scalar from the stored procedure as an int, or 0
            // when it returns null or DBNull.
            int id = DB_SendEmailList.Insert(seli);
            // CreateDate is taken from the local clock after the insert, not read back from the
            // database.
            seli.CreateDate = DateTime.Now;
            if (id>0)
            {
                alertInfo += "添加信息成功！\r\n";
            }
            else
            {
                alertInfo += "添加信息失败！\r\n"; 
            }
            return id;
        }

        /// <summary>
        /// 修改定时发送邮件信息
        /// </summary>
        internal static int UpdateTimedSendingEmail(SendEmailUpdateInfo seui)
        {
            // The old ProjectID, Marking, ToEmails and Subject identify the record to change, and
            // the New* values replace it. The text fields are trimmed in place on seui, so the
            // caller sees the trimmed values.
            StringBuilder sb = new StringBuilder();
            if (seui.ProjectID <= 0)
            {
                sb.Append("项目ID有误！\r\n");
            }
            seui.Marking = seui.Marking.Trim();
            if (seui.Marking.Length == 0)
            {
                sb.Append("邮件主题必填！\r\n");
            }
            seui.ToEmails = seui.ToEmails.Trim();
            if (seui.ToEmails.Length == 0)
            {
                sb.Append("收件人邮箱必填！\r\n");
            }
            seui.Subject = seui.Subject.Trim();
            if (seui.Subject.Length == 0)
            {
                sb.Append("邮件主题必填！\r\n");
            }

            // Checks the new project id. For example, ProjectID 5 with NewProjectID 0 is reported.
            // An invalid old id is already reported by the first check.
            if (seui.NewProjectID <= 0 && seui.ProjectID != seui.NewProjectID)
            {
                sb.Append("新项目ID有误！\r\n");
            }
            seui.NewSubject = seui.NewSubject.Trim();
            if (seui.NewSubject.Length == 0)
            {
                sb.Append("新邮件主题必填！\r\n");
            }
            seui.NewToEmails = seui.NewToEmails.Trim();
            if (seui.NewToEmails.Length == 0)
            {
                sb.Append("新收件人邮箱必填！\r\n");
            }

            // Only the new recipient list is parsed address by address. The old ToEmails is used
            // as given to find the record.
            string[] emailList = seui.NewToEmails.Trim(';').Split(';');
            foreach (string toEmail in emailList)
            {
                if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                {
                    sb.Append("新收件人邮箱" + toEmail + "有误！\r\n");
                }
            }
            seui.NewCcEmails = seui.NewCcEmails.Trim();
            if (seui.NewCcEmails .Length>0)
            {
                emailList = seui.NewCcEmails.Trim(';').Split(';');
                foreach (string toEmail in emailList)
                {
                    if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                    {
                        sb.Append("新抄送人邮箱" + toEmail + "有误！\r\n");
                    }
                }
            }
            seui.NewBccEmails = seui.NewBccEmails.Trim();
            if (seui.NewBccEmails.Length>0)
            {
                emailList = seui.NewBccEmails.Trim(';').Split(';');
                foreach (string toEmail in emailList)
                {
                    if (toEmail.Length == 0 || !Common.Text.Check.IsEmail(toEmail))
                    {
                        sb.Append("新密送人邮箱" + toEmail + "有误！\r\n");
                    }
                }
            }

            seui.NewBody = seui.NewBody.Trim();
            if (seui.NewBody.Length == 0)
            {
                sb.Append("新邮件主题必填！\r\n");
            }
            
            // On failure the messages go to seui.AlertInfo and -9999 is returned. Otherwise the
            // result is the row count from the UpdateTimedSendingEmail procedure.
            if (sb.Length > 0)
            {
                seui.AlertInfo = sb.ToString();
                return -9999;
            }

            seui.AlertInfo = string.Empty;
            return DB_SendEmailList.UpdateTimedSendingEmail(seui);
        }

        /// <summary>
        /// 删除定时发送信息
        /// </summary>
        internal static int DeleteTimedSendingEmail(int projectId, string marking,string toEmails, string subject, out string errorInfo)
        {
            // toEmails is not validated here. An empty value is passed on, and the data layer
            // sends it as NULL.
            errorInfo = string.Empty;
            if (projectId <= 0)
            {
                errorInfo = "项目ID有误！\r\n";
            }
            if (marking.Length == 0)
            {
                errorInfo += "邮件主题必填！\r\n";
            }
            if (subject.Length == 0)
            {
                errorInfo += "邮件主题必填！\r\n";
            }
            if (errorInfo.Length > 0)
            {
                return -9999;
            }
            return DB_SendEmailList.DeleteTimedSendingEmail(projectId, marking, toEmails, subject);
        }


        /// <summary>
        /// 有效查询发送邮箱信息
        /// </summary>
        /// <param name="SendEmailListID"></param>
        /// <returns></returns>
        internal static DataTable SelectSendEmailByID(int SendEmailListID)
        {
            // The CASE turns status codes 0 to 3 into display names. Rows with status 3 are
            // filtered out, so a cancelled record returns an empty table.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT [SendEmailListID],(case SendStatus when 0 then '待发送'");            
            sb.Append(" when 1 then '发送成功' ");
            sb.Append(" when 2 then '发送失败'");
            sb.Append(" when 3 then '取消发送(删除)' end) as SendStatusName");
            sb.Append(" from SendEmailList ");
            sb.Append(" where SendStatus<>3 and SendEmailListID=@SendEmailListID");

            SqlParameter[] parms = 
			 {				   
				 new SqlParameter("@SendEmailListID",SendEmailListID)
			 };
            return SQLPlus.ExecuteDataTable(CommandType.Text, sb, parms);
        }

        internal static DataTable SelectSendEmailByID(int[] IDs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT [SendEmailListID],(case SendStatus when 0 then '待发送'");
            sb.Append(" when 1 then '发送成功' ");
            sb.Append(" when 2 then '发送失败'");
            sb.Append(" when 3 then '取消发送(删除)' end) as SendStatusName");
            sb.Append(" from SendEmailList ");
            // A null array returns null instead of an empty table.
            if (IDs == null) 
            {
                return null;
            }
            string ids = "";

            // Builds ",4,7" from {4, 7}, and the Trim below makes it "4,7". The ids are int values
            // formatted into the SQL text rather than passed as parameters.
            for (int i = 0; i < IDs.Length; i++)
            {
                ids = ids + "," + IDs[i];
            }

            sb.Append(" where SendStatus<>3 and SendEmailListID in (" + ids.Trim(new char[] { ',' }) + ")");
            
            return SQLPlus.ExecuteDataTable(CommandType.Text, sb,null);
        }

        /// <summary>
        /// 根据条件查询 邮箱发送信息列表
        /// </summary>
        internal static IList<SendEmailQueryResultInfo> SelectSendEmailByCondition(int projectID,string marking,
            DateTime? sendDateStart, DateTime? sendDateEnd)
        {
            // Joins SendEmailList to Project so each row carries the project name. A record whose
            // ProjectID has no Project row is not returned.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select [SendEmailListID],p.ProjectName,[Marking],[FromName],[Subject],[ToEmail]");
            sb.Append(" ,[ToName],[CcEmail],[BccEmail],[SendingTime]");
            sb.Append(" ,[SendStatus],[ApplyUser],[Remark],se.CreateDate,[SendType],");
            //SendType 发送类型0即时发送，1计划发送
            sb.Append(" (case [SendType] when 0 then '立即发送' else '定时发送' end) as SendTypeName,");
            //SendStatus 发送状态 0等待发送，1已发送，2发送失败
            sb.Append(" (case SendStatus when 0 then '待发送'");
            sb.Append(" when 1 then '发送成功'");            
            sb.Append(" when 2 then '发送失败'");
            sb.Append(" when 3 then '取消发送(删除)' end) as SendStatusName");
            
            sb.Append(" from SendEmailList se");
            sb.Append(" join Project p on se.ProjectID=p.ProjectID");
            
            ArrayList whereList = new ArrayList();
            // -1 means "any project". Each filter is added only when its argument is set, and the
            // clauses are joined with " and ".
            if (projectID != -1)
            {
                whereList.Add("se.ProjectID=@ProjectID");
            }
            
            if (!string.IsNullOrEmpty(marking))
            {
                whereList.Add("Marking=@Marking");
            }
            if (sendDateStart != null)
            {
                whereList.Add("se.CreateDate>=@sendDateStart");
            }
            
            if (sendDateEnd != null)
            {
                whereList.Add("se.CreateDate<@sendDateEnd");
            }
            if (whereList.Count > 0)
            {
                // Every entry in whereList is a string, so ToArray with the first element's type
                // yields a string[] that string.Join accepts.
                sb.Append(" where " + string.Join(" and ", whereList.ToArray(whereList[0].GetType()) as string[]));
            }

            SqlParameter[] parms = 
			{				   
				new SqlParameter("@ProjectID",projectID),
                new SqlParameter("@Marking",marking),
                new SqlParameter("@sendDateStart",sendDateStart == null ? DBNull.Value : (object)sendDateStart.Value.ToString("yyyy-MM-dd")),
                new SqlParameter("@sendDateEnd",sendDateEnd == null ? DBNull.Value : (object)sendDateEnd.Value.AddDays(1).ToString("yyyy-MM-dd"))
            };

            // All four parameters are passed even when their clause was not added.
            return ExpandDal.GetList<SendEmailQueryResultInfo>(sb, parms);
        }
    }
}
