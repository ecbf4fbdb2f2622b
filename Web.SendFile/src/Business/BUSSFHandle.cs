/*
 * Serves as the business layer for outgoing documents. Each instance creates one data-access
 * object, and nearly every public method passes its arguments straight to the matching method on
 * it and returns that result unchanged. Only three methods reshape data: GetSFDoc copies each
 * non-null column of a single fetched row into an SFDatas object, and GetMeetLawerID and
 * GetMeetPluralist join returned ids into one string. The methods share only that data-access
 * object and never call one another. So any order between status checks such as IsDocAllMeeted and
 * submits such as SubmitToApprove must be kept by the caller, and exceptions from below are not
 * caught here.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Security.Policy;
using System.Text;
using System.Web.UI;

using SolreNix.Common;

using Web.SendFile.Services;
using Web.SendFile.Common;
using File = System.IO.File;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Business
{
    /// <summary>
    /// Implements ISFHandle on top of BusinessBase. Apart from the three methods that build values
    /// from rows, every member adds no checks, defaults or error handling of its own, so null or
    /// empty ids reach the data layer exactly as the caller gave them.
    /// </summary>
    public class BUSSFHandle : BusinessBase, ISFHandle
    {
        /// <summary>
        /// The single data-access object behind every method of this instance. It is assigned once
        /// in the constructor and then shared by all calls, so two threads using one BUSSFHandle
        /// use the same object.
        /// </summary>
        DALSFHandle dal ;
        /// <summary>
        /// Creates the data-access object at construction, so every instance gets its own and no
        /// method has to check for null before using it.
        /// </summary>
        public BUSSFHandle()
        {
            this.dal = new DALSFHandle();
        }

        //得到发文基本数据
        public SFDatas GetSFDoc(string SFID)
        {
            // Starts as an SFDatas with whatever values its own constructor gives. Any property
            // whose column is missing from the row, or is DBNull, keeps that starting value.
            SFDatas data = new SFDatas();
            DataTable dt = new DataTable();
            dt = dal.GetSFDoc(SFID);
            // The object is filled only when exactly one row comes back. Zero rows and two or more
            // rows both return the unfilled object, so a caller cannot tell a missing document
            // from a duplicated id by the result alone.
            if (dt.Rows.Count == 1)
            {
                DataRow drow = dt.Rows[0];
                // Each column is tested against DBNull before it is converted, because the Convert
                // calls below would throw on DBNull. If a named column is absent from the table,
                // the DataRow indexer throws an ArgumentException and the method returns nothing.
                if (drow["SFID"] != DBNull.Value)
                {
                    data.SFID = drow["SFID"].ToString();
                }
                if (drow["ArchivesClassID"] != DBNull.Value)
                {
                    data.ArchivesClassID = Convert.ToInt32(drow["ArchivesClassID"]);
                }
                if (drow["AttachmentRequired"] != DBNull.Value)
                {
                    // Convert.ToBoolean maps numeric column values to true when they are nonzero.
                    // String values must read "True" or "False", or a FormatException ends the
                    // whole mapping.
                    data.AttachmentRequired = Convert.ToBoolean(drow["AttachmentRequired"]);
                }
                if (drow["Author"] != DBNull.Value)
                {
                    data.Author = Convert.ToString(drow["Author"]);
                }
                if (drow["AuthorID"] != DBNull.Value)
                {
                    data.AuthorID = drow["AuthorID"].ToString();
                }
                if (drow["BackRequired"] != DBNull.Value)
                {
                    data.BackRequired = Convert.ToBoolean(drow["BackRequired"]);
                }
                if (drow["CheckDate"] != DBNull.Value)
                {
                    // Date columns already of DateTime type pass straight through. String values
                    // are parsed with the current culture, and text that cannot be parsed throws.
                    data.CheckDate = Convert.ToDateTime(drow["CheckDate"]);
                }
                if (drow["CheckorID"] != DBNull.Value)
                {
                    data.CheckorID = drow["CheckorID"].ToString();
                }
                if (drow["CheckorName"] != DBNull.Value)
                {
                    data.CheckorName = Convert.ToString(drow["CheckorName"]);
                }
                if (drow["CheckSuggestion"] != DBNull.Value)
                {
                    data.CheckSuggestion = Convert.ToString(drow["CheckSuggestion"]);
                }
                if (drow["Comment"] != DBNull.Value)
                {
                    data.Comment = Convert.ToString(drow["Comment"]);
                }
                if (drow["CreatTime"] != DBNull.Value)
                {
                    // The column is read under the name CreatTime but stored in the CreateTime
                    // property. The string must match the column name the query returns, not the
                    // property name.
                    data.CreateTime = Convert.ToDateTime(drow["CreatTime"]);
                }
                if (drow["Description"] != DBNull.Value)
                {
                    data.Description = Convert.ToString(drow["Description"]);
                }
                if (drow["DraftDate"] != DBNull.Value)
                {
                    data.DraftDate = Convert.ToDateTime(drow["DraftDate"]);
                }
                if (drow["DraftOrgID"] != DBNull.Value)
                {
                    data.DraftOrgID = Convert.ToString(drow["DraftOrgID"]);
                }
                if (drow["DraftOrgName"] != DBNull.Value)
                {
                    data.DraftOrgName = Convert.ToString(drow["DraftOrgName"]);
                }
                if (drow["DraftorID"] != DBNull.Value)
                {
                    data.DraftorID = Convert.ToString(drow["DraftorID"]);
                }
                if (drow["DraftorName"] != DBNull.Value)
                {
                    data.DraftorName = Convert.ToString(drow["DraftorName"]);
                }
                if (drow["EmailRequired"] != DBNull.Value)
                {
                    data.EmailRequired = Convert.ToBoolean(drow["EmailRequired"]);
                }
                if (drow["FolderID"] != DBNull.Value)
                {
                    data.FolderID = Convert.ToString(drow["FolderID"]);
                }
                if (drow["HandlerID"] != DBNull.Value)
                {
                    data.HandlerID = Convert.ToString(drow["HandlerID"]);
                }
                if (drow["ImpRequired"] != DBNull.Value)
                {
                    data.ImpRequired = Convert.ToBoolean(drow["ImpRequired"]);
                }
                if (drow["KeyWords"] != DBNull.Value)
                {
                    data.KeyWords = Convert.ToString(drow["KeyWords"]);
                }
                if (drow["OrgID"] != DBNull.Value)
                {
                    data.OrgID = drow["OrgID"].ToString();
                }
                if (drow["OrgName"] != DBNull.Value)
                {
                    data.OrgName = Convert.ToString(drow["OrgName"]);
                }
                if (drow["PrevHandlerID"] != DBNull.Value)
                {
                    data.PrevHandlerID = Convert.ToString(drow["PrevHandlerID"]);
                }
                if (drow["PriorLevel"] != DBNull.Value)
                {
                    // PriorLevel is read as a Boolean flag, so a numeric level stored here
                    // collapses to true for any nonzero value. For example, both 1 and 2 become
                    // true.
                    data.PriorLevel = Convert.ToBoolean(drow["PriorLevel"]);
                }
                if (drow["PublishMode"] != DBNull.Value)
                {
                    data.PublishMode = Convert.ToString(drow["PublishMode"]);
                }
                if (drow["RRID"] != DBNull.Value)
                {
                    data.RRID = Convert.ToString(drow["RRID"]);
                }
                if (drow["SF_ChaoSong"] != DBNull.Value)
                {
                    data.SF_ChaoSong = Convert.ToString(drow["SF_ChaoSong"]);
                }
                if (drow["SF_Niandu"] != DBNull.Value)
                {
                    // Whole-number columns convert directly. A value outside the Int32 range makes
                    // Convert.ToInt32 throw an OverflowException.
                    data.SF_Niandu = Convert.ToInt32(drow["SF_Niandu"]);
                }
                if (drow["SF_WenHao"] != DBNull.Value)
                {
                    data.SF_WenHao = Convert.ToString(drow["SF_WenHao"]);
                }
                if (drow["SF_WenHaoGuiLei"] != DBNull.Value)
                {
                    data.SF_WenHaoGuiLei = Convert.ToString(drow["SF_WenHaoGuiLei"]);
                }
                if (drow["SF_XuHao"] != DBNull.Value)
                {
                    // SF_XuHao is turned into text before it is parsed. A stored "12" becomes 12,
                    // while "12a" or an empty string throws a FormatException.
                    data.SF_XuHao = Convert.ToInt32(Convert.ToString(drow["SF_XuHao"]));
                }
                if (drow["SF_ZhuSong"] != DBNull.Value)
                {
                    data.SF_ZhuSong = Convert.ToString(drow["SF_ZhuSong"]);
                }
                if (drow["SFOrRR"] != DBNull.Value)
                {
                    data.SFOrRR = Convert.ToString(drow["SFOrRR"]);
                }
                if (drow["SmsRequired"] != DBNull.Value)
                {
                    data.SmsRequired = Convert.ToBoolean(drow["SmsRequired"]);
                }
                if (drow["Status"] != DBNull.Value)
                {
                    data.Status = Convert.ToString(drow["Status"]);
                }
                if (drow["TestDate"] != DBNull.Value)
                {
                    data.TestDate = Convert.ToDateTime(drow["TestDate"]);
                }
                if (drow["TestorID"] != DBNull.Value)
                {
                    data.TestorID = drow["TestorID"].ToString();
                }
                if (drow["TestorName"] != DBNull.Value)
                {
                    data.TestorName = Convert.ToString(drow["TestorName"]);
                }
                if (drow["TestSuggestion"] != DBNull.Value)
                {
                    data.TestSuggestion = Convert.ToString(drow["TestSuggestion"]);
                }
                if (drow["Title"] != DBNull.Value)
                {
                    data.Title = Convert.ToString(drow["Title"]);
                }
                if (drow["PreAction"] != DBNull.Value)
                {
                    data.PreAction = Convert.ToString(drow["PreAction"]);
                }
                if (drow["DocFileId"] != DBNull.Value)
                {
                    data.DocFileId = Convert.ToString(drow["DocFileId"]);
                }
            }
            // The same object is returned whether or not a row was mapped. No null is returned,
            // and no error is raised for the zero-row or many-row cases.
            return data;
        }

        //得到用户机构名称
        public string GetOrgNameByUser(string UserID)
        {
            // Returns the data layer's answer unchanged. This layer does not check whether UserID
            // is empty.
            return dal.GetOrgNameByUser(UserID);
        }

        //得到用户机构Id
        public string GetOrgIdByUser(string UserID)
        {
            return dal.GetOrgIdByUser(UserID);
        }

        //根据机构名称获得机构ID
        public string GetOrgIdByOrgName(string orgName)
        {
            return dal.GetOrgIdByOrgName(orgName);
        }

        //的到用户名称
        public string GetNameByUserID(string UserID)
        {
            return dal.GetNameByUserID(UserID);
        }

        /// <summary>
        /// Reports the data layer's answer on whether this user is handling this document. No other
        /// method here consults it before changing the document.
        /// </summary>
        public bool IsBeingHandle(string userid, string SFID)
        {
            return dal.IsBeingHandle(userid, SFID);
        }
        
        /// <summary>
        /// Builds a string of ids from the rows for the organisation, keeping only rows whose
        /// OrgOrUser flag is true. For example, rows (A, true), (B, false), (C, true) give
        /// "&lt;A&gt;&lt;C&gt;". An empty table gives an empty string.
        /// </summary>
        public string GetMeetLawerID(string OrgID)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt;
            dt = dal.GetMeetLawerID(OrgID);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // ToString on a DBNull cell gives an empty string, so a null id with a true
                    // flag is appended as "<>".
                    string oOu = dt.Rows[i]["OrgOrUserId"].ToString();
                    // The flag must convert to Boolean. A numeric flag counts as true when
                    // nonzero, and text other than "True" or "False" throws.
                    bool isorg = Convert.ToBoolean(dt.Rows[i]["OrgOrUser"]);
                    if (isorg==true)
                    {
                        // Every kept id is wrapped in angle brackets with no separator. Callers
                        // that split the result must look for "><" between ids.
                        sb.Append("<"+oOu+">");
                    }
                }
            }
            // Returns an empty string, not null, when no rows match.
            return sb.ToString();
        }

        /// <summary>
        /// Joins the UserId of every returned row into one bracketed string, with no filter. For
        /// example, users u1 and u2 give "&lt;u1&gt;&lt;u2&gt;", and an empty table gives an empty
        /// string.
        /// </summary>
        public string GetMeetPluralist(string OrgID)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt;
            dt = dal.GetMeetPluralist(OrgID);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string oOu = dt.Rows[i]["UserId"].ToString();
                    // Uses the same "<id>" wrapping as GetMeetLawerID, so the two results can be
                    // concatenated or searched the same way. A null UserId produces "<>".
                    sb.Append("<" + oOu + ">");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Passes the organisation id and the purview text through unchanged and returns the data
        /// layer's DataSet as is.
        /// </summary>
        public DataSet GetOrgUsersByOrgIdPurviewStr(string OrgID, string PurviewStr)
        {
            return dal.GetOrgUsersByOrgIdPurviewStr(OrgID, PurviewStr);
        }

        public DataTable GetOrgByOrgIdPurviewStr(string OrgID)
        {
            return dal.GetOrgByOrgIdPurviewStr(OrgID);
        }

        /// <summary>
        /// Records a history entry. The acting userID and realUserId travel as separate arguments,
        /// and the result is true or false from the data layer.
        /// </summary>
        public bool AddHistory(string SFID,string fileID ,string userID ,int prevActionID ,string suggestion,string realUserId)
        {
            return dal.AddHistory(SFID,fileID, userID, prevActionID, suggestion, realUserId);
        }

        /// <summary>
        /// Forwards all eight values in the same order. Argument positions must match the
        /// data-layer signature, because several of them are strings that the compiler cannot tell
        /// apart.
        /// </summary>
        public bool InsertNewFileInfo(string attachmentID,string fileID, string fileUrl, string SFID, string userID, string procession, string suggestion, string realUserId)
        {
            return dal.InsertNewFileInfo(attachmentID,fileID,fileUrl,SFID,userID,procession,suggestion, realUserId);
        }

        #region 提交工作流操作

        /// <summary>
        /// The workflow submits take the three notification flags, a message, the submitter id and
        /// realUserId. Their Boolean result is passed back without retry or rollback at this layer.
        /// </summary>
        public bool SubmitToDraftApprove(string UserID, string SFID, Boolean ImpRequired, Boolean SmsRequired, Boolean EmailRequired, string Message, string submitorid, string realUserId)
        {
            return dal.SubmitToDraftApprove(UserID, SFID, ImpRequired,SmsRequired,EmailRequired,Message,submitorid,realUserId);
        }

        public bool SubmitToDraft(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return dal.SubmitToDraft(userid, SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId);
        }

        public bool SubmitToMeet(string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return dal.SubmitToMeet(SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId);
        }

        /// <summary>
        /// Adds one meet participant. The extra num value is forwarded untouched, so its meaning
        /// and range are decided by the data layer.
        /// </summary>
        public bool InsertMeetor(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            return dal.InsertMeetor(userid, SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId, num);
        }

        public bool SubmitToCheck(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return dal.SubmitToCheck(userid, SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId);
        }

        /// <summary>
        /// This submit, like SubmitToMeet, takes no target user id, only the document id. It is not
        /// preceded by any check here such as IsDocAllMeeted.
        /// </summary>
        public bool SubmitToApprove(string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
            return dal.SubmitToApprove(SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId);
        }

        /// <summary>
        /// Adds one approver with the same argument shape as InsertMeetor. The num value again
        /// passes through unchecked.
        /// </summary>
        public bool InsertApprover(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId, int num)
        {
            return dal.InsertApprover(userid, SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId,num);
        }

        /// <summary>
        /// Last of the submit calls. Like the others, it returns the data layer's Boolean and
        /// performs no status check first.
        /// </summary>
        public bool SubmitToSendFile(string userid, string SFID, bool imprequired, bool smsrequired, bool emailrequired, string message, string submitorid, string realUserId)
        {
         return dal.SubmitToSendFile(userid, SFID, imprequired, smsrequired, emailrequired, message, submitorid, realUserId);
        }
        #endregion

        #region 公文办理过程处理操作

        /// <summary>
        /// Records an approval with the approver's id, name and date supplied by the caller. No
        /// date or time is taken from the server clock here.
        /// </summary>
        public bool DocApprove(string SFID, string approverid, string approvername, DateTime approvedate, string suggestion, string comment, string realUserId)
        {
            return dal.DocApprove(SFID, approverid, approvername, approvedate, suggestion, comment, realUserId);
        }

        /// <summary>
        /// Undoes an action on the document for the given user. The caller's realUserId is passed
        /// alongside userid unchanged.
        /// </summary>
        public bool DocUndo(string SFID, string userid, string realUserId)
        {
            return dal.DocUndo(SFID, userid, realUserId);
        }

        /// <summary>
        /// Removes one approval identified by the integer approveid together with the document id.
        /// </summary>
        public bool DeleteApprove(string SFID,int approveid, string userId, string realUserId)
        {
            return dal.DeleteApprove(SFID, approveid, userId, realUserId);
        }

        public bool DocTest(string SFID, string testorid, string testorname, DateTime testdate, string suggestion, string realUserId)
        {
            return dal.DocTest(SFID, testorid, testorname, testdate, suggestion, realUserId);
        }

        public bool DocCheck(string SFID, string checkorID, string checkorName, DateTime checkdate, string suggestion, string realUserId)
        {
            return dal.DocCheck(SFID, checkorID, checkorName, checkdate, suggestion, realUserId);
        }

        public bool CancelCheck(string SFID, string userId, string realUserId)
        {
            return dal.CancelCheck(SFID, userId, realUserId);
        }

        public bool CancelReCheck(string SFID, string userId, string realUserId)
        {
            return dal.CancelReCheck(SFID, userId, realUserId);
        }

        public bool DocReCheck(string SFID, string checkorID, string checkorName, DateTime checkdate, string suggestion, string realUserId)
        {
            return dal.DocReCheck(SFID, checkorID, checkorName, checkdate, suggestion, realUserId);
        }

        public bool DocMeet(string SFID, string meetorID, string meetorName, DateTime meetDate, string suggestion,string comment, string fileID, string realUserId)
        {
            return dal.DocMeet(SFID, meetorID, meetorName, meetDate, suggestion, comment,fileID, realUserId);
        }

        /// <summary>
        /// Deletes a meeting record by its integer id alone. Unlike the other mutating calls, it
        /// takes no user id or realUserId.
        /// </summary>
        public bool DeleteMeeting(int meetID)
        {
            return dal.DeleteMeeting(meetID);
        }

        /// <summary>
        /// The Modify and Modift methods each change one field of the document. Each passes the new
        /// value, the acting userId and realUserId through, and returns the data layer's success
        /// flag.
        /// </summary>
        public bool ModifyDraftor(string SFID, string draftorname, string draftorid, string userId, string realUserId)
        {
            return dal.ModifyDraftor(SFID, draftorname, draftorid, userId, realUserId);
        }

        public bool ModifyDraftDate(string SFID, DateTime draftDate, string userId, string realUserId)
        {
            return dal.ModifyDraftDate(SFID, draftDate, userId, realUserId);
        }

        public bool CancelTest(string SFID, string userId, string realUserId)
        {
            return dal.CancelTest(SFID, userId, realUserId);
        }

        public bool ModiftTitle(string SFID, string title, string userId, string realUserId)
        {
            return dal.ModiftTitle(SFID, title, userId, realUserId);
        }

        public bool ModiftZhuSong(string SFID, string mainSend, string userId, string realUserId)
        {
            return dal.ModiftZhuSong(SFID, mainSend, userId, realUserId);
        }

        public bool ModiftChaoSong(string SFID, string chaosong, string userId, string realUserId)
        {
            return dal.ModiftChaoSong(SFID, chaosong, userId, realUserId);
        }

        public bool ModifyKeyWords(string SFID, string keyWords, string userId, string realUserId)
        {
            return dal.ModifyKeyWords(SFID, keyWords, userId, realUserId);
        }
        #endregion

        #region 获得用户的邮箱地址，手机，ocs
        /// <summary>
        /// The contact getters return strings straight from the data layer. Whether a missing user
        /// yields null or an empty string depends on that layer.
        /// </summary>
        public string GetUserMailAddr(string userid)
        {
            return dal.GetUserMailAddr(userid);
        }

        public string GetUserMobile(string userid)
        {
            return dal.GetUserMobile(userid);
        }

        public string GetUserOCS(string userid)
        {
            return dal.GetUserOCS(userid);
        }

        /// <summary>
        /// Returns the user's details as a DataTable rather than the separate strings given by the
        /// getters above.
        /// </summary>
        public DataTable GetUserInfos(string userid)
        {
            return dal.GetUserInfos(userid);
        }

        public string GetDraftTitle(string type)
        {
            return dal.GetDraftTitle(type);
        }

        #endregion

        #region 判断办理任务是否执行完毕
        /// <summary>
        /// The Is-checks only report state and change nothing, so calling them in any order or
        /// repeatedly has no side effect at this layer.
        /// </summary>
        public bool IsDocAllMeeted(string SFID)
        {
            return dal.IsDocAllMeeted(SFID);
        }

        public bool IsDocTested(string SFID)
        {
            return dal.IsDocTested(SFID);
        }

        public bool IsDocChecked(string SFID)
        {
            return dal.IsDocChecked(SFID);
        }

        public bool IsDocRechecked(string SFID)
        {
            return dal.IsDocRechecked(SFID);
        }

        /// <summary>
        /// This overload asks about one approver. The one below asks about the document as a whole,
        /// and both forward to the matching overload on the data layer.
        /// </summary>
        public bool IsDocApproved(string SFID, string ApproverID)
        {
            return dal.IsDocApproved(SFID, ApproverID);
        }

        /// <summary>
        /// The document-wide overload takes only SFID. Overload resolution picks this one whenever
        /// a single string argument is passed.
        /// </summary>
        public bool IsDocApproved(string SFID)
        {
            return dal.IsDocApproved(SFID);
        }

        public bool IsDocMeeted(string SFID, string meetorID)
        {
            return dal.IsDocMeeted(SFID, meetorID);
        }
        #endregion
        #region 上传文件表相关
       
        /// <summary>
        /// Takes only a user id, not a document id, so the answer concerns that user's uploads as
        /// the data layer defines them.
        /// </summary>
        public bool HasAccessories(string userID)
        {
            return dal.HasAccessories(userID);
        }

        /// <summary>
        /// Hands the whole SFDatas object, the three notification flags, both file ids and
        /// serverPath to the data layer in one call. Any transactional grouping of those writes
        /// happens there.
        /// </summary>
        public bool InsertSFDocs(SFDatas data,bool ImpRequired,bool SmsRequired, bool EmailRequired, string nFileId,string pFileId, string serverPath, string userId, string realUserId)
        {
            return dal.InsertSFDocs(data, ImpRequired, SmsRequired, EmailRequired, nFileId, pFileId, serverPath, userId,realUserId);
        }

        public DataTable IsHaveSFDocs(string SFID)
        {
            return dal.IsHaveSFDocs(SFID);
        }

        public string GetAttachmentsID(string SFTempID)
        {
            return dal.GetAttachmentsID(SFTempID);
        }

        /// <summary>
        /// This check and IsFileCreateByAnother are separate data-layer calls. Their results are
        /// not combined here, so a caller should not assume one is the negation of the other.
        /// </summary>
        public bool IsFileCreateBySelf(string fileId, string userId)
        {
            return dal.IsFileCreateBySelf(fileId, userId);

        }

        public bool IsFileCreateByAnother(string fileId, string userId)
        {
            return dal.IsFileCreateByAnother(fileId, userId);
        }
        #endregion

        #region 公文办理情况
        /// <summary>
        /// Returns the meeting records for a document as a DataSet. A caller should check the table
        /// count before indexing.
        /// </summary>
        public DataSet GetDocMeetings(string sfid)
        {
            return dal.GetDocMeetings(sfid);
        }

        public DataSet GetDocApprovings(string sfid)
        {
            return dal.GetDocApprovings(sfid);
        }

        /// <summary>
        /// Passes the SFID as the only argument and returns the data layer's string unchanged.
        /// </summary>
        public string GetFileUrlByHistoryID(string SFID)
        {
            return dal.GetFileUrlByHistoryID(SFID);
        }

        #endregion

        #region 结束工作流

        /// <summary>
        /// Passes the byte array Content through as given. A large file is held fully in memory for
        /// the whole call.
        /// </summary>
        public bool EndFlowSendFile(SFDatas data, string NFileID, byte[] Content, string userId, string realUserId)
        {
            return dal.EndFlowSendFile(data, NFileID, Content, userId,realUserId);
        }

        /// <summary>
        /// Returns the data layer's string for the document, with no fallback applied when nothing
        /// is found.
        /// </summary>
        public string GetLastAttachmentsID(string SFID)
        {
            return dal.GetLastAttachmentsID(SFID);
        }
        #endregion

        /// <summary>
        /// Stores a file record whose size is an int in attSize and whose content is passed as the
        /// string attContent.
        /// </summary>
        public bool AddGdOrGwFile(string SFID, string attID, string attName, int attSize, string attType, string attContent, string userId, string realUserId)
        {
            return dal.AddGdOrGwFile(SFID, attID, attName, attSize, attType, attContent, userId,realUserId);
        }

        /// <summary>
        /// The organisation ids and user ids arrive as single strings. Their format, for example
        /// the bracketed lists built above, must match what the data layer parses.
        /// </summary>
        public bool AddRecieverUserOrOrg(string strOrgIds, string strUserIds, bool ImpRequired, string SFID, string userId, string realUserId)
        {
            return dal.AddRecieverUserOrOrg(strOrgIds, strUserIds, ImpRequired, SFID, userId, realUserId );
        }

        /// <summary>
        /// Returns the highest stored sequence number. The value is read, not reserved, so two
        /// callers that add one to it at the same time can get the same number.
        /// </summary>
        public int GetMaxSF_XuHao()
        {
            return dal.GetMaxSF_XuHao();
        }

        public bool ExpressSend(SFDatas data, string userId, string realUserId)
        {
            return dal.ExpressSend(data, userId, realUserId);
        }

        public string GetOrgNameByOrgId(string OrgID)
        {
            return dal.GetOrgNameByOrgId(OrgID);
        }

        public DataTable GetOrgInfoBySFID(string SFID)
        {
            return dal.GetOrgInfoBySFID(SFID);
        }

        /// <summary>
        /// The sql text and the SFID are handed unchanged to the data layer. This class adds no
        /// checks on the statement.
        /// </summary>
        public bool AddApproversAndMeetors(string sql, string SFID)
        {
            return dal.AddApproversAndMeetors(sql, SFID);
        }

        /// <summary>
        /// The reader-returning methods hand back an open IDataReader and do not close it. The
        /// caller must dispose it to release the underlying connection resources.
        /// </summary>
        public System.Data.IDataReader GetApproverReader(string sql, string SFID)
        {
            return dal.GetApproverReader(sql, SFID);
        }

        public System.Data.IDataReader GetMeetorReader(string sql, string SFID)
        {
            return dal.GetMeetorReader(sql, SFID);
        }

        /// <summary>
        /// Same contract as the other reader methods: the sql and SFID pass through, and the
        /// returned reader belongs to the caller.
        /// </summary>
        public System.Data.IDataReader GetReaciveOrg(string sql, string SFID)
        {
            return dal.GetReaciveOrg(sql, SFID);
        }

        public System.Data.IDataReader GetReaciveUser(string sql, string SFID)
        {
            return dal.GetReaciveUser(sql, SFID);
        }

        /// <summary>
        /// Returns organisation tree data as a DataSet for the given organisation id, with no
        /// caching here.
        /// </summary>
        public DataSet GetOrgTreeData(string OrgId)
        {
            return dal.GetOrgTreeData(OrgId);
        }

        public DataSet GetOrgFolderTree(string OrgId, int FolderType)
        {
            return dal.GetOrgFolderTree(OrgId, FolderType);
        }

        /// <summary>
        /// Updates the document from the SFDatas object. userName is passed as well as userId and
        /// realUserId, in that order.
        /// </summary>
        public bool UpdateSFFilesBySFID(SFDatas data, string userName, string userId, string realUserId)
        {
            return dal.UpdateSFFilesBySFID(data, userName, userId, realUserId);
        }

        public DataTable GetSFInfosBySFID(string SFID)
        {
            return dal.GetSFInfosBySFID(SFID);
        }
        public DataSet GetOrgNameTree(string orgid)
        {
            return dal.GetOrgNameTree(orgid);
        }

        /// <summary>
        /// Returns an open reader over the document. As with the other reader methods, disposal is
        /// left to the caller.
        /// </summary>
        public System.Data.IDataReader GetSFDocReaderById(string sql, string SFID)
        {
            return dal.GetSFDocReaderById(sql, SFID);
        }

        public System.Data.IDataReader GetSFDocAccessories(string sql, string SFID)
        {
            return dal.GetSFDocAccessories(sql, SFID);
        }

        public System.Data.DataTable GetSignOption(string type)
        {
            return dal.GetSignOption(type);
        }

        /// <summary>
        /// The two out parameters are filled by the data-layer call. The language guarantees they
        /// are assigned whenever that call returns normally.
        /// </summary>
        public bool GetUserRealNameAndOrgName(string UserId, out string UserRealName, out string OrgName)
        {
            return dal.GetUserRealNameAndOrgName(UserId, out UserRealName, out OrgName);
        }

        public bool UpdateReceiveUser(string SFID, string UserId, string userName, string orgName, string Content, string realUserId)
        {
            return dal.UpdateReceiveUser(SFID, UserId, userName, orgName, Content, realUserId);
        }

        public bool SignRfDraft(string RFID, string backcontent, string UserId, string realUserId)
        {
            return dal.SignRfDraft(RFID, backcontent, UserId, realUserId);
        }

        /// <summary>
        /// Forwards the message to the data layer's ShowError and returns nothing. Any display or
        /// logging is done there.
        /// </summary>
        public void ShowError(string errorInfo)
        {
            dal.ShowError(errorInfo);
        }

        public void ShowInfo(string Info)
        {
            dal.ShowInfo(Info);
        }

        public System.Data.DataTable GetOrgInfo()
        {
            return dal.GetOrgInfo();
        }

        /// <summary>
        /// Looks up templates by organisation and type. The two template lookups return DataTables
        /// straight from the data layer.
        /// </summary>
        public System.Data.DataTable GetTempByOrgId(string orgid, string type)
        {
            return dal.GetTempByOrgId(orgid, type);
        }

        public System.Data.DataTable GetTempByTempId(string tempId)
        {
            return dal.GetTempByTempId(tempId);
        }

        /// <summary>
        /// Deletes the document's stored files by SFID. Like every mutating call here, it reports
        /// success only through the returned Boolean.
        /// </summary>
        public bool DeleteSFDocsByID(string SFID)
        {
            return dal.DeleteSFDocsByID(SFID);
        }

        public bool UpdateStmpAttByAttId(string attID, string type, string remark)
        {
           return dal.UpdateStmpAttByAttId( attID, type,remark);
        }

        /// <summary>
        /// Passes both the new and the old user id strings, so the data layer can compare them.
        /// Their order in the argument list matters, since all are strings.
        /// </summary>
        public bool UpdateModifyReciever(string SFID, string NowOrgIds, string NowUserIds, string oldUserIds, bool ImpRequired, string userName, string userId, string realUserId)
        {
            return dal.UpdateModifyReciever(SFID, NowOrgIds, NowUserIds, oldUserIds, ImpRequired, userName, userId, realUserId);
        }

        public DataTable GetOrgUserTreeByOrgIdPurviewStr(string OrgId, string PurveiwStr)
        {
            return dal.GetOrgUserTreeByOrgIdPurviewStr( OrgId, PurveiwStr);
        }

        public string GetExpressDocFileID(string SFID)
        {
            return dal.GetExpressDocFileID(SFID);
        }

        /// <summary>
        /// isXML is an int, not a bool, and is forwarded without range checks. The count returned
        /// is whatever the data layer computes.
        /// </summary>
        public int GetNumSFDocBySFID(string SFID, int isXML)
        {
            return dal.GetNumSFDocBySFID(SFID, isXML);
        }

        public DataSet GetTopFiveSF(string userId)
        {
            return dal.GetTopFiveSF(userId);
        }

        /// <summary>
        /// Returns an int count for the template id rather than a Boolean. A caller tests it
        /// against a threshold itself.
        /// </summary>
        public int IsMoreOneFile(string tempId)
        {
            return dal.IsMoreOneFile(tempId);
        }

        public bool IsGDFile(string SFID)
        {
            return dal.IsGDFile(SFID);
        }

        public DataTable GetUploadFileInfo(string fileID, string TID, string TName)
        {
            return dal.GetUploadFileInfo( fileID,  TID,  TName);
        }

        public DataTable GetHandleUsers(string userid, string SFID)
        {
            return dal.GetHandleUsers(userid, SFID);
        }

        /// <summary>
        /// Reverses a meet or approval for the user. TID is forwarded unchanged, and no realUserId
        /// is passed on this call.
        /// </summary>
        public bool CancelMeetedOrApproved(string SFID, string TID, string UserID)
        {
            return dal.CancelMeetedOrApproved(SFID, TID, UserID);
        }

        public bool IsHaveZcy(string userId)
        {
            return dal.IsHaveZcy(userId);
        }

        /// <summary>
        /// The two task-method lookups take the handler before the SFID. This is the reverse of
        /// most methods here, so swapped arguments would still compile.
        /// </summary>
        public string GetDocCurrentTaskMethodStr(string handler,string SFID)
        {
            return dal.GetDocCurrentTaskMethodStr(handler, SFID);
        }

        public string GetDocLastTaskMethodStr(string handler,string SFID)
        {
            return dal.GetDocLastTaskMethodStr(handler, SFID);
        }

        public bool IsHandle(string handler, string SFID)
        {
            return dal.IsHandle(handler, SFID);
        }

        public string GetOrgLinkManByOrgId(string orgId)
        {
            return dal.GetOrgLinkManByOrgId(orgId);
        }

        public string GetUserByOrgId(string OrgId)
        {
            return dal.GetUserByOrgId(OrgId);
        }

        /// <summary>
        /// Takes no arguments and returns the data layer's table of sent documents. The title lists
        /// below narrow it by userId and, for folders, by FolderId.
        /// </summary>
        public DataTable GetSendedSFTitle()
        {
            return dal.GetSendedSFTitle();
        }

        public DataTable GetViewSFTitle(string userId)
        {
            return dal.GetViewSFTitle(userId);
        }

        public DataTable GetDealSFTitle(string userId)
        {
            return dal.GetDealSFTitle(userId);
        }

        public DataTable GetViewFoldeSFTitle(string userId, string FolderId)
        {
            return dal.GetViewFoldeSFTitle(userId, FolderId);
        }

   

    }
}
