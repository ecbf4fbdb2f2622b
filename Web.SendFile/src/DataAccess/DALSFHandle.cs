/*
 * Data access for the send-document workflow, written as parameterized SQL run through the
 * inherited DBHelper. A document row carries its current Status, PreAction and HandlerID; Submit
 * moves it to a step, InsertTask adds a pending OA_SF_Handle row (Status 0), FinishTask marks that
 * row done (Status 1), and the Is* checks count such rows. SubmitToMeet and SubmitToApprove add no
 * task themselves, so callers follow them with InsertMeetor or InsertApprover once per person.
 * Methods with several statements run them one after another, and most return only the last one's
 * result.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;

using SolreNix.Common;
using Web.SendFile.Common;

namespace Web.SendFile.DataAccess
{
    /// <summary>
    /// 发文办理的数据访问。公文在 OA_SF_Docs_new，办理任务（会签、签发、核稿等）在 OA_SF_Handle，
    /// 接收单位和人员在 OA_SF_ReceiveUser，历史记录在 OA_DocWF_DocHistory，文件在 P_BT_Attachments。
    /// </summary>
    public class DALSFHandle : DataAccessBase
    {
        #region 内部方法
        /// <summary>
        /// SqlClient treats a parameter whose Value is null as not supplied, so null is turned into
        /// DBNull.Value and the column receives SQL NULL.
        /// </summary>
        private static DbParameter P(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Only the first result table is kept; methods that need the whole DataSet call
        /// ExecuteDataSet directly.
        /// </summary>
        private DataTable Query(string strSql, params DbParameter[] parameters)
        {
            return this.DBHelper.ExecuteDataSet(strSql, parameters).Tables[0];
        }

        /// <summary>
        /// 返回第一行第一列的值，没有数据时返回空字符串。
        /// </summary>
        private string Value(string strSql, params DbParameter[] parameters)
        {
            DataTable dt = Query(strSql, parameters);
            // A missing row and a NULL value both give "", so callers cannot tell them apart;
            // max() over an empty table returns one NULL row and therefore "".
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
            {
                return string.Empty;
            }
            return dt.Rows[0][0].ToString();
        }

        private bool Exists(string strSql, params DbParameter[] parameters)
        {
            // Expects a count(*) query: "" or "0" gives false and "3" gives true; text that is not
            // a number would make Convert.ToInt32 throw.
            string count = Value(strSql, parameters);
            return count != string.Empty && Convert.ToInt32(count) > 0;
        }

        private bool Run(string strSql, params DbParameter[] parameters)
        {
            // True only when at least one row was affected, so an update whose key matches
            // nothing, such as an unknown SFID, returns false rather than throwing.
            return this.DBHelper.ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 拆分 "a,b" 或 "&lt;a&gt;&lt;b&gt;" 形式的ID串。
        /// </summary>
        private static ArrayList SplitIds(string ids)
        {
            ArrayList list = new ArrayList();
            if (ids != null)
            {
                // Commas, semicolons, angle brackets and quotes all separate, so "<a><b>", "a,b"
                // and "'a';'b'" each give a and b; null or empty input gives an empty list.
                foreach (string id in ids.Split(new char[] { ',', ';', '<', '>', '\'' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Values are trimmed before the duplicate check, so " a" and "a" count once
                    // and the first appearance keeps its place.
                    if (id.Trim() != "" && !list.Contains(id.Trim()))
                    {
                        list.Add(id.Trim());
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 更新公文的一个或几个字段，并记下最后修改人。
        /// </summary>
        private bool UpdateDoc(string SFID, string setSql, string userId, params DbParameter[] parameters)
        {
            // The caller's parameters come first and @SFID, @UserId and @NowTime are appended, so
            // a setSql fragment may use those three names (DocUndo uses @UserId) but must not pass
            // parameters of the same names.
            DbParameter[] all = new DbParameter[parameters.Length + 3];
            parameters.CopyTo(all, 0);
            all[parameters.Length] = P("@SFID", SFID);
            all[parameters.Length + 1] = P("@UserId", userId);
            all[parameters.Length + 2] = P("@NowTime", DateTime.Now);
            // setSql is joined into the statement text; the fragments passed by the methods in
            // this class are fixed literals and their values travel as parameters.
            return Run("update OA_SF_Docs_new set " + setSql + ",last_update_time=@NowTime,LAST_UPDATE_USER=@UserId where SFID=@SFID", all);
        }

        /// <summary>
        /// 把公文交给下一步：公文状态改为 status，当前办理人记为上一办理人；userid 不为空时为其增加一条待办任务。
        /// </summary>
        private bool Submit(string userid, string SFID, string status, bool imprequired, bool smsrequired,
            bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            // PreAction is set to the new step as well; PrevHandlerID=HandlerID copies the old
            // handler, because SQL Server evaluates every right-hand side against the row as it
            // was before the update.
            string strSql = "update OA_SF_Docs_new set Status=@Status,PreAction=@Status,PrevHandlerID=HandlerID,HandlerID=@HandlerID,"
                + "last_update_time=@NowTime,LAST_UPDATE_USER=@SubmitorID where SFID=@SFID";
            DbParameter[] parameters = {
                                           P("@Status",status),
                                           P("@HandlerID",string.IsNullOrEmpty(userid) ? submitorid : userid),
                                           P("@NowTime",DateTime.Now),
                                           P("@SubmitorID",submitorid),
                                           P("@SFID",SFID)
                                       };
            // If no document row matched, no task is created.
            if (!Run(strSql, parameters))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(userid))
            {
                return InsertTask(userid, SFID, status, imprequired, smsrequired, emailrequired, message, submitorid, realUserId, num);
            }
            return true;
        }

        private bool InsertTask(string userid, string SFID, string taskType, bool imprequired, bool smsrequired,
            bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            // Status 0 marks the task pending; Num orders the tasks in GetDocMeetings and
            // GetDocApprovings.
            string strSql = "insert into OA_SF_Handle (SFID,UserID,TaskType,Status,Num,ImpRequired,SmsRequired,EmailRequired,Message,SubmitorID,RealUserID,create_time)"
                + " values (@SFID,@UserID,@TaskType,0,@Num,@ImpRequired,@SmsRequired,@EmailRequired,@Message,@SubmitorID,@RealUserID,@NowTime)";
            DbParameter[] parameters = {
                                           P("@SFID",SFID),
                                           P("@UserID",userid),
                                           P("@TaskType",taskType),
                                           P("@Num",num),
                                           P("@ImpRequired",imprequired),
                                           P("@SmsRequired",smsrequired),
                                           P("@EmailRequired",emailrequired),
                                           P("@Message",message),
                                           P("@SubmitorID",submitorid),
                                           P("@RealUserID",realUserId),
                                           P("@NowTime",DateTime.Now)
                                       };
            bool done = Run(strSql, parameters);
            // The OA_ImpTask row is written only when the task row went in and imprequired is set;
            // its own result is ignored and the method returns the task insert's result.
            if (done && imprequired)
            {
                // 待办事宜
                strSql = "insert into OA_ImpTask (PriorLevel,Title,Author,AuthorId,CreatTime,ImpKindId,HandleLink,DetailLink,IMPStatus)"
                    + " values(0,@Title,@Author,@AuthorId,@CreatTime,4,@HandleLink,@HandleLink,0)";
                // @Author receives the submitter's ID and @AuthorId the assigned user's, and the
                // same link fills both HandleLink and DetailLink.
                DbParameter[] task = {
                                         P("@Title","发文管理：" + message),
                                         P("@Author",submitorid),
                                         P("@AuthorId",userid),
                                         P("@CreatTime",DateTime.Now),
                                         P("@HandleLink","SendFile/OA_SF_Handle.aspx?SFID=" + SFID)
                                     };
                Run(strSql, task);
            }
            return done;
        }

        /// <summary>
        /// 完成某人在某步骤上的待办任务。
        /// </summary>
        private bool FinishTask(string SFID, string userid, string userName, string taskType, DateTime handleDate,
            string suggestion, string comment, string fileID, string realUserId)
        {
            // Only a pending (Status 0) row of that user, document and step is closed, so a second
            // call changes nothing and returns false; several pending rows of the same kind would
            // all be closed together.
            string strSql = "update OA_SF_Handle set Status=1,UserName=@UserName,HandleDate=@HandleDate,Suggestion=@Suggestion,"
                + "Comment=@Comment,FileID=@FileID,RealUserID=@RealUserID where SFID=@SFID and UserID=@UserID and TaskType=@TaskType and Status=0";
            DbParameter[] parameters = {
                                           P("@UserName",userName),
                                           P("@HandleDate",handleDate),
                                           P("@Suggestion",suggestion),
                                           P("@Comment",comment),
                                           P("@FileID",fileID),
                                           P("@RealUserID",realUserId),
                                           P("@SFID",SFID),
                                           P("@UserID",userid),
                                           P("@TaskType",taskType)
                                       };
            return Run(strSql, parameters);
        }

        private DbParameter[] DocParameters(SFDatas data, string userId)
        {
            // Parameter names equal the DocColumns names with an @ prefix, which lets InsertSFDocs
            // build its values list from DocColumns and UpdateSFFilesBySFID reuse the same array.
            return new DbParameter[] {
                P("@SFID",data.SFID), P("@Title",data.Title), P("@Description",data.Description), P("@KeyWords",data.KeyWords),
                P("@AuthorID",data.AuthorID), P("@Author",data.Author), P("@PublishMode",data.PublishMode), P("@Status",data.Status),
                P("@Comment",data.Comment), P("@DraftorID",data.DraftorID), P("@DraftorName",data.DraftorName),
                P("@DraftOrgID",data.DraftOrgID), P("@DraftOrgName",data.DraftOrgName), P("@OrgID",data.OrgID), P("@OrgName",data.OrgName),
                P("@SFTempID",data.SFTempID), P("@ArchivesClassID",data.ArchivesClassID), P("@FolderID",data.FolderID),
                P("@EmailRequired",data.EmailRequired), P("@AttachmentRequired",data.AttachmentRequired), P("@ImpRequired",data.ImpRequired),
                P("@SmsRequired",data.SmsRequired), P("@OCSRequired",data.OCSRequired), P("@BackRequired",data.BackRequired),
                P("@PriorLevel",data.PriorLevel), P("@SF_WenHao",data.SF_WenHao), P("@SF_Niandu",data.SF_Niandu),
                P("@SF_WenHaoGuiLei",data.SF_WenHaoGuiLei), P("@SF_XuHao",data.SF_XuHao), P("@SF_ZhuSong",data.SF_ZhuSong),
                P("@SF_ChaoSong",data.SF_ChaoSong), P("@SF_ChaoBao",data.SF_ChaoBao), P("@SF_DaZi",data.SF_DaZi),
                P("@SF_JiaoDui",data.SF_JiaoDui), P("@SF_YinShu",data.SF_YinShu), P("@RRID",data.RRID), P("@SFOrRR",data.SFOrRR),
                P("@IssueScope",data.IssueScope), P("@Remark",data.Reamrk), P("@UserId",userId), P("@NowTime",DateTime.Now),
                P("@DraftDate",data.DraftDate == DateTime.MinValue ? (object)DateTime.Now : data.DraftDate)
            };
        }

        private const string DocColumns = "Title,Description,KeyWords,AuthorID,Author,PublishMode,Status,Comment,DraftorID,DraftorName,"
            + "DraftOrgID,DraftOrgName,OrgID,OrgName,SFTempID,ArchivesClassID,FolderID,EmailRequired,AttachmentRequired,ImpRequired,"
            + "SmsRequired,OCSRequired,BackRequired,PriorLevel,SF_WenHao,SF_Niandu,SF_WenHaoGuiLei,SF_XuHao,SF_ZhuSong,SF_ChaoSong,"
            + "SF_ChaoBao,SF_DaZi,SF_JiaoDui,SF_YinShu,RRID,SFOrRR,IssueScope,Remark,DraftDate";
        #endregion

        #region 公文、单位和人员
        internal DataTable GetSFDoc(string SFID)
        {
            // Returns an empty table rather than null when the SFID is unknown.
            return Query("select * from OA_SF_Docs_new where SFID=@SFID", P("@SFID", SFID));
        }

        internal DataTable IsHaveSFDocs(string SFID)
        {
            // Gives the same table as GetSFDoc; callers decide by its row count.
            return GetSFDoc(SFID);
        }

        internal DataTable GetSFInfosBySFID(string SFID)
        {
            // The left join keeps a document that has no folder, with FolderName NULL.
            return Query("select d.*,f.FolderName from OA_SF_Docs_new d left join OA_SF_Folder f on d.FolderID=f.FolderID where d.SFID=@SFID", P("@SFID", SFID));
        }

        internal DataTable GetOrgInfoBySFID(string SFID)
        {
            return Query("select OrgID,OrgName from OA_SF_Docs_new where SFID=@SFID", P("@SFID", SFID));
        }

        internal string GetExpressDocFileID(string SFID)
        {
            // Returns "" when the document is missing or has no DocFileID.
            return Value("select DocFileID from OA_SF_Docs_new where SFID=@SFID", P("@SFID", SFID));
        }

        internal int GetMaxSF_XuHao()
        {
            // With no documents, or only NULL numbers, max() is NULL and the method returns 0.
            string max = Value("select max(SF_XuHao) from OA_SF_Docs_new");
            return max == string.Empty ? 0 : Convert.ToInt32(max);
        }

        internal DataSet GetTopFiveSF(string userId)
        {
            // The author's five newest documents by CreatTime, as a DataSet.
            return this.DBHelper.ExecuteDataSet("select top 5 * from OA_SF_Docs_new where AuthorID=@AuthorID order by CreatTime desc", new DbParameter[] { P("@AuthorID", userId) });
        }

        internal string GetOrgNameByUser(string UserID)
        {
            // The inner join returns "" when the user's ORG_ID has no matching organization.
            return Value("select o.ORG_Name from P_Auth_User u,P_Auth_ORG o where u.ORG_ID=o.ORG_ID and u.User_ID=@UserID", P("@UserID", UserID));
        }

        internal string GetOrgIdByUser(string UserID)
        {
            return Value("select ORG_ID from P_Auth_User where User_ID=@UserID", P("@UserID", UserID));
        }

        internal string GetOrgIdByOrgName(string orgName)
        {
            return Value("select ORG_ID from P_Auth_ORG where ORG_Name=@OrgName", P("@OrgName", orgName));
        }

        internal string GetOrgNameByOrgId(string OrgID)
        {
            return Value("select ORG_Name from P_Auth_ORG where ORG_ID=@OrgID", P("@OrgID", OrgID));
        }

        internal string GetOrgLinkManByOrgId(string orgId)
        {
            return Value("select LinkMan from P_Auth_ORG where ORG_ID=@OrgID", P("@OrgID", orgId));
        }

        internal string GetNameByUserID(string UserID)
        {
            return Value("select User_Name from P_Auth_User where User_ID=@UserID", P("@UserID", UserID));
        }

        internal string GetUserMailAddr(string userid)
        {
            return Value("select Email from P_Auth_User where User_ID=@UserID", P("@UserID", userid));
        }

        internal string GetUserMobile(string userid)
        {
            return Value("select Mobile from P_Auth_User where User_ID=@UserID", P("@UserID", userid));
        }

        internal string GetUserOCS(string userid)
        {
            return Value("select OCS from P_Auth_User where User_ID=@UserID", P("@UserID", userid));
        }

        internal DataTable GetUserInfos(string userid)
        {
            return Query("select * from P_Auth_User where User_ID=@UserID", P("@UserID", userid));
        }

        internal bool GetUserRealNameAndOrgName(string UserId, out string UserRealName, out string OrgName)
        {
            UserRealName = string.Empty;
            OrgName = string.Empty;
            // The out values are cleared first, so on false callers get "", which also happens
            // when the user exists but its organization row does not.
            DataTable dt = Query("select u.User_Name,o.ORG_Name from P_Auth_User u,P_Auth_ORG o where u.ORG_ID=o.ORG_ID and u.User_ID=@UserID", P("@UserID", UserId));
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            UserRealName = dt.Rows[0]["User_Name"].ToString();
            OrgName = dt.Rows[0]["ORG_Name"].ToString();
            return true;
        }

        /// <summary>
        /// 单位下的人员ID，形如 "&lt;id1&gt;&lt;id2&gt;"。
        /// </summary>
        internal string GetUserByOrgId(string OrgId)
        {
            // The "<id1><id2>" form is one of the forms SplitIds accepts; an organization with no
            // users gives "".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataRow dr in Query("select User_ID from P_Auth_User where ORG_ID=@OrgID", P("@OrgID", OrgId)).Rows)
            {
                sb.Append("<" + dr["User_ID"] + ">");
            }
            return sb.ToString();
        }

        internal DataTable GetOrgInfo()
        {
            return Query("select * from P_Auth_ORG order by ORG_Code");
        }

        internal DataTable GetOrgByOrgIdPurviewStr(string OrgID)
        {
            return Query("select * from P_Auth_ORG where Parent_ID=@OrgID order by ORG_Code", P("@OrgID", OrgID));
        }

        internal DataSet GetOrgNameTree(string orgid)
        {
            // Returns the organization and its direct children only, one level down.
            return this.DBHelper.ExecuteDataSet("select ORG_ID,ORG_Code,ORG_Name,Parent_ID from P_Auth_ORG where ORG_ID=@OrgID or Parent_ID=@OrgID order by ORG_Code", new DbParameter[] { P("@OrgID", orgid) });
        }

        /// <summary>
        /// 第一张表是该单位及其下级单位，第二张表是这些单位的人员。
        /// </summary>
        internal DataSet GetOrgTreeData(string OrgId)
        {
            // Users are taken from the same organization and its direct children, sorted by name.
            DataSet ds = GetOrgNameTree(OrgId);
            DataTable users = Query("select u.User_ID,u.User_Name,u.ORG_ID from P_Auth_User u,P_Auth_ORG o where u.ORG_ID=o.ORG_ID and (o.ORG_ID=@OrgID or o.Parent_ID=@OrgID) order by u.User_Name", P("@OrgID", OrgId));
            // A DataTable can belong to only one DataSet, so the table from Query is copied before
            // being added as "Users".
            DataTable copy = users.Copy();
            copy.TableName = "Users";
            ds.Tables.Add(copy);
            return ds;
        }

        /// <summary>
        /// charindex matches PurviewStr anywhere in a role's Purview text, so "Zcy" also matches a
        /// longer value containing it; distinct removes a user listed through several matching
        /// roles.
        /// </summary>
        private const string PurviewUsers = "select distinct u.User_ID,u.User_Name,u.ORG_ID from P_Auth_User u,P_Auth_User_Role ur,P_Auth_Role r"
            + " where u.User_ID=ur.User_ID and ur.Role_ID=r.Role_ID and u.ORG_ID=@OrgID and charindex(@PurviewStr,r.Purview)>0";

        internal DataSet GetOrgUsersByOrgIdPurviewStr(string OrgID, string PurviewStr)
        {
            return this.DBHelper.ExecuteDataSet(PurviewUsers, new DbParameter[] { P("@OrgID", OrgID), P("@PurviewStr", PurviewStr) });
        }

        internal DataTable GetOrgUserTreeByOrgIdPurviewStr(string OrgId, string PurveiwStr)
        {
            return Query(PurviewUsers, P("@OrgID", OrgId), P("@PurviewStr", PurveiwStr));
        }

        internal bool IsHaveZcy(string userId)
        {
            // True when any of the user's roles has "Zcy" somewhere in its Purview.
            return Exists("select count(*) from P_Auth_User_Role ur,P_Auth_Role r where ur.Role_ID=r.Role_ID and ur.User_ID=@UserID and charindex('Zcy',r.Purview)>0", P("@UserID", userId));
        }

        internal DataTable GetMeetLawerID(string OrgID)
        {
            // Rows of SetType 'Lawer' set up for this organization.
            return Query("select OrgOrUserId,OrgOrUser from OA_SF_MeetSet where OrgID=@OrgID and SetType='Lawer'", P("@OrgID", OrgID));
        }

        internal DataTable GetMeetPluralist(string OrgID)
        {
            // Rows of SetType 'Pluralist', with the ID returned as UserId.
            return Query("select OrgOrUserId as UserId from OA_SF_MeetSet where OrgID=@OrgID and SetType='Pluralist'", P("@OrgID", OrgID));
        }

        internal string GetDraftTitle(string type)
        {
            // Returns "" when no 'DraftTitle' option has this code.
            return Value("select OptionText from OA_SF_Option where OptionType='DraftTitle' and OptionCode=@Type", P("@Type", type));
        }

        internal DataTable GetSignOption(string type)
        {
            return Query("select * from OA_SF_Option where OptionType=@Type order by OrderNo", P("@Type", type));
        }

        internal DataTable GetTempByOrgId(string orgid, string type)
        {
            return Query("select * from OA_SF_Template where OrgID=@OrgID and TempType=@Type", P("@OrgID", orgid), P("@Type", type));
        }

        internal DataTable GetTempByTempId(string tempId)
        {
            return Query("select * from OA_SF_Template where SFTempID=@SFTempID", P("@SFTempID", tempId));
        }

        internal DataSet GetOrgFolderTree(string OrgId, int FolderType)
        {
            // Sorted by ParentId and then OrderNo so callers can assemble the folder tree.
            return this.DBHelper.ExecuteDataSet("select * from OA_SF_Folder where OrgId=@OrgID and FolderType=@FolderType order by ParentId,OrderNo", new DbParameter[] { P("@OrgID", OrgId), P("@FolderType", FolderType) });
        }
        #endregion

        #region 历史记录
        internal bool AddHistory(string SFID, string fileID, string userID, int prevActionID, string suggestion, string realUserId)
        {
            // Every call in this class passes 0 for prevActionID.
            string strSql = "insert into OA_DocWF_DocHistory (SFID,FileID,Author,PrevActionID,Suggestion,RealUserID,CreateTime)"
                + " values (@SFID,@FileID,@Author,@PrevActionID,@Suggestion,@RealUserID,@NowTime)";
            return Run(strSql, P("@SFID", SFID), P("@FileID", fileID), P("@Author", userID), P("@PrevActionID", prevActionID),
                P("@Suggestion", suggestion), P("@RealUserID", realUserId), P("@NowTime", DateTime.Now));
        }

        /// <summary>
        /// 转交新文件后记一条当前步骤的历史，DALOnlineOffice.IsCreateNewFile 据此判断是否已有副本。
        /// </summary>
        internal bool InsertNewFileInfo(string attachmentID, string fileID, string fileUrl, string SFID, string userID,
            string procession, string suggestion, string realUserId)
        {
            // Comment is always '当前步骤' for these rows.
            string strSql = "insert into OA_DocWF_DocHistory (SFID,FileID,AttachmentID,FileUrl,Author,Procession,Suggestion,Comment,RealUserID,CreateTime)"
                + " values (@SFID,@FileID,@AttachmentID,@FileUrl,@Author,@Procession,@Suggestion,'当前步骤',@RealUserID,@NowTime)";
            return Run(strSql, P("@SFID", SFID), P("@FileID", fileID), P("@AttachmentID", attachmentID), P("@FileUrl", fileUrl),
                P("@Author", userID), P("@Procession", Convert.ToInt32(procession)), P("@Suggestion", suggestion),
                P("@RealUserID", realUserId), P("@NowTime", DateTime.Now));
        }

        internal string GetFileUrlByHistoryID(string SFID)
        {
            // Most recent history row, by HistoryID, that has a FileUrl; "" when none.
            return Value("select top 1 FileUrl from OA_DocWF_DocHistory where SFID=@SFID and FileUrl is not null order by HistoryID desc", P("@SFID", SFID));
        }

        internal string GetLastAttachmentsID(string SFID)
        {
            // Most recent history row, by HistoryID, that has an AttachmentID; "" when none.
            return Value("select top 1 AttachmentID from OA_DocWF_DocHistory where SFID=@SFID and AttachmentID is not null order by HistoryID desc", P("@SFID", SFID));
        }
        #endregion

        #region 提交工作流操作
        internal bool SubmitToDraftApprove(string UserID, string SFID, bool ImpRequired, bool SmsRequired, bool EmailRequired, string Message, string submitorid, string realUserId)
        {
            // The step name becomes both the document Status and the task TaskType.
            return Submit(UserID, SFID, "拟稿审批", ImpRequired, SmsRequired, EmailRequired, Message, submitorid, realUserId, 0);
        }

        internal bool SubmitToDraft(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return Submit(userid, SFID, "拟稿", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, 0);
        }

        internal bool SubmitToCheck(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return Submit(userid, SFID, "核稿", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, 0);
        }

        internal bool SubmitToSendFile(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return Submit(userid, SFID, "发文", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, 0);
        }

        /// <summary>
        /// 会签人由 InsertMeetor 逐个加入。
        /// </summary>
        internal bool SubmitToMeet(string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            // Only the document status changes here; the 会签 tasks come from InsertMeetor calls.
            return Submit(null, SFID, "会签", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, 0);
        }

        internal bool InsertMeetor(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            // num is stored as the task's Num, which sets the order in GetDocMeetings.
            return InsertTask(userid, SFID, "会签", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, num);
        }

        /// <summary>
        /// 签发人由 InsertApprover 逐个加入。
        /// </summary>
        internal bool SubmitToApprove(string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            // Only the document status changes here; the 签发 tasks come from InsertApprover calls.
            return Submit(null, SFID, "签发", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, 0);
        }

        internal bool InsertApprover(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            return InsertTask(userid, SFID, "签发", imprequired, smsrequired, emailrequired, message, submitorid, realUserId, num);
        }

        internal bool AddApproversAndMeetors(string sql, string SFID)
        {
            // Runs caller-built SQL text with @SFID as its only bound parameter; true if any row
            // was affected.
            return Run(sql, P("@SFID", SFID));
        }
        #endregion

        #region 公文办理过程处理操作
        internal bool DocApprove(string SFID, string approverid, string approvername, DateTime approvedate, string suggestion, string comment, string realUserId)
        {
            // No file is recorded for approval, so FileID is set to NULL.
            return FinishTask(SFID, approverid, approvername, "签发", approvedate, suggestion, comment, null, realUserId);
        }

        internal bool DocMeet(string SFID, string meetorID, string meetorName, DateTime meetDate, string suggestion, string comment, string fileID, string realUserId)
        {
            return FinishTask(SFID, meetorID, meetorName, "会签", meetDate, suggestion, comment, fileID, realUserId);
        }

        internal bool DeleteApprove(string SFID, int approveid, string userId, string realUserId)
        {
            // Matching on SFID as well means a TID that belongs to another document deletes
            // nothing.
            return Run("delete from OA_SF_Handle where TID=@TID and SFID=@SFID and TaskType='签发'", P("@TID", approveid), P("@SFID", SFID));
        }

        internal bool DeleteMeeting(int meetID)
        {
            // Matches on TID and task type only, across all documents.
            return Run("delete from OA_SF_Handle where TID=@TID and TaskType='会签'", P("@TID", meetID));
        }

        internal bool CancelMeetedOrApproved(string SFID, string TID, string UserID)
        {
            // Only a finished (Status 1) row of that user goes back to pending; UserName, FileID
            // and RealUserID keep their values, and a non-numeric TID makes Convert.ToInt32 throw.
            return Run("update OA_SF_Handle set Status=0,HandleDate=null,Suggestion=null,Comment=null where TID=@TID and SFID=@SFID and UserID=@UserID and Status=1",
                P("@TID", Convert.ToInt32(TID)), P("@SFID", SFID), P("@UserID", UserID));
        }

        /// <summary>
        /// 撤回：删除本人提交而尚未办理的任务，公文回到本人手中。
        /// </summary>
        internal bool DocUndo(string SFID, string userid, string realUserId)
        {
            // Removes every pending task this user submitted on the document, of any step; the
            // result of this delete is not checked.
            Run("delete from OA_SF_Handle where SFID=@SFID and SubmitorID=@UserID and Status=0", P("@SFID", SFID), P("@UserID", userid));
            // Status takes PreAction's value from before the update, since SQL Server reads the
            // old row for every right-hand side, and PreAction then becomes '撤回'.
            return UpdateDoc(SFID, "HandlerID=@UserId,Status=PreAction,PreAction='撤回'", userid);
        }

        internal bool DocTest(string SFID, string testorid, string testorname, DateTime testdate, string suggestion, string realUserId)
        {
            // Test results are kept on the document row, not as a task, and the tester is recorded
            // as the last updater.
            return UpdateDoc(SFID, "TestorID=@TestorID,TestorName=@TestorName,TestDate=@TestDate,TestSuggestion=@Suggestion", testorid,
                P("@TestorID", testorid), P("@TestorName", testorname), P("@TestDate", testdate), P("@Suggestion", suggestion));
        }

        internal bool CancelTest(string SFID, string userId, string realUserId)
        {
            // Clearing TestorID makes IsDocTested return false again.
            return UpdateDoc(SFID, "TestorID=null,TestorName=null,TestDate=null,TestSuggestion=null", userId);
        }

        internal bool DocCheck(string SFID, string checkorID, string checkorName, DateTime checkdate, string suggestion, string realUserId)
        {
            // The 核稿 task is closed if one is pending; its result is ignored, so the method
            // succeeds on the document update even when no task existed.
            FinishTask(SFID, checkorID, checkorName, "核稿", checkdate, suggestion, null, null, realUserId);
            return UpdateDoc(SFID, "CheckorID=@CheckorID,CheckorName=@CheckorName,CheckDate=@CheckDate,CheckSuggestion=@Suggestion", checkorID,
                P("@CheckorID", checkorID), P("@CheckorName", checkorName), P("@CheckDate", checkdate), P("@Suggestion", suggestion));
        }

        internal bool CancelCheck(string SFID, string userId, string realUserId)
        {
            // Clearing CheckorID makes IsDocChecked return false again.
            return UpdateDoc(SFID, "CheckorID=null,CheckorName=null,CheckDate=null,CheckSuggestion=null", userId);
        }

        internal bool DocReCheck(string SFID, string checkorID, string checkorName, DateTime checkdate, string suggestion, string realUserId)
        {
            // A history row without a file records the recheck suggestion; its result is ignored.
            AddHistory(SFID, null, checkorID, 0, suggestion, realUserId);
            // The flag is stored as the text '1', which IsDocRechecked compares against.
            return UpdateDoc(SFID, "IsRechecked='1'", checkorID);
        }

        internal bool CancelReCheck(string SFID, string userId, string realUserId)
        {
            // Stored as the text '0', which IsDocRechecked does not count.
            return UpdateDoc(SFID, "IsRechecked='0'", userId);
        }

        internal bool ModifyDraftor(string SFID, string draftorname, string draftorid, string userId, string realUserId)
        {
            // Single-field edits such as this one go through UpdateDoc, which also stamps the
            // update time and user.
            return UpdateDoc(SFID, "DraftorName=@DraftorName,DraftorID=@DraftorID", userId, P("@DraftorName", draftorname), P("@DraftorID", draftorid));
        }

        internal bool ModifyDraftDate(string SFID, DateTime draftDate, string userId, string realUserId)
        {
            return UpdateDoc(SFID, "DraftDate=@DraftDate", userId, P("@DraftDate", draftDate));
        }

        internal bool ModiftTitle(string SFID, string title, string userId, string realUserId)
        {
            return UpdateDoc(SFID, "Title=@Title", userId, P("@Title", title));
        }

        internal bool ModiftZhuSong(string SFID, string mainSend, string userId, string realUserId)
        {
            return UpdateDoc(SFID, "SF_ZhuSong=@ZhuSong", userId, P("@ZhuSong", mainSend));
        }

        internal bool ModiftChaoSong(string SFID, string chaosong, string userId, string realUserId)
        {
            return UpdateDoc(SFID, "SF_ChaoSong=@ChaoSong", userId, P("@ChaoSong", chaosong));
        }

        internal bool ModifyKeyWords(string SFID, string keyWords, string userId, string realUserId)
        {
            return UpdateDoc(SFID, "KeyWords=@KeyWords", userId, P("@KeyWords", keyWords));
        }

        internal bool UpdateSFFilesBySFID(SFDatas data, string userName, string userId, string realUserId)
        {
            // Status, AuthorID, Author, SFTempID, RRID, SFOrRR and DocFileID are left unchanged;
            // every other DocColumns field is overwritten, so the caller's SFDatas must carry full
            // current values.
            string strSql = "update OA_SF_Docs_new set Title=@Title,Description=@Description,KeyWords=@KeyWords,PublishMode=@PublishMode,"
                + "Comment=@Comment,DraftorID=@DraftorID,DraftorName=@DraftorName,DraftOrgID=@DraftOrgID,DraftOrgName=@DraftOrgName,"
                + "OrgID=@OrgID,OrgName=@OrgName,FolderID=@FolderID,ArchivesClassID=@ArchivesClassID,EmailRequired=@EmailRequired,"
                + "AttachmentRequired=@AttachmentRequired,ImpRequired=@ImpRequired,SmsRequired=@SmsRequired,OCSRequired=@OCSRequired,"
                + "BackRequired=@BackRequired,PriorLevel=@PriorLevel,SF_WenHao=@SF_WenHao,SF_Niandu=@SF_Niandu,SF_WenHaoGuiLei=@SF_WenHaoGuiLei,"
                + "SF_XuHao=@SF_XuHao,SF_ZhuSong=@SF_ZhuSong,SF_ChaoSong=@SF_ChaoSong,SF_ChaoBao=@SF_ChaoBao,SF_DaZi=@SF_DaZi,"
                + "SF_JiaoDui=@SF_JiaoDui,SF_YinShu=@SF_YinShu,IssueScope=@IssueScope,Remark=@Remark,DraftDate=@DraftDate,"
                + "last_update_time=@NowTime,LAST_UPDATE_USER=@UserId where SFID=@SFID";
            return Run(strSql, DocParameters(data, userId));
        }
        #endregion

        #region 判断办理任务是否执行完毕
        private bool TaskCount(string where, params DbParameter[] parameters)
        {
            // where is joined into the text; every caller in this class passes a fixed fragment
            // with its values as parameters.
            return Exists("select count(*) from OA_SF_Handle where " + where, parameters);
        }

        internal bool IsBeingHandle(string userid, string SFID)
        {
            // True when the user has at least one finished (Status 1) task on the document.
            return TaskCount("SFID=@SFID and UserID=@UserID and Status=1", P("@SFID", SFID), P("@UserID", userid));
        }

        internal bool IsHandle(string handler, string SFID)
        {
            // True when the user still has a pending (Status 0) task on the document.
            return TaskCount("SFID=@SFID and UserID=@UserID and Status=0", P("@SFID", SFID), P("@UserID", handler));
        }

        internal bool IsDocAllMeeted(string SFID)
        {
            // True when no 会签 task is pending, which includes a document that never had any.
            return !TaskCount("SFID=@SFID and TaskType='会签' and Status=0", P("@SFID", SFID));
        }

        internal bool IsDocApproved(string SFID)
        {
            // True when no 签发 task is pending, which includes a document that never had any.
            return !TaskCount("SFID=@SFID and TaskType='签发' and Status=0", P("@SFID", SFID));
        }

        internal bool IsDocApproved(string SFID, string ApproverID)
        {
            // True when this approver has a finished 签发 task on the document.
            return TaskCount("SFID=@SFID and UserID=@UserID and TaskType='签发' and Status=1", P("@SFID", SFID), P("@UserID", ApproverID));
        }

        internal bool IsDocMeeted(string SFID, string meetorID)
        {
            return TaskCount("SFID=@SFID and UserID=@UserID and TaskType='会签' and Status=1", P("@SFID", SFID), P("@UserID", meetorID));
        }

        internal bool IsDocTested(string SFID)
        {
            // Empty text counts like NULL, so only a non-empty TestorID marks the document as
            // tested.
            return Exists("select count(*) from OA_SF_Docs_new where SFID=@SFID and TestorID is not null and TestorID<>''", P("@SFID", SFID));
        }

        internal bool IsDocChecked(string SFID)
        {
            // Empty text counts like NULL, so only a non-empty CheckorID marks the document as
            // checked.
            return Exists("select count(*) from OA_SF_Docs_new where SFID=@SFID and CheckorID is not null and CheckorID<>''", P("@SFID", SFID));
        }

        internal bool IsDocRechecked(string SFID)
        {
            return Exists("select count(*) from OA_SF_Docs_new where SFID=@SFID and IsRechecked='1'", P("@SFID", SFID));
        }

        internal DataSet GetDocMeetings(string sfid)
        {
            // Ordered by Num, the order given through InsertMeetor.
            return this.DBHelper.ExecuteDataSet("select * from OA_SF_Handle where SFID=@SFID and TaskType='会签' order by Num", new DbParameter[] { P("@SFID", sfid) });
        }

        internal DataSet GetDocApprovings(string sfid)
        {
            // Ordered by Num, the order given through InsertApprover.
            return this.DBHelper.ExecuteDataSet("select * from OA_SF_Handle where SFID=@SFID and TaskType='签发' order by Num", new DbParameter[] { P("@SFID", sfid) });
        }

        internal DataTable GetHandleUsers(string userid, string SFID)
        {
            // Every task this user submitted on the document, pending or finished, in TID order.
            return Query("select * from OA_SF_Handle where SFID=@SFID and SubmitorID=@UserID order by TID", P("@SFID", SFID), P("@UserID", userid));
        }

        internal string GetDocCurrentTaskMethodStr(string handler, string SFID)
        {
            // The step of the user's pending task with the highest TID; "" when none is pending.
            return Value("select top 1 TaskType from OA_SF_Handle where SFID=@SFID and UserID=@UserID and Status=0 order by TID desc", P("@SFID", SFID), P("@UserID", handler));
        }

        internal string GetDocLastTaskMethodStr(string handler, string SFID)
        {
            // The step of the user's most recently handled task, by HandleDate; "" when none.
            return Value("select top 1 TaskType from OA_SF_Handle where SFID=@SFID and UserID=@UserID and Status=1 order by HandleDate desc", P("@SFID", SFID), P("@UserID", handler));
        }
        #endregion

        #region 上传文件表相关
        private const string InsertAttachmentSql = "insert into P_BT_Attachments (AttachmentID,ObjectTableName,ObjectID,AttachmentName,AttachmentTitle,UploadTime,"
            + "AttachmentSize,DocumentType,AttachmentContent,FunctionID,FileURL,IsXml,CreateUserID)"
            + " values (@AttachmentID,'OA_SF_Docs_new',@SFID,@AttachmentName,@AttachmentTitle,@NowTime,@AttachmentSize,@DocumentType,@AttachmentContent,@FunctionID,@FileURL,0,@UserId)";

        internal bool HasAccessories(string userID)
        {
            // Counts FunctionID '2' attachments whose ObjectID equals the argument.
            return Exists("select count(*) from P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID and FunctionID='2'", P("@SFID", userID));
        }

        internal int GetNumSFDocBySFID(string SFID, int isXML)
        {
            // count() always returns one row, so Value never gives "" here and the conversion is
            // safe to call.
            return Convert.ToInt32(Value("select count(AttachmentID) from P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID and FunctionID='1' and IsXml=@IsXml",
                P("@SFID", SFID), P("@IsXml", isXML)));
        }

        internal string GetAttachmentsID(string SFTempID)
        {
            // Without an ORDER BY, a template with several attachments gives whichever row comes
            // first.
            return Value("select AttachmentID from P_BT_Attachments where ObjectTableName='OA_SF_DocTemplate' and ObjectID=@TempID", P("@TempID", SFTempID));
        }

        internal int IsMoreOneFile(string tempId)
        {
            // Returns the count itself, not a yes/no answer.
            return Convert.ToInt32(Value("select count(AttachmentID) from P_BT_Attachments where ObjectTableName='OA_SF_DocTemplate' and ObjectID=@TempID", P("@TempID", tempId)));
        }

        internal bool IsFileCreateBySelf(string fileId, string userId)
        {
            return Exists("select count(*) from P_BT_Attachments where AttachmentID=@FileID and CreateUserID=@UserID", P("@FileID", fileId), P("@UserID", userId));
        }

        internal bool IsFileCreateByAnother(string fileId, string userId)
        {
            // A row whose CreateUserID is NULL fails the <> test, so both this and
            // IsFileCreateBySelf can be false for the same file.
            return Exists("select count(*) from P_BT_Attachments where AttachmentID=@FileID and CreateUserID<>@UserID", P("@FileID", fileId), P("@UserID", userId));
        }

        internal DataTable GetUploadFileInfo(string fileID, string TID, string TName)
        {
            // TID is matched against ObjectID and TName against ObjectTableName.
            return Query("select * from P_BT_Attachments where AttachmentID=@FileID and ObjectID=@ObjectID and ObjectTableName=@TableName",
                P("@FileID", fileID), P("@ObjectID", TID), P("@TableName", TName));
        }

        internal bool UpdateStmpAttByAttId(string attID, string type, string remark)
        {
            // FunctionID is overwritten with type, which moves the attachment into another
            // category for the FunctionID-based queries.
            return Run("update P_BT_Attachments set FunctionID=@Type,Remark=@Remark where AttachmentID=@AttachmentID", P("@Type", type), P("@Remark", remark), P("@AttachmentID", attID));
        }

        /// <summary>
        /// 新建公文：写入公文记录，把模板文件 pFileId 复制为公文正文 nFileId（存放于 serverPath），并记一条历史。
        /// </summary>
        internal bool InsertSFDocs(SFDatas data, bool ImpRequired, bool SmsRequired, bool EmailRequired, string nFileId, string pFileId,
            string serverPath, string userId, string realUserId)
        {
            // A new GUID is written back into data, so the caller can read the generated SFID
            // afterwards.
            if (string.IsNullOrEmpty(data.SFID))
            {
                data.SFID = Guid.NewGuid().ToString();
            }
            // The flags are copied into data because DocParameters reads them from there.
            data.ImpRequired = ImpRequired;
            data.SmsRequired = SmsRequired;
            data.EmailRequired = EmailRequired;
            // With DocColumns "Title,...,DraftDate" the values part becomes
            // "@Title,...,@DraftDate", after the leading @SFID, @DocFileID, @NowTime, @NowTime and
            // @UserId.
            string strSql = "insert into OA_SF_Docs_new (SFID,DocFileID,CreatTime,create_time,create_user," + DocColumns + ")"
                + " values (@SFID,@DocFileID,@NowTime,@NowTime,@UserId,@" + DocColumns.Replace(",", ",@") + ")";
            DbParameter[] docParameters = DocParameters(data, userId);
            DbParameter[] parameters = new DbParameter[docParameters.Length + 1];
            docParameters.CopyTo(parameters, 0);
            parameters[docParameters.Length] = P("@DocFileID", nFileId);
            // If the document row was not written, no file copy or history is made.
            if (!Run(strSql, parameters))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(pFileId))
            {
                // Copies the template row's content into a new attachment with FunctionID '1' and
                // FileURL set to serverPath; a pFileId matching nothing inserts no row, and this
                // result is not checked.
                strSql = "insert into P_BT_Attachments (AttachmentID,ObjectTableName,ObjectID,AttachmentName,AttachmentTitle,UploadTime,AttachmentSize,"
                    + "DocumentType,AttachmentContent,FunctionID,FileTypeID,FileURL,IsXml,CreateUserID)"
                    + " select @AttachmentID,'OA_SF_Docs_new',@SFID,AttachmentName,AttachmentTitle,@NowTime,AttachmentSize,DocumentType,AttachmentContent,'1',"
                    + "FileTypeID,@FileURL,IsXml,@UserId from P_BT_Attachments where AttachmentID=@SourceID";
                Run(strSql, P("@AttachmentID", nFileId), P("@SFID", data.SFID), P("@NowTime", DateTime.Now), P("@FileURL", serverPath),
                    P("@UserId", userId), P("@SourceID", pFileId));
            }
            // When pFileId is empty, DocFileID still holds nFileId although no attachment row is
            // created for it.
            return AddHistory(data.SFID, nFileId, userId, 0, null, realUserId);
        }

        /// <summary>
        /// 增加或替换公文的正式公文或稿纸附件：同一公文同一类型（attType）只保留一份。
        /// </summary>
        internal bool AddGdOrGwFile(string SFID, string attID, string attName, int attSize, string attType, string attContent, string userId, string realUserId)
        {
            // Deleting the existing attachment of this type first keeps one per type; this
            // delete's result is not checked.
            Run("delete from P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID and FunctionID=@Type", P("@SFID", SFID), P("@Type", attType));
            return Run(InsertAttachmentSql, P("@AttachmentID", attID), P("@SFID", SFID), P("@AttachmentName", attName), P("@AttachmentTitle", attName),
                P("@NowTime", DateTime.Now), P("@AttachmentSize", attSize), P("@DocumentType", System.IO.Path.GetExtension(attName).TrimStart('.')),
                P("@AttachmentContent", attContent), P("@FunctionID", attType), P("@FileURL", null), P("@UserId", userId));
        }

        internal bool IsGDFile(string SFID)
        {
            // Checks for an attachment of FunctionID 'GD'.
            return Exists("select count(*) from P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID and FunctionID='GD'", P("@SFID", SFID));
        }

        /// <summary>
        /// 结束工作流：保存最终文件 NFileID 并作为公文正文，公文状态改为“结束”。
        /// </summary>
        internal bool EndFlowSendFile(SFDatas data, string NFileID, byte[] Content, string userId, string realUserId)
        {
            // A null Content stores size 0 and NULL content; the file is named Title + ".doc" and
            // filed as FunctionID '1'.
            Run(InsertAttachmentSql, P("@AttachmentID", NFileID), P("@SFID", data.SFID), P("@AttachmentName", data.Title + ".doc"), P("@AttachmentTitle", data.Title),
                P("@NowTime", DateTime.Now), P("@AttachmentSize", Content == null ? 0 : Content.Length), P("@DocumentType", "doc"),
                P("@AttachmentContent", Content), P("@FunctionID", "1"), P("@FileURL", null), P("@UserId", userId));
            // The insert and history results are not checked; only the document update decides the
            // return value.
            AddHistory(data.SFID, NFileID, userId, 0, "结束", realUserId);
            return UpdateDoc(data.SFID, "Status='结束',PreAction='结束',DocFileID=@DocFileID", userId, P("@DocFileID", NFileID));
        }

        internal bool DeleteSFDocsByID(string SFID)
        {
            // Attachments, receivers, tasks and history are deleted before the document row, all
            // sent as one batch in a single call.
            string strSql = " delete from P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID;";
            strSql += " delete from OA_SF_ReceiveUser where SFID=@SFID;";
            strSql += " delete from OA_SF_Handle where SFID=@SFID;";
            strSql += " delete from OA_DocWF_DocHistory where SFID=@SFID;";
            strSql += " delete from OA_SF_Docs_new where SFID=@SFID;";
            return Run(strSql, P("@SFID", SFID));
        }
        #endregion

        #region 接收单位和人员
        private bool AddReceiver(string SFID, string orgId, string userId, bool ImpRequired, string createUser)
        {
            // Each row gets a new GUID key; IMPStatus 0 means not yet signed, and organization
            // rows have UserId NULL.
            string strSql = "insert into OA_SF_ReceiveUser (ReceiveUserId,SFID,OrgId,UserId,ImpRequired,IMPStatus,create_time,create_user)"
                + " values (@ReceiveUserId,@SFID,@OrgId,@UserId,@ImpRequired,0,@NowTime,@CreateUser)";
            return Run(strSql, P("@ReceiveUserId", Guid.NewGuid().ToString()), P("@SFID", SFID), P("@OrgId", orgId), P("@UserId", userId),
                P("@ImpRequired", ImpRequired), P("@NowTime", DateTime.Now), P("@CreateUser", createUser));
        }

        /// <summary>
        /// 接收单位和人员的ID串可用逗号分隔，或写成 "&lt;id&gt;" 形式。
        /// </summary>
        internal bool AddRecieverUserOrOrg(string strOrgIds, string strUserIds, bool ImpRequired, string SFID, string userId, string realUserId)
        {
            // &= keeps adding after a failed insert and reports false if any one failed.
            bool done = true;
            foreach (string orgId in SplitIds(strOrgIds))
            {
                done &= AddReceiver(SFID, orgId, null, ImpRequired, userId);
            }
            foreach (string id in SplitIds(strUserIds))
            {
                // Each user's OrgId is looked up; a user without one gets "".
                done &= AddReceiver(SFID, GetOrgIdByUser(id), id, ImpRequired, userId);
            }
            return done;
        }

        /// <summary>
        /// 修改接收人：去掉旧名单中不在新名单里且尚未签收的人员，加入新名单中原来没有的人员；接收单位按新名单重建。
        /// </summary>
        internal bool UpdateModifyReciever(string SFID, string NowOrgIds, string NowUserIds, string oldUserIds, bool ImpRequired, string userName, string userId, string realUserId)
        {
            // Example: old "a,b" and new "b,c" deletes a (only while unsigned), adds c and leaves
            // b alone.
            ArrayList nowUsers = SplitIds(NowUserIds);
            ArrayList oldUsers = SplitIds(oldUserIds);
            foreach (string id in oldUsers)
            {
                if (!nowUsers.Contains(id))
                {
                    Run("delete from OA_SF_ReceiveUser where SFID=@SFID and UserId=@UserId and IMPStatus=0", P("@SFID", SFID), P("@UserId", id));
                }
            }
            ArrayList newUsers = new ArrayList();
            foreach (string id in nowUsers)
            {
                if (!oldUsers.Contains(id))
                {
                    newUsers.Add(id);
                }
            }
            // Unsigned organization rows are removed here and rebuilt from NowOrgIds; signed ones
            // are kept.
            Run("delete from OA_SF_ReceiveUser where SFID=@SFID and UserId is null and IMPStatus=0", P("@SFID", SFID));
            // The new users are joined with commas, a form SplitIds accepts; userName is passed on
            // as the creating user.
            return AddRecieverUserOrOrg(NowOrgIds, string.Join(",", (string[])newUsers.ToArray(typeof(string))), ImpRequired, SFID, userName, realUserId);
        }

        /// <summary>
        /// 接收人签收公文并填写回执。
        /// </summary>
        internal bool UpdateReceiveUser(string SFID, string UserId, string userName, string orgName, string Content, string realUserId)
        {
            // Updates every row of that user on the document whatever its status, so signing again
            // overwrites ReceiveDate and BackContent.
            return Run("update OA_SF_ReceiveUser set IMPStatus=1,ReceiveDate=@NowTime,UserName=@UserName,OrgName=@OrgName,BackContent=@Content where SFID=@SFID and UserId=@UserId",
                P("@NowTime", DateTime.Now), P("@UserName", userName), P("@OrgName", orgName), P("@Content", Content), P("@SFID", SFID), P("@UserId", UserId));
        }

        /// <summary>
        /// 收文单位签收：写回执，并把发文记录标为已查看。
        /// </summary>
        internal bool SignRfDraft(string RFID, string backcontent, string UserId, string realUserId)
        {
            // The receiving document gets the receipt; only this update decides the return value.
            bool done = Run("update OA_RF_Docs_new set BackState=1,BackContent=@BackContent,SignReceiptTime=@NowTime,last_update_time=@NowTime,last_update_user=@UserId where RFID=@RFID",
                P("@BackContent", backcontent), P("@NowTime", DateTime.Now), P("@UserId", UserId), P("@RFID", RFID));
            // Marks the send record viewed; its result is not checked.
            Run("update OA_RF_SFRecord set ViewFlag='true' where RFID=@RFID", P("@RFID", RFID));
            return done;
        }

        /// <summary>
        /// 快递：公文不经办理直接发出。
        /// </summary>
        internal bool ExpressSend(SFDatas data, string userId, string realUserId)
        {
            // No tasks are created; the history keeps data.DocFileId, and the document goes to
            // status '发文' with the sender as handler.
            AddHistory(data.SFID, data.DocFileId, userId, 0, "快递", realUserId);
            return UpdateDoc(data.SFID, "Status='发文',PreAction='快递',HandlerID=@UserId", userId);
        }
        #endregion

        #region 供页面直接使用的查询
        private IDataReader Reader(string sql, string SFID)
        {
            // The caller's SQL must use @SFID as its only parameter; the reader comes back open
            // and closing it is left to the caller.
            return this.DBHelper.ExecuteReader(sql, new DbParameter[] { P("@SFID", SFID) });
        }

        internal IDataReader GetApproverReader(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal IDataReader GetMeetorReader(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal IDataReader GetReaciveOrg(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal IDataReader GetReaciveUser(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal IDataReader GetSFDocReaderById(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal IDataReader GetSFDocAccessories(string sql, string SFID)
        {
            return Reader(sql, SFID);
        }

        internal DataTable GetSendedSFTitle()
        {
            // Documents with status '发文' or '结束', newest first, with AuthorID aliased as Login_id.
            return Query("select Title,AuthorID as Login_id,CreatTime from OA_SF_Docs_new where Status in ('发文','结束') order by CreatTime desc");
        }

        internal DataTable GetViewSFTitle(string userId)
        {
            // A user with several receiver rows on one document sees that document once per row.
            return Query("select d.Title,d.AuthorID as Login_id,d.CreatTime from OA_SF_Docs_new d,OA_SF_ReceiveUser r where d.SFID=r.SFID and r.UserId=@UserId order by d.CreatTime desc", P("@UserId", userId));
        }

        internal DataTable GetDealSFTitle(string userId)
        {
            // A document appears once per pending task the user has on it.
            return Query("select d.Title,d.AuthorID as Login_id,d.CreatTime from OA_SF_Docs_new d,OA_SF_Handle h where d.SFID=h.SFID and h.UserID=@UserId and h.Status=0 order by d.CreatTime desc", P("@UserId", userId));
        }

        internal DataTable GetViewFoldeSFTitle(string userId, string FolderId)
        {
            // Documents in the folder that the user wrote or receives.
            return Query("select Title,AuthorID as Login_id,CreatTime from OA_SF_Docs_new where FolderID=@FolderId and (AuthorID=@UserId or SFID in (select SFID from OA_SF_ReceiveUser where UserId=@UserId)) order by CreatTime desc",
                P("@FolderId", FolderId), P("@UserId", userId));
        }

        internal void ShowError(string errorInfo)
        {
            // Shown the same way as ShowInfo.
            ShowInfo(errorInfo);
        }

        internal void ShowInfo(string Info)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the text stays one script
            // string; HttpContext.Current must exist, which limits this to code running inside a
            // request.
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">alert('" + HttpUtility.JavaScriptStringEncode(Info) + "');</script>");
        }
        #endregion
    }
}
