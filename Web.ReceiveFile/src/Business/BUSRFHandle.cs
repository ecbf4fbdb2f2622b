using System;
using System.Data;
using System.Collections;
using Web.ReceiveFile.DataAccess;
using Web.ReceiveFile.Common;
using Web.ReceiveFile.Services;
using SolreNix.Common;

namespace Web.ReceiveFile.Business
{
	/// <summary>
	/// BUSRFHandle 的业务方法实现。
	/// </summary>
	public class BUSRFHandle : BusinessBase, IRFHandle
	{
		/// <summary>
		/// Every method below passes straight to this one data-access instance, so the results,
		/// null handling and errors all come from the data-access layer.
		/// </summary>
		private DALRFHandle dal;
		public BUSRFHandle()
		{
			// Each business object builds its own data-access object, so nothing here is shared
			// between instances.
			dal= new DALRFHandle();
		}

        #region 公文处理模块
        
        #region  公文办理
        /// <summary>
        /// 根据公文ID得到公文内容
        /// </summary>
        /// <param name="RFID">公文ID</param>
        /// <returns></returns>
        public DataSet GetRFInfoByRFId(string RFID)
        {
            return this.dal.GetRFInfoByRFId(RFID);
        }
        #endregion

        #region  收文流文
        /// <summary>
        /// 用户是否可以收文(检查用户及其部门、下级部门的管理权限)
        /// </summary>
        /// <param name="PurviewStr">操作权限字符串</param>
        /// <returns></returns>
        public bool IsAllowRF(string PurviewStr, out string OrgId, out string OrgName, out int ManageScope)
        {
            // The out values for the organisation and manage scope come back set by the
            // data-access call. They are passed on unchanged whatever the result is.
            return this.dal.IsAllowRF(PurviewStr,out  OrgId,out  OrgName,out  ManageScope);
        }

        /// <summary>
        /// 收文、文件接收、用纸审批、发文登记
        /// </summary>
        /// <param name="data">公文信息类</param>
        /// <param name="SFID">原文件ID</param>
        /// <param name="userId">登记人ID</param>
        /// <returns></returns>
        public bool AddRFDocs(RFDatas data, string SFID,string userId, string realUserId)
        {
            // The registering user and the real user are passed on separately. The first is the
            // registrar chosen on the form and the second is the person actually doing the work.
            return this.dal.AddRFDocs(data,SFID,userId, realUserId);
        }

        /// <summary>
        /// 获取文件分发ID列表
        /// </summary>
        /// <returns></returns>
        public string GetAttachmentsID(string TempID)
        {
            return this.dal.GetAttachmentsID(TempID);
        }
        #endregion

        #region 收文办理、文件接收
        /// <summary>
        /// 根据文件ID获取当前收文所在的组织
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public DataTable GetOrgInfoByRFID(string RFID)
        {
            return this.dal.GetOrgInfoByRFID(RFID);
        }
        /// <summary>
        /// 根据文件ID获取文件信息
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public DataTable GetRFInfoById(string RFID)
        {
            return this.dal.GetRFInfoById(RFID);
        }
        #endregion

        #region  收文办理、发文办理

        /// <summary>
        /// 中止后领导批示
        /// </summary>
        /// <param name="RFId">文件ID</param>
        /// <returns></returns>
        public ArrayList GetAfterStopLeaderAdvice(string RFId)
        {
            return this.dal.GetAfterStopLeaderAdvice(RFId);
        }
        /// <summary>
        /// 领导批示
        /// </summary>
        /// <param name="RFId">文件ID</param>
        /// <returns></returns>
        public ArrayList GetLeaderAdvice(string RFId)
        {
            return this.dal.GetLeaderAdvice(RFId);
        }
        /// <summary>
        /// 中止后办理结果
        /// </summary>
        /// <param name="RFId">文件ID</param>
        /// <returns></returns>
        public ArrayList GetAfterStopHandleResult(string RFId)
        {
            return this.dal.GetAfterStopHandleResult(RFId);
        }

        /// <summary>
        /// 办理结果
        /// </summary>
        /// <param name="RFId">文件ID</param>
        /// <returns></returns>
        public ArrayList GetHandleResult(string RFId)
        {
            return this.dal.GetHandleResult(RFId);
        }
        #endregion

        #region 收文登记、发文登记
        /// <summary>
        /// 获取当年总号
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public int GetZongHao(string OrgId,string FolderId)
        {
            // The yearly running number is looked up for both the organisation and the folder. Two
            // folders in the same organisation can therefore give different numbers.
            return this.dal.GetZongHao(OrgId, FolderId);
        }
        #endregion

        #region 收文传阅
        /// <summary>
        /// 根据文件ID获取文件信息
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns>返回表RFDatas</returns>
        public DataTable GetRFDocByRFID(string RFID)
        {
            return this.dal.GetRFDocByRFID(RFID);
        }      
        /// <summary>
        /// 根据文件ID获取附件ID
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns>返回附件ID表</returns>
        public ArrayList GetRFAccByRFID(string RFID)
        {
            return this.dal.GetRFAccByRFID(RFID);
        }

        /// <summary>
        /// 获取下一个传阅人
        /// </summary>
        /// <param name="thisRFId"></param>
        /// <param name="thisPassRounderIDs"></param>
        /// <param name="thisPassRounderNames"></param>
        /// <returns></returns>
        public bool GetPassRounder(string thisRFId,out string thisPassRounderIDs,out string thisPassRounderNames)
        {
            // The result tells the caller whether a next reader was found. The two out strings
            // carry the matching IDs and names.
            return this.dal.GetPassRounder(thisRFId,out  thisPassRounderIDs, out  thisPassRounderNames);
        }

        /// <summary>
        /// 为收文、发文生成指定传阅者的更新语句
        /// </summary>
        /// <param name="thisPassRounderIDs">传阅者ID</param>
        /// <returns></returns>
        public string GetPassRounderSqlStr(string thisPassRounderIDs,bool ImpRequired,string userName,string userId, string realUserId)
        {
            // This only builds the SQL text and does not run it. Pass the result to
            // InsertPassRounder to carry it out.
            return this.dal.GetPassRounderSqlStr(thisPassRounderIDs, ImpRequired, userName, userId, realUserId);
        } 

        /// <summary>
        /// 执行公文生成传阅记录
        /// </summary>
        /// <param name="strSql">SQL语句</param> 
        /// <param name="RFID">公文Id</param>
        /// <returns></returns>
        public bool InsertPassRounder(string strSql, string RFID)
        {
            // The SQL string is run as given, so build it only with GetPassRounderSqlStr. It must
            // not be built from user input.
            return this.dal.InsertPassRounder(strSql, RFID);
        } 
        #endregion
        #endregion

        #region 收文查询

        /// <summary>
        /// 判断是否全部收取
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public int GetReceiveNumByRFID(string RFID)
        { 
            // This count and the one from GetReceivedNumByRFID are compared by callers to see
            // whether every copy was taken up.
            return this.dal.GetReceiveNumByRFID(RFID);
        }
        /// <summary>
        /// 判断是否全部接收
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public int GetReceivedNumByRFID(string RFID)
        {
            return this.dal.GetReceivedNumByRFID(RFID);
        }

        #endregion

        #region 呈核
        /// <summary>
        /// 收文逆办
        /// </summary>
        /// <param name="NiBanUserId">逆办人id</param>
        /// <param name="NiBanName">逆办人姓名</param>
        /// <param name="NiBanDate">逆办时间</param>
        /// <param name="NiBanContent">逆办意见</param>
        /// <param name="UserID">当前操作人ID</param>
        /// <param name="UserName">当前操作人姓名</param>
        /// <param name="RFID">当前收文ID</param>
        /// <param name="lastNiBan">上次逆办人ID</param>
        /// <param name="realUserId">经手人ID</param>
        /// <returns></returns>
        public bool RFTransact(string NiBanUserId, string NiBanName, DateTime NiBanDate, string NiBanContent, string UserID, string UserName, string RFID, string lastNiBan, string realUserId)
        {
            // lastNiBan is the ID of the previous reverse-handling user and is sent on with the
            // new one. realUserId records the person who actually did the step.
            return this.dal.RFTransact(NiBanUserId, NiBanName, NiBanDate, NiBanContent, UserID, UserName, RFID, lastNiBan, realUserId);
        }

        /// <summary>
        /// 收文退办
        /// </summary>
        /// <param name="RFID">公文ID</param>
        /// <param name="UserId">操作人ID</param>
        /// <returns></returns>
        public bool GiveUpTransact(string RFID, string UserId, string realUserId)
        {
            return this.dal.GiveUpTransact(RFID, UserId, realUserId);
        }
        #endregion

        #region 获取邮件地址        
        /// <summary>
        /// Both lists are filled by the data-access layer from a set of user IDs. The boolean tells
        /// whether the lookup worked.
        /// </summary>
        public bool GetEmailAndMobile(string UserIds, out string EmailAdrrLis, out string MobileList)
        {
            return this.dal.GetEmailAndMobile(UserIds, out  EmailAdrrLis, out MobileList);
        }
        #endregion

        #region 收文办理、发文办理、文件接收
        /// <summary>
        /// 利用系统接口发送电子邮件(支持抄送,邮件带附件),供存储过程(T_SYS_InterfaceSetting表的配置信息)
        /// </summary>
        /// <param name="sender">发送人</param>
        /// <param name="RecAdressList">收件人电子邮件地址列表,多个电子邮件地址以分号隔开</param>
        /// <param name="Subject">邮件主题</param>
        /// <param name="TextBody">邮件文本内容</param>
        /// <param name="HTMLBody">邮件HTML内容</param>
        /// <param name="prior"> 优先权，ture：表示高优先；false：表示普通优先级</param>
        /// <param name="RFID">公文ID</param>
        /// <returns></returns>
        public Int32 OA_SendMailAndAttachment(string sender, string RecAdressList, string Subject,
            string TextBody, string HTMLBody, bool prior, string RFID)
        {
            // The attachments are found by the document ID. Several recipient addresses go in one
            // string, separated by semicolons.
            return this.dal.OA_SendMailAndAttachment(sender, RecAdressList, Subject, TextBody, HTMLBody, prior,RFID);
        }

        /// <summary>
        /// This overload finds attachments through any table, its key field and a row ID, not just
        /// through a received document.
        /// </summary>
        public Int32 OA_SendMailAndAttachment(string sender, string RecAdressList, string Subject,
            string TextBody, string HTMLBody, bool prior, string ID, string TableName,string FieldName)
        {
            return this.dal.OA_SendMailAndAttachment(sender, RecAdressList, Subject, TextBody, HTMLBody, prior,ID, TableName,FieldName);
        }
        #endregion

        #region 所有模块
       
        /// <summary>
        /// AttachmentURL points to one file to attach. The overload below sends mail with no
        /// attachment.
        /// </summary>
        public Int32 OA_SendEmail(string sender, string RecAdressList, string Subject,
            string TextBody, string HTMLBody, string AttachmentURL, bool prior)
        {
            return this.dal.OA_SendEmail(sender,RecAdressList,Subject,TextBody,HTMLBody,AttachmentURL,prior);
        }
       
        public Int32 OA_SendEmail(string sender, string RecAdressList, string Subject,
            string TextBody, string HTMLBody, bool prior)
        {
            return this.dal.OA_SendEmail(sender, RecAdressList, Subject, TextBody, HTMLBody, prior);
        }
        #endregion

        #region 待办、滞留、在办、用印申请
        /// <summary>
        /// 判断当前 用户能否办理
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="RFID">公文ID</param>
        /// <returns></returns>
        public bool CanHandle(string userId, string RFID)
        {
            // Check this before offering the handling actions to a user.
            return this.dal.CanHandle(userId,RFID);
        }

        /// <summary>
        /// 根据信文ID和当前登录的人ID获取信息（转发人ID，核稿意见，转发时间）
        /// </summary>
        /// <param name="userId">当前登录的人ID</param>
        /// <param name="RFID">收文公文ID</param>
        /// <param name="receiveUserId">被转发人ID</param>
        /// <returns></returns>
        public DataTable CanUpdateHandle(string userId, string RFID, string receiveUserId)
        {
            // The returned table holds the forwarder, review opinion and forwarding time. An empty
            // table means there is no matching forwarding record.
            return this.dal.CanUpdateHandle( userId,  RFID,receiveUserId);
        }

        /// <summary>
        /// 写入领导批示和办理结果
        /// </summary>
        /// <param name="Content">批示意见</param>
        /// <param name="LeaderAdviceOrHandleResult">LeaderAdviceOrHandleResult:领导批示，LeaderAdviceOrHandleResult为1:办理结果</param>
        /// <param name="UserID">操作人</param>
        /// <param name="UserName">操作人姓名</param>
        /// <param name="RFID">公文ID</param>
        /// <param name="realUserId">经手人ID</param>
        /// <param name="receiveUserId">分发记录ID列表</param>
        /// <returns></returns>
        public bool WriteSignAdvice(string Content,int LeaderAdviceOrHandleResult,string UserID,string UserName,string RFID,string realUserId,string receiveUserId)
        {
            // The second argument chooses which list the text goes into. By the parameter note, 1
            // means a handling result and the other value means a leader instruction.
            return this.dal.WriteSignAdvice(Content,LeaderAdviceOrHandleResult,UserID,UserName,RFID,realUserId,receiveUserId);
        }

        /// <summary>
        /// The two flags are passed on unchanged. Which notification channels they turn on is
        /// decided in the data-access layer.
        /// </summary>
        public void SendNotify(string message, string RFID, string userID, string userName, bool dbsy, bool lcsnotify)
        {
            this.dal.SendNotify(message, RFID, userID, userName, dbsy, lcsnotify);
        }
        /// <summary>
        /// 重启传阅
        /// </summary>
        /// <param name="RFID">公文ID</param>
        /// <param name="UserName"></param>
        /// <param name="userId">操作人Id</param>
        /// <returns></returns>
        public bool ReStartPassRond(string RFID, string UserName, string userId, string realUserId)
        {
            return this.dal.ReStartPassRond(RFID,UserName,userId, realUserId);
        }
        #endregion 待办、在办、滞留

        #region 修改
        /// <summary>
        /// 更新公文信息
        /// </summary>
        /// <param name="data">公文信息类</param>
        /// <param name="userName">操作人姓名(界面选择的操作人姓名)</param>
        /// <param name="userId">操作人ID(界面选择的操作人姓名)</param>
        /// <returns></returns>
        public bool UpdateRFDocsByID(RFDatas data, string userName, string userId, string realUserId)
        {
            // The user name and ID are the operator picked on the form, kept apart from
            // realUserId, who actually did the edit.
            return this.dal.UpdateRFDocsByID(data, userName, userId, realUserId);
        }

        /// <summary>
        /// 执行SQL命令生成收文传阅时，生成指定传阅者
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public bool GetModifyPassRounder(string sql)
        {
            // The SQL text is run as given. It is meant to come from GetModifyPassRounderSqlStr.
            return this.dal.GetModifyPassRounder(sql);
        }
        public string GetModifyPassRounderSqlStr(string oldUserGuids,string NowUserGuids,
                                                 string oldPassRounderIds, string NowPassRounderIds,
                                                 bool ImpRequired, string RFID,string userName,string userId,int FileStatus, string realUserId)
        {
            // The old and new reader ID and GUID lists are given together so that the SQL
            // generated can tell added readers from removed ones. FileStatus is passed on
            // unchanged.
            return this.dal.GetModifyPassRounderSqlStr(oldUserGuids, NowUserGuids, oldPassRounderIds,NowPassRounderIds, ImpRequired, RFID,userName,userId, FileStatus, realUserId);
        }

        /// <summary>
        /// This and the next two methods return the current readers in three matching forms: IDs,
        /// GUIDs and names.
        /// </summary>
        public string GetOldPassRounderIDs(string RFID)
        {
            return this.dal.GetOldPassRounderIDs(RFID);
        }
        public string GetOldPassRounderGuids(string RFID)
        {
            return this.dal.GetOldPassRounderGuids(RFID);
        }
        public string GetOldPassRounderNames(string RFID)
        {
            return this.dal.GetOldPassRounderNames(RFID);
        }
        #endregion

        #region 公文查询
        /// <summary>
        /// 获取公文查询的树状图
        /// </summary>
        /// <param name="orgid"></param>
        /// <returns></returns>
        public DataTable GetTreeViewData(string orgid) 
        {
            return this.dal.GetTreeViewData(orgid);
        }
        #endregion

        #region 阅览、办结公文中止传阅
        /// <summary>
        /// 中止传阅
        /// </summary>
        /// <param name="strLeaderAdvice">领导批示</param>
        /// <param name="strHandleResult">办理结果</param>
        /// <param name="RFId">公文ID</param>
        /// <param name="userId">操作人ID</param>
        /// <param name="realUserId">经手人ID</param>
        /// <returns></returns>
        public bool StopPassRound(string strLeaderAdvice, string strHandleResult, string RFId, string userId, string realUserId)
        {
            // The leader instruction and handling result are saved in the same call that stops
            // circulation.
            return this.dal.StopPassRound(strLeaderAdvice, strHandleResult, RFId, userId, realUserId);
        }
        #endregion

        #region 公用
        /// <summary>
        /// 获得全部领导批示
        /// </summary>
        /// <param name="thisRFId"></param>
        /// <returns></returns>
        public string GetAllLeaderAdvice(string thisRFId)
        {
            return this.dal.GetAllLeaderAdvice(thisRFId);
        }        

        /// <summary>
        /// 获得全部办理结果
        /// </summary>
        /// <param name="thisRFId"></param>
        /// <returns></returns>
        public string GetAllHandleResult(string thisRFId) 
        {
            return this.dal.GetAllHandleResult(thisRFId);
        }

        /// <summary>
        /// 获得已发文阅读人
        /// </summary>
        /// <param name="thisRFID"></param>
        /// <param name="LabAlreadyPassRoundUserID"></param>
        /// <returns></returns>
        public string GetAlreadyPassRoundMan(string thisRFID, out string LabAlreadyPassRoundUserID)
        {
            // The return value holds the reader names. The matching user IDs come back through the
            // out parameter.
            return this.dal.GetAlreadyPassRoundMan(thisRFID, out  LabAlreadyPassRoundUserID);
        }
        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="rowId"></param>
        /// <returns></returns>
        public bool DeleteAttachment(string rowId)
        {
            // rowId is the attachment row key, not the document ID.
            return this.dal.DeleteAttachment(rowId);
        }
        /// <summary>
        /// 更新文件附件表中AttID,TableName,ObjId
        /// </summary>
        /// <param name="rowId">附件ID</param>
        /// <param name="tableName">数据表名</param>
        /// <param name="objId">数据表中对应ID主键值</param>
        /// <returns></returns>
        public bool UpdateAttachment(string rowId, string tableName, string objId)
        {
            return this.dal.UpdateAttachment(rowId, tableName, objId);
        }
        public bool UpdateAttachment(string rowId, string tableName, string objId, string FunctionId, string remark)
        {
            // This overload also writes the function ID and a remark on the attachment row.
            return this.dal.UpdateAttachment(rowId, tableName, objId,FunctionId, remark);
        }

        /// <summary>
        /// 插入文件附件表中AttID,TableName,ObjId
        /// </summary>
        /// <param name="rowId">序号</param>
        /// <param name="tableName">数据表名</param>
        /// <param name="objId">数据表中对应ID主键值</param>
        /// <param name="attID">附件ID</param>
        /// <returns></returns>
        public bool InsertAttachment(string rowId, string tableName, string objId,string attID,string FunctionId)
        {
            // rowId is the row's serial number. attID is the stored attachment it links to.
            return this.dal.InsertAttachment(rowId, tableName, objId, attID, FunctionId);
        }

        #endregion

        #region 记录签收
        /// <summary>
        /// 检查是否已经记录签收
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public bool IsRecordRF(string RFID)
        { 
            // Takes only the document ID and no user, so the check is per document.
            return dal.IsRecordRF(RFID);
        }

        /// <summary>
        /// 检查已记录签收的是否被别人查看过
        /// </summary>
        /// <param name="RFID">公文ID</param>
        /// <returns></returns>
        public bool IsRecordRFSee(string RFID)
        {
            return dal.IsRecordRFSee(RFID);
        }

        /// <summary>
        /// 当用户完成记录签收时更新记录签收人
        /// </summary>
        /// <param name="RFID">公文ID</param>
        /// <param name="userId">用户Id</param>
        /// <param name="realUserId">经手人ID</param>
        /// <returns></returns>
        public bool UpdateRecorRF(string RFID, string userId, string realUserId)
        {
            return this.dal.UpdateRecorRF(RFID,userId, realUserId);
        }

        /// <summary>
        /// 得到与文件记录签收相关的内容（文号、拟稿人、拟稿单位及记录签收意见指定的审核人ID）
        /// </summary>
        /// <param name="rfid">文件ID</param>
        /// <returns>返回表中的内容</returns>
        public string[] GetReceiptContent(string rfid) 
        {
            // The order of the array follows the data-access layer: document number, drafter,
            // drafting unit and reviewer ID.
            return dal.GetReceiptContent(rfid);
        }
        #endregion

        #region 公文管理
        /// <summary>
        /// 检查用户是否有部门管理权限
        /// </summary>
        /// <returns></returns>
        public bool IsAllow(string userID) { 
            return this.dal.IsAllow(userID);
        }

        /// <summary>
        /// 根据Guid获取当前的部门ID,部门名称,部门级别.如果不符合条件返回为False
        /// </summary>
        /// <param name="userID">当前登陆用户ID</param>
        /// <returns></returns>
        public DataTable GetOrgInfoByPur(string userID,string purveiwStr) { 
            // The permission string limits which organisations can qualify. Callers should be
            // ready for an empty table.
            return this.dal.GetOrgInfoByPur(userID,purveiwStr);
        }

        /// <summary>
        /// 在查询四个服务时判断该文件有没有分发
        /// </summary>
        /// <param name="RFID">文件ID</param>
        /// <returns></returns>
        public int GetNumRFDocByRFID(string RFID)
        {
            return this.dal.GetNumRFDocByRFID(RFID);
        }

        /// <summary>
        /// 获取首页收文办理信息
        /// </summary>
        /// <param name="userId">登录人ID</param>
        /// <returns></returns>
        public DataSet GetTopFiveRF(string userId)
        {
            return this.dal.GetTopFiveRF(userId);
        }

        /// <summary>
        /// 根据文件Id删除文件及附件
        /// </summary>
        /// <param name="RFID">文件Id</param>
        /// <returns></returns>
        public bool DeleteRFInfosByRFID(string RFID)
        {
            // This removes the document together with its attachments. Nothing here asks for
            // confirmation or checks permission.
            return this.dal.DeleteRFInfosByRFID(RFID);
        }
        /// <summary>
        /// 根据文件分发ID，得到文件ID
        /// </summary>
        /// <param name="receiveUserId"></param>
        /// <returns></returns>
        public string GetRFIDByReceiveUserID(string receiveUserId)
        {
            return this.dal.GetRFIDByReceiveUserID(receiveUserId);
        }
        #endregion

        #region 权限限制显示公文的函数

        /// <summary>
        /// 检查内部权限 逆办公文 用户不显示其上司发的收文
        /// </summary>
        /// <param name="userId">操作人ＩＤ</param>
        /// <returns></returns>
        public DataTable GetNibanRFTitle(string userId)
        {
            // The rows that come back are the titles the user may see. Documents sent by the
            // user's superiors are left out.
            return this.dal.GetNibanRFTitle(userId);
        }

        
        /// <summary>
        /// 检查内部权限 经申报查看传阅公文 用户只能看到已经是办结的
        /// </summary>
        /// <returns></returns>
        public DataTable GetPassRFTitle()
        {
            // Takes no user. The filter only lets through documents that are already finished.
            return this.dal.GetPassRFTitle();
        }

        /// <summary>
        ///  未通过的收文（注意发起人、登记人、退回人分别只能查询自己发起的、自己登记的、自己退回的）
        /// </summary>
        /// <returns></returns>
        public DataTable GetWhRFTitle()
        {
            return this.dal.GetWhRFTitle();
        }

        /// <summary>
        /// 检查内部权限 公文查询 （注意发起人、登记人、退回人分别只能查询自己发起的、自己登记的、自己退回的）
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <returns></returns>
        public DataTable GetViewRFTitle(string userId)
        {
            return this.dal.GetViewRFTitle(userId);
        }

        /// <summary>
        /// 检查内部权限 公文查询 （注意发起人、登记人、退回人分别只能查询自己发起的、自己登记的、自己退回的）
        /// </summary>
        /// <param name="folderId">正式存档目录ID</param>
        /// <returns></returns>
        public DataTable GetViewFoldeRFTitle(string folderId)
        {
            // The list is filtered by the archive folder and not by the user.
            return this.dal.GetViewFoldeRFTitle(folderId);
        }
        #endregion
    }
}
