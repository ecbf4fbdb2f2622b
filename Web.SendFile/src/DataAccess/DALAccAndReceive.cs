/*
 * Reads and updates rows of P_BT_Attachments for send-file documents in OA_SF_Docs_new, and counts
 * their receivers and handling records. Each query binds its input as a SQL Server parameter and
 * runs through the inherited DBHelper. Methods that return a table hand back the first table of
 * the result, which is empty when nothing matches. The count methods return 0 without querying
 * when the ID is null or empty. UpLoadFile works differently: it streams a file from disk into the
 * current HTTP response instead of touching the database.
 */
using System;

using SolreNix.Common;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using System.Web;

namespace Web.SendFile.DataAccess
{
    public class DALAccAndReceive : DataAccessBase
    {
        /// <summary>
        /// 以发文ID取得发文的附件编号。
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        internal ArrayList GetAccBySFID(string SFID)
        {
            ArrayList attCode = new ArrayList();
            DbParameter[] db;
            // Only attachments owned by OA_SF_Docs_new rows with FunctionID '2' are listed, keyed
            // by the document ID.
            string sql = "select * from dbo.P_BT_Attachments where ObjectTableName='OA_SF_Docs_new' and ObjectID=@SFID  and FunctionID='2'";
            db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
            // If the reader comes back null, no rows are read and an empty list is returned.
            IDataReader rdr = DBHelper.ExecuteReader(sql, db);
            if (rdr != null)
            {
                try
                {
                    while (rdr.Read())
                    {
                        string AccBySFID = string.Empty;
                        AccBySFID = rdr["AttachmentID"].ToString();
                        // Each matching row adds its AttachmentID as a string, in the order the
                        // reader yields them.
                        attCode.Add(AccBySFID);
                    }
                }
                finally
                {
                    // Runs even if Read or the column lookup throws, so the reader is always
                    // released.
                    rdr.Close();
                    rdr.Dispose();
                }
            }
            return attCode;
        }

        /// <summary>
        /// 以附件编号取得附件信息。
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        internal DataTable GetAttByAttId(string attId)
        {
            DataTable table = new DataTable();
            DbParameter[] db;
            string sql = "select * from dbo.P_BT_Attachments where AttachmentID=@attId";
            db = new SqlParameter[] { new SqlParameter("@attId", attId) };
            // An unknown attId gives an empty table rather than null.
            table = DBHelper.ExecuteDataSet(sql, db).Tables[0];
            return table;
        }

        internal DataTable GetSFDocBySFID(string SFID)
        {
            DataTable table = new DataTable();
            DbParameter[] db;
            // The attachment is matched through the document's DocFileID. Because the WHERE
            // filters on osd.sfid, only attachments joined to that document come back, and the
            // left join adds nothing.
            string sql = "select AttachmentName,AttachmentContent,FileURL from P_BT_Attachments pba left join OA_SF_Docs_new osd on pba.AttachmentID=osd.DocFileID where osd.sfid=@SFID ";
            db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
            table = DBHelper.ExecuteDataSet(sql, db).Tables[0];
            return table;
        }
        internal DataTable GetEndSFDocBySFID(string SFID)
        {
            DataTable table = new DataTable();
            DbParameter[] db;
            // Same query and columns as GetSFDocBySFID, so both methods return identical data for
            // the same SFID.
            string sql = "select AttachmentName,AttachmentContent,FileURL from P_BT_Attachments pba left join OA_SF_Docs_new osd on pba.AttachmentID=osd.DocFileID where osd.sfid=@SFID ";
            db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
            table = DBHelper.ExecuteDataSet(sql, db).Tables[0];
            return table;
        }
        internal DataTable GetNewSFDocBySFID(string SFID)
        {
            DataTable table = new DataTable();
            DbParameter[] db;
            // Here the attachment's ObjectID is matched to the document's SFTempID, restricted to
            // rows owned by OA_SF_DocTemplate, so this returns the template file attached to the
            // document's template. FileURL is not selected.
            string sql = "select AttachmentName,AttachmentContent from P_BT_Attachments pba left join OA_SF_Docs_new osd on pba.ObjectID=osd.SFTempID where pba.ObjectTableName='OA_SF_DocTemplate' and osd.sfid=@SFID ";
            db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
            table = DBHelper.ExecuteDataSet(sql, db).Tables[0];
            return table;
        }
        internal int GetReceiveNumBySFID(string SFID)
        {
            int num = 0;
            string sql = "";
            if (!string.IsNullOrEmpty(SFID))
            {
                DbParameter[] db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
                sql = " select count(ReceiveUserId) from OA_SF_ReceiveUser where sfid=@SFID";
                // COUNT always yields exactly one row, so Rows[0][0] is safe once the query runs.
                num = Convert.ToInt32(base.DBHelper.ExecuteDataSet(sql, db).Tables[0].Rows[0][0].ToString());
            }
            return num;
        }
        internal int GetReceivedNumBySFID(string SFID)
        {
            int num = 0;
            string sql = "";
            if (!string.IsNullOrEmpty(SFID))
            {
                DbParameter[] db = new SqlParameter[] { new SqlParameter("@SFID", SFID) };
                // Counts only receiver rows with IMPStatus=1, a subset of what GetReceiveNumBySFID
                // counts for the same SFID.
                sql = " select count(ReceiveUserId) from OA_SF_ReceiveUser where IMPStatus=1 and sfid=@SFID";
                num = Convert.ToInt32(base.DBHelper.ExecuteDataSet(sql, db).Tables[0].Rows[0][0].ToString());
            }
            return num;
        }
        internal int GetSFDealNumBySFID(string SFID)
        {
            string sql = "";
            // The parameter is built before the emptiness check, with null mapped to an empty
            // string. It is only used when the SQL text is set below.
            DbParameter[] db = new SqlParameter[] { new SqlParameter("@SFID", SFID ?? string.Empty) };
            if (!string.IsNullOrEmpty(SFID))
            {
                sql = " Select Count(RFId) From OA_RF_SFRecord Where ViewFlag='true' and SFID=@SFID";
            }
            // An empty SQL string marks the null or empty SFID case and yields 0 without a
            // database call.
            return string.IsNullOrEmpty(sql) ? 0 : Convert.ToInt32(base.DBHelper.ExecuteDataSet(sql, db).Tables[0].Rows[0][0].ToString());
        }
        //包括AttachmentID，AttachmentName。
        internal DataTable GetAttachmentByID(string ObjectTableName, string ObjectID)
        {
            DataTable table = new DataTable();
            DbParameter[] db;
            // Filters on both the owner table name and the owner row ID, so the same ObjectID
            // under another table is not returned.
            string sql = "select * from dbo.P_BT_Attachments where ObjectTableName=@ObjectTableName and ObjectID=@ObjectID";
            db = new SqlParameter[] { new SqlParameter("@ObjectTableName", ObjectTableName), new SqlParameter("@ObjectID", ObjectID) };
            table = DBHelper.ExecuteDataSet(sql, db).Tables[0];
            return table;
        }
        internal void UpLoadFile(string path, string fileName)
        {
            FileInfo fi = new FileInfo(path);
            FileStream fs = fi.OpenRead();
            // The whole file is loaded into memory before anything is written to the response.
            byte[] fileBuffer = new byte[(int)fs.Length];
            fs.Read(fileBuffer, 0, fileBuffer.Length);
            fs.Close();
            HttpContext.Current.Response.Buffer = true;
            // Clearing first removes any page output already buffered, so the response body holds
            // only the file bytes.
            HttpContext.Current.Response.Clear();
            // The attachment disposition makes the browser offer a download under fileName instead
            // of showing the content.
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            HttpContext.Current.Response.BinaryWrite(fileBuffer);
            HttpContext.Current.Response.Flush();
            // In ASP.NET, Response.End stops the request, so code after this call in the caller
            // does not run.
            HttpContext.Current.Response.End();

        }

        /// <summary>
        /// 依文件ID查询当前文件所属机构ID
        /// </summary>
        /// <param name="SFID"></param>
        /// <returns></returns>
        internal string GetOrgIdBySFID(string SFID)
        {
            string OrgId = "";
            DbParameter[] db;

            string sql = "select OrgId from dbo.OA_SF_Docs_new where SFID=@SFID";
            int jycode;

            // A null SFID is bound as an empty string, which simply matches no row.
            db = new SqlParameter[] { new SqlParameter("@SFID", SFID ?? string.Empty) };
            // The SELECT is run once through ExecuteDataSet. The OrgId is read only when
            // at least one row is returned. Otherwise the result stays empty.
            DataTable orgTable = base.DBHelper.ExecuteDataSet(sql, db).Tables[0];
            jycode = orgTable.Rows.Count;
            if (jycode > 0)
                OrgId = orgTable.Rows[0]["OrgId"].ToString();

            return OrgId;
        }


        /// <summary>
        /// 以附件编号取得附件信息。
        /// </summary>
        /// <param name="attId"></param>
        /// <returns></returns>
        internal DataSet GetAccInfosByAttID(string attId)
        {
            // Same query as GetAttByAttId, but the whole DataSet is returned instead of its first
            // table.
            DataSet table = new DataSet();
            DbParameter[] db;
            string sql = "select * from dbo.P_BT_Attachments where AttachmentID=@attId";
            db = new SqlParameter[] { new SqlParameter("@attId", attId) };
            table = DBHelper.ExecuteDataSet(sql, db);
            return table;
        }

                /// <summary>
        /// 修改附件信息。
        /// </summary>
        /// <param name="attId"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        internal bool UpdateAccInfosByAttID(string attId,string title)
        {
            bool flag = false;
            DbParameter[] db;
            string sql = "update dbo.P_BT_Attachments set AttachmentName=";
            // The subquery reads the row's current DocumentType, so the new name is the title plus
            // that extension. For example, title Notice with DocumentType doc gives Notice.doc.
            sql += "@title+'.'+(select DocumentType from dbo.P_BT_Attachments where AttachmentID=@attId),";
            sql += "AttachmentTitle=@title where AttachmentID=@attId";
            db = new SqlParameter[] { new SqlParameter("@attId", attId), new SqlParameter("@title", title) };
            // Returns true when at least one row was updated; an unknown attId gives false.
            if (DBHelper.ExecuteSql(sql, db) > 0)
            {
                flag = true;
            }
            return flag;
        }
    }
}
