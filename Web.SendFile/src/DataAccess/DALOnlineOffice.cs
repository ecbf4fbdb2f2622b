/*
 * Data access for online document editing, run through DBHelper with SqlParameter values. Records
 * are linked by SFID: OA_SF_Docs_new maps it to a DocFileID, which selects rows in
 * P_BT_Attachments, and OA_DocWF_DocHistory holds history per user and step. GetFileName and
 * UpdateFileInfo read and write the attachment behind a document. IsCreateNewFile checks the
 * history for the current step, and InsertNewFileInfo adds a history record through a stored
 * procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolreNix.Core.AOP.Attribute;

namespace Web.SendFile.DataAccess
{
    public class DALOnlineOffice:DataAccessBase
    {
        internal string GetFileName(string SFID)
        {
            string fileName = string.Empty;
            string cmdText = "select attachmentname from P_BT_Attachments where attachmentid in " +
                "(select DocFileID from OA_SF_Docs_new where SFID=@SFID)";
            DbParameter[] parameters = {
                                           new SqlParameter("@SFID",SFID)
                                       };
            // Takes the first row of the first table; if no attachment matches, Rows[0] throws
            // instead of returning empty, and with several matches the row taken depends on the
            // database's order.
            fileName = this.DBHelper.ExecuteDataSet(cmdText, parameters).Tables[0].Rows[0][0].ToString();
            return fileName;
        }


        internal bool IsCreateNewFile(string userID, string SFID, string procession)
        {
            bool mark = false;
            string cmdText = "select count(historyid) from OA_DocWF_DocHistory" +
                " where sfid=@SFID and author=@userID and procession=@procession and convert(varchar(1000),comment)='当前步骤'";
            DbParameter[] parameters = {
                                           new SqlParameter("@SFID",SFID),
                                           new SqlParameter("@userID",userID),
                                           new SqlParameter("@procession",procession)
                                       };
            string res = this.DBHelper.ExecuteDataSet(cmdText, parameters).Tables[0].Rows[0][0].ToString();
            // count() always yields one row, so the test is only whether it is zero: true means
            // this user has no history row marked as the current step for this SFID and
            // procession.
            if (res == "0")
            {
                mark = true;
            }
            return mark;
        }

        
        /// <summary>
        /// 插入新的历史记录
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
        public bool InsertNewFileInfo(string attachmentID, string attachmentName, string attachmentSize,
            string documentType, string fileUrl, string SFID, string userID, string procession)
        {
            bool status = false;
            // Convert.ToInt32 throws FormatException for a non-numeric attachmentSize or
            // procession, and turns null into 0.
            DbParameter[] param ={
                                new SqlParameter("@AttachmentID",attachmentID),
					            new SqlParameter("@AttachmentName",attachmentName),
					            new SqlParameter("@AttachmentSize",Convert.ToInt32(attachmentSize)),
					            new SqlParameter("@DocumentType",documentType),
					            new SqlParameter("@FileUrl",fileUrl),
					            new SqlParameter("@SFID",SFID),
					            new SqlParameter("@userID",userID),
                                new SqlParameter("@procession",Convert.ToInt32(procession))
                            };
            #region 改用output参数传值
            int recordnum =0;
            // The output parameter is declared as BigInt; status depends only on recordnum, filled
            // by RunProcedure, and is true when it is above zero.
            DbParameter outParam = new SqlParameter("@outValue", SqlDbType.BigInt);
            outParam.Direction = ParameterDirection.Output;
            this.DBHelper.RunProcedure("OA_NF_AddDocHistory", param, outParam, out recordnum);
            if (recordnum > 0)
            {
                status = true;
            }
            #endregion 改用output参数传值
            return status;
        }


        internal bool UpdateFileInfo(string SFID, string attachmentName, string attachmentSize, string fileUrl)
        {
            bool mark = false;
            DbParameter[] parameters = {
                                           new SqlParameter("@AttachmentName",attachmentName),
                                           new SqlParameter("@AttachmentSize",Convert.ToInt32(attachmentSize)),
                                           new SqlParameter("@FileUrl",fileUrl),
                                           new SqlParameter("@SFID",SFID)
                                       };
            string cmdText = "Update P_BT_Attachments Set AttachmentName=@AttachmentName,AttachmentSize=@AttachmentSize,FileUrl=@FileUrl ";
            // Every attachment row whose ID is a DocFileID of this SFID is updated, so several
            // rows can change at once; the result is true when at least one row was affected.
            cmdText += " Where AttachmentID in (Select DocFileID From OA_SF_Docs_new Where SFID=@SFID )";
            if (this.DBHelper.ExecuteSql(cmdText, parameters) > 0)
            {
                mark = true;
            }
            return mark;
        }

    }
}
