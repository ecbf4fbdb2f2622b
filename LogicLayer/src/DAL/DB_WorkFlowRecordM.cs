/*
 * Reads the approval log of one object, identified by its ID and its table name, in ascending
 * record ID order.
 */
using HostControler;
using LogicLayer.Model;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 审批记录数据访问
    /// </summary>
    public class DB_WorkFlowRecordM : BaseDal
    {
        /// <summary>
        /// 对象的审批日志
        /// </summary>
        internal static IList<WorkFlowRecordInfoM> GetApproveLog(int objID, string objTableName)
        {
            StringBuilder strSql = new StringBuilder("select * from WorkFlowRecord where ObjID=@objID and ObjTableName=@objTableName order by ID");
            // Matching on both columns keeps records with the same ObjID but another table name
            // out of the log.
            SqlParameter[] prms = { new SqlParameter("@objID", objID), new SqlParameter("@objTableName", objTableName) };
            return ExpandDalControl.GetList<WorkFlowRecordInfoM>(strSql, prms);
        }
    }
}
