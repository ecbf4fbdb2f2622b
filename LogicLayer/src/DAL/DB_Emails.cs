/*
 * Reads the configured sending mailboxes through a stored procedure into a list of EmailsInfo.
 */
using System.Collections.Generic;
using System.Text;
using LogicLayer.Model;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 邮箱发送地址
    /// </summary>
    internal class DB_Emails
    {
        /// <summary>
        /// The procedure name is passed to ExpandDal.GetList as the command text, with no
        /// parameters.
        /// </summary>
        private const string procedureName_GetAllEmails = "GetAllEmails";
        /// <summary>
        /// 查询所有的邮箱机动
        /// </summary>
        /// <returns>邮箱发送地址</returns>
        internal static IList<EmailsInfo> GetAllEmails()
        {
            IList<EmailsInfo> lstEmails = ExpandDal.GetList<EmailsInfo>(new StringBuilder(procedureName_GetAllEmails), null); 
            return lstEmails;
        }
    }
}
