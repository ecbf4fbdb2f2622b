/*
 * Data access for the SendEmailList table through stored procedures. Insert stores one record and
 * returns the id the procedure selects as a scalar. UpdateTimedSendingEmail and
 * DeleteTimedSendingEmail return the rows affected. Each call builds its SqlParameter array, maps
 * sentinel values to database NULL, and runs once on a fresh connection opened and closed inside
 * SQLPlus.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using HostControler;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 数据层 SendEmailList 
    /// </summary>
    internal class DB_SendEmailList
    {
        private const string sp_InsertSendEmailList = "InsertSendEmailList";

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="seli">记录信息</param>
        /// <returns></returns>
        internal static int Insert(LogicLayer.Model.SendEmailListInfo seli)
        {
            // The parameter names must match the parameters of the InsertSendEmailList procedure.
            // They are bound by name, not by position.
            SqlParameter[] parms = 
			 {				   
				 new SqlParameter("@ProjectID",seli.ProjectID),
                 new SqlParameter("@Marking",seli.Marking),
                 new SqlParameter("@FromName",seli.FromName),
                 new SqlParameter("@Subject",seli.Subject),
                 new SqlParameter("@ToEmail",seli.ToEmail),
                 new SqlParameter("@ToName",seli.ToName),
                 new SqlParameter("@CcEmail",seli.CcEmail),
                 new SqlParameter("@BccEmail",seli.BccEmail),
                 new SqlParameter("@Body",seli.Body),
                 new SqlParameter("@IsBodyHtml",seli.IsBodyHtml),
                 new SqlParameter("@SendType",seli.SendType),
                 new SqlParameter("@SendingTime",seli.SendingTime == DateTime.MinValue ? DBNull.Value:(object)seli.SendingTime),
                 new SqlParameter("@SendDate",seli.SendDate == DateTime.MinValue ? DBNull.Value:(object)seli.SendDate),
                 new SqlParameter("@SendStatus",seli.SendStatus),
                 new SqlParameter("@ApplyUser",seli.ApplyUser),
                 new SqlParameter("@Remark",seli.Remark)
			 };

            // The int overload of GetScaler returns 0 when the procedure yields no value or NULL,
            // so the caller can treat a result above 0 as success.
            return SQLPlus.GetScaler(CommandType.StoredProcedure, sp_InsertSendEmailList, parms);
        }

        /// <summary>
        /// 修改定时发送邮件信息
        /// </summary>
        private const string ProcedureName_UpdateTimedSendingEmail = "UpdateTimedSendingEmail";
        internal static int UpdateTimedSendingEmail(SendEmailList.SendEmailUpdateInfo seui)
        {
            // The first four parameters locate the existing timed record. The New* group carries
            // its replacement values.
            SqlParameter[] parms = 
			 {				   
				 new SqlParameter("@ProjectID",seui.ProjectID),
                 new SqlParameter("@Marking",seui.Marking),
                 new SqlParameter("@ToEmail",seui.ToEmails),
                 new SqlParameter("@Subject",seui.Subject),

                 new SqlParameter("@NewProjectID",seui.NewProjectID),
                 new SqlParameter("@NewMarking",seui.NewMarking),
                 new SqlParameter("@NewFromName",seui.NewFromEmailDisplayNames),                 
                 new SqlParameter("@NewSubject",seui.NewSubject),
                 new SqlParameter("@NewToEmail",seui.NewToEmails),
                 new SqlParameter("@NewToName",seui.NewToEmailDisplayNames),
                 new SqlParameter("@NewCcEmail",seui.NewCcEmails),
                 new SqlParameter("@NewBccEmail",seui.NewBccEmails),
                 new SqlParameter("@NewBody",seui.NewBody),
                 new SqlParameter("@NewIsBodyHtml",seui.NewIsBodyHtml),
                 new SqlParameter("@NewSendingTime",seui.NewSendingTime),
                 new SqlParameter("@NewRemark",seui.NewRemark)
			 };
            return SQLPlus.ExecuteNonQuery(CommandType.StoredProcedure, new StringBuilder(ProcedureName_UpdateTimedSendingEmail), parms);
        }

        /// <summary>
        /// 删除定时发送邮件信息 标记
        /// </summary>
        private const string ProcedureName_DeleteTimedSendingEmail = "DeleteTimedSendingEmail";
        internal static int DeleteTimedSendingEmail(int projectId, string marking, string toEmail,string subject)
        {
            SqlParameter[] parms = 
			 {				   
				 new SqlParameter("@ProjectID",projectId),
                 new SqlParameter("@Marking",marking),
                 new SqlParameter("@ToEmail",string.IsNullOrEmpty(toEmail) ? DBNull.Value : (object)toEmail),
                 new SqlParameter("@Subject",subject)
			 };
            return SQLPlus.ExecuteNonQuery(CommandType.StoredProcedure, new StringBuilder(ProcedureName_DeleteTimedSendingEmail), parms);
        }
    }
}
