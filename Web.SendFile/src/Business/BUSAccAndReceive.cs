/*
 * Business-layer implementation of IAccAndReceive that passes each call straight to one
 * DALAccAndReceive instance and adds no logic of its own. The constructor creates that instance.
 * Arguments travel unchanged to the data layer, and its results come back unchanged to the caller.
 * The methods share no state beyond the dal field and need no particular call order.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.Services;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Business
{
    public class BUSAccAndReceive:BusinessBase ,IAccAndReceive
    {

        /// <summary>
        /// Assigned once in the constructor and shared by all calls on this instance; nothing in
        /// this class replaces or disposes it.
        /// </summary>
        DALAccAndReceive dal = null;

        public BUSAccAndReceive()
        {
            dal = new DALAccAndReceive();
        }

        /// <summary>
        /// 根据发文ID获取传阅对象
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        public System.Collections.ArrayList GetAccBySFID(string SFID)
        {
            // Returns the ArrayList from the data layer as is; an empty or null result reaches the
            // caller unchanged.
            return dal.GetAccBySFID(SFID);
        }

        /// <summary>
        /// 根据AttID读取此阅件的内容
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        public System.Data.DataTable GetAttByAttId(string attId)
        {
            return dal.GetAttByAttId(attId);

        }

        /// <summary>
        /// 根据发文id得到发文相关数据
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        public System.Data.DataTable GetSFDocBySFID(string SFID)
        {
            return dal.GetSFDocBySFID(SFID);
        }

        /// <summary>
        /// 办结文件
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        public System.Data.DataTable GetEndSFDocBySFID(string SFID)
        {
            return dal.GetEndSFDocBySFID(SFID);
        }

        /// <summary>
        /// 待办文档
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        public System.Data.DataTable GetNewSFDocBySFID(string SFID)
        {
            return dal.GetNewSFDocBySFID(SFID);
        }




        #region 读取各图表统计数据

        /// <summary>
        /// 正在办理人数
        /// </summary>
        /// <param name="SFID"></param>
        public int GetReceiveNumBySFID(string SFID)
        {
            return dal.GetReceiveNumBySFID(SFID);
        }

        /// <summary>
        /// 已完成办理人数
        /// </summary>
        /// <param name="SFID"></param>
        public int GetReceivedNumBySFID(string SFID)
        {
            return dal.GetReceivedNumBySFID(SFID);
        }


        /// <summary>
        /// Third chart counter, grouped with the receiving counts; like them, it returns the data
        /// layer's integer without any range check.
        /// </summary>
        public int GetSFDealNumBySFID(string SFID)
        {
            return dal.GetSFDealNumBySFID(SFID);
        }
        #endregion

        /// <summary>
        /// 根据id值读取附件
        /// </summary>
        /// <param name="ObjectTableName"></param>
        /// <param name="ObjectID"></param>
        /// <returns></returns>
        public DataTable GetAttachmentByID(string ObjectTableName, string ObjectID)
        {
            // The local only holds the result before returning it; ObjectTableName and ObjectID
            // are not checked or filtered here, so both reach the data layer exactly as given.
            DataTable dt=
                    dal.GetAttachmentByID(ObjectTableName, ObjectID);
            return dt;
        }

        public void UpLoadFile(string path, string fileName)
        {
            // Returns nothing, so any failure can reach the caller only as an exception from the
            // data layer.
            dal.UpLoadFile(path, fileName);
        }

        /// <summary>
        /// 通过发文id找发文单位的id
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        public string GetOrgIdBySFID(string SFID)
        {

            string id=dal.GetOrgIdBySFID(SFID);
            return id;
        }


        /// <summary>
        /// 通过AttID 获取阅件的的附件等信息
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        public DataSet GetAccInfosByAttID(string attId)
        {
            // The DataSet may hold several tables; their number and order are set by
            // DALAccAndReceive, not here.
            DataSet ds = dal.GetAccInfosByAttID(attId);
            return ds;          

        }

        #region 更新阅件某一字段信息
        /// <summary>
        /// 更新阅件信息
        /// </summary>
        /// <param name="attId"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool UpdateAccInfosByAttID(string attId,string title)
        {
            // The bool result is the data layer's, passed on without change.
            return dal.UpdateAccInfosByAttID(attId, title);            
        }
        #endregion
    }
}
