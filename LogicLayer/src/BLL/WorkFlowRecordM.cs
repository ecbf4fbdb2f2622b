/*
 * Loads the approval log entries for one record, identified by its ID and its table name, by
 * passing both to the data-layer query and returning that list unchanged.
 */
using System.Collections.Generic;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    public class WorkFlowRecordM
    {
        /// <summary>
        /// 加载审批日志
        /// </summary>
        /// <param name="objID"></param>
        /// <param name="objTableName"></param>
        /// <returns></returns>
        public static IList<WorkFlowRecordInfoM> GetApproveLog(int objID, string objTableName)
        {
            return LogicLayer.DAL.DB_WorkFlowRecordM.GetApproveLog(objID, objTableName);
        }
    }
}
