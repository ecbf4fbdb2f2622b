using System;

using System.Data;
using System.Data.SqlClient;
using SolreNix.Core.AOP.Attribute;
using SolreNix.Core.Message;
using Web.SendFile.Common;

namespace Web.SendFile.Services
{
    /// <summary>
    /// Contract for the outgoing-document workflow: drafting, checking, countersigning, approval,
    /// sending, history and the lookups these steps need.
    /// </summary>
    public interface ISFHandle : SolreNix.Common.IBusiness
    {
        /// <summary>
        /// 根据发文ID获取发文内容
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        SFDatas GetSFDoc(string SFID);


        /// <summary>
        /// 获取用户所在单位名称
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        string GetOrgNameByUser(string UserID);

        /// <summary>
        /// 根据单位名称获取单位ID
        /// </summary>
        /// <param name="orgName"></param>
        /// <returns></returns>
        string GetOrgIdByOrgName(string orgName);

        /// <summary>
        /// 获取用户所在单位id
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        string GetOrgIdByUser(string UserID);

        /// <summary>
        /// 获取用户真实姓名
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        string GetNameByUserID(string UserID);

        /// <summary>
        /// 判断该文件是否被此用户处理过
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool IsBeingHandle(string userid, string SFID);

        /// <summary>
        /// 根据单位id和权限标识获取某角色人员ID
        /// </summary>
        /// <param name="OrgID"></param>
        /// <returns></returns>
        string GetMeetLawerID(string OrgID);

        /// <summary>
        /// 获取多个列会人
        /// </summary>
        /// <param name="OrgID"></param>
        /// <returns></returns>
        string GetMeetPluralist(string OrgID);

        /// <summary>
        /// 获取某单位某权限角色下面的人员信息
        /// </summary>
        /// <param name="OrgID"></param>
        /// <param name="PurviewStr"></param>
        /// <returns></returns>
        DataSet GetOrgUsersByOrgIdPurviewStr(String OrgID, String PurviewStr);

        /// <summary>
        /// 知道单位Id,得到子单位
        /// </summary>
        /// <param name="OrgID"></param>
        /// <returns></returns>
        DataTable GetOrgByOrgIdPurviewStr(String OrgID);

        /// <summary>
        /// 添加公文历史记录
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="userID"></param>
        /// <param name="prevActionID"></param>
        /// <returns></returns>
        bool AddHistory(string SFID, string fileID, string userID, int prevActionID, string suggestion, string realUserId);
      
        /// <summary>
        /// 转交新的文件后，记录附件等信息
        /// </summary>
        /// <param name="attachmentID"></param>
        /// <param name="fileID"></param>
        /// <param name="fileUrl"></param>
        /// <param name="SFID"></param>
        /// <param name="userID"></param>
        /// <param name="procession"></param>
        /// <param name="suggestion"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        bool InsertNewFileInfo(string attachmentID, string fileID, string fileUrl,
            string SFID, string userID, string procession, string suggestion, string realUserId);

        /// <summary>
        /// 提交到拟文待办审批
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="SFID"></param>
        /// <param name="ImpRequired"></param>
        /// <param name="SmsRequired"></param>
        /// <param name="EmailRequired"></param>
        /// <param name="Message"></param>
        /// <param name="submitorid"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        bool SubmitToDraftApprove(string UserID, string SFID, bool ImpRequired, bool SmsRequired, bool EmailRequired, string Message,
          string submitorid, string realUserId);

        /// <summary>
        /// 提交到审核
        /// </summary>
        /// <returns></returns>
        bool SubmitToDraft(string userid, string SFID, bool imprequired, bool smsrequired,
              bool emailrequired, string message, string submitorid, string realUserId);

        /// <summary>
        /// 提交到会签
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="imprequired"></param>
        /// <param name="smsrequired"></param>
        /// <param name="emailrequired"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool SubmitToMeet(string SFID, bool imprequired, bool smsrequired,
             bool emailrequired, string message, string submitorid, string realUserId);

        /// <summary>
        /// num gives the countersigner's position in the countersigning order.
        /// </summary>
        bool InsertMeetor(string userid, string SFID, bool imprequired, bool smsrequired,
          bool emailrequired, string message, string submitorid, string realUserId, int num);

        /// <summary>
        /// 提交到核稿
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="SFID"></param>
        /// <param name="imprequired"></param>
        /// <param name="smsrequired"></param>
        /// <param name="emailrequired"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool SubmitToCheck(string userid, string SFID, bool imprequired, bool smsrequired,
            bool emailrequired, string message, string submitorid, string realUserId);

        /// <summary>
        /// 提交到签发
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="imprequired"></param>
        /// <param name="smsrequired"></param>
        /// <param name="emailrequired"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool SubmitToApprove(string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message,
            string submitorid, string realUserId);

        /// <summary>
        /// num gives the approver's position in the approval order.
        /// </summary>
        bool InsertApprover(string userid, string SFID, bool imprequired, bool smsrequired,
           bool emailrequired, string message, string submitorid, string realUserId, int num);

        /// <summary>
        /// 提交到发文处理
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="SFID"></param>
        /// <param name="imprequired"></param>
        /// <param name="smsrequired"></param>
        /// <param name="emailrequired"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool SubmitToSendFile(string userid, string SFID, bool imprequired, bool smsrequired,
            bool emailrequired, string message, string submitorid, string realUserId);

        /// <summary>
        /// 文件签发程序
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="approverid"></param>
        /// <param name="approvername"></param>
        /// <param name="approvedate"></param>
        /// <param name="suggestion"></param>
        /// <param name="comment"></param>
        bool DocApprove(string SFID, string approverid, string approvername, DateTime approvedate,
            string suggestion, string comment, string realUserId);

        /// <summary>
        /// 文件审核操作比审批要简单
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="testorid"></param>
        /// <param name="testorname"></param>
        /// <param name="testdate"></param>
        /// <param name="suggestion"></param>
        bool DocTest(string SFID, string testorid, string testorname, DateTime testdate,
            string suggestion, string realUserId);

        /// <summary>
        /// 文件核稿程序
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="checkorID"></param>
        /// <param name="checkorName"></param>
        /// <param name="checkdate"></param>
        /// <param name="suggestion"></param>
        bool DocCheck(string SFID, string checkorID, string checkorName, DateTime checkdate,
            string suggestion, string realUserId);

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool CancelCheck(string SFID, string userId, string realUserId);

        /// <summary>
        /// 文件复核程序
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="checkorID"></param>
        /// <param name="checkorName"></param>
        /// <param name="checkdate"></param>
        /// <param name="suggestion"></param>
        bool DocReCheck(string SFID, string checkorID, string checkorName, DateTime checkdate,
            string suggestion, string realUserId);

        /// <summary>
        /// 撤销复核
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool CancelReCheck(string SFID, string userId, string realUserId);

        /// <summary>
        /// 会签
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="meetorID"></param>
        /// <param name="meetorName"></param>
        /// <param name="meetDate"></param>
        /// <param name="suggestion"></param>
        /// <param name="comment"></param>
        bool DocMeet(string SFID, string meetorID, string meetorName, DateTime meetDate,
            string suggestion, string comment, string fileID, string realUserId);

        /// <summary>
        /// 辇回会签
        /// </summary>
        /// <param name="meetID"></param>
        /// <returns></returns>
        bool DeleteMeeting(int meetID);

        /// <summary>
        /// 修改拟文人
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="draftorname"></param>
        /// <param name="draftorid"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModifyDraftor(string SFID, string draftorname, string draftorid, string userId, string realUserId);

        /// <summary>
        /// 修改公文拟稿时间
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="draftDate"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModifyDraftDate(string SFID, DateTime draftDate, string userId, string realUserId);

        /// <summary>
        /// 撤销审批
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool CancelTest(string SFID, string userId, string realUserId);

        /// <summary>
        /// 修改公文标题
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="title"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModiftTitle(string SFID, string title, string userId, string realUserId);

        /// <summary>
        /// 修改公文主送单位
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="mainSend"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModiftZhuSong(string SFID, string mainSend, string userId, string realUserId);

        /// <summary>
        /// 修改抄送单位
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="chaosong"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModiftChaoSong(string SFID, string chaosong, string userId, string realUserId);

        /// <summary>
        /// 修改关键字
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="keyWords"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ModifyKeyWords(string SFID, string keyWords, string userId, string realUserId);

        /// <summary>
        /// 获取用户邮箱
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        string GetUserMailAddr(string userid);

        /// <summary>
        /// 获取用户手机
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        string GetUserMobile(string userid);

        /// <summary>
        /// 返回用户OCS帐号
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        string GetUserOCS(string userid);

        /// <summary>
        /// 获取用户所有信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        DataTable GetUserInfos(string userid);

        /// <summary>
        /// 根据公文类型返回相应的标题
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        string GetDraftTitle(string type);

        /// <summary>
        /// 所有的会签人是否都会签过
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool IsDocAllMeeted(string SFID);

        /// <summary>
        /// 文件是否被复核过
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool IsDocRechecked(string SFID);

        /// <summary>
        /// True when the document has been checked.
        /// </summary>
        bool IsDocChecked(string SFID);

        /// <summary>
        /// True when the document has been reviewed.
        /// </summary>
        bool IsDocTested(string SFID);

        /// <summary>
        /// 该文件是否有附件
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        bool HasAccessories(string userID);

        /// <summary>
        /// 文件是否被某人审批过
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="ApproverID"></param>
        /// <returns></returns>
        bool IsDocApproved(string SFID, string ApproverID);

        /// <summary>
        /// 所有的签发人是否都会签过
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool IsDocApproved(string SFID);

        /// <summary>
        /// 文件是否被某人会签过
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="meetorID"></param>
        /// <returns></returns>
        bool IsDocMeeted(string SFID, string meetorID);

        /// <summary>
        /// 维护公文附件信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="nFileId"></param>
        /// <param name="pFileId"></param>
        /// <param name="serverPath"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool InsertSFDocs(SFDatas data, bool ImpRequired, bool SmsRequired, bool EmailRequired, string nFileId, string pFileId, string serverPath, string userId, string realUserId);

        /// <summary>
        /// Returns the document's file rows; an empty table means none exist.
        /// </summary>
        DataTable IsHaveSFDocs(string SFID);

        /// <summary>
        /// 获得SF_temp 下的附件ID
        /// </summary>
        /// <param name="SFTempID"></param>
        /// <returns></returns>
        string GetAttachmentsID(string SFTempID);

        /// <summary>
        /// 获取此人上次修改的副本文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool IsFileCreateBySelf(string fileId, string userId);

        /// <summary>
        /// 获取他人修改过的副本文件，为避免副本文件的重复修改
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool IsFileCreateByAnother(string fileId, string userId);

        /// <summary>
        /// 获取会签人员信息
        /// </summary>
        /// <param name="sfid"></param>
        /// <returns></returns>
        DataSet GetDocMeetings(string sfid);

        /// <summary>
        /// 获取核稿人员信息
        /// </summary>
        /// <param name="sfid"></param>
        /// <returns></returns>
        DataSet GetDocApprovings(string sfid);


        /// <summary>
        /// 通过发文ID获得历史记录中的文件地址
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        string GetFileUrlByHistoryID(string SFID);

        /// <summary>
        /// Finishes the workflow and stores Content as the final file under NFileID.
        /// </summary>
        bool EndFlowSendFile(SFDatas data, string NFileID, byte[] Content, string userId, string realUserId);

        string GetLastAttachmentsID(string SFID);

        /// <summary>
        /// 增加发文接受单位或人员
        /// </summary>
        /// <param name="strOrgIds"></param>
        /// <param name="strUserIds"></param>
        /// <param name="ImpRequired"></param>
        /// <param name="SFID"></param>
        /// <param name="userId"></param>
        bool AddRecieverUserOrOrg(string strOrgIds, string strUserIds, bool ImpRequired, string SFID, string userId, string realUserId);

        /// <summary>
        /// 增加或替换公文的正式公文或稿纸附件
        /// </summary>
        /// <param name="SFID"></param>
        /// <param name="attID"></param>
        /// <param name="attName"></param>
        /// <param name="attSize"></param>
        /// <param name="attType"></param>
        /// <param name="attContent"></param>
        /// <param name="userId"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        bool AddGdOrGwFile(string SFID, string attID, String attName,
            int attSize, string attType, string attContent, string userId, string realUserId);

        /// <summary>
        /// 获取最大文号值
        /// </summary>
        /// <returns></returns>
        int GetMaxSF_XuHao();

        /// <summary>
        /// 向指定对象(可以是单位和个人)快递文件
        /// </summary>
        /// <param name="data"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        bool ExpressSend(SFDatas data, string userId, string realUserId);

        /// <summary>
        /// 根据单位ID获得单位名称
        /// </summary>
        /// <param name="OrgID"></param>
        /// <returns></returns>
        string GetOrgNameByOrgId(string OrgID);

        /// <summary>
        /// 通过查询SF_SendFile表，模糊查出适当的审批人数据
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        DataTable GetOrgInfoBySFID(string SFID);

        /// <summary>
        /// 往SF_SendFile表中插入，具体修改审批人信息
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="SFID"></param>
        /// <returns></returns>
        bool AddApproversAndMeetors(string sql, string SFID);

        /// <summary>
        /// 获得OrgID机构和机构以下所有人的DataSet
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        DataSet GetOrgTreeData(string OrgId);

        /// <summary>
        /// 获取审批人IDataReader，供GridView读取数据来使用
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="SFID"></param>
        /// <returns></returns>
        IDataReader GetApproverReader(string sql, string SFID);

        /// <summary>
        /// The reader must be closed by the caller to release its connection; the same applies to
        /// the other reader methods.
        /// </summary>
        IDataReader GetMeetorReader(string sql, string SFID);

        IDataReader GetReaciveOrg(string sql, string SFID);

        IDataReader GetReaciveUser(string sql, string SFID);

        /// <summary>
        /// FolderType selects which kind of folder tree is returned for the organization.
        /// </summary>
        DataSet GetOrgFolderTree(string OrgId, int FolderType);

        bool UpdateSFFilesBySFID(SFDatas data, string userName, string userId, string realUserId);

        DataTable GetSFInfosBySFID(string SFID);

        DataSet GetOrgNameTree(string orgid);

        IDataReader GetSFDocReaderById(string sql, string SFID);

        IDataReader GetSFDocAccessories(string sql, string SFID);

        DataTable GetSignOption(string type);

        /// <summary>
        /// Returns false when the user or organization cannot be resolved, and the out values must
        /// not be relied on then.
        /// </summary>
        bool GetUserRealNameAndOrgName(string UserId, out string UserRealName, out string OrgName);

        bool UpdateReceiveUser(string SFID, string UserId, string userName, string orgName, string Content, string realUserId);

        bool SignRfDraft(string RFID, string backcontent, string UserId, string realUserId);

        /// <summary>
        /// Shows a message to the user rather than returning it.
        /// </summary>
        void ShowError(string errorInfo);

        void ShowInfo(string Info);

        DataTable GetOrgInfo();

        DataTable GetTempByOrgId(string orgid, string type);

        DataTable GetTempByTempId(string tempId);

        bool DeleteSFDocsByID(string SFID);

        bool UpdateStmpAttByAttId(string attID, string type, string remark);

        /// <summary>
        /// oldUserIds lets the implementation work out which receivers were removed and which were
        /// added.
        /// </summary>
        bool UpdateModifyReciever(string SFID, string NowOrgIds, string NowUserIds, string oldUserIds, bool ImpRequired,
            string userName, string userId, string realUserId);

        DataTable GetOrgUserTreeByOrgIdPurviewStr(string OrgId, string PurveiwStr);

        string GetExpressDocFileID(string SFID);

        /// <summary>
        /// isXML chooses which kind of document file is counted.
        /// </summary>
        int GetNumSFDocBySFID(string SFID, int isXML);

        bool DocUndo(string SFID, string userid, string realUserId);

        bool DeleteApprove(string SFID, int approveid, string userId, string realUserId);

        DataSet GetTopFiveSF(string userId);

        /// <summary>
        /// Returns how many files belong to the template.
        /// </summary>
        int IsMoreOneFile(string tempId);

        bool IsGDFile(string SFID);

        DataTable GetUploadFileInfo(string fileID, string TID, string TName);

        DataTable GetHandleUsers(String userid, String SFID);

        /// <summary>
        /// Withdraws a countersignature or approval already given by UserID.
        /// </summary>
        bool CancelMeetedOrApproved(string SFID, string TID, string UserID);

        bool IsHaveZcy(string userId);

        /// <summary>
        /// Returns the task step of the document that the handler currently holds.
        /// </summary>
        string GetDocCurrentTaskMethodStr(string handler, string SFID);

        string GetDocLastTaskMethodStr(string handler, string SFID);

        bool IsHandle(string handler, string SFID);

        string GetOrgLinkManByOrgId(string orgId);

        string GetUserByOrgId(String OrgId);

        DataTable GetSendedSFTitle();

        DataTable GetViewSFTitle(String userId);

        DataTable GetDealSFTitle(string userId);

        DataTable GetViewFoldeSFTitle(String userId, string FolderId);
    }
}
