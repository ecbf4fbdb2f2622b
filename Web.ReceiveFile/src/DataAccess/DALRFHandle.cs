/*
 * Reads and writes received-document records: the main row in OA_RF_Docs_new, per-recipient rows
 * in OA_RF_ReceiveUser_new, attachment rows in P_BT_Attachments and acknowledgement rows in
 * OA_RF_SFRecord. It also sends mail and reads session and application values through the current
 * HttpContext. Most queries go through DBHelper with bound SqlParameters. Recipient rows are
 * handled in two calls: GetPassRounderSqlStr or GetModifyPassRounderSqlStr only builds a SQL
 * batch, and InsertPassRounder or GetModifyPassRounder then executes it. A document is set to
 * FileStatus 2 by RFTransact and ReStartPassRond, and to FileStatus 3 with IsOnceStop 1 by
 * StopPassRound, which also stores the answer snapshots that the after-stop readers parse. Each
 * recipient's answer is written by WriteSignAdvice, whose BackStatus and WriteBackType values are
 * the filters the feedback readers use.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.Mail;
using System.Collections;
using System.IO;
using SolreNix.Common;
using Web.ReceiveFile.Common;
using Web.SendFile.Business;

namespace Web.ReceiveFile.DataAccess
{
    /// <summary>
    /// DALRFHandle 的摘要说明。
    /// </summary>
    public class DALRFHandle : DataAccessBase
    {

        /// <summary>
        /// 根据RFId获得收文信息
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal DataSet GetRFInfoByRFId(string RFID)
        {
            // Returns the helper's whole DataSet rather than a table, so callers read Tables[0]
            // themselves; the empty DataSet created here is simply replaced by the query result.
            DataSet ds = new DataSet();

            string strSql = "select * from OA_RF_Docs_new where RFID=@RFID";

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            ds = DBHelper.ExecuteDataSet(strSql, parameters);

            return ds;
        }

        /// <summary>
        /// 判断登录用户是否有发文管理权限
        /// </summary>
        /// <param name="PurviewStr"></param>
        /// <returns></returns>
        internal bool IsAllowRF(string PurviewStr, out string OrgId, out string OrgName, out int ManageScope)
        {
            // Trimming matters because the match below is a substring test, and an empty string
            // after trimming is found at index 0 of any purview text, so the first session entry
            // would match.
            PurviewStr = PurviewStr.Trim();
            // Each element of this session list is a string[]: slot 0 is the purview text searched
            // below, slot 1 feeds OrgId, slot 2 OrgName and slot 3 ManageScope.
            ArrayList arrPurview = GetUserPurview();
            // The out values are set before any branch, so they are defined on the redirect path
            // and when nothing matches: null, null and 0.
            OrgId = null;
            OrgName = null;
            ManageScope = 0;
            if (arrPurview == null)
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpApplication ap = context.ApplicationInstance;
                // A missing session list sends the browser to the session-timeout page under the
                // OA_Root application value, and the method reports false.
                ap.Response.Redirect(ap.Application["OA_Root"].ToString() + "pub\\OA_SessionTimeOut.aspx");
                return false;
            }
            else
            {
                // A one-slot array of string[] is used as a buffer: CopyTo(i, Purviews, 0, 1)
                // copies element i into slot 0, which yields the same string[] reference as
                // arrPurview[i].
                Array Purviews = Array.CreateInstance(typeof(string[]), 1);
                for (int i = 0; i < arrPurview.Count; i++)
                {
                    arrPurview.CopyTo(i, Purviews, 0, 1);
                    // The new string[6] is overwritten at once by the copied element, so its size
                    // places no limit on the entry that is read.
                    string[] userPurView = new string[6];
                    userPurView = (string[])Purviews.GetValue(0);

                    // The first entry whose slot 0 contains PurviewStr wins. Example: for entries
                    // with slot 0 "A" and "ABC", PurviewStr "B" skips the first and stops at the
                    // second.
                    if (userPurView[0].IndexOf(PurviewStr) >= 0)
                    {
                        // int.Parse throws on a non-numeric slot 3, so a malformed matching entry
                        // raises an exception instead of producing false.
                        ManageScope = int.Parse(userPurView[3]);
                        // Scope 0 still grants access but leaves OrgId and OrgName null; only a
                        // non-zero scope fills them from slots 1 and 2.
                        if (ManageScope != 0)
                        {
                            OrgId = userPurView[1];
                            OrgName = userPurView[2];
                        }

                        return true;
                    }
                }

                // Reached only when no entry's purview text contains PurviewStr.
                return false;
            }

        }

        /// <summary>
        /// 取出SES
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetUserPurview()
        {
            // Static so it can be used without an instance; it reads through HttpContext.Current,
            // so it needs a current HTTP request that has session state.
            System.Collections.ArrayList objRetArr;
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            System.Web.HttpApplication ap = context.ApplicationInstance;

            // An absent key gives null, which IsAllowRF treats as an expired session; any other
            // stored value is cast, and a value that is not an ArrayList throws
            // InvalidCastException.
            if (ap.Session["OA_UserPurview"] == null)
                objRetArr = null;
            else
                objRetArr = (System.Collections.ArrayList)(ap.Session["OA_UserPurview"]);

            return objRetArr;
        }

        /// <summary>
        /// 向原文数据库操作
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal bool AddRFDocs(RFDatas data, string SFID, string userId, string realUserId)
        {
            // Inserts a new received-document row through the OA_RF_AddRFDocs stored procedure and
            // reports success from the helper's out value.
            bool beSuccess = false;

            string strRemark = "";
            // When the acting user differs from the real user, a bracketed remark records userId,
            // realUserId and the current time; otherwise the remark stays empty.
            if (userId != realUserId)
            {
                strRemark = "[收文登记："
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            // Thirty-four typed parameters whose names the procedure binds to. Values are assigned
            // by index below, so inserting or reordering an entry here shifts every later
            // assignment.
            SqlParameter[] parameters ={
										   new SqlParameter("@RFId",SqlDbType.VarChar),
										   new SqlParameter("@OrgID",SqlDbType.NVarChar),
			                               new SqlParameter("@OrgName",SqlDbType.NVarChar),
										   new SqlParameter("@FolderId",SqlDbType.VarChar),
										   new SqlParameter("@FileStatus",SqlDbType.Int),
										   new SqlParameter("@EmailRequired",SqlDbType.Bit),
										   new SqlParameter("@AttachmentRequired",SqlDbType.Bit),
										   new SqlParameter("@ImpRequired",SqlDbType.Bit),
										   new SqlParameter("@SmsRequired",SqlDbType.Bit),
										   new SqlParameter("@OCSRequired",SqlDbType.Bit),
										   new SqlParameter("@BackRequired",SqlDbType.Bit),
										   new SqlParameter("@PriorLevel",SqlDbType.Bit),
										   new SqlParameter("@Title",SqlDbType.VarChar),
										   new SqlParameter("@KeyWords",SqlDbType.VarChar),
										   new SqlParameter("@Description",SqlDbType.VarChar),
										   new SqlParameter("@AuthorId",SqlDbType.NVarChar),
										   new SqlParameter("@Author",SqlDbType.NVarChar),
										   new SqlParameter("@CreatTime",SqlDbType.DateTime),
										   new SqlParameter("@Jiguan",SqlDbType.VarChar),
										   new SqlParameter("@ZongHao",SqlDbType.Int),
										   new SqlParameter("@ShouWenDate",SqlDbType.DateTime),
										   new SqlParameter("@MiJi",SqlDbType.VarChar),
										   new SqlParameter("@WenHao",SqlDbType.VarChar),
										   new SqlParameter("@AnJuanHao",SqlDbType.VarChar),
										   new SqlParameter("@NiBanUserId",SqlDbType.NVarChar),
										   new SqlParameter("@NiBanName",SqlDbType.NVarChar),
										   new SqlParameter("@NiBan",SqlDbType.VarChar),
										   new SqlParameter("@NiBanDate",SqlDbType.DateTime),
										   new SqlParameter("@create_user",SqlDbType.NVarChar),
										   new SqlParameter("@create_time",SqlDbType.DateTime),
										   new SqlParameter("@BackState",SqlDbType.Int),
										   new SqlParameter("@IssueScope",SqlDbType.NVarChar),
										   new SqlParameter("@SFID",SqlDbType.VarChar),
										   new SqlParameter("@remark",SqlDbType.VarChar)
									   };
            // Each index lines up with the array above: 0 is @RFId, 31 @IssueScope, 32 @SFID and
            // 33 @remark. @Jiguan takes data.Jiguang and @MiJi takes data.Miji, as the properties
            // are named.
            parameters[0].Value = data.RFID;
            parameters[1].Value = data.OrgID;
            parameters[2].Value = data.OrgName;
            parameters[3].Value = data.FolderId;
            parameters[4].Value = data.FileStatus;
            parameters[5].Value = data.EmailRequired;
            parameters[6].Value = data.AttachmentRequired;
            parameters[7].Value = data.ImpRequired;
            parameters[8].Value = data.SmsRequired;
            parameters[9].Value = data.OCSRequired;
            parameters[10].Value = data.BackRequired;
            parameters[11].Value = data.PriorLevel;
            parameters[12].Value = data.Title;
            parameters[13].Value = data.KeyWords;
            parameters[14].Value = data.Description;
            parameters[15].Value = data.AuthorId;
            parameters[16].Value = data.Author;
            parameters[17].Value = data.CreatTime;
            parameters[18].Value = data.Jiguang;
            parameters[19].Value = data.ZongHao;
            parameters[20].Value = data.ShouWenDate;
            parameters[21].Value = data.Miji;
            parameters[22].Value = data.Wenhao;
            parameters[23].Value = data.AnJuanHao;
            parameters[24].Value = data.NiBanUserId;
            parameters[25].Value = data.NiBanName;
            parameters[26].Value = data.NiBan;
            parameters[27].Value = data.NiBanDate;
            parameters[28].Value = data.create_user;
            parameters[29].Value = data.create_time;
            parameters[30].Value = data.BackState;
            parameters[31].Value = data.IssueScope;
            parameters[32].Value = SFID;
            parameters[33].Value = strRemark;

            int iResult = 0;
            //输出的返回值
            SqlParameter spOut = new SqlParameter("@outValueNum", SqlDbType.BigInt);
            // The output parameter is passed separately from the input array; success depends only
            // on iResult from RunProcedure being above zero, so 0 or a negative value gives false.
            spOut.Direction = ParameterDirection.Output;
            DBHelper.RunProcedure("OA_RF_AddRFDocs", parameters, spOut, out iResult);

            if (iResult > 0)
            {
                beSuccess = true;
            }

            return beSuccess;
        }

        /// <summary>
        /// Looks up the attachment id of a template; only the first matching row is used, and a
        /// template with no attachment makes Rows[0] throw instead of returning the empty string.
        /// </summary>
        internal string GetAttachmentsID(string TempID)
        {
            string AttachmentId = string.Empty;
            string strSql = "select AttachmentID from P_BT_Attachments where ObjectTableName='OA_SF_DocTemplate'";
            strSql += " and ObjectID=@TempID";

            DbParameter[] parameters ={
										  new SqlParameter("@TempID",TempID)
									  };

            AttachmentId = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString();

            return AttachmentId;
        }

        /// <summary>
        /// 通过RFID获得相应的OrgID和OrgName
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        internal DataTable GetOrgInfoByRFID(string RFID)
        {
            // Returns the OrgId and OrgName columns of the matching document; an unknown RFID
            // yields an empty table, not null.
            string str = "select OrgId,OrgName from OA_RF_Docs_new where RFID = @RFID";
            DataTable dt = new DataTable();
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            dt = DBHelper.ExecuteDataSet(str, parameters).Tables[0];
            return dt;
        }

        /// <summary>
        /// 通过收文ID获取收文信息
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        internal DataTable GetRFInfoById(string RFID)
        {
            DataTable dt = new DataTable();

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            // Inner join with OA_SF_Folder: a document whose FolderId has no folder row returns no
            // rows, so callers see it as missing. FolderName is the only column taken from the
            // folder table.
            string strSql = " Select doc.RFId,doc.OrgID,doc.OrgName,doc.SaveDeadlineId,doc.ArchivesClassId,doc.FolderId,doc.FileStatus,doc.OCSRequired,";
            strSql += " doc.EmailRequired,doc.AttachmentRequired,doc.PriorLevel,doc.BackRequired,doc.ImpRequired,doc.SmsRequired,doc.Title,";
            strSql += " doc.KeyWords,doc.Description,doc.Author,doc.AuthorId,doc.CreatTime,doc.Jiguang,doc.ZongHao,doc.Miji,doc.strHandleResult,";
            strSql += " doc.Wenhao,doc.ShouWenDate,doc.AnJuanHao,doc.NiBanUserId,doc.NiBanDate,doc.NiBanName,doc.NiBan,doc.remark,doc.strLeaderAdvice,";
            strSql += " doc.last_update_time,doc.last_update_user,doc.create_time,doc.create_user,f.FolderName,doc.IssueScope,doc.IsOnceStop";
            strSql += " From OA_RF_Docs_new doc,OA_SF_Folder f Where doc.FolderId=f.FolderId And doc.RFId=@RFID";

            dt = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0];

            return dt;
        }

        /// <summary>
        /// 读取收文领导批示信息
        /// <param name="SFId">收文ID</param>
        /// <returns></returns>
        /// </summary>
        public ArrayList GetAfterStopLeaderAdvice(string RFId)
        {
            // Parses the stored strLeaderAdvice snapshot in the format GetAllLeaderAdvice
            // produces: entries joined by '_' and fields joined by ','.
            ArrayList thisRet = new ArrayList();
            string adivice = "";
            string strSql = " Select strLeaderAdvice From OA_RF_Docs_new Where RFId=@RFId";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",RFId ?? "")
									  };
            // The reader is checked for null before use and closed after the last row.
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    adivice = dr["strLeaderAdvice"].ToString();
                    // An empty column adds nothing, so a blank value yields an empty list rather
                    // than a list holding one empty entry.
                    if ((adivice != "") && (adivice != null))
                    {
                        // Example: "u1,D1,N1,t1,ok_u2,D2,N2,t2,done" gives two string[5] arrays.
                        // GetAllLeaderAdvice turns ASCII commas inside the content into full-width
                        // ones, which keeps each entry at five fields when split on ','.
                        string[] aAdivice = adivice.Split(new Char[] { '_' });
                        for (int k = 0; k < aAdivice.Length; k++)
                        {
                            //以逗号为分隔符拆分
                            string[] aRet = aAdivice[k].Split(new Char[] { ',' });
                            thisRet.Add(aRet);
                        }
                    }
                }
                dr.Close();
            }
            return thisRet;
 
        }

        /// <summary>
        /// 读取收文领导批示信息
        /// <param name="SFId">收文ID</param>
        /// <returns></returns>
        /// </summary>
        public ArrayList GetLeaderAdvice(string RFId)
        {
            // Live counterpart of GetAfterStopLeaderAdvice: answered rows (BackStatus 1) of
            // WriteBackType 1, which WriteSignAdvice writes for a non-zero
            // LeaderAdviceOrHandleResult, limited to recipients still at IsOnceStop 0 and ordered
            // by answer date, oldest first.
            ArrayList thisRet = new ArrayList();
            string strSql = "Select UserId,IMPBackDw,IMPBackMan,WriteBackDate,WriteBackContent From OA_RF_ReceiveUser_new Where RFId=@RFId And IsOnceStop =0 And WriteBackType=1 And BackStatus=1 order by WriteBackDate";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",RFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    // The field order UserId, IMPBackDw, IMPBackMan, WriteBackDate,
                    // WriteBackContent matches the split entries of the after-stop readers, so
                    // callers can treat both lists the same way.
                    string[] thisgoal = new string[5];
                    thisgoal[0] = dr["UserId"].ToString();
                    thisgoal[1] = dr["IMPBackDw"].ToString();
                    thisgoal[2] = dr["IMPBackMan"].ToString();
                    thisgoal[3] = dr["WriteBackDate"].ToString();
                    thisgoal[4] = dr["WriteBackContent"].ToString();

                    thisRet.Add(thisgoal);
                }
                dr.Close();
            }
            return thisRet;
        }

        /// <summary>
        /// 读取收文承办内容信息
        /// <param name="SFId">收文ID</param>
        /// <returns></returns>
        /// </summary>
        public ArrayList GetAfterStopHandleResult(string RFId)
        {
            // Same parsing as GetAfterStopLeaderAdvice, applied to the strHandleResult snapshot,
            // whose format GetAllHandleResult produces.
            ArrayList thisRet = new ArrayList();
            string strhandleResult = "";
            string strSql = " Select strHandleResult From OA_RF_Docs_new Where RFId=@RFId";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",RFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    strhandleResult = dr["strHandleResult"].ToString();
                    if ((strhandleResult != "") && (strhandleResult != null))
                    {
                        string[] thisStrhandleResult = strhandleResult.Split(new Char[] { '_' });
                        for (int k = 0; k < thisStrhandleResult.Length; k++)
                        {
                            //以逗号为分隔符拆分
                            string[] thisHandleResult = thisStrhandleResult[k].Split(new Char[] { ',' });
                            thisRet.Add(thisHandleResult);
                        }
                    }
                }
                dr.Close();
            }
            return thisRet;
 
        }

        /// <summary>
        /// 读取收文承办内容信息
        /// <param name="SFId">收文ID</param>
        /// <returns></returns>
        /// </summary>
        public ArrayList GetHandleResult(string RFId)
        {
            // Same as GetLeaderAdvice but for WriteBackType 0, which WriteSignAdvice writes when
            // LeaderAdviceOrHandleResult is 0.
            ArrayList thisRet = new ArrayList();
            string strSql = "Select UserId,IMPBackDw,IMPBackMan,WriteBackDate,WriteBackContent From OA_RF_ReceiveUser_new Where RFId=@RFId and IsOnceStop =0 And WriteBackType=0 And BackStatus=1 order by WriteBackDate";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",RFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    string[] thisgoal = new string[5];
                    thisgoal[0] = dr["UserId"].ToString();
                    thisgoal[1] = dr["IMPBackDw"].ToString();
                    thisgoal[2] = dr["IMPBackMan"].ToString();
                    thisgoal[3] = dr["WriteBackDate"].ToString();
                    thisgoal[4] = dr["WriteBackContent"].ToString();

                    thisRet.Add(thisgoal);
                }
                dr.Close();
            }
            return thisRet;
        }

        /// <summary>
        /// 取中号
        /// </summary>
        /// <param name="OrgId"></param>
        /// <param name="FolderId"></param>
        /// <returns></returns>
        public int GetZongHao(string OrgId, string FolderId)
        {
            // Starts at 1 so the first document in an OrgId and FolderId pair gets number 1.
            int maxNum = 1;
            string strSql = "Select Max(ZongHao)  From OA_RF_Docs_new Where OrgId = @OrgId And FolderId=@FolderId";
            DbParameter[] parameters = {
											new SqlParameter("@OrgId", OrgId),
											new SqlParameter("@FolderId", FolderId)
									   };
            // Any exception, such as a failed query or a maximum that does not convert to int, is
            // swallowed and 1 is returned, so callers cannot tell an error from an empty folder.
            try
            {
                // MAX over no matching rows still returns one row holding DBNull, which keeps the
                // default of 1. Example: an existing maximum of 41 gives 42.
                object obj = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0];
                if (obj != System.DBNull.Value)
                {
                    maxNum = System.Convert.ToInt32(obj) + 1;
                }
            }
            catch
            {
            }
            return maxNum;
        }

        /// <summary>
        /// 通过RFId获取相应的文档
        /// </summary>
        /// <param name="SFId"></param>
        /// <returns></returns>
        internal DataTable GetRFDocByRFID(string RFID)
        {
            // Attachment rows owned by this document with FunctionID '3'; GetNumRFDocByRFID counts
            // the same set, while GetRFAccByRFID and getAttachmentFilePath use '4'.
            DataTable dt = new DataTable();
            DbParameter[] parameters ={
										  new SqlParameter("@RFID", RFID)
									  };

            string strSql = "select * from dbo.P_BT_Attachments where ObjectTableName='OA_RF_Docs_new' and ObjectID=@RFID and FunctionID='3'";

            dt = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0];
            return dt;
        }

        /// <summary>
        /// 通过RFID获取相应的附件
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal ArrayList GetRFAccByRFID(string RFID)
        {
            // Collects only the AttachmentID values of the '4' rows as strings, in the order the
            // reader returns them, since the query has no ORDER BY.
            ArrayList al = new ArrayList();

            DbParameter[] parameters ={
										  new SqlParameter("@RFID", RFID)
									  };

            string strSql = "select * from dbo.P_BT_Attachments where ObjectTableName='OA_RF_Docs_new' and ObjectID=@RFID and FunctionID='4'";

            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);

            if (dr != null)
            {
                while (dr.Read())
                {
                    string att = string.Empty;
                    att = dr["AttachmentID"].ToString();
                    al.Add(att);
                }
                dr.Close();
            }
            return al;
        }

        /// <summary>
        /// 取出传阅人
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal bool GetPassRounder(string thisRFId, out string thisPassRounderIDs, out string thisPassRounderNames)
        {
            // Builds two comma-joined lists from recipients still at IsOnceStop 0, ordered by
            // answer date: user ids wrapped as <u...> and trimmed names. The result is true on
            // every path, so only the out values carry information.
            thisPassRounderIDs = "";
            thisPassRounderNames = "";
            string strSql = " Select UserId,IMPBackMan From OA_RF_ReceiveUser_new Where IsOnceStop =0 and RFId=@RFId order by  WriteBackDate";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",thisRFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (thisPassRounderIDs != "")
                    {
                        thisPassRounderIDs = thisPassRounderIDs + ",";
                    }
                    // Example: rows for users u1 and u2 give "<uu1>,<uu2>", and the name list
                    // holds the names at the same positions, such as "A,B".
                    thisPassRounderIDs = thisPassRounderIDs + "<u" + dr["UserId"].ToString() + ">";

                    if (thisPassRounderNames != "")
                    {
                        thisPassRounderNames = thisPassRounderNames + ",";
                    }
                    thisPassRounderNames = thisPassRounderNames + dr["IMPBackMan"].ToString().Trim();
                }
                dr.Close();
            }
            return true;
        }

        /// <summary>
        /// 取数据库插入语句
        /// </summary>
        /// <param name="thisPassRounderIDs"></param>
        /// <returns></returns>
        internal string GetPassRounderSqlStr(string thisPassRounderIDs, bool ImpRequired, string userName, string userId, string realUserId)
        {
            // Builds but does not run a batch of INSERT statements for new recipient rows. The
            // batch keeps @RFId as a parameter, so InsertPassRounder must execute it with the
            // document id bound.
            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "["
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            string strSql = "";
            // Null or empty ids give an empty batch.
            if ((thisPassRounderIDs != null) && (thisPassRounderIDs != ""))
            {
                // A single trailing ';' is dropped so that Split does not yield an empty final id;
                // "u1;u2;" becomes two ids. Only one is removed, so "u1;;" still yields an empty
                // id.
                if (thisPassRounderIDs.Substring(thisPassRounderIDs.Length - 1) == ";")
                    thisPassRounderIDs = thisPassRounderIDs.Substring(0, thisPassRounderIDs.Length - 1);

                // BUSSFHandle supplies each user's real name and org name; its bool result is not
                // checked, so the out values are used as returned.
                BUSSFHandle thisCode = new BUSSFHandle();

                string[] aUserID = thisPassRounderIDs.Split(new Char[] { ';' });
                for (int k = 0; k < aUserID.Length; k++)
                {
                    // A fresh GUID per row becomes ReceiveUserId, the key that WriteSignAdvice,
                    // CanUpdateHandle and the modify batch later address.
                    string strGUID = Guid.NewGuid().ToString();
                    string strUserID = aUserID[k];
                    string UserOrgName, UserRealName;
                    bool thisReturn = thisCode.GetUserRealNameAndOrgName(strUserID, out UserRealName, out UserOrgName);
                    // IMPStatus starts at -1, or at 0 when ImpRequired is set; WriteSignAdvice
                    // branches on exactly these two values. BackStatus and IsOnceStop start at 0.
                    int beginTransact = -1;
                    int beginStop = 0;
                    if (ImpRequired)
                    {
                        beginTransact = 0;
                    }
                    strSql = strSql + " Insert Into OA_RF_ReceiveUser_new(ReceiveUserId, RFId,UserId,IMPBackDw,IMPBackMan,IMPStatus,BackStatus,IsOnceStop,remark,create_time,create_user)";
                    // Text values are embedded as quoted literals after ToSqlLiteral doubles their
                    // single quotes. DateTime.Now is written in the process's current culture
                    // format, and the server converts that text into create_time.
                    strSql = strSql + "  Values ('" + strGUID + "',@RFId,'" + ToSqlLiteral(strUserID) + "','" + ToSqlLiteral(UserOrgName) + "','" + ToSqlLiteral(UserRealName) + "'," + beginTransact + "," + beginStop + ",0,'" + ToSqlLiteral(strRemark) + "','" + DateTime.Now + "','" + ToSqlLiteral(userName) + "')";
                }
            }
            return strSql;
        }

        /// <summary>
        /// Prepares text for a single-quoted T-SQL literal by doubling each quote, so it's becomes
        /// it''s; null becomes an empty string.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存并发送
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal bool InsertPassRounder(string strSql, string RFID)
        {
            // Runs a batch from GetPassRounderSqlStr, binding @RFId once for all of its inserts;
            // true only when the helper reports more than zero affected rows.
            bool beSuccess = false;

            DbParameter[] parameters ={
										  new SqlParameter("@RFId", RFID)
									  };


            if (DBHelper.ExecuteSql(strSql, parameters) > 0)
            {
                beSuccess = true;
            }
            return beSuccess;
        }

        /// <summary>
        /// 取收文接收人数
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal int GetReceiveNumByRFID(string RFID)
        {
            // A null or empty RFID returns 0 without touching the database; otherwise every
            // recipient row of the document is counted, whatever its IsOnceStop value.
            int receiveNum = 0;
            string strSql = "";
            if (!string.IsNullOrEmpty(RFID))
            {
                strSql = " select count(ReceiveUserId) from OA_RF_ReceiveUser_new where RFId=@RFID";
                DbParameter[] parameters ={
											  new SqlParameter("@RFID",RFID)
										  };
                receiveNum = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString());
            }
            return receiveNum;
        }

        /// <summary>
        /// 取收文已反馈人数
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal int GetReceivedNumByRFID(string RFID)
        {
            // Counts only answered rows (BackStatus 1), also with no IsOnceStop filter; together
            // with GetReceiveNumByRFID it gives answered against total, such as 3 of 5.
            int receivedNum = 0;
            string strSql = "";
            if (!string.IsNullOrEmpty(RFID))
            {
                strSql = " select count(ReceiveUserId) from OA_RF_ReceiveUser_new where RFId=@RFID and BackStatus=1";
                DbParameter[] parameters ={
											  new SqlParameter("@RFID",RFID)
										  };
                receivedNum = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString());
            }
            return receivedNum;
        }

        /// <summary>
        /// 拟办
        /// </summary>
        /// <returns></returns>
        internal bool RFTransact(string NiBanUserId, string NiBanName, DateTime NiBanDate, string NiBanContent, string UserID, string UserName, string RFID, string lastNiBan, string realUserId)
        {
            // Stores the NiBan fields on the document, sets FileStatus to 2 and overwrites remark;
            // true when the helper reports a changed row.
            bool beSuccess = false;

            // The default remark names the user and time; when acting for someone else it is
            // replaced by the bracketed delegation form. In both cases the remark column is
            // overwritten, not appended to.
            string strRemark = "用户ID：" + UserID + "用户：" + UserName + " 修改日期：" + DateTime.Now.ToString();
            if (UserID != realUserId)
            {
                strRemark = "[拟办："
                                + UserID
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            string strSql = "";
            strSql += " Update OA_RF_Docs_new ";
            strSql += " Set";
            strSql += " NiBanUserId=@NiBanUserId,NiBanName=@NiBanName,NiBan=@NiBan,";
            strSql += " NiBanDate=@NiBanDate,";
            strSql += " remark =@Remark,FileStatus=2,";
            strSql += " last_update_time=@NowTime,last_update_user=@UserName";
            strSql += " Where RFId = @RFID";

            // Null strings become empty strings before binding; @NowTime is bound as text from
            // DateTime.Now, so its conversion to last_update_time happens on the server.
            DbParameter[] parameters ={
										  new SqlParameter("@NiBanUserId",NiBanUserId ?? ""),
										  new SqlParameter("@NiBanName",NiBanName ?? ""),
										  new SqlParameter("@NiBan",NiBanContent ?? ""),
										  new SqlParameter("@NiBanDate",NiBanDate),
										  new SqlParameter("@Remark",strRemark),
										  new SqlParameter("@NowTime",DateTime.Now.ToString()),
										  new SqlParameter("@UserName",UserName ?? ""),
										  new SqlParameter("@RFID",RFID ?? "")
									  };

            if (DBHelper.ExecuteSql(strSql, parameters) > 0)
            {
                beSuccess = true;
            }
            return beSuccess;
        }

        /// <summary>
        /// 放弃拟办
        /// </summary>
        /// <returns></returns>
        internal bool GiveUpTransact(string RFID, string UserId, string realUserId)
        {
            bool beSuccess = false;

            string strRemark = "";
            if (UserId != realUserId)
            {
                strRemark = "[放弃拟办："
                                + UserId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            // Two UPDATEs in one batch cover both states of the column: the first appends
            // ','+UserId when CancelTransactUserIds has a value, the second sets it when NULL, so
            // exactly one applies to the row. Example: NULL then u1 gives "u1", then u2 gives
            // "u1,u2"; GetNibanRFTitle reads this list.
            string strSql = "Update OA_RF_Docs_new Set remark=remark+@Remark,CancelTransactUserIds=CancelTransactUserIds+','+@UserId Where RFId=@RFID And (CancelTransactUserIds Is not Null)";
            strSql += " Update OA_RF_Docs_new Set remark=remark+@Remark,CancelTransactUserIds=@UserId Where RFId=@RFID And CancelTransactUserIds Is Null";

            DbParameter[] parameters ={
										  new SqlParameter("@Remark",strRemark),
										  new SqlParameter("@UserId",UserId ?? ""),
										  new SqlParameter("@RFID",RFID ?? "")
									  };

            // True when the helper's count for the batch is above zero.
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0)
                beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// 取用户的邮件地址和手机号码
        /// </summary>
        /// <returns></returns>
        internal bool GetEmailAndMobile(string UserIds, out string EmailAdrrLis, out string MobileList)
        {
            // Both out values start empty, so they are defined on every return path, including a
            // false result.
            EmailAdrrLis = "";
            MobileList = "";
            // Accepts several id forms: every '>' is removed, items are split on ',' and trimmed,
            // the N of an N'...' prefix is dropped, and surrounding single quotes are removed with
            // doubled quotes collapsed. Example: "N'a', 'b''c'" yields a and b'c.
            UserIds = UserIds.Replace(">", "");
            string[] idItems = UserIds.Split(new Char[] { ',' });
            ArrayList idParams = new ArrayList();
            string inList = "";
            for (int i = 0; i < idItems.Length; i++)
            {
                string id = idItems[i].Trim();
                if (id.StartsWith("N'"))
                {
                    id = id.Substring(1);
                }
                if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                {
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                }
                if (id == "")
                {
                    continue;
                }
                if (inList != "")
                {
                    inList += ",";
                }
                // Each id gets its own parameter named by the loop index, so skipped blanks leave
                // gaps: "a,,b" binds @UserId0 and @UserId2. The IN list holds only these
                // placeholders.
                inList += "@UserId" + i;
                idParams.Add(new SqlParameter("@UserId" + i, id));
            }
            // With no usable id no query runs and the result is false.
            if (inList == "")
            {
                return false;
            }
            DbParameter[] parameters = (DbParameter[])idParams.ToArray(typeof(DbParameter));
            // Email comes from otheremail when effectemail is '1', otherwise from the login name
            // with a fixed domain suffix; only rows of the active-users view are searched.
            string strSql = " Select  (CASE  WHEN VIEW_OA_System_ActiveUsers.effectemail = '1'  THEN VIEW_OA_System_ActiveUsers.otheremail ELSE VIEW_OA_System_ActiveUsers.loginname + '@corp.example' END ) as Email,MobileNumber  From VIEW_OA_System_ActiveUsers Where UserID in (" + inList + ")";
            IDataReader dr = null;
            try
            {
                dr = DBHelper.ExecuteReader(strSql, parameters);
                // Rows come back in no set order; emails are joined with ';' and mobile numbers
                // with ',', and DBNull values add nothing.
                while (dr.Read())
                {
                    if (dr["Email"] != System.DBNull.Value)
                    {
                        if ((EmailAdrrLis != null) && (EmailAdrrLis != ""))
                        {
                            EmailAdrrLis = EmailAdrrLis + ";";
                        }
                        if (dr["Email"].ToString() != "")
                        {
                            EmailAdrrLis = EmailAdrrLis + dr["Email"].ToString();
                        }
                    }

                    if (dr["MobileNumber"] != System.DBNull.Value)
                    {
                        if ((MobileList != null) && (MobileList != ""))
                        {
                            MobileList = MobileList + ",";
                        }
                        if (dr["MobileNumber"].ToString() != "")
                        {
                            MobileList = MobileList + dr["MobileNumber"].ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure returns false; values read before the failure stay in the out
                // strings.
                return false;
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                }
            }
            // True even when no user matched, in which case both lists are empty.
            return true;
        }

        /// <summary>
        /// 发送带附件的邮件
        /// </summary>
        /// <returns></returns>
        internal int OA_SendMailAndAttachment(string sender, string RecAdressList, string Subject, string TextBody, string HTMLBody, bool prior, string RFID)
        {
            // Returns 0 after a successful send, and -1 for a null or empty recipient list or any
            // error thrown by the send; the mail body is plain text.
            if ((RecAdressList != "") && (RecAdressList != null))
            {
                MailMessage mail = new MailMessage();
                mail.From = sender;
                mail.To = RecAdressList;
                mail.Subject = Subject;
                mail.Body = TextBody;
                mail.BodyFormat = MailFormat.Text;
                if (prior)
                {
                    mail.Priority = MailPriority.High;
                }

                // The document's '4' attachments are written to temporary files first; a null
                // result means that writing failed, and the mail is then sent without attachments.
                ArrayList attachFiles = getAttachmentFilePath(RFID);
                if (attachFiles != null)
                {
                    for (int k = 0; k < attachFiles.Count; k++)
                    {
                        mail.Attachments.Add(new MailAttachment(attachFiles[k].ToString()));
                    }
                }

                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpApplication ap = context.ApplicationInstance;
                // SmtpMail.SmtpServer is static, so the value taken from the OA_SmtpServer
                // application setting applies to this send and remains set for later sends in the
                // process.
                SmtpMail.SmtpServer = ap.Application["OA_SmtpServer"].ToString();
                try
                {
                    SmtpMail.Send(mail);
                }
                catch
                {
                    return -1;
                }
                finally
                {
                    //发送后删除临时文件
                    if (attachFiles != null)
                    {
                        // This finally block deletes the temporary files whether the send
                        // succeeded or threw, so they are removed before the method returns.
                        for (int k = 0; k < attachFiles.Count; k++)
                        {
                            File.Delete(attachFiles[k].ToString());
                        }
                    }
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 发送带附件的邮件
        /// </summary>
        /// <returns></returns>
        internal int OA_SendMailAndAttachment(string sender, string RecAdressList, string Subject, string TextBody, string HTMLBody, bool prior, string ID, string TableName, string FieldName)
        {
            // Same flow as the RFID overload, but attachments come from any owner table and object
            // id passed in.
            if ((RecAdressList != "") && (RecAdressList != null))
            {
                MailMessage mail = new MailMessage();
                mail.From = sender;
                mail.To = RecAdressList;
                mail.Subject = Subject;
                mail.Body = TextBody;
                mail.BodyFormat = MailFormat.Text;
                if (prior)
                {
                    mail.Priority = MailPriority.High;
                }

                ArrayList attachFiles = getAttachmentFilePath(ID, TableName, FieldName);
                if (attachFiles != null)
                {
                    for (int k = 0; k < attachFiles.Count; k++)
                    {
                        mail.Attachments.Add(new MailAttachment(attachFiles[k].ToString()));
                    }
                }

                // This overload does not assign SmtpMail.SmtpServer, so it uses whatever static
                // server value was last set in the process.
                try
                {
                    SmtpMail.Send(mail);
                }
                catch
                {
                    return -1;
                }
                finally
                {
                    //发送后删除临时文件
                    if (attachFiles != null)
                    {
                        for (int k = 0; k < attachFiles.Count; k++)
                        {
                            File.Delete(attachFiles[k].ToString());
                        }
                    }
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <returns></returns>
        internal int OA_SendEmail(string sender, string RecAdressList, string Subject, string TextBody, string HTMLBody, string AttachmentURL, bool prior)
        {
            // Sends one plain-text mail with an optional single file path as attachment; 0 on
            // success, -1 for empty recipients or a send error. No temporary files are involved,
            // so nothing is deleted afterwards.
            if ((RecAdressList != "") && (RecAdressList != null))
            {
                MailMessage mail = new MailMessage();
                mail.From = sender;
                mail.To = RecAdressList;
                mail.Subject = Subject;
                mail.Body = TextBody;
                mail.BodyFormat = MailFormat.Text;
                if (prior)
                {
                    mail.Priority = MailPriority.High;
                }
                if ((AttachmentURL != "") && (AttachmentURL != string.Empty))
                {
                    mail.Attachments.Add(new MailAttachment(AttachmentURL));
                }

                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpApplication ap = context.ApplicationInstance;
                SmtpMail.SmtpServer = ap.Application["OA_SmtpServer"].ToString();
                try
                {
                    SmtpMail.Send(mail);
                }
                catch
                {
                    return -1;
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <returns></returns>
        internal int OA_SendEmail(string sender, string RecAdressList, string Subject, string TextBody, string HTMLBody, bool prior)
        {
            // Attachment-free variant with the same return codes and the same server lookup from
            // application state.
            if ((RecAdressList != "") && (RecAdressList != null))
            {
                MailMessage mail = new MailMessage();
                mail.From = sender;
                mail.To = RecAdressList;
                mail.Subject = Subject;
                mail.Body = TextBody;
                mail.BodyFormat = MailFormat.Text;
                if (prior)
                {
                    mail.Priority = MailPriority.High;
                }

                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpApplication ap = context.ApplicationInstance;
                SmtpMail.SmtpServer = ap.Application["OA_SmtpServer"].ToString();
                try
                {
                    SmtpMail.Send(mail);
                }
                catch
                {
                    return -1;
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 把收文附件写到临时目录并返回文件路径
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        private ArrayList getAttachmentFilePath(string RFID)
        {
            // Writes each '4' attachment of the document to a file named by AttachmentName in a
            // download folder, and returns the full paths in reader order.
            ArrayList al = new ArrayList();
            // MapPath resolves this relative path against the current request, so the folder
            // depends on the location of the page that calls in.
            string downLoadPath = System.Web.HttpContext.Current.Server.MapPath("../../Documents/SendFile/DownLoad/");
            string strSql = "select * from dbo.P_BT_Attachments where ObjectTableName='OA_RF_Docs_new' and ObjectID=@RFID and FunctionID='4'";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? "")
									  };
            try
            {
                IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
                while (dr.Read())
                {
                    // The path is added before the file is written; if any write fails, the catch
                    // below discards the whole list.
                    string fileName = downLoadPath + dr["AttachmentName"].ToString();
                    al.Add(fileName);
                    // OpenOrCreate opens an existing file of the same name instead of failing, and
                    // the content bytes are written from offset 0.
                    FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                    BinaryWriter bw = new BinaryWriter(fs);
                    // AttachmentContent must hold binary data; a DBNull value makes the cast
                    // throw, and the method then returns null.
                    bw.Write((byte[])dr["AttachmentContent"]);
                    bw.Flush();
                    bw.Close();
                    fs.Close();
                }
                dr.Close();
            }
            catch (Exception)
            {
                // Null signals the failure to the mail methods, which then send without
                // attachments.
                return null;
            }
            return al;
        }

        /// <summary>
        /// 把指定表的附件写到临时目录并返回文件路径
        /// </summary>
        /// <returns></returns>
        private ArrayList getAttachmentFilePath(string ID, string TableName, string FieldName)
        {
            // Same as the RFID overload, with the owner table and object id as parameters;
            // FunctionID stays fixed at '4'.
            ArrayList al = new ArrayList();
            string downLoadPath = System.Web.HttpContext.Current.Server.MapPath("../../Documents/SendFile/DownLoad/");
            string strSql = "select * from dbo.P_BT_Attachments where ObjectTableName=@TableName and ObjectID=@ID and FunctionID='4'";
            DbParameter[] parameters ={
										  new SqlParameter("@TableName",TableName ?? ""),
										  new SqlParameter("@ID",ID ?? "")
									  };
            try
            {
                IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
                while (dr.Read())
                {
                    string fileName = downLoadPath + dr["AttachmentName"].ToString();
                    al.Add(fileName);
                    FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write((byte[])dr["AttachmentContent"]);
                    bw.Flush();
                    bw.Close();
                    fs.Close();
                }
                dr.Close();
            }
            catch (Exception)
            {
                return null;
            }
            return al;
        }

        /// <summary>
        /// 发送即时消息
        /// </summary>
        /// <returns></returns>
        public int OA_SendMSN(string strUserIds, string messagedoc)
        {
            int iResult = -1;
            return iResult;
        }

        /// <summary>
        /// 是否有传阅件可处理
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal bool CanHandle(string userId, string RFID)
        {
            // True when this user has an unanswered (BackStatus 0) recipient row at IsOnceStop 0
            // on the document and the document is at FileStatus 2; any error gives false.
            bool bcanHandle = false;
            try
            {
                //判断该传阅件是否可以拟办
                string strSql2 = " Select Count(ReceiveUser.ReceiveUserId) From OA_RF_ReceiveUser_new ReceiveUser,OA_RF_Docs_new Docs Where ReceiveUser.RFId =@RFID And ReceiveUser.UserId = @UserId and ReceiveUser.IsOnceStop =0 and ReceiveUser.BackStatus=0 And Docs.RFId = ReceiveUser.RFId And Docs.FileStatus=2";
                DbParameter[] parameters ={
											  new SqlParameter("@RFID",RFID ?? ""),
											  new SqlParameter("@UserId",userId ?? "")
										  };
                int iCount = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSql2, parameters).Tables[0].Rows[0][0].ToString());
                if (iCount > 0) bcanHandle = true;
            }
            catch
            {
                bcanHandle = false;
            }
            return bcanHandle;
        }

        /// <summary>
        /// 是否有传阅件可处理，并返回传阅件
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal DataTable CanUpdateHandle(string userId, string RFID, string receiveUserId)
        {
            // Returns the content, type and IMPStatus of an already answered row, for showing or
            // editing an existing answer.
            DataTable dt = new DataTable();

            string strSql = " Select ReceiveUser.WriteBackContent,ReceiveUser.WriteBackType,ReceiveUser.IMPStatus ";

            // An empty receiveUserId selects by document and user; any other value, null included,
            // selects by ReceiveUserId alone, and null is bound as "" there, so it finds no rows.
            // All three parameters are always bound, even where the query text does not use them.
            if (receiveUserId == "")
            {
                strSql = strSql + " From OA_RF_ReceiveUser_new ReceiveUser,OA_RF_Docs_new Docs Where ReceiveUser.RFId =@RFID And ReceiveUser.UserId = @UserId ";
                // Both branches require IsOnceStop 0, BackStatus 1 and the joined document at
                // FileStatus 2.
                strSql += " and ReceiveUser.IsOnceStop =0 and ReceiveUser.BackStatus=1 And Docs.RFId = ReceiveUser.RFId And Docs.FileStatus=2";
            }
            else
            {
                strSql = strSql + " From OA_RF_ReceiveUser_new ReceiveUser,OA_RF_Docs_new Docs Where ReceiveUser.ReceiveUserId = @ReceiveUserId ";
                strSql += " and ReceiveUser.IsOnceStop =0 and ReceiveUser.BackStatus=1 And Docs.RFId = ReceiveUser.RFId And Docs.FileStatus=2";
            }

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? ""),
										  new SqlParameter("@UserId",userId ?? ""),
										  new SqlParameter("@ReceiveUserId",receiveUserId ?? "")
									  };

            dt = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0];

            return dt;
        }

        /// <summary>
        /// 保存并退回
        /// </summary>
        /// <param name="Content"></param>
        /// <param name="LeaderAdviceOrHandleResult"></param>
        /// <param name="UserID"></param>
        /// <param name="UserName"></param>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal bool WriteSignAdvice(string Content, int LeaderAdviceOrHandleResult, string UserID, string UserName, string RFID, string realUserId, string receiveUserId)
        {
            bool beSuccess = false;

            string strRemark = "";
            if (UserID != realUserId)
            {
                strRemark = "["
                                + UserID
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            string nowTime = System.DateTime.Now.ToString();
            string modifyText = "";
            // LeaderAdviceOrHandleResult 0 gives WriteBackType 0 with one label, and any other
            // value gives WriteBackType 1 with the other; GetHandleResult and GetLeaderAdvice
            // split the answers on this type.
            string WriteBackType = "0";
            //修改内容
            if (LeaderAdviceOrHandleResult == 0)
            {
                modifyText = "承办结果： ";
                WriteBackType = "0";
            }
            else
            {
                modifyText = "领导批示： ";
                WriteBackType = "1";
            }
            // This assignment replaces any delegation remark built above; the stored remark is the
            // user id, name, time, kind label and the content itself.
            strRemark = "用户ID：" + UserID + "用户：" + UserName + " 日期：" + nowTime + modifyText + Content;
            // The batch reads the row's current IMPStatus and BackStatus into T-SQL variables and
            // branches on them, so the decision is made on the server within one round trip.
            string strSql = " Declare @oldIMPStatus int ";
            strSql += " Declare @oldBackStatus int ";
            strSql += " Select @oldIMPStatus=IMPStatus,@oldBackStatus=BackStatus From OA_RF_ReceiveUser_new Where ReceiveUserId=@ReceiveUserId";
            // First answer (BackStatus 0): sets BackStatus 1, the answer date, type and content.
            // IMPStatus 0 also becomes 1, and -1 stays as it is; any other IMPStatus value leads
            // to no update.
            strSql += " if @oldBackStatus=0 ";
            strSql += " Begin";
            strSql += " if @oldIMPStatus=-1 ";
            strSql += " Begin";
            strSql += " Update OA_RF_ReceiveUser_new ";
            strSql += " Set";
            strSql += " BackStatus=1,WriteBackDate=@NowTime,";
            // WriteBackType is concatenated as the fixed text 0 or 1 chosen above, never as caller
            // text.
            strSql += " WriteBackType=" + WriteBackType + ",WriteBackContent=@Content,";
            strSql += " remark = @Remark,";
            strSql += " last_update_time=@NowTime,last_update_user=@UserName";
            strSql += " Where ReceiveUserId=@ReceiveUserId";
            strSql += " End";
            strSql += " if @oldIMPStatus=0 ";
            strSql += " Begin";
            strSql += " Update OA_RF_ReceiveUser_new ";
            strSql += " Set";
            strSql += " IMPStatus=1,BackStatus=1,WriteBackDate=@NowTime,";
            strSql += " WriteBackType=" + WriteBackType + ",WriteBackContent=@Content,";
            strSql += " remark = @Remark,";
            strSql += " last_update_time=@NowTime,last_update_user=@UserName";
            strSql += " Where ReceiveUserId=@ReceiveUserId";
            strSql += " End";
            strSql += " End";
            // Already answered (BackStatus 1): only the date, content and audit fields change,
            // WriteBackType keeps its first value, and the new remark is appended after the old
            // one is converted to varchar(1000).
            strSql += " if @oldBackStatus=1 ";
            strSql += " Begin";
            strSql += " Update OA_RF_ReceiveUser_new ";
            strSql += " Set";
            strSql += " WriteBackDate=@NowTime,";
            strSql += " WriteBackContent=@Content,";
            strSql += " remark = Convert(varchar(1000),remark) + @Remark,";
            strSql += " last_update_time=@NowTime,last_update_user=@UserName";
            strSql += " Where ReceiveUserId=@ReceiveUserId";            
            strSql += " End";

            DbParameter[] parameters ={
										  new SqlParameter("@ReceiveUserId",receiveUserId ?? ""),
										  new SqlParameter("@NowTime",nowTime),
										  new SqlParameter("@Content",Content ?? ""),
										  new SqlParameter("@Remark",strRemark),
										  new SqlParameter("@UserName",UserName ?? "")
									  };
            
            // An unknown ReceiveUserId leaves both variables NULL, so no branch runs and no row is
            // updated.
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0)
                beSuccess = true;

            return beSuccess;
        }

        //修改发消息给拟办人
        /// <summary>
        /// 发送提醒
        /// </summary>
        /// <param name="message"></param>
        /// <param name="RFID"></param>
        /// <param name="userID"></param>
        /// <param name="userName"></param>
        /// <param name="dbsy"></param>
        /// <param name="lcsnotify"></param>
        internal void SendNotify(string message, string RFID, string userID, string userName, bool dbsy, bool lcsnotify)
        {
            //发送消息
            string Subject = "";
            // Optionally inserts a task row into OA_ImpTask and optionally passes a message to
            // OA_SendMSN; the message argument is used only for the second.
            DateTime nowTime = DateTime.Now;
            int impKind = 5;

            // The same link, carrying the RFID and fixed paging values, serves as both the handle
            // link and the detail link.
            string handLink = "ReceiveFile/OA_RF_FilePassRoudManae.aspx?RFID=" + RFID + "&pageNo=1&PageSizeIndex=0&OrgIndex=0";
            string detailLink = handLink;
            string NiBanMan = userID;
            // Only the title out value from this lookup is used; the subject becomes the module
            // label plus that title.
            FindRFPassRoundAdminID(RFID, out Subject);
            Subject = "收文管理：" + Subject;

            if (dbsy)
            {
                string strSql = "";
                // The task row starts with PriorLevel 0 and IMPStatus 0; ImpKindId is inserted as
                // the literal value of impKind, while the other values are bound.
                strSql = "insert into OA_ImpTask (PriorLevel,Title,Author,AuthorId,CreatTime,ImpKindId,HandleLink,DetailLink,IMPStatus)";
                strSql += " values(0,@Title,@Author,@AuthorId,@CreatTime," + impKind + ",@HandleLink,@DetailLink,0)";
                DbParameter[] parameters ={
											  new SqlParameter("@Title",Subject),
											  new SqlParameter("@Author",userName ?? ""),
											  new SqlParameter("@AuthorId",userID ?? ""),
											  new SqlParameter("@CreatTime",nowTime),
											  new SqlParameter("@HandleLink",handLink),
											  new SqlParameter("@DetailLink",detailLink)
										  };
                DBHelper.ExecuteSql(strSql, parameters);
            }

            if (lcsnotify)
            {
                // The instant message is the given text followed by the subject in quotes.
                string strNetMeg = message + " 标题：\"" + Subject + "\"";
                OA_SendMSN(userID, strNetMeg);
            }
        }

        /// <summary>
        /// Reads Title and AuthorId of one document: the title goes to the out value and AuthorId
        /// is returned. The Tables.Count check does not cover an empty table, so an RFID with no
        /// row throws on Rows[0].
        /// </summary>
        private string FindRFPassRoundAdminID(string RFID, out string title)
        {
            title = "";
            string NiBanMan = "";
            string str = "select RFId ,Title ,AuthorId from OA_RF_Docs_new where RFId = @RFID";

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            DataSet ds = new DataSet();
            ds = DBHelper.ExecuteDataSet(str, parameters);
            if (ds.Tables.Count > 0)
            {
                title = ds.Tables[0].Rows[0]["Title"].ToString();
                NiBanMan = ds.Tables[0].Rows[0]["AuthorId"].ToString();
            }
            return NiBanMan;
        }

        /// <summary>
        ///发送文档传阅
        /// </summary>
        /// <param name="RFID"></param>
        /// <param name="UserName"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        internal bool ReStartPassRond(string RFID, string UserName, string userId, string realUserId)
        {
            // Sets the document back to FileStatus 2, records the update time and user and appends
            // the delegation remark, which is empty when acting as oneself; IsOnceStop is not
            // changed here.
            bool beSuccess = false;

            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "[重新启动："
                             + userId
                             + "授权"
                             + realUserId
                             + "操作-"
                             + DateTime.Now.ToString()
                             + "]";
            }

            string nowTime = System.DateTime.Now.ToString();
            string strSql = " Update OA_RF_Docs_new Set FileStatus=2, last_update_time=@NowTime,last_update_user=@UserName,";
            strSql = strSql + "remark=remark+@Remark Where RFId = @RFID";
            DbParameter[] parameters ={
										  new SqlParameter("@NowTime",nowTime),
										  new SqlParameter("@UserName",UserName ?? ""),
										  new SqlParameter("@Remark",strRemark),
										  new SqlParameter("@RFID",RFID ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0)
                beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// 更改原文
        /// </summary>
        /// <param name="data"></param>
        /// <param name="userName"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        internal bool UpdateRFDocsByID(RFDatas data, string userName, string userId, string realUserId)
        {
            // Updates a document through the OA_RF_UpdateRFDocs procedure, including IsOnceStop
            // and the two snapshot columns taken from data.
            bool beSuccess = false;

            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "["
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            // Thirty parameters assigned by index below; OrgID, OrgName and the author and
            // creation fields are not in this list, so the procedure receives no values for them.
            SqlParameter[] parameters ={
										   new SqlParameter("@RFId",SqlDbType.VarChar),
										   new SqlParameter("@FolderId",SqlDbType.VarChar),
										   new SqlParameter("@FileStatus",SqlDbType.Int),
										   new SqlParameter("@EmailRequired",SqlDbType.Bit),
										   new SqlParameter("@AttachmentRequired",SqlDbType.Bit),
										   new SqlParameter("@ImpRequired",SqlDbType.Bit),
										   new SqlParameter("@SmsRequired",SqlDbType.Bit),
										   new SqlParameter("@OCSRequired",SqlDbType.Bit),
										   new SqlParameter("@BackRequired",SqlDbType.Bit),
										   new SqlParameter("@PriorLevel",SqlDbType.Bit),
										   new SqlParameter("@Title",SqlDbType.VarChar),
										   new SqlParameter("@KeyWords",SqlDbType.VarChar),
										   new SqlParameter("@Description",SqlDbType.VarChar),
										   new SqlParameter("@Jiguan",SqlDbType.VarChar),
										   new SqlParameter("@ZongHao",SqlDbType.Int),
										   new SqlParameter("@ShouWenDate",SqlDbType.DateTime),
										   new SqlParameter("@MiJi",SqlDbType.VarChar),
										   new SqlParameter("@WenHao",SqlDbType.VarChar),
										   new SqlParameter("@AnJuanHao",SqlDbType.VarChar),
										   new SqlParameter("@NiBanUserId",SqlDbType.NVarChar),
										   new SqlParameter("@NiBanName",SqlDbType.NVarChar),
										   new SqlParameter("@NiBan",SqlDbType.VarChar),
										   new SqlParameter("@NiBanDate",SqlDbType.DateTime),
										   new SqlParameter("@IssueScope",SqlDbType.NVarChar),
										   new SqlParameter("@remark",SqlDbType.VarChar),
										   new SqlParameter("@last_update_time",SqlDbType.DateTime),
										   new SqlParameter("@last_update_user",SqlDbType.NVarChar),
										   new SqlParameter("@IsOnceStop",SqlDbType.Int),
										   new SqlParameter("@strLeaderAdvice",SqlDbType.VarChar),
										   new SqlParameter("@strHandleResult",SqlDbType.VarChar)
									   };
            parameters[0].Value = data.RFID;
            parameters[1].Value = data.FolderId;
            parameters[2].Value = data.FileStatus;
            parameters[3].Value = data.EmailRequired;
            parameters[4].Value = data.AttachmentRequired;
            parameters[5].Value = data.ImpRequired;
            parameters[6].Value = data.SmsRequired;
            parameters[7].Value = data.OCSRequired;
            parameters[8].Value = data.BackRequired;
            parameters[9].Value = data.PriorLevel;
            parameters[10].Value = data.Title;
            parameters[11].Value = data.KeyWords;
            parameters[12].Value = data.Description;
            parameters[13].Value = data.Jiguang;
            parameters[14].Value = data.ZongHao;
            parameters[15].Value = data.ShouWenDate;
            parameters[16].Value = data.Miji;
            parameters[17].Value = data.Wenhao;
            parameters[18].Value = data.AnJuanHao;
            parameters[19].Value = data.NiBanUserId;
            parameters[20].Value = data.NiBanName;
            parameters[21].Value = data.NiBan;
            parameters[22].Value = data.NiBanDate;
            parameters[23].Value = data.IssueScope;
            parameters[24].Value = data.remark;
            parameters[25].Value = data.last_update_time;
            parameters[26].Value = data.last_update_user;
            parameters[27].Value = data.IsOnceStop;
            parameters[28].Value = data.strLeaderAdvice;
            parameters[29].Value = data.strHandleResult;

            int iResult = 0;
            //输出的返回值
            SqlParameter spOut = new SqlParameter("@outValueNum", SqlDbType.BigInt);
            spOut.Direction = ParameterDirection.Output;
            // As in AddRFDocs, success is the helper's out value being above zero.
            DBHelper.RunProcedure("OA_RF_UpdateRFDocs", parameters, spOut, out iResult);
            if (iResult > 0)
            {
                beSuccess = true;
            }
            return beSuccess;
        }

        /// <summary>
        /// 根据原先传阅件人员与现人员的比较，更改传阅件接收人
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        internal bool GetModifyPassRounder(string sql)
        {
            // Executes a batch from GetModifyPassRounderSqlStr as it is, with no parameters, so
            // every value must already be embedded; this is why that builder inlines RFID.
            bool beSuccess = false;

            if (DBHelper.ExecuteSql(sql) > 0)
            {
                beSuccess = true;
            }
            return beSuccess;
        }

        /// <summary>
        /// 构造修改传阅件接收人数据库字符串
        /// </summary>
        /// <param name="oldPassRounderIds"></param>
        /// <param name="NowPassRounderIds"></param>
        /// <param name="userName"></param> 
        /// <returns></returns>
        internal string GetModifyPassRounderSqlStr(string oldUserGuids, string NowUserGuids, string oldPassRounderIds, string NowPassRounderIds, bool ImpRequired, string RFID, string userName, string userId, int FileStatus, string realUserId)
        {
            // Builds a batch that moves the document's recipient rows from the old set to the new
            // one; nothing is executed here.
            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "["
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            string strSql = "";
            string nowTime = System.DateTime.Now.ToString();

            // Only one trailing ';' is trimmed from each id list; the GUID lists are split as
            // given.
            if ((NowPassRounderIds != "") && (NowPassRounderIds != null))
            {
                if (NowPassRounderIds.Substring(NowPassRounderIds.Length - 1) == ";")
                    NowPassRounderIds = NowPassRounderIds.Substring(0, NowPassRounderIds.Length - 1);
            }
            if ((oldPassRounderIds != "") && (oldPassRounderIds != null))
            {
                if (oldPassRounderIds.Substring(oldPassRounderIds.Length - 1) == ";")
                    oldPassRounderIds = oldPassRounderIds.Substring(0, oldPassRounderIds.Length - 1);
            }


            // Ids and GUIDs are split into parallel arrays, and aNowUserGuids[k] is read for every
            // aNowID[k], so NowUserGuids needs at least as many items as NowPassRounderIds.
            string[] aNowID = NowPassRounderIds.Split(new Char[] { ';' });
            string[] aoldID = oldPassRounderIds.Split(new Char[] { ';' });
            string[] aoldUserGuids = oldUserGuids.Split(new Char[] { ';' });
            string[] aNowUserGuids = NowUserGuids.Split(new Char[] { ';' });

            BUSSFHandle thisCode = new BUSSFHandle();
            if ((NowPassRounderIds != "") && (NowPassRounderIds != null))
            {
                for (int k = 0; k < aNowID.Length; k++)
                {
                    // Membership is a substring test on the whole old GUID string. Example: old
                    // GUIDs "g1;g2", new ids "u1;u3" and new GUIDs "g1;x": u1 is kept, u3 gets an
                    // INSERT, and g2 is deleted by the loop below.
                    if ((((oldUserGuids.IndexOf(aNowUserGuids[k]) < 0) || (oldUserGuids == "")) || (oldUserGuids == null)))
                    {
                        string strGUID = Guid.NewGuid().ToString();
                        string orgName = "";
                        string userRealName = "";
                        string UserGuID = aNowID[k].ToString();
                        bool thisReturn = thisCode.GetUserRealNameAndOrgName(UserGuID, out userRealName, out orgName);
                        int beginTransact = -1;
                        int beginStop = 0;
                        if (ImpRequired)
                        {
                            beginTransact = 0;
                        }
                        strSql = strSql + " Insert Into OA_RF_ReceiveUser_new(ReceiveUserId, RFId,UserId,IMPBackDw,IMPBackMan,IMPStatus,BackStatus,IsOnceStop,remark,create_time,create_user)";
                        // Unlike GetPassRounderSqlStr, RFID is embedded as an escaped literal
                        // because this batch runs without parameters; all statements share the one
                        // nowTime string.
                        strSql = strSql + "  Values ('" + strGUID + "','" + ToSqlLiteral(RFID) + "','" + ToSqlLiteral(UserGuID) + "','" + ToSqlLiteral(orgName) + "','" + ToSqlLiteral(userRealName) + "'," + beginTransact + "," + beginStop + ",0,'" + ToSqlLiteral(strRemark) + "','" + nowTime + "','" + ToSqlLiteral(userName) + "')";
                    }
                    else if (FileStatus == 3)
                    {
                        // At FileStatus 3 a kept recipient is marked IsOnceStop 1, which drops it
                        // from the readers in this class that filter on IsOnceStop 0 and adds it
                        // to GetAlreadyPassRoundMan.
                        string thisGuid = aNowUserGuids[k].ToString();
                        //正文已经不传阅，该用户仍然为接收人继续传阅
                        strSql = strSql + " Update OA_RF_ReceiveUser_new Set IsOnceStop = 1, last_update_time = '" + nowTime + "',";
                        strSql = strSql + " remark='" + ToSqlLiteral(strRemark) + "',last_update_user = '" + ToSqlLiteral(userName) + "' ";
                        strSql = strSql + " Where ReceiveUserId='" + ToSqlLiteral(thisGuid) + "'";
                    }
                    else
                    {
                        // Otherwise a kept recipient only gets its audit fields refreshed; remark
                        // is overwritten with the delegation text, which is empty when acting as
                        // oneself.
                        string thisGuid = aNowUserGuids[k].ToString();
                        //正文已经不传阅，该用户仍然为接收人继续传阅
                        strSql = strSql + " Update OA_RF_ReceiveUser_new Set last_update_time = '" + nowTime + "',";
                        strSql = strSql + " remark='" + ToSqlLiteral(strRemark) + "',last_update_user = '" + ToSqlLiteral(userName) + "' ";
                        strSql = strSql + " Where ReceiveUserId='" + ToSqlLiteral(thisGuid) + "'";
                    }
                }
            }

            //删除未传阅住户，为新选住户
            if ((oldUserGuids != "") && (oldUserGuids != null))
            {
                // Old GUIDs missing from the new GUID string are deleted, but only while they are
                // still at IsOnceStop 0, so rows already stopped remain after the recipient set
                // changes.
                for (int k = 0; k < aoldUserGuids.Length; k++)
                {
                    string thisUid = aoldUserGuids[k].ToString();
                    if ((NowUserGuids.IndexOf(aoldUserGuids[k]) < 0) || (NowUserGuids == "") || (NowUserGuids == null))
                    {
                        strSql = strSql + " Delete From OA_RF_ReceiveUser_new Where ReceiveUserId='" + ToSqlLiteral(thisUid) + "'and IsOnceStop = 0 ";
                    }
                }
            }
            return strSql;
        }

        /// <summary>
        /// 取出原接收传阅件人员IDs
        /// </summary>
        /// <param name="RFID"></param>
        internal string GetOldPassRounderIDs(string RFID)
        {
            // Lists current (IsOnceStop 0) recipient user ids joined by ';' in create_time order;
            // the GUID and name variants below use the same filter and the same order.
            string tempStr = "";
            string strSql = " Select UserId From OA_RF_ReceiveUser_new Where RFId=@RFID  And IsOnceStop =0 order by create_time";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tempStr != "")
                    {
                        tempStr += ";";
                    }
                    tempStr += dr["UserId"].ToString();
                }
                dr.Close();
            }
            return tempStr;
        }



        /// <summary>
        /// 取出原接收传阅件人员GUIDs
        /// </summary>
        /// <param name="RFID"></param>
        internal string GetOldPassRounderGuids(string RFID)
        {
            // Same rows as GetOldPassRounderIDs, returning ReceiveUserId values; this is the kind
            // of GUID list GetModifyPassRounderSqlStr compares against.
            string tempStr = "";
            string strSql = " Select ReceiveUserId From OA_RF_ReceiveUser_new Where RFId=@RFID  And IsOnceStop =0 order by create_time";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tempStr != "")
                    {
                        tempStr += ";";
                    }
                    tempStr += dr["ReceiveUserId"].ToString();
                }
                dr.Close();
            }
            return tempStr;
        }

        /// <summary>
        /// 取出原接收传阅件人员姓名
        /// </summary>
        /// <param name="RFID"></param>
        internal string GetOldPassRounderNames(string RFID)
        {
            // Names come from IMPBackMan untrimmed, unlike GetPassRounder and
            // GetAlreadyPassRoundMan, which trim them.
            string tempStr = "";
            string strSql = " Select IMPBackMan From OA_RF_ReceiveUser_new Where RFId=@RFID  And IsOnceStop = 0 order by create_time";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tempStr != "")
                    {
                        tempStr += ";";
                    }
                    tempStr += dr["IMPBackMan"].ToString();
                }
                dr.Close();
            }
            return tempStr;
        }

        /// <summary>
        /// 结束传阅
        /// </summary>
        /// <param name="RFId"></param>
        /// <param name="userId"></param>
        /// <param name="realUserId"></param>
        /// <returns></returns>
        internal bool StopPassRound(string strLeaderAdvice, string strHandleResult, string RFId, string userId, string realUserId)
        {
            // Ends circulation by setting FileStatus 3 and IsOnceStop 1 on the document and
            // storing the two snapshot strings that GetAfterStopLeaderAdvice and
            // GetAfterStopHandleResult parse later; recipient rows are not changed here.
            bool beSuccess = false;

            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "[结束传阅："
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            string strSql = " Update OA_RF_Docs_new ";
            // Null snapshots are stored as empty strings, which the after-stop readers turn into
            // empty lists.
            strSql = strSql + "Set remark=remark+@Remark,FileStatus=3,IsOnceStop =1,strLeaderAdvice=@LeaderAdvice,strHandleResult=@HandleResult";
            strSql = strSql + " Where RFId = @RFId";
            DbParameter[] parameters ={
										  new SqlParameter("@Remark",strRemark),
										  new SqlParameter("@LeaderAdvice",strLeaderAdvice ?? ""),
										  new SqlParameter("@HandleResult",strHandleResult ?? ""),
										  new SqlParameter("@RFId",RFId ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0)
                beSuccess = true;
            return beSuccess;
        }

        #region 树

        /// <summary>
        /// 获得树数据
        /// </summary>
        /// <param name="orgid"></param>
        /// <returns></returns>
        internal DataTable GetTreeViewData(string orgid)
        {
            // Returns folders of FolderType 1 that belong to the OrgId written into the query
            // text.
            DbParameter[] parameters ={
										   new SqlParameter("@ORGID",orgid)
									   };

            string sqlStr = "";

            //文件夹过滤暂时为最上层第一级单位下的 
            sqlStr = " select * from OA_SF_Folder Where FolderType=1 and OrgId ='970d8ac3-89fb-4f28-a500-3b23779da218' ";

            return DBHelper.ExecuteDataSet(sqlStr.ToString(), parameters).Tables[0];

        }
        #endregion

        /// <summary>
        /// 获得所有批示和办理结果
        /// </summary>
        /// <returns></returns>
        internal string GetAllLeaderAdvice(string thisRFId)
        {
            // Joins all answered rows of WriteBackType 1 into one string, stopped recipients
            // included because there is no IsOnceStop filter: entries are joined by '_', and
            // fields by ',' in the order UserId, IMPBackDw, IMPBackMan, WriteBackDate,
            // WriteBackContent.
            string tmpstr = "";
            string strSql = " Select UserId,IMPBackDw,IMPBackMan,WriteBackDate,WriteBackContent From OA_RF_ReceiveUser_new Where RFId=@RFId And WriteBackType=1 And BackStatus=1 order by WriteBackDate";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",thisRFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tmpstr != "")
                    {
                        tmpstr += "_";
                    }
                    // ASCII commas in the content become full-width commas, so the ',' split in
                    // the after-stop readers still yields five fields; names are trimmed. Example:
                    // two rows give "u1,D1,N1,t1,c1_u2,D2,N2,t2,c2".
                    tmpstr += dr["UserId"].ToString() + "," + dr["IMPBackDw"].ToString() + "," + dr["IMPBackMan"].ToString().Trim() + "," + dr["WriteBackDate"].ToString() + "," + dr["WriteBackContent"].ToString().Replace(",", "，");
                }
                dr.Close();
            }
            return tmpstr;
        }

        /// <summary>
        /// 获得所有办理结果
        /// </summary>
        /// <returns></returns>
        internal string GetAllHandleResult(string thisRFId)
        {
            // Same format for rows of WriteBackType 0, ordered by answer date.
            string tmpstr = "";
            string strSql = " Select UserId,IMPBackDw,IMPBackMan,WriteBackDate,WriteBackContent From OA_RF_ReceiveUser_new Where RFId=@RFId And WriteBackType=0 And BackStatus=1 order by WriteBackDate";
            DbParameter[] parameters ={
										  new SqlParameter("@RFId",thisRFId ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tmpstr != "")
                    {
                        tmpstr += "_";
                    }
                    tmpstr += dr["UserId"].ToString() + "," + dr["IMPBackDw"].ToString() + "," + dr["IMPBackMan"].ToString().Trim() + "," + dr["WriteBackDate"].ToString() + "," + dr["WriteBackContent"].ToString().Replace(",", "，");
                }
                dr.Close();
            }
            return tmpstr;
        }


        /// <summary>
        /// 获得已经结束的传阅人
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal string GetAlreadyPassRoundMan(string thisRFID, out string LabAlreadyPassRoundUserID)
        {
            // Stopped recipients (IsOnceStop 1): their names joined by ';' are returned, and their
            // user ids go to the out value in the same create_time order.
            string tempStr = "";
            LabAlreadyPassRoundUserID = "";
            string strSql = " Select UserId,IMPBackMan  From OA_RF_ReceiveUser_new Where RFId=@RFID And IsOnceStop =1 order by create_time";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",thisRFID ?? "")
									  };
            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);
            if (dr != null)
            {
                while (dr.Read())
                {
                    if (tempStr != "")
                    {
                        tempStr += ";";
                    }
                    tempStr += dr["IMPBackMan"].ToString().Trim();

                    if (LabAlreadyPassRoundUserID != "")
                    {
                        LabAlreadyPassRoundUserID += ";";
                    }
                    LabAlreadyPassRoundUserID += dr["UserId"].ToString();
                }
                dr.Close();
            }
            return tempStr;
        }

        /// <summary>
        /// Deletes one attachment row by id; true when the helper reports a changed row.
        /// </summary>
        internal bool DeleteAttachment(string rowId)
        {
            bool beSuccess = false;
            string strSql = "Delete FROM P_BT_Attachments Where AttachmentID=@AttachmentID";
            DbParameter[] parameters ={
										  new SqlParameter("@AttachmentID",rowId ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0) beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// Moves an attachment to another owner table and object id by updating the row, without
        /// copying its content.
        /// </summary>
        public bool UpdateAttachment(string rowId, string tableName, string objId)
        {
            bool beSuccess = false;
            string strSql = "Update P_BT_Attachments Set ObjectTableName=@TableName,ObjectID=@ObjectID Where AttachmentID=@AttachmentID";
            DbParameter[] parameters ={
										  new SqlParameter("@TableName",tableName ?? ""),
										  new SqlParameter("@ObjectID",objId ?? ""),
										  new SqlParameter("@AttachmentID",rowId ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0) beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// Like the three-argument overload, but also sets Remark and FunctionID, which decides
        /// whether the '3' or the '4' queries in this class see the row.
        /// </summary>
        public bool UpdateAttachment(string rowId, string tableName, string objId, string FunctionId, string remark)
        {
            bool beSuccess = false;
            string strSql = "Update P_BT_Attachments Set ObjectTableName=@TableName,ObjectID=@ObjectID,FunctionID=@FunctionID,Remark=@Remark Where AttachmentID=@AttachmentID";
            DbParameter[] parameters ={
										  new SqlParameter("@TableName",tableName ?? ""),
										  new SqlParameter("@ObjectID",objId ?? ""),
										  new SqlParameter("@FunctionID",FunctionId ?? ""),
										  new SqlParameter("@Remark",remark ?? ""),
										  new SqlParameter("@AttachmentID",rowId ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0) beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// Copies an existing attachment row, content included, under the new id rowId for another
        /// owner and FunctionID, with UploadTime from getdate(); an unknown source id inserts
        /// nothing, and the result is false.
        /// </summary>
        internal bool InsertAttachment(string rowId, string tableName, string objId, string attID, string FunctionId)
        {
            bool beSuccess = false;
            string strSql = "Insert Into P_BT_Attachments";
            strSql += "(AttachmentID,ObjectTableName,ObjectID,AttachmentName,UploadTime,AttachmentSize,DocumentType,AttachmentContent,FunctionID,FileTypeID,FileURL,IsXml,CreateUserID,Remark)";
            strSql += " select @AttachmentID,@TableName,@ObjectID,AttachmentName,getdate(),AttachmentSize,DocumentType,AttachmentContent,@FunctionID,FileTypeID,FileURL,IsXml,CreateUserID,Remark";
            strSql += " From P_BT_Attachments Where AttachmentID=@SourceAttachmentID";
            DbParameter[] parameters ={
										  new SqlParameter("@AttachmentID",rowId ?? ""),
										  new SqlParameter("@TableName",tableName ?? ""),
										  new SqlParameter("@ObjectID",objId ?? ""),
										  new SqlParameter("@FunctionID",FunctionId ?? ""),
										  new SqlParameter("@SourceAttachmentID",attID ?? "")
									  };
            int m = DBHelper.ExecuteSql(strSql, parameters);
            if (m > 0) beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// 判断是否已登记
        /// </summary>
        /// <param name="RFID"></param>
        internal bool IsRecordRF(string RFID)
        {
            // True when the document has BackState 0 and appears in OA_RF_SFRecord with ViewFlag
            // 'false'; UpdateRecorRF moves both values to the other state.
            bool thisReturn = false;
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            string strSqlIsRecord = "select count(*) from OA_RF_Docs_new where RFId = @RFID and BackState=0 and RFID in (select RFID from OA_RF_SFRecord where ViewFlag='false')";

            int m = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSqlIsRecord, parameters).Tables[0].Rows[0][0].ToString());
            if (m > 0) thisReturn = true;

            return thisReturn;
        }

        /// <summary>
        /// Opposite check: BackState not 0 and a record flagged 'True'; whether 'True' and 'true'
        /// compare equal depends on the column's collation.
        /// </summary>
        internal bool IsRecordRFSee(string RFID)
        {
            bool thisReturn = false;
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            string strSqlIsRecord = "select count(*) from OA_RF_Docs_new where RFId = @RFID and BackState<>0 and RFID in (select RFID from OA_RF_SFRecord where ViewFlag='True')";

            int m = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSqlIsRecord, parameters).Tables[0].Rows[0][0].ToString());
            if (m > 0) thisReturn = true;

            return thisReturn;
        }

        /// <summary>
        /// 登记已查阅
        /// </summary>
        /// <returns></returns>
        internal bool UpdateRecorRF(string RFID, string userId, string realUserId)
        {
            bool beSuccess = false;
            string strRemark = "";
            if (userId != realUserId)
            {
                strRemark = "["
                                + userId
                                + "授权"
                                + realUserId
                                + "操作-"
                                + DateTime.Now.ToString()
                                + "]";
            }

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID),
										  new SqlParameter("@Remark",strRemark)
									  };

            // One batch sets BackState 1 on the document and ViewFlag 'true' on every
            // OA_RF_SFRecord row for it, and appends the delegation remark.
            string strRecord = " update OA_RF_Docs_new set remark=remark+@Remark,BackState=1 where RFId = @RFID";
            strRecord = strRecord + " update OA_RF_SFRecord set ViewFlag='true' where RFID=@RFID";

            int m = DBHelper.ExecuteSql(strRecord, parameters);
            if (m > 0) beSuccess = true;
            return beSuccess;
        }

        /// <summary>
        /// 查看回执单
        /// </summary>
        /// <param name="rfid"></param>
        /// <returns></returns>
        internal string[] GetReceiptContent(string rfid)
        {

            // Fixed slots: 0 BackState, 1 OrgName, 2 Author, 3 SignReceiptTime, 4 BackContent, 5
            // SFID. If several rows match, the last one read wins; with no rows, all six stay
            // null.
            string[] strs = new string[6];

            // The record row links the received document to its OA_SF_Docs_new row through SFID,
            // and only documents with BackState not 0 and a 'true' ViewFlag are returned.
            string strSql = "Select doc.RFId,sf.OrgName,sf.Author,doc.SignReceiptTime,doc.BackContent,doc.BackState,sf.SFID From OA_RF_SFRecord r,OA_RF_Docs_new doc,OA_SF_Docs_new sf";
            strSql = strSql + "  Where r.RFId=@RFID And doc.RFId=r.RFId And sf.SFID = r.SFID And doc.BackState<>0 and r.ViewFlag='true'";

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",rfid ?? "")
									  };

            IDataReader dr = DBHelper.ExecuteReader(strSql, parameters);


            while (dr.Read())
            {
                strs[0] = dr["BackState"].ToString();
                strs[1] = dr["OrgName"].ToString();
                strs[2] = dr["Author"].ToString();
                strs[3] = dr["SignReceiptTime"].ToString();
                strs[4] = dr["BackContent"].ToString();
                strs[5] = dr["SFID"].ToString();
            }
            //打开后必须关闭
            dr.Close();

            return strs;
        }

        #region 取发文管理机构

        /// <summary>
        /// 判断
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        internal bool IsAllow(string userID)
        {
            // True when the user has at least one org-role row through any of the user's roles; a
            // query error gives false.
            bool beSccess = false;
            string strSql = " select count(a.ORG_ID) "
                            + " from P_Auth_ORG_Role a,P_Auth_User b,P_Auth_User_Role c where a.Role_ID=c.Role_ID and b.User_ID=c.User_ID "
                            + " and b.User_ID=@UserID";
            DbParameter[] parameters ={
										  new SqlParameter("@UserID",userID ?? "")
									  };

            try
            {
                int m = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString());
                if (m > 0)
                    beSccess = true;
                else
                    beSccess = false;
            }
            catch
            {
                beSccess = false;
            }
            return beSccess;
        }

        /// <summary>
        /// Passes both values to the stored procedure OA_GetOrgListByUserAndPurviewStr and returns
        /// its table as given.
        /// </summary>
        internal DataTable GetOrgInfoByPur(string userID, string purveiwStr)
        {
            DataTable dt = new DataTable();
            DbParameter[] parameters = {
											new SqlParameter("@UserID",userID),
											new SqlParameter("@PurveiwStr",purveiwStr)
									   };

            dt = DBHelper.RunProcedureDataTable("OA_GetOrgListByUserAndPurviewStr", parameters);

            return dt;
        }
        #endregion

        /// <summary>
        /// 通过收文Id获取相应的文档
        /// </summary>
        /// <param name="RFId"></param>
        /// <returns></returns>
        internal int GetNumRFDocByRFID(string RFID)
        {
            // Counts the '3' rows that GetRFDocByRFID lists; errors and a zero count both return
            // 0.
            int docNum = 0;

            string strSql = " select count(AttachmentID) from P_BT_Attachments where ObjectTableName='OA_RF_Docs_new' and ObjectID=@RFID and FunctionID='3'";
            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID ?? "")
									  };

            try
            {
                int nRs = System.Convert.ToInt32(DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString());
                if (nRs > 0)
                    docNum = nRs;
                else
                    docNum = 0;
            }
            catch
            {
                docNum = 0;
            }
            return docNum;
        }

        /// <summary>
        /// 取最近5条已办结收文
        /// </summary>
        /// <returns></returns>
        internal DataSet GetTopFiveRF(string userId)
        {
            // Up to five documents authored by the user at FileStatus 3, newest create_time first.
            DataSet ds = new DataSet();
            string strSql = "select top 5 * from OA_RF_Docs_new where FileStatus=3 and AuthorId=@AuthorId order by create_time desc";
            DbParameter[] parameters ={
										  new SqlParameter("@AuthorId",userId ?? "")
									  };

            ds = DBHelper.ExecuteDataSet(strSql, parameters);
            return ds;
        }

        /// <summary>
        /// 根据收文ID删除收文的详细信息
        /// </summary>
        /// <param name="RFID"></param>
        /// <returns></returns>
        internal bool DeleteRFInfosByRFID(string RFID)
        {
            bool beSuccess = false;

            // One batch removes attachments, recipient rows and record rows keyed by RFID, and
            // only then the document row itself.
            string strSql = " delete from P_BT_Attachments where ObjectTableName='OA_RF_Docs_new' and ObjectID=@RFID";
            strSql += " delete from OA_RF_ReceiveUser_new where RFID=@RFID";
            strSql += " delete from OA_RF_SFRecord where RFID=@RFID";
            strSql += " delete from OA_RF_Docs_new where RFID=@RFID";

            DbParameter[] parameters ={
										  new SqlParameter("@RFID",RFID)
									  };

            // Success reflects the helper's count, so an RFID with nothing to delete gives false.
            if (DBHelper.ExecuteSql(strSql, parameters) > 0)
            {
                beSuccess = true;
            }

            return beSuccess;
        }

        /// <summary>
        /// 通过receiveuserId获取它缓存的rfid
        /// </summary>
        /// <param name="receiveUserId"></param>
        /// <returns></returns>
        internal string GetRFIDByReceiveUserID(string receiveUserId)
        {
            // An unknown ReceiveUserId or any error returns an empty string instead of throwing.
            string RFID = "";
            string strSql = "select RFID from OA_RF_ReceiveUser_new where ReceiveUserId=@ReceiveUserId";
            DbParameter[] parameters ={
										  new SqlParameter("@ReceiveUserId",receiveUserId ?? "")
									  };
            try
            {
                RFID = DBHelper.ExecuteDataSet(strSql, parameters).Tables[0].Rows[0][0].ToString();
            }
            catch
            {
                RFID = "";
            }
            return RFID;
        }

        #region 取得主页面上的标题

        /// <summary>
        /// 取得主页面上显示的拟办人登记的公文标题
        /// </summary>
        internal DataTable GetNibanRFTitle(string userId)
        {
            //劈分出Logo_id用于在主页面主页面标题的链接传递数据

            DataTable dt = new DataTable();
            // Keeps rows where CancelTransactUserIds is NULL or does not contain the user id.
            // Example: a list "u1,u2" hides the row from u2, found at position 4, and shows it to
            // u3, found at position 0.
            string strSql = "select Title,Login_id,CreatTime from View_RF_NiBan where CHARINDEX(@UserId,View_RF_NiBan.CancelTransactUserIds)<1 Or CancelTransactUserIds Is null order by CreatTime desc";
            DbParameter[] parameters ={
										  new SqlParameter("@UserId",userId ?? "")
									  };
            DataSet ds = DBHelper.ExecuteDataSet(strSql, parameters);
            // Returns null instead of an empty table when the helper gives back no table.
            if (ds.Tables.Count > 0)
                dt = ds.Tables[0];
            else
                dt = null;
            return dt;
        }

        /// <summary>
        /// 取得主页面上显示的传阅待办登记的公文标题
        /// </summary>
        internal DataTable GetPassRFTitle()
        {
            //劈分出Logo_id用于在主页面主页面标题的链接传递数据

            DataTable dt = new DataTable();
            // Not filtered by user: all rows of the view, newest first, or null when no table
            // comes back.
            string strSql = "select Title,Login_id,CreatTime from View_RFPassRoudManae order by CreatTime desc";
            if (DBHelper.ExecuteDataSet(strSql).Tables.Count > 0)
                dt = DBHelper.ExecuteDataSet(strSql).Tables[0];
            else
                dt = null;
            return dt;
        }

        /// <summary>
        /// 取得主页面上显示的文件管理登记的公文标题
        /// </summary>
        internal DataTable GetWhRFTitle()
        {
            //劈分出Logo_id用于在主页面主页面标题的链接传递数据

            DataTable dt = new DataTable();
            // Same pattern for View_RFDocsManage: every row, newest first, or null when no table
            // comes back.
            string strSql = "select Title,Login_id,CreatTime from View_RFDocsManage order by CreatTime desc";
            if (DBHelper.ExecuteDataSet(strSql).Tables.Count > 0)
                dt = DBHelper.ExecuteDataSet(strSql).Tables[0];
            else
                dt = null;
            return dt;
        }

        /// <summary>
        /// 取得主页面上显示的文档查看登记的公文标题
        /// </summary>
        internal DataTable GetViewRFTitle(string userId)
        {
            //劈分出Logo_id用于在主页面主页面标题的链接传递数据

            DataTable dt = new DataTable();
            // Filtered to the given UserId; returns null instead of an empty table when no table
            // comes back.
            string strSql = "select Title,Login_id,CreatTime from View_RFDocsView where UserId=@UserId order by CreatTime desc";
            DbParameter[] parameters ={
										  new SqlParameter("@UserId",userId ?? "")
									  };
            DataSet ds = DBHelper.ExecuteDataSet(strSql, parameters);
            if (ds.Tables.Count > 0)
                dt = ds.Tables[0];
            else
                dt = null;
            return dt;
        }

        /// <summary>
        /// 取得主页面上显示的消息的收文标题
        /// </summary>
        internal DataTable GetViewFoldeRFTitle(string folderId)
        {
            //劈分出Logo_id用于在主页面主页面标题的链接传递数据

            DataTable dt = new DataTable();
            // Filtered to one folder id, newest first, with the same null-on-no-table rule.
            string strSql = "select Title,Login_id,CreatTime from View_RFDocsViewByFolderID where FolderId=@FolderId order by CreatTime desc";
            DbParameter[] parameters ={
										  new SqlParameter("@FolderId",folderId ?? "")
									  };
            DataSet ds = DBHelper.ExecuteDataSet(strSql, parameters);
            if (ds.Tables.Count > 0)
                dt = ds.Tables[0];
            else
                dt = null;
            return dt;
        }

        #endregion

    }
}
