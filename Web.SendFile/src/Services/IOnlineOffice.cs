using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.Common;
using Web.SendFile.Services;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Services
{
    /// <summary>
    /// Contract for opening and saving a document's editable file and recording its edit history.
    /// </summary>
    public interface IOnlineOffice :SolreNix.Common.IBusiness
    {
        /// <summary>
        /// 根据SFID获取文件名
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        string GetFileName(string SFID);

        /// <summary>
        /// 判断是否生成新的文档
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="SFID"></param>
        /// <param name="procession"></param>
        /// <returns></returns>
        bool IsCreateNewFile(string userID, string SFID, string procession);

        /// <summary>
        /// 在历史文件记录中插入新的记录
        /// </summary>
        /// <param name="attachmentID"></param>
        /// <param name="attachmentName"></param>
        /// <param name="attachmentSize"></param>
        /// <param name="documentType"></param>
        /// <param name="fileUrl"></param>
        /// <param name="SFID"></param>
        /// <param name="userID"></param>
        /// <param name="procession"></param>
        /// <returns></returns>
        bool InsertNewFileInfo(string attachmentID, string attachmentName, string attachmentSize, 
            string documentType, string fileUrl, string SFID, string userID, string procession);

        /// <summary>
        /// 修改原有的公文文件数据
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool UpdateFileInfo(string SFID, string attachmentName, string attachmentSize, string fileUrl);
    }
}
