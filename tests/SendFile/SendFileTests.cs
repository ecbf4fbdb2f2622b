/*
 * Runs the send-file and receive-file business classes against the SqlServerTests database. Each
 * test first calls Request so the data layer can find its database, then keys its own rows with
 * fresh GUIDs so that counts and lookups see only that test's documents. Documents are created
 * through NewDoc. Receivers, receipts, countersigning, online office files, folders and templates
 * are then checked by reading back what the business calls wrote. Only the info-release test
 * writes rows directly through Sql, and it deletes those rows first.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using SolreNix.Core;
using SolreNix.Core.DAO;
using Web.ReceiveFile.Business;
using Web.ReceiveFile.Common;
using Web.SendFile.Business;
using Web.SendFile.Business.InfoRelease;
using Web.SendFile.Common;
using Xunit;

namespace Tests
{
    public class SendFileTests
    {
        // The data layer finds its database through the page that handles the request.
        static void Request()
        {
            // Drops any context left by an earlier test before the page is created, so the page is
            // built while no request is current.
            HttpContext.Current = null;
            // Uses the same name that Sql looks up among the connection strings, so business calls
            // and direct statements go to one database.
            var page = new EPPage { DBHelpName = "SqlServerTests" };
            // A minimal request to SF.aspx with an empty query string, and a response that writes
            // to memory; nothing goes over the network.
            HttpContext.Current = new HttpContext(new HttpRequest("SF.aspx", "http://localhost/SF.aspx", ""), new HttpResponse(new StringWriter()));
            // Without a handler the context has no page, and the data layer would have nothing to
            // read DBHelpName from.
            HttpContext.Current.Handler = page;
        }

        /// <summary>
        /// Runs one statement on its own connection, which is opened and disposed on every call;
        /// only used to seed rows that no business call creates.
        /// </summary>
        static void Sql(string sql)
        {
            using (var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["SqlServerTests"].ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A new key on every call keeps rows from different tests and runs apart.
        /// </summary>
        static string Id() { return Guid.NewGuid().ToString(); }

        /// <summary>
        /// Inserts a draft under org-sf and asserts that the insert reports success; the caller
        /// keeps the returned object for its SFID. The given author id is also passed as the last
        /// two arguments.
        /// </summary>
        static SFDatas NewDoc(BUSSFHandle sf, string author)
        {
            var data = new SFDatas { SFID = Id(), Title = "关于放假的通知", AuthorID = author, Author = "张三", OrgID = "org-sf", OrgName = "办公室", Status = "拟稿" };
            Assert.True(sf.InsertSFDocs(data, false, false, false, Id(), null, "/files", author, author));
            return data;
        }

        [Fact]
        public void AFileIsSentReceivedAndSigned()
        {
            Request();
            var sf = new BUSSFHandle();
            var acc = new BUSAccAndReceive();
            SFDatas doc = NewDoc(sf, "u1");
            Assert.Equal("关于放假的通知", sf.GetSFDoc(doc.SFID).Title);

            // Receivers go in as one string of angle-bracketed ids; here u2 and u3, so the
            // document's receive count becomes 2.
            Assert.True(sf.AddRecieverUserOrOrg("", "<u2><u3>", false, doc.SFID, "u1", "u1"));
            Assert.Equal(2, acc.GetReceiveNumBySFID(doc.SFID));
            // Marking u2's copy as read brings the received count to 1 of the 2 receivers.
            Assert.True(sf.UpdateReceiveUser(doc.SFID, "u2", "李四", "财务处", "已阅", "u2"));
            Assert.Equal(1, acc.GetReceivedNumBySFID(doc.SFID));

            // The receiving office registers it and signs the receipt.
            var rf = new BUSRFHandle();
            // The receipt is linked to the sent document by passing doc.SFID to AddRFDocs, not
            // through RFDatas.
            var data = new RFDatas { RFID = Id(), Title = doc.Title, OrgID = "org-rf", OrgName = "财务处", AuthorId = "u2", Author = "李四", FileStatus = 1,
                CreatTime = DateTime.Now, ShouWenDate = DateTime.Now, NiBanDate = DateTime.Now, create_time = DateTime.Now };
            Assert.True(rf.AddRFDocs(data, doc.SFID, "u2", "u2"));
            // Registering the file is not yet dealing with it: the deal count stays 0 until
            // SignRfDraft signs the receipt, and then becomes 1.
            Assert.Equal(0, acc.GetSFDealNumBySFID(doc.SFID));
            Assert.True(sf.SignRfDraft(data.RFID, "收到", "u2", "u2"));
            Assert.Equal(1, acc.GetSFDealNumBySFID(doc.SFID));
            // Index 0 holds "1", indexes 1 and 2 hold the sending office and author of the sent
            // document, index 4 holds the signing opinion and index 5 the SFID; index 3 is not
            // checked.
            string[] receipt = rf.GetReceiptContent(data.RFID);
            Assert.Equal(new[] { "1", "办公室", "张三" }, new[] { receipt[0], receipt[1], receipt[2] });
            Assert.Equal("收到", receipt[4]);
            Assert.Equal(doc.SFID, receipt[5]);
        }

        // The register sends its title and remark as varchar to a procedure that declares varchar; Chinese text comes back.
        [Fact]
        public void ARegisteredFileKeepsItsChineseTitleAndRemark()
        {
            Request();
            var rf = new BUSRFHandle();
            var data = new RFDatas { RFID = Id(), Title = "关于放假的通知", OrgID = "org-rf", FileStatus = 1,
                CreatTime = DateTime.Now, ShouWenDate = DateTime.Now, NiBanDate = DateTime.Now, create_time = DateTime.Now };
            // An empty send-file id registers a file that is linked to no sent document; u2 and u3
            // differ so the remark records one user authorising the other.
            Assert.True(rf.AddRFDocs(data, "", "u2", "u3"));
            DataRow row = rf.GetRFInfoByRFId(data.RFID).Tables[0].Rows[0];
            Assert.Equal("关于放假的通知", row["Title"]);
            Assert.StartsWith("[收文登记：u2授权u3操作-", (string)row["remark"]);
        }

        [Fact]
        public void CountersigningEndsWhenEveryMeetorHasSigned()
        {
            Request();
            var sf = new BUSSFHandle();
            SFDatas doc = NewDoc(sf, "u1");
            // SubmitToMeet moves the draft into countersigning; m1 and m2 are then added with
            // order numbers 1 and 2.
            Assert.True(sf.SubmitToMeet(doc.SFID, false, false, false, "请会签", "u1", "u1"));
            Assert.True(sf.InsertMeetor("m1", doc.SFID, true, false, false, "请会签", "u1", "u1", 1));
            Assert.True(sf.InsertMeetor("m2", doc.SFID, false, false, false, "请会签", "u1", "u1", 2));
            Assert.Equal("会签", sf.GetSFDoc(doc.SFID).Status);
            // The current task method for m1 also reads as the countersigning step.
            Assert.Equal("会签", sf.GetDocCurrentTaskMethodStr("m1", doc.SFID));

            Assert.True(sf.DocMeet(doc.SFID, "m1", "王五", DateTime.Now, "同意", "", null, "m1"));
            Assert.True(sf.IsDocMeeted(doc.SFID, "m1"));
            Assert.False(sf.IsDocMeeted(doc.SFID, "m2"));
            Assert.False(sf.IsDocAllMeeted(doc.SFID));
            // A second DocMeet by m1 returns false, so each meetor signs only once.
            Assert.False(sf.DocMeet(doc.SFID, "m1", "王五", DateTime.Now, "同意", "", null, "m1"));
            // Once m2 has also signed, no meetor is left and IsDocAllMeeted turns true.
            Assert.True(sf.DocMeet(doc.SFID, "m2", "赵六", DateTime.Now, "同意", "", null, "m2"));
            Assert.True(sf.IsDocAllMeeted(doc.SFID));
        }

        [Fact]
        public void AnOnlineOfficeDocumentIsSavedThenUpdated()
        {
            Request();
            var sf = new BUSSFHandle();
            var office = new BUSOnlineOffice();
            SFDatas doc = NewDoc(sf, "u1");
            // True while this user has no type "2" file on the document; after the insert it turns
            // false for u1 but stays true for u2, so the check is per user.
            Assert.True(office.IsCreateNewFile("u1", doc.SFID, "2"));
            string fileId = Id();
            Assert.True(office.InsertNewFileInfo(fileId, "通知.doc", "100", "doc", "/files/a.doc", doc.SFID, "u1", "2"));
            Assert.False(office.IsCreateNewFile("u1", doc.SFID, "2"));
            Assert.True(office.IsCreateNewFile("u2", doc.SFID, "2"));
            Assert.Equal("通知.doc", office.GetFileName(doc.SFID));
            // The update is keyed by document, not by file id, and GetFileName then returns the
            // new name.
            Assert.True(office.UpdateFileInfo(doc.SFID, "通知2.doc", "120", "/files/b.doc"));
            Assert.Equal("通知2.doc", office.GetFileName(doc.SFID));
        }

        [Fact]
        public void FoldersAreCreatedMovedAndDeletedOnlyWhenEmpty()
        {
            Request();
            var folders = new BUSFolderManage();
            string org = Id(), root = Id();
            // An organisation with no folders comes back with a root row first. The third argument
            // is the id that root receives. Later calls pass fresh ids and the row count does not
            // grow, so that id only takes effect when the tree is still empty.
            DataTable tree = folders.GetTreeViewData(org, "0", root);
            Assert.Equal("发文", tree.Rows[0]["FolderName"]);
            Assert.True(folders.AddChildFolder(root, "A", "", "0"));
            string a = folders.GetTreeViewData(org, "0", Id()).Select("FolderName='A'")[0]["FolderID"].ToString();
            // B is added through A's id, which gives 3 rows together with root and A.
            Assert.True(folders.AddCurrFolder(a, "B", "", "0"));
            tree = folders.GetTreeViewData(org, "0", Id());
            Assert.Equal(3, tree.Rows.Count);
            string b = tree.Select("FolderName='B'")[0]["FolderID"].ToString();
            int orderA = Convert.ToInt32(tree.Select("FolderName='A'")[0]["OrderNo"]);
            int orderB = Convert.ToInt32(tree.Select("FolderName='B'")[0]["OrderNo"]);
            Assert.True(orderA < orderB);

            // Moving A down swaps the two OrderNo values: A takes B's old number and B takes A's.
            Assert.True(folders.MoveDownFolder(a, b));
            tree = folders.GetTreeViewData(org, "0", Id());
            Assert.Equal(orderB, Convert.ToInt32(tree.Select("FolderName='A'")[0]["OrderNo"]));
            Assert.Equal(orderA, Convert.ToInt32(tree.Select("FolderName='B'")[0]["OrderNo"]));

            // Root still has a child, so it returns 1 and nothing is removed; B has none, so it
            // returns 0 and its row goes, which leaves root and A.
            Assert.Equal(1, folders.DeleteFolder(root));
            Assert.Equal(0, folders.DeleteFolder(b));
            Assert.Equal(2, folders.GetTreeViewData(org, "0", Id()).Rows.Count);

            // A new child follows the last child of its folder.
            Assert.True(folders.AddChildFolder(root, "C", "", "0"));
            tree = folders.GetTreeViewData(org, "0", Id());
            Assert.True(Convert.ToInt32(tree.Select("FolderName='A'")[0]["OrderNo"]) < Convert.ToInt32(tree.Select("FolderName='C'")[0]["OrderNo"]));
        }

        [Fact]
        public void DocumentTemplatesAreSavedAndReadBack()
        {
            Request();
            string id = Id();
            var ds = new DataSet();
            // The table is named after the template table, and each row's RowStatus tells SaveData
            // what to do with it; here Insert.
            DataTable t = ds.Tables.Add("OA_SF_Template");
            foreach (string c in new[] { "SFTempID", "OrgID", "TempName", "TempType" }) t.Columns.Add(c);
            t.Columns.Add("RowStatus", typeof(int));
            t.Rows.Add(id, "org-sf", "请示", "1", (int)SaveStatus.Insert);
            var templates = new BUSDocTemplate();
            Assert.True(templates.SaveData(ds, "org-sf", null, "张三", DateTime.Now).bSuccess);
            Assert.Equal("请示", templates.GetDocTempInfo(id).Rows[0]["TempName"]);
            // An unknown id gives an empty table rather than null.
            Assert.Equal(0, templates.GetDocTempInfo(Id()).Rows.Count);
        }

        [Fact]
        public void InfoReleaseColumnsFollowTheOrganisationTree()
        {
            Request();
            // Removing o1 and o2 first lets the test run again without key clashes.
            Sql("delete from P_Auth_ORG where ORG_ID in ('o1','o2')");
            Sql("insert into P_Auth_ORG (ORG_ID,ORG_Code,ORG_Name,Parent_ID) values ('o1','01','总部',null)");
            Sql("insert into P_Auth_ORG (ORG_ID,ORG_Code,ORG_Name,Parent_ID) values ('o2','0101','办公室','o1')");
            var tree = new Microsoft.Web.UI.WebControls.TreeView();
            // Builds nodes from P_Auth_ORG as [code]name and nests each child under the row named
            // by its Parent_ID. The test expects o1 to be the first root node.
            new ColumnsService().CreateTree(tree);
            Assert.Equal("[01]总部", tree.Nodes[0].Text);
            Assert.Equal("[0101]办公室", tree.Nodes[0].Nodes[0].Text);
            // The URL carries parent_id=o2 URL-encoded, with %3d for the equals sign, and is
            // compared in lower case.
            Assert.Contains("parent_id%3do2", tree.Nodes[0].Nodes[0].NavigateUrl.ToLower());
        }
    }
}
