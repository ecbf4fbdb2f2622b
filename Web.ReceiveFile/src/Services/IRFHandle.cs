using System;
using SolreNix.Common;
using System.Data;
using Web.ReceiveFile.Common;
using System.Collections ;

namespace  Web.ReceiveFile.Services
{
	public interface IRFHandle:IBusiness
	{
		#region 收文详情公用部分
		/// <summary>
		/// 得到部门
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回数据集</returns>
		DataSet GetRFInfoByRFId(string RFID);

		/// <summary>
		/// 检查登陆用户是否有权限创建收文
		/// </summary>
		/// <returns> 如果权限为空或者“0”返回false,否则返回true,并返回机构ID,机构名称,管理范围</returns>
		bool IsAllowRF(string PurviewStr,out string OrgId, out string OrgName, out int ManageScope) ;
		
		/// <summary>
		/// 将收文信息保存到数据库中
		/// </summary>
		/// <param name="RFData">收文数据结构</param>
		/// <param name="SFID">外发文ID</param>
		/// <param name="userId">登录者guid</param>
		/// <param name="realUserId">登录者代理guid</param>
		/// <returns>是否成功</returns>
		bool AddRFDocs(RFDatas RFData,string SFID,string userId ,string realUserId);
		
		/// <summary>
		/// 从临时ID得到附件ID
		/// </summary>
		/// <param name="TempID">临时ID</param>
		/// <returns>附件ID</returns>
		string GetAttachmentsID(string TempID);

		/// <summary>
		/// 根据收文ID得到办理机构数据
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>数据表</returns>
		DataTable GetOrgInfoByRFID(string RFID) ;

		
		

		#region 得到意见结果公用部分
		/// <summary>
		/// 根据收文ID来得到收文表里的数据
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>数据表</returns>
		DataTable GetRFInfoById(string RFID);
		#endregion

		#region 得到意见公用部分
		/// <summary>
		/// 根据收文id得到呈批单批后领导意见和时间
		/// </summary>
		/// <param name="RFId">收文ID</param>
		/// <returns>返回签署意见集合，包括领导姓名、意见内容、签署时间</returns>
		ArrayList GetAfterStopLeaderAdvice(string RFId);

		/// <summary>
		/// 根据收文id得到呈批单领导意见和时间
		/// </summary>
		/// <param name="RFId">收文ID</param>
		/// <returns>返回签署意见集合，包括领导姓名、意见内容、签署时间</returns>
		ArrayList GetLeaderAdvice(string RFId);


		/// <summary>
		/// 根据收文id获取批后承办签批后处理结果
		/// </summary>
		/// <param name="RFId">收文ID</param>
		/// <returns>返回签署处理情况集合，包括承办人姓名、处理情况、签署时间</returns>
		ArrayList GetAfterStopHandleResult(string RFId) ;

		
		/// <summary>
		/// 根据收文id获取承办签批后处理结果
		/// </summary>
		/// <param name="RFId">收文ID</param>
		/// <returns>返回签署处理情况集合，包括承办人姓名、处理情况、签署时间</returns>
		ArrayList GetHandleResult(string RFId);
		#endregion

		/// <summary>
		/// 得到总号
		/// </summary>
		/// <param name="OrgId">机构ID</param>
		/// <param name="FolderId">文件夹ID</param>
		/// <returns>总号</returns>
		int GetZongHao(string OrgId,string FolderId) ;

		/// <summary>
		/// 通过收文ID得到稿纸字段数据
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>数据表</returns>
		DataTable GetRFDocByRFID(string RFID) ;
		
		/// <summary>
		/// 根据收文ID来得到收文表里的附件信息
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>数据表</returns>
		ArrayList GetRFAccByRFID(string RFID);

		/// <summary>
		/// 得到传阅的人
		/// </summary>
		/// <param name="thisRFId">收文ID</param>
		/// <param name="thisPassRounderIDs">传阅的人ID</param>
		/// <param name="thisPassRounderNames">传阅的人姓名（含职能机构）</param>
		/// <returns>成功为True</returns>
		bool GetPassRounder(string thisRFId, out string thisPassRounderIDs, out string thisPassRounderNames);

		/// <summary>
		/// 返回更新传阅人员的字符串
		/// </summary>
		/// <param name="thisPassRounderIDs">传阅人ID</param>
		/// <param name="ImpRequired">是否要停止办理流程</param>
		/// <param name="userName">登录用户姓名</param>
		/// <param name="userId">登录者guid</param>
		/// <param name="realUserId">登录者代理guid</param>
		/// <returns>返回字符串SQL</returns>
		string GetPassRounderSqlStr(string thisPassRounderIDs ,bool ImpRequired ,string userName,string userId ,string realUserId);

		/// <summary>
		/// 将传阅人员插入到数据库中
		/// </summary>
		/// <param name="strSql">SQL</param>
		/// <param name="RFID">收文ID</param>
		/// <returns>是否成功</returns>
		bool InsertPassRounder(string strSql, string RFID) ;

		/// <summary>
		/// 根据收文ID来计算应收数量
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回数量</returns>
		int GetReceiveNumByRFID(string RFID) ;

		/// <summary>
		/// 根据收文ID来计算已签收数量
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回数量</returns>
		int GetReceivedNumByRFID(string RFID) ;

		/// <summary>
		/// 转办功能 
		/// </summary>
		/// <param name="NiBanUserId">上一个转办人ID</param>
		/// <param name="NiBanName">上一个转办人姓名</param>
		/// <param name="NiBanDate">上一个转办人时间</param>
		/// <param name="NiBanContent">上一个转办人意见</param>
		/// <param name="UserID">被转办人ID</param>
		/// <param name="UserName">被转办人姓名</param>
		/// <param name="RFID">收文ID</param>
		/// <param name="lastNiBan">上一个被转办人</param>
		/// <param name="realUserId">实际操作者ID</param>
		/// <returns>成功为True</returns> 
		bool RFTransact(string NiBanUserId,string NiBanName,DateTime NiBanDate,string NiBanContent,string UserID,string UserName
			,string RFID,string lastNiBan,string realUserId);

		/// <summary>
		/// 放弃办理
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <param name="UserId">登录者guid</param>
		/// <param name="realUserId">登录者代理guid</param>
		/// <returns>成功为True</returns>
		bool GiveUpTransact(string RFID,string UserId,string realUserId);

		/// <summary>
		/// 根据UserIDs ,得到用户邮箱和手机
		/// </summary>
		/// <param name="UserIds">UserIDs</param>
		/// <param name="EmailAdrrLis">邮箱地址集合</param>
		/// <param name="MobileList">手机集合</param>
		bool GetEmailAndMobile(string UserIds,out string EmailAdrrLis,out string MobileList);
	
		/// <summary>
		/// 发送邮件和附件
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="RecAdressList">接收者邮箱集合</param>
		/// <param name="Subject">主题</param>
		/// <param name="TextBody">邮件TextBody格式</param>
		/// <param name="HTMLBody">邮件HTML格式</param>
		/// <param name="prior">是否优先</param>
		/// <param name="RFID">收文Id</param>
		/// <returns>发送邮件返回值</returns>
		int OA_SendMailAndAttachment(string sender,string RecAdressList,string Subject,string TextBody,string HTMLBody,bool prior,string RFID);

		/// <summary>
		/// 发送邮件和附件
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="RecAdressList">接收邮箱集合</param>
		/// <param name="Subject">主题</param>
		/// <param name="TextBody">邮件TextBody格式</param>
		/// <param name="HTMLBody">邮件HTMLbody格式</param>
		/// <param name="prior">是否优先</param>
		/// <param name="ID">ID</param>
		/// <param name="TableName">TableName</param>
		/// <param name="FieldName">FieldName</param>
		/// <returns>发送邮件返回值</returns>
		int OA_SendMailAndAttachment(string sender,string RecAdressList,string Subject,string TextBody,string HTMLBody,bool prior,
			string ID,string TableName,string FieldName);

		/// <summary>
		/// 发送邮件
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="RecAdressList">接受邮箱集合</param>
		/// <param name="Subject">主题</param>
		/// <param name="TextBody">邮件TextBody格式</param>
		/// <param name="HTMLBody">邮件HTMLbody格式</param>
		/// <param name="AttachmentURL">附件</param>
		/// <param name="prior">是否优先</param>
		int OA_SendEmail(string sender,string RecAdressList,string Subject,string TextBody,string HTMLBody,string AttachmentURL,bool prior) ;

		/// <summary>
		/// 发送邮件
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="RecAdressList">接受邮箱集合</param>
		/// <param name="Subject">主题</param>
		/// <param name="TextBody">邮件TextBody格式</param>
		/// <param name="HTMLBody">邮件HTMLbody格式</param>
		/// <param name="prior">是否优先</param>
		int OA_SendEmail(string sender,string RecAdressList,string Subject,string TextBody,string HTMLBody,bool prior) ;
			
		
		#endregion

		#region 收文办理
		
		/// <summary>
		/// 判断并得到当前办理人是否有权办理结果
		/// </summary>
		/// <param name="userId">当前登录用户ID</param>
		/// <param name="RFID">收文ID</param>
		/// <returns>能办理为True</returns>
		bool CanHandle(string userId,string RFID);

		/// <summary>
		/// 当前办理人是否有权更新办理结果
		/// </summary>
		/// <param name="userId">当前登录用户ID</param>
		/// <param name="RFID">收文ID</param>
		/// <param name="receiveUserId">被阅办人ID</param>
		/// <returns>能修改办理结果时返回ture,否则false</returns>
		DataTable CanUpdateHandle(string userId,string RFID,string receiveUserId);
		
		/// <summary>
		/// 保存领导意见和处理结果置
		/// </summary>
		/// <param name="Content">意见内容</param>
		/// <param name="LeaderAdviceOrHandleResult">领导意见或处理结果</param>
		/// <param name="UserID">用户ID</param>
		/// <param name="UserName">人姓名</param>
		/// <param name="RFID">ID</param>
		/// <param name="realUserId">代理ID</param>
		/// <param name="receiveUserId">被阅办人</param>
		/// <returns>更新成功为true</returns>
		bool WriteSignAdvice(string Content,int LeaderAdviceOrHandleResult,string UserID,string UserName,string RFID,
			string realUserId,string receiveUserId);

		/// <summary>
		/// 提醒用户
		/// </summary>
		/// <param name="message">"督办"或"流程已启动"</param>
		/// <param name="RFID">收文ID</param>
		/// <param name="userID">对象用户ID</param>
		/// <param name="userName">登录用户姓名</param>
		/// <param name="dbsy">督办</param>
		/// <param name="lcsnotify">启动流程提醒</param>
		void SendNotify(string message ,string RFID ,string userID ,string userName,bool dbsy,bool lcsnotify);

		/// <summary>
		/// 恢复传阅流程
		/// </summary>
		/// <param name="RFID">收文Id</param>
		/// <param name="UserName">登录者姓名</param>
		/// <param name="userId">登录者guid</param>
		/// <param name="realUserId">登录者代理guid</param>
		/// <returns>成功为True</returns>
		bool ReStartPassRond(string RFID,string UserName ,string userId ,string realUserId);

		/// <summary>
		/// 保存稿纸数据
		/// </summary>
		/// <param name="data">稿纸结构数据</param>
		/// <param name="userName">登录用户名</param>
		/// <param name="userId">登录者guid</param>
		/// <param name="realUserId">登录者代理guid</param>
		/// <returns>成功为True</returns> 
		bool UpdateRFDocsByID(RFDatas data,string userName,string userId,string realUserId);

		/// <summary>
		/// 局域传阅 修改传阅人员
		/// </summary>
		/// <param name="sql">SQL</param>
		/// <returns>成功为True</returns>
		bool GetModifyPassRounder(string sql) ;
		
		/// <summary>
		/// 得到原始传阅人员ID
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回原始传阅人员ID</returns>
		string GetOldPassRounderIDs(string RFID) ;

		/// <summary>
		/// 得到原始传阅人员代理GUID
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回原始传阅人员代理GUID</returns>
		string GetOldPassRounderGuids(string RFID) ;

		/// <summary>
		/// 得到原始传阅人员姓名
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回原始传阅人员姓名</returns>
		string GetOldPassRounderNames(string RFID) ;

		/// <summary>
		/// 得到树形丰下拉列表数据
		/// </summary>
		/// <param name="orgid">机构ID</param>
		/// <returns>机构数据集</returns>
		DataTable GetTreeViewData(string orgid);

		/// <summary>
		/// 修改传阅人员入库
		/// </summary>
		/// <param name="oldUserGuids">已传阅userGuids</param>
		/// <param name="NowUserGuids">新增传阅userGuids</param>
		/// <param name="oldPassRounderIds">已传阅人员Ids</param>
		/// <param name="NowPassRounderIds">新增传阅人员Ids</param>
		/// <param name="ImpRequired">非必传阅</param>
		/// <param name="RFID">收文ID</param>
		/// <param name="userName">登录者姓名</param>
		/// <param name="userId">登录者GUID</param>
		/// <param name="FileStatus">文件状态</param>
		/// <param name="realUserId">驱动人ID</param>
		string GetModifyPassRounderSqlStr(string oldUserGuids,string NowUserGuids,string oldPassRounderIds,string NowPassRounderIds ,bool ImpRequired,
			string RFID,string userName ,string userId,int FileStatus,string realUserId) ;
		
		
		/// <summary>
		/// 判断是不是结束传阅 结束传阅必须每个人都签收 每个人都签批后
		/// </summary>
		/// <param name="strLeaderAdvice">领导意见</param>
		/// <param name="strHandleResult">办理结果</param>
		/// <param name="RFId">收文ID</param>
		/// <param name="userId">登录用户ID</param>
		/// <param name="realUserId">驱动ID</param>
		/// <returns>成功为True</returns>
		bool StopPassRound(string strLeaderAdvice,string strHandleResult,string RFId,string userId,string realUserId);

		/// <summary>
		/// 获取承办人领导意见
		/// </summary>
		/// <param name="thisRFId">收文ID</param>
		/// <returns>多个承办人的领导意见</returns>
		string GetAllLeaderAdvice(string thisRFId) ;

		/// <summary>
		/// 获取承办人处理结果
		/// </summary>
		/// <param name="thisRFId">收文ID</param>
		/// <returns>多个承办人的处理结果</returns>
		string GetAllHandleResult(string thisRFId) ;
		
		/// <summary>
		/// 得到已经传阅的人员
		/// </summary>
		/// <param name="thisRFID">收文ID</param>
		/// <param name="LabAlreadyPassRoundUserID">已经传阅人员ID</param>
		string GetAlreadyPassRoundMan(string thisRFID,out string LabAlreadyPassRoundUserID);

		/// <summary>
		/// 删除附件
		/// </summary>
		/// <param name="rowId">附件ID</param>
		/// <returns>成功为True</returns>
		bool DeleteAttachment(string rowId) ;

		/// <summary>
		/// 修改
		/// </summary>
		/// <param name="rowId">附件ID</param>
		/// <param name="tableName">表名</param>
		/// <param name="objId">对象ID</param>
		/// <returns>成功为True</returns>
		bool UpdateAttachment(string rowId,string tableName,string objId);

		/// <summary>
		/// 修改
		/// </summary>
		/// <param name="rowId">附件ID</param>
		/// <param name="tableName">表名</param>
		/// <param name="objId">对象ID</param>
		/// <param name="FunctionId">其他ID</param>
		/// <param name="remark">备注</param>
		/// <returns>成功为True</returns>
		bool UpdateAttachment(string rowId,string tableName,string objId,string FunctionId,string remark);

		/// <summary>
		/// 添加附件
		/// </summary>
		/// <param name="rowId">ID</param>
		/// <param name="tableName">表名</param>
		/// <param name="objId">对象ID</param>
		/// <param name="attID">附件ID</param>
		/// <param name="FunctionId">功能模块ID</param>
		/// <returns>成功为True</returns>
		bool InsertAttachment(string rowId,string tableName,string objId,string attID,string FunctionId);
		#endregion

		#region 收文登记
		
		/// <summary>
		/// 判断这个收文是否已经登记
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>已经登记返回真</returns>
		bool IsRecordRF(string RFID);
		
		/// <summary>
		/// 判断这个收文是否被知会办理人登记过
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>已经登记返回假</returns>
		bool IsRecordRFSee(string RFID);

		/// <summary>
		/// 如果当前登录人属于 应用 并且没有点击过登记书 那么当前登记人做登记
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <param name="userId">登录者GUID</param>
		/// <param name="realUserId">驱动人代理GUID</param>
		bool UpdateRecorRF(string RFID,string userId,string realUserId);

		/// <summary>
		/// 得到收文件签收字样
		/// </summary>
		/// <param name="rfid">收文ID</param>
		/// <returns>返回字样</returns>
		string[] GetReceiptContent(string rfid);

		/// <summary>
		/// 得到 是局域还是局部
		/// </summary>
		/// <param name="userID">用户ID</param>
		/// <returns>局部返回false</returns>
		bool IsAllow(string userID) ;

		/// <summary>
		/// 得到机构
		/// </summary>
		/// <param name="userID">用户ID</param>
		/// <param name="purveiwStr">权限</param>
		/// <returns>返回数据表</returns>
		System.Data.DataTable GetOrgInfoByPur(string userID,string purveiwStr);

		/// <summary>
		/// 根据收文ID来计算传阅份数
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>返回数量</returns>
		int GetNumRFDocByRFID(string RFID) ;
		#endregion

		/// <summary>
		/// 得到与用户有关的5条收文记录
		/// </summary>
		/// <param name="userId">登录者guid</param>
		/// <returns>返回数据集</returns>
		DataSet GetTopFiveRF(string userId);

		/// <summary>
		/// 通过收文ID删除收文相关信息
		/// </summary>
		/// <param name="RFID">收文ID</param>
		/// <returns>成功为True</returns>
		bool DeleteRFInfosByRFID(string RFID) ;

		/// <summary>
		/// 从接受表里根据UserGuid得到收文ID
		/// </summary>
		/// <param name="receiveUserId">接受人GUID</param>
		/// <returns>收文ID</returns>
		string GetRFIDByReceiveUserID(string receiveUserId);

		/// <summary>
		/// 得到指定用户转办的收文的title
		/// </summary>
		/// <param name="userId">登录者用户ID</param>
		/// <returns>标题</returns>
		DataTable GetNibanRFTitle(string userId);
		
		/// <summary>
		/// 得到指定用户传阅的收文的title
		/// </summary>
		/// <returns>标题</returns>
		DataTable GetPassRFTitle();

		/// <summary>
		/// 得到指定用户牵头办理的收文的title
		/// </summary>
		/// <returns>标题</returns>
		DataTable GetWhRFTitle();

		/// <summary>
		/// 得到指定用户阅办的收文的title
		/// </summary>
		/// <param name="userId">登录者用户ID</param>
		/// <returns>标题</returns>
		DataTable GetViewRFTitle(string userId);

		/// <summary>
		/// 得到指定用户阅办的收文的文件夹title
		/// </summary>
		/// <param name="folderId">文件夹ID</param>
		/// <returns>标题</returns>
		DataTable GetViewFoldeRFTitle(string folderId);
	}
}
