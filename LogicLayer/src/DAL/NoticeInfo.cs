/*
 * Reads NoticeInfo rows for the email-failure SMS alert: rows with datatype 2 and flag 1 supply
 * SMS accounts, and rows with datatype 1 and flag 1 supply the mobile numbers to notify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SendEmailList.Model;
using System.Data.SqlClient;
using Common.DataOperation;
using HostControler;

namespace LogicLayer.DAL
{

    internal class NoticeInfo : BaseDal
    {
        /// <summary>
        /// 多用户负载调用短信帐户
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        internal static IList<NoticeInfoInfo> GetSMSAccount(ref string account, ref string password)
        {
            StringBuilder selectSQL = new StringBuilder();
            selectSQL.Append(" SELECT * ");
            selectSQL.Append("  FROM [NoticeInfo]  ");
            selectSQL.Append(" where datatype = 2 and flag = 1  "); //1代表启用

            IList<NoticeInfoInfo> lst = new List<NoticeInfoInfo>();
            using (SqlDataReader sqlReader = SQLPlus.ExecuteReader(System.Data.CommandType.Text, selectSQL, null))
            {
                lst = DataConvert.DataReaderToList<NoticeInfoInfo>(sqlReader);
            }

            // With no matching rows the ref arguments keep whatever the caller passed; otherwise a
            // randomly indexed row has its Accounts and Password copied out, and the whole list is
            // still returned.
            if(lst.Count > 0)
            {
                //随机获得一个短信帐户
                NoticeInfoInfo info = lst[Common.RandomNumber.RNG.Next(0, lst.Count - 1)];
                account = info.Accounts;
                password = info.Password;
            }

            return lst;
        }


        /// <summary>
        /// 获取管理员手机号码（多个用逗号分隔）
        /// </summary>
        /// <returns></returns>
        internal static string GetNoticeObject()
        {
            StringBuilder selectSQL = new StringBuilder();
            // FOR XML PATH('') joins ',' + Mobile for each row into one string, STUFF removes the
            // leading comma and ISNULL turns the no-row case into an empty string. Example:
            // mobiles A and B give ",A,B", returned as "A,B".
            selectSQL.Append(" select isNull(stuff( ");
            selectSQL.Append(" (SELECT ','+Mobile ");
            selectSQL.Append(" FROM [NoticeInfo]  ");
            selectSQL.Append(" where datatype = 1 and flag = 1 ");
            selectSQL.Append(" for xml path('')) ");
            selectSQL.Append(" ,1,1,''),'') ");

            return System.Convert.ToString(SQLPlus.GetObjScaler(selectSQL.ToString(), null));
        }
    }

}
