/*
 * Counts the EmailError rows for one email address that have flag 1 and a CreateDate on the
 * current day. The email is passed as a SQL parameter, and the scalar result is converted to int.
 */
using System;
using System.Text;

using System.Data.SqlClient;
using HostControler;

namespace LogicLayer.DAL
{
    internal class DB_EmailError : BaseDal
    {
        /// <summary>
        /// 当前的验证码此次发送的次数
        /// </summary>
        /// <param name="email"></param>
        internal static int GetCurrentTimeCount(string email)
        {
            StringBuilder strSql = new StringBuilder();
            // Year, month and day are compared separately with getdate(), so the database server's
            // clock decides which day counts.
            strSql.Append(@" select isnull(count(*),0) 
                             from EmailError 
                             where Email = @email
                             and flag = 1
                             and year(CreateDate) = year(getdate())
                             and month(CreateDate) = month(getdate())
		                     and day(CreateDate) = day(getdate()) ");
            SqlParameter[] _sqlparams = new SqlParameter[]{         
                new SqlParameter("@email",email) 

            };
            return Convert.ToInt32(SQLPlus.GetObjScaler(strSql.ToString(), _sqlparams));
        }

    }
}
