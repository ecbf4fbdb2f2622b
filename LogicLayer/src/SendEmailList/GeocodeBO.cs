using System;
using System.Collections.Generic;
using LogicLayer.BLL;
namespace SendEmailList
{
    /// <summary>
    /// Every member is static and forwards straight to SendingEmailList. Only the immediate-send
    /// flag and the attachment paths differ between overloads, so any change in behaviour belongs
    /// there.
    /// </summary>
    public class EmailList
    {
        /// <summary>
        /// 在指定时间发送邮件（邮件发送任务把要发送的邮件信息插入到数据库中)
        /// </summary>
        /// <param name="SendEmailCondition"></param>
        /// <returns></returns>
        public static SendEmailInfo Insert(SendEmailInfo SendEmailCondition)
        {
            // Passing false leaves the mail queued for its set time, and null means no
            // attachments. The returned object is whatever SendingEmailList gives back.
            return SendingEmailList.Insert(SendEmailCondition, false, null);
        }
        /// <summary>
        /// 立即发送邮件
        /// </summary>
        /// <param name="SendEmailCondition"></param>
        /// <returns></returns>
        public static SendEmailInfo InsertAndSendImmediately(SendEmailInfo SendEmailCondition)
        {
            // Passing true asks SendingEmailList to send at once rather than wait for a set time.
            // Attachments are null here.
            return SendingEmailList.Insert(SendEmailCondition, true, null);
        }
        /// <summary>
        /// 立即发送带有附加文档的邮件
        /// </summary>
        /// <param name="SendEmailCondition"></param>
        /// <param name="attachmentPaths"></param>
        /// <returns></returns>
        public static SendEmailInfo InsertAndSendImmediately(SendEmailInfo SendEmailCondition, string[] attachmentPaths)
        {
            // The attachment paths are passed through as given, with no check here that the files
            // exist.
            return SendingEmailList.Insert(SendEmailCondition, true, attachmentPaths);
        }
        /// <summary>
        /// 同时插入多封邮件，在指定的时间发送
        /// </summary>
        /// <param name="emailList"></param>
        /// <returns></returns>
        public static IList<SendEmailInfo> Insert(IList<SendEmailInfo> emailList)
        {
            // The whole batch shares one mode: every mail waits for its set time, with no
            // attachments.
            return SendingEmailList.Insert(emailList, false, null);
        }
        /// <summary>
        /// 同时插入多封邮件，马上发送
        /// </summary>
        /// <param name="emailList"></param>
        /// <returns></returns>
        public static IList<SendEmailInfo> InsertAndSendImmediately(IList<SendEmailInfo> emailList)
        {
            // Every mail in the batch is flagged for immediate sending.
            return SendingEmailList.Insert(emailList, true, null);
        }
        /// <summary>
        /// 同时插入多封邮件，马上发送
        /// </summary>
        /// <param name="emailList"></param>
        /// <param name="attachmentPaths"></param>
        /// <returns></returns>
        public static IList<SendEmailInfo> InsertAndSendImmediately(IList<SendEmailInfo> emailList, string[] attachmentPaths)
        {
            // The same attachment paths are handed over once for the whole batch, not per mail.
            return SendingEmailList.Insert(emailList, true, attachmentPaths);
        }

        /// <summary>
        /// 更新定时发送邮件功能
        /// </summary>
        /// <returns></returns>
        public static int UpdateTimedSendingEmail(SendEmailUpdateInfo seui)
        {
            return SendingEmailList.UpdateTimedSendingEmail(seui);
        }

        /// <summary>
        /// 删除指定的邮件
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="marking"></param>
        /// <param name="subject"></param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        public static int DeleteTimedSendingEmail(int projectId, string marking, string toEmails, string subject, out string errorInfo)
        {
            // errorInfo is always assigned, because the out parameter is passed straight through.
            return SendingEmailList.DeleteTimedSendingEmail(projectId, marking, toEmails, subject, out errorInfo);
        }
        /// <summary>
        /// 删除指定的邮件（不用指定收件人邮箱地址）
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="marking"></param>
        /// <param name="subject"></param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        public static int DeleteTimedSendingEmail(int projectId, string marking, string subject, out string errorInfo)
        {
            // This passes string.Empty as the recipients, so it reaches the same five-argument
            // method as the overload above. How that value is matched is decided by
            // SendingEmailList.
            return SendingEmailList.DeleteTimedSendingEmail(projectId, marking, string.Empty, subject, out errorInfo);
        }
        /// <summary>
        /// 根据查询条件查询已发送的邮件
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="marking"></param>
        /// <param name="sendDateStart"></param>
        /// <param name="sendDateEnd"></param>
        /// <returns></returns>
        public static IList<SendEmailQueryResultInfo> SelectSendEmailByCondition(int projectID, string marking, DateTime? sendDateStart, DateTime? sendDateEnd)
        {
            // Either date may be null, and null is forwarded unchanged.
            return SendingEmailList.SelectSendEmailByCondition(projectID, marking, sendDateStart, sendDateEnd);
        }
        /// <summary>
        /// 根据邮件发送列表ID，查询邮件列表表记录
        /// </summary>
        /// <param name="sendEmailListID"></param>
        /// <returns></returns>
        public static System.Data.DataTable SelectSendEmailByID(int sendEmailListID)
        {
            return SendingEmailList.SelectSendEmailByID(sendEmailListID);
        }
        /// <summary>
        /// 根据编号集合一次查询多个
        /// </summary>
        /// <param name="sendEmailListIds"></param>
        /// <returns></returns>
        public static System.Data.DataTable SelectSendEmailByID(int[] sendEmailListIds)
        {
            // The ids array is passed as is, so its handling when empty or null depends on
            // SendingEmailList.
            return SendingEmailList.SelectSendEmailByID(sendEmailListIds);
        }
    }
    /// <summary>
    /// 邮件发送类型
    /// </summary>
    public enum EmailSendType
    {
        /// <summary>
        /// 立即发送
        /// </summary>
        SendImmediately = 0,

        /// <summary>
        /// 定时发送
        /// </summary>
        TimedSending = 1
    }
    /// <summary>
    /// 邮件发送状态
    /// </summary>
    public enum EmailSendStatus
    {
        /// <summary>
        /// Being zero, this is the value an EmailSendStatus field holds before anything assigns it,
        /// so a record that was never set reads as waiting to be sent.
        /// </summary>
        WaitSending = 0,
        /// <summary>
        /// 已发送成功
        /// </summary>
        SendSuccess = 1,
        /// <summary>
        /// 发送失败
        /// </summary>
        SendFail = 2
    }
}
