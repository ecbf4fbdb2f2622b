using System.Collections;
using System.Data;
using SolreNix.Common;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Services
{
    /// <summary>
    /// Contract for circulated reading items of a document, their contents and the counts used in
    /// charts.
    /// </summary>
    public interface IAccAndReceive : IBusiness
    {       

        /// <summary>
        /// 根据发文ID获取传阅对象
        /// </summary>
        /// <param name="SFID">发文ID</param>
        /// <returns></returns>
        ArrayList GetAccBySFID(string SFID);


        /// <summary>
        /// 根据AttID读取此阅件的内容
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        DataTable GetAttByAttId(string attId);


        /// <summary>
        /// 根据发文id得到发文相关数据
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        DataTable GetSFDocBySFID(string SFID);

        /// <summary>
        /// 办结文件
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        DataTable GetEndSFDocBySFID(string SFID);

        /// <summary>
        /// 待办文档
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        DataTable GetNewSFDocBySFID(string SFID);


        #region 统计图表使用

        /// <summary>
        /// 正在办理人数
        /// </summary> 
        /// <returns></returns>
        int GetReceiveNumBySFID(string SFID);

        /// <summary>
        /// 已完成办理人数
        /// </summary>
        /// <returns></returns>
        int GetReceivedNumBySFID(string SFID);

        /// <summary>
        /// Count used by the statistics charts for this document.
        /// </summary>
        int GetSFDealNumBySFID(string SFID);


        #endregion

        /// <summary>
        /// 读取附件数据
        /// </summary>
        /// <param name="ObjectTableName"></param>
        /// <param name="ObjectID"></param>
        /// <returns></returns>
        DataTable GetAttachmentByID(string ObjectTableName, string ObjectID);



        /// <summary>
        /// 更新上传文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        void UpLoadFile(string path, string fileName);

        /// <summary>
        /// 通过发文id找发文单位的id
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        string GetOrgIdBySFID(string SFID);


        /// <summary>
        /// 通过AttID 获取阅件的的附件等信息
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        DataSet GetAccInfosByAttID(string attId);

        /// <summary>
        /// 更新阅件信息
        /// </summary>
        /// <param name="attId"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        bool UpdateAccInfosByAttID(string attId, string title);


    }
}
