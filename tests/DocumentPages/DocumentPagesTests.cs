/*
 * Runs the jobs behind the FlexPaper pages against the database. Each test inserts its own rows,
 * made unique with Tag, random numbers or random addresses, so counts see only this run's data. It
 * then calls the BLL method the page uses and reads the outcome back through the same BLL or
 * through direct SQL. Two tests drive real page classes instead. They attach a context by
 * reflection through Page.SetContext, supply the controls the markup would have created, and call
 * the protected handlers in the order a request would. The Favourites subclass binds its repeater
 * with columns taken from the page's .aspx markup, so those names stay in step with the markup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Brettle.Web.NeatUpload;
using HostControler;
using LogicLayer.Model;
using OfficeOnlineReader2007;
using Xunit;
using FlexPaperBll = LogicLayer.BLL.FlexPaper;
using MessageBll = LogicLayer.BLL.Message;

namespace Tests.DocumentPages
{
    // The document pages (FlexPaper/…): each job through the BLL/DAL call its page makes,
    // against the SQL Server stand-in (tests/App.config). Reads that pass HostControler's licence
    // check end there (see LogicLayer's licence test); these are the jobs that run without it.
    public class DocumentPagesTests
    {
        static string Tag()
        {
            // The first 8 hex digits of a new GUID give a prefix unlikely to match any earlier
            // run's rows.
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // FlexPaper/BlackWords.aspx: the list and its search (LoadAwards)
        [Fact]
        public void BlackWords_ListFindsTheWordsByName()
        {
            string tag = Tag();
            foreach (string name in new[] { "坏词" + tag + "a", "坏词" + tag + "b" })
            {
                BlackWordsInfo word = new BlackWordsInfo();
                word.Name = name;
                word.ReplaceName = "**";
                word.CreateTime = DateTime.Now;
                word.Flag = 0;
                Assert.True(BaseDalControl.Insert(word) > 0);
            }
            int count;
            // The search term is only the tag, so exactly the two words of this run match, and
            // count receives the total across all pages.
            IList<BlackWordsInfo> list = FlexPaperBll.GetBlackWords(tag, 1, 20, out count);
            Assert.Equal(2, count);
            // The newest word comes first; "b" was inserted after "a".
            Assert.Equal("坏词" + tag + "b", list[0].Name);
            // the pager passes its page number: page 2 of one word a page is the older word
            Assert.Equal("坏词" + tag + "a", FlexPaperBll.GetBlackWords(tag, 2, 1, out count)[0].Name);
            // With no match the list is empty rather than null.
            Assert.Empty(FlexPaperBll.GetBlackWords(tag + "zz", 1, 20, out count));
        }

        // FlexPaper/CategoryList.aspx: a category and its child are listed in order; deleting the
        // parent takes the child with it
        [Fact]
        public void Categories_AddListDeleteWithChildren()
        {
            // Next's upper bound is exclusive, so the code is a five-digit number from 90000 to
            // 99998.
            string code = new Random().Next(90000, 99999).ToString();
            foreach (string node in new[] { code, code + "00001" })
            {
                BookCategoryInfo info = new BookCategoryInfo();
                info.Title = "分类" + node;
                info.NodeCode = node;
                info.Sequence = 1;
                info.Flag = 0;
                // Levels follow the five-digit segments: the parent's 5 digits give 1 and the
                // child's 10 give 2.
                info.Level = node.Length / 5;
                BaseDalControl.Insert(info);
            }
            // -1 and false ask for the whole category list, which is then narrowed to this run's
            // prefix; the parent is expected before its child.
            List<BookCategoryInfo> mine = new List<BookCategoryInfo>(FlexPaperBll.GetBookCategory(-1, false)).FindAll(c => c.NodeCode.StartsWith(code));
            Assert.Equal(new[] { code, code + "00001" }, mine.ConvertAll(c => c.NodeCode).ToArray());
            Assert.Equal(2, mine[0].Level);

            // Deleting by the parent's code also removes the child, whose code starts with it.
            FlexPaperBll.DeleteBookCategory(code);
            Assert.DoesNotContain(FlexPaperBll.GetBookCategory(-1, false), c => c.NodeCode.StartsWith(code));
        }

        // FlexPaper/IPBarred.aspx: the list of barred addresses and its search
        [Fact]
        public void IPBarred_ListFindsTheAddresses()
        {
            // A random 10.x.y. prefix keeps this run's two addresses apart from earlier runs'
            // rows.
            string prefix = "10." + new Random().Next(1, 250) + "." + new Random().Next(1, 250) + ".";
            foreach (string ip in new[] { prefix + "1", prefix + "2" })
            {
                IPBarredInfo info = new IPBarredInfo();
                info.IP = ip;
                info.Description = "测试";
                info.CreateTime = DateTime.Now;
                info.Flag = 0;
                BaseDalControl.Insert(info);
            }
            int count;
            IList<IPBarredInfo> list = FlexPaperBll.GetIPBarred(prefix, 1, 20, out count);
            Assert.Equal(2, count);
            // As with the other lists, the address inserted last is listed first.
            Assert.Equal(prefix + "2", list[0].IP);
        }

        // FlexPaper/BookKeyWords.aspx: the list (Message.GetTableInfo on BookKeyWords) and delete
        [Fact]
        public void BookKeyWords_ListThenDelete()
        {
            string tag = Tag();
            int first = 0;
            foreach (string name in new[] { "词" + tag + "1", "词" + tag + "2" })
            {
                BookKeyWordsInfo word = new BookKeyWordsInfo();
                word.Name = name;
                word.CreateTime = DateTime.Now;
                int id = BaseDalControl.Insert(word);
                first = first == 0 ? id : first;
            }
            // The search is passed as a ready-made where clause, matching only names that contain
            // this run's tag.
            string where = "where 1=1 and Name like '%" + tag + "%'";
            int total = 0;
            // GetTableInfo pages the named table by the given order; total is filled through ref
            // with the number of matching rows.
            DataTable table = MessageBll.GetTableInfo(where, "BookKeyWords", "ID desc", 1, 20, ref total);
            Assert.Equal(2, total);
            Assert.Equal("词" + tag + "2", table.Rows[0]["Name"]);

            // DelBookKeyWords takes the ID as text; after it, only the second word still matches.
            Assert.True(FlexPaperBll.DelBookKeyWords(first.ToString()));
            MessageBll.GetTableInfo(where, "BookKeyWords", "ID desc", 1, 20, ref total);
            Assert.Equal(1, total);
        }

        // FlexPaper/BookCommentList.aspx: pass (0) and delete (1) the selected comments
        [Fact]
        public void BookComments_PassThenDeleteSelected()
        {
            int a = InsertComment(1), b = InsertComment(1);
            // The ID list starts with a 0 entry ahead of the real IDs, as the page sends it.
            string ids = "0," + a + "," + b;
            // Mode 0 passes the comments, turning their flag from 1 to 0.
            Assert.True(FlexPaperBll.DealBookComment(ids, 0));
            Assert.Equal(0, CommentFlag(a));
            Assert.Equal(0, CommentFlag(b));
            // Mode 1 deletes the row itself, so CommentFlag then finds nothing and returns null; b
            // is untouched.
            Assert.True(FlexPaperBll.DealBookComment("0," + a, 1));
            Assert.Null(CommentFlag(a));
            Assert.Equal(0, CommentFlag(b));
        }

        // FlexPaper/SingleFileUpload.aspx: the uploaded file's document row (AddFile)
        [Fact]
        public void Upload_AddFlexPaper_StoresTheDocument()
        {
            FlexPaperInfo doc = new FlexPaperInfo();
            doc.Title = "文档" + Tag() + ".doc";
            doc.FileName = doc.Title;
            doc.FilePath = "2048.doc";
            doc.FileSize = 2048;
            doc.Cost = 0;
            // A flag of -10 is stored as given and is not checked here.
            doc.Flag = -10;
            int id = FlexPaperBll.AddFlexPaper(doc);
            Assert.True(id > 0);
            // The row is read back from the Book table, which holds the uploaded documents.
            IList<FlexPaperInfo> rows = ExpandDalControl.GetList<FlexPaperInfo>(new StringBuilder("select * from Book where ID=@id"), new SqlParameter[] { new SqlParameter("@id", id) });
            Assert.Equal(doc.Title, rows[0].Title);
            Assert.Equal(2048, rows[0].FileSize);
        }

        // FlexPaper/SingleFileUpload.aspx saves the posted file where its document row sends the
        // converter and the download pages: FileRoot, TempFileName's "\"-separated folders, FilePath
        [Fact]
        public void SingleFileUpload_SavesTheFileWhereItsRowPoints()
        {
            string name = "文档" + Tag() + ".doc";
            FlexPaper_SingleFileUpload page = new FlexPaper_SingleFileUpload();
            HttpContext.Current = new HttpContext(new CommonTests.ClientRequest("AttachFile", name, "hello"));
            // The page is the handler of the request that posts the file in the AttachFile field.
            HttpContext.Current.Handler = page;
            try
            {
                // the page's request, as ASP.NET gives it (Mono's Page.SetContext), and the file field of its markup
                typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { HttpContext.Current });
                // Without parsed markup, the page's AttachFile field would stay null, so an
                // InputFile with the posted field's ID is assigned by hand.
                typeof(FlexPaper_SingleFileUpload).GetField("AttachFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, new InputFile { ID = "AttachFile" });
                // Page_Load runs before the button handler, as in a real request.
                foreach (string handler in new[] { "Page_Load", "Button1_Click" })
                    typeof(FlexPaper_SingleFileUpload).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { page, EventArgs.Empty });
            }
            finally
            {
                HttpContext.Current = null;
            }
            // The row is found by its unique title, which is also the posted file name.
            FlexPaperInfo row = ExpandDalControl.GetList<FlexPaperInfo>(new StringBuilder("select * from Book where Title=@t"), new SqlParameter[] { new SqlParameter("@t", name) })[0];
            // DocDir and RealFileName rebuild the path from the row; reading "hello" there shows
            // the file landed where the row points.
            Assert.Equal("hello", File.ReadAllText(Path.Combine(ConvertCommon.DocDir(row), ConvertCommon.RealFileName(row))));
            Directory.Delete(ConvertCommon.DocDir(row), true);
        }

        // FlexPaper/BookFavorites.aspx: two users keep one document, so each favourite's own ID differs from the
        // book's. One user's 保存 (another folder chosen in the row's list) moves only its own favourite, and
        // its 删除 marks only its own favourite, which then leaves its list. 保存 ends on the licence (LoadBookFolder).
        [Fact]
        public void Favourites_SaveAndDeleteActOnTheUsersOwnRow()
        {
            FlexPaperInfo doc = new FlexPaperInfo();
            doc.Title = "收藏" + Tag();
            doc.Flag = 0;
            int book = FlexPaperBll.AddFlexPaper(doc);
            // The folder ID simply reuses the user number, and moved is the other folder the row's
            // list offers.
            int user = new Random().Next(100000, 900000), folder = user, moved = user + 1;
            int[] kept = { Keep(book, user, folder), Keep(book, user + 1, folder) };
            // the user whose favourite has another ID than the book opens the page
            int mine = kept[1] != book ? 1 : 0, other = kept[1 - mine];
            try
            {
                Favourites page = new Favourites(user + mine, folder, moved);
                // hdnID carries the book's ID, not the favourite's.
                Assert.Equal(book.ToString(), ((HiddenField)page.Row.FindControl("hdnID")).Value);
                ((DropDownList)page.Row.FindControl("ddlParent")).SelectedValue = moved.ToString();
                // The save reaches the licence check and throws, but the favourite has already
                // been moved by then.
                Assert.Contains("not licensed", Record.Exception(() => page.Save()).Message);
                // Only this user's favourite moves to the new folder, and its flag stays 0.
                Assert.Equal(new[] { moved, 0 }, Favourite(kept[mine]));
                Assert.Equal(new[] { folder, 0 }, Favourite(other));

                // The page is reopened at the folder the favourite now lives in.
                page = new Favourites(user + mine, moved, folder);
                page.Delete();
                // Delete sets the flag to 1 and keeps the row and its folder; the other user's
                // favourite is unchanged.
                Assert.Equal(new[] { moved, 1 }, Favourite(kept[mine]));
                Assert.Equal(new[] { folder, 0 }, Favourite(other));
                // A favourite flagged 1 is no longer listed.
                Assert.Empty(page.Items);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Inserts a favourite with flag 0 and returns its new ID.
        /// </summary>
        static int Keep(int book, int user, int folder)
        {
            BookFavoritesInfo favourite = new BookFavoritesInfo();
            favourite.UserID = user;
            favourite.DocID = book;
            favourite.FolderID = folder;
            favourite.CreateTime = DateTime.Now;
            favourite.Flag = 0;
            return BaseDalControl.Insert(favourite);
        }

        // a favourite's folder and flag
        static int[] Favourite(int id)
        {
            DataRow row = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder("select FolderID, Flag from BookFavorites where ID=@id"), new SqlParameter[] { new SqlParameter("@id", id) }).Rows[0];
            return new[] { Convert.ToInt32(row["FolderID"]), Convert.ToInt32(row["Flag"]) };
        }

        // The page of a signed-in user, opened at one folder (fid), its row list bound as web/FlexPaper/BookFavorites.aspx binds it.
        class Favourites : FlexPaper_BookFavorites
        {
            /// <summary>
            /// The markup is read from the web project, three folders above the test output, so
            /// that Column can find each control's Eval.
            /// </summary>
            static readonly string Markup = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../web/FlexPaper/BookFavorites.aspx"));

            /// <summary>
            /// Sets up the signed-in page at folder, listing its rows; otherFolder is the second
            /// entry of the folder list the page keeps.
            /// </summary>
            public Favourites(int user, int folder, int otherFolder)
            {
                // The response writes to TextWriter.Null, so any output the page renders is
                // discarded.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/FlexPaper/BookFavorites.aspx", ""), new HttpResponse(TextWriter.Null));
                // An in-process session is attached so the page has one to use.
                SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                UsersInfo login = new UsersInfo();
                login.ID = user;
                // The signed-in user carries only an ID, which is all the listing is given here.
                Global.LoginUser = login;
                typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { HttpContext.Current });
                // These fields are normally filled from the markup, so they are set by hand before
                // LoadAwards uses them.
                HiddenFolderID = new HiddenField { Value = folder.ToString() };
                txtName = new TextBox();
                txtStartDate = new TextBox();
                txtEndDate = new TextBox();
                CheckBoxIsShowValid = new CheckBox();
                AspNetPager1 = new Wuqi.Webdiyer.AspNetPager();
                // Bind builds each repeater item, and ItemDataBound is hooked to the page's own
                // handler as the markup would wire it.
                rpAwards = new Repeater { ItemTemplate = new CompiledTemplateBuilder(Bind) };
                rpAwards.ItemDataBound += rpList_ItemDataBound;
                // The folder list is placed in view state under the key the page reads, with
                // folder and otherFolder named 甲 and 乙.
                ViewState["BookFolderViewInfo"] = new List<BookFolderViewInfo> { new BookFolderViewInfo { ID = folder, Name = "甲" }, new BookFolderViewInfo { ID = otherFolder, Name = "乙" } };
                LoadAwards();
            }

            public RepeaterItemCollection Items { get { return rpAwards.Items; } }

            /// <summary>
            /// Assert.Single makes any test using Row fail unless exactly one favourite is listed.
            /// </summary>
            public RepeaterItem Row { get { return (RepeaterItem)Assert.Single(rpAwards.Items); } }

            // its request ends with the click, so the next page is made outside of it
            public void Save()
            {
                try
                {
                    // The click ends the request, so the context is cleared whether the handler
                    // returns or throws.
                    btnSubmit_Click(this, EventArgs.Empty);
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }

            public void Delete()
            {
                LinkButton del = (LinkButton)Row.FindControl("del");
                // Sends the row's del button command to the page's ItemCommand handler, as a click
                // on it would.
                rpAwards_ItemCommand(rpAwards, new RepeaterCommandEventArgs(Row, del, new CommandEventArgs(del.CommandName, del.CommandArgument)));
            }

            // the markup's controls, each given the row's column that its Eval names
            void Bind(Control row)
            {
                row.Controls.Add(new DropDownList { ID = "ddlParent" });
                row.Controls.Add(new HiddenField { ID = "hdnFolderID", Value = HiddenFolderID.Value });
                foreach (string id in new[] { "hdnID", "HiddenFavoritesID" })
                {
                    HiddenField field = new HiddenField { ID = id };
                    // Each hidden field takes, at data-binding time, the column that the markup's
                    // Eval names for the control with the same ID.
                    field.DataBinding += (s, e) => field.Value = Column(row, "ID=\"" + id + "\"");
                    row.Controls.Add(field);
                }
                LinkButton del = new LinkButton { ID = "del", CommandName = "del" };
                // The delete argument is the named column passed through the page's EncryptID.
                del.DataBinding += (s, e) => del.CommandArgument = EncryptID(Column(row, "CommandName=\"del\""));
                row.Controls.Add(del);
            }

            static string Column(Control row, string attribute)
            {
                // Finds the given attribute in the markup, then the first Eval("…") before the
                // tag's next '>', and takes the quoted column name.
                string column = Regex.Match(Markup, Regex.Escape(attribute) + "[^>]*Eval\\(\"(\\w+)\"\\)").Groups[1].Value;
                // The named column is read from the item's data row and returned as text.
                return DataBinder.Eval(((RepeaterItem)row).DataItem, column).ToString();
            }
        }

        static int InsertComment(int flag)
        {
            // The comment is inserted with the given flag, and @@IDENTITY returns its new ID in
            // the same batch.
            object id = SQLPlus.ExecuteScalar(CommandType.Text,
                new StringBuilder("insert into UserMessage(Type, RelID, UserID, Message, CreateTime, Flag) values(8, 1, 1, @m, getdate(), @f); select @@IDENTITY"),
                new SqlParameter("@m", "评论" + Tag()), new SqlParameter("@f", flag));
            return Convert.ToInt32(id);
        }

        static int? CommentFlag(int id)
        {
            object flag = SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select Flag from UserMessage where ID=@id"), new SqlParameter("@id", id));
            // A missing row comes back as null from ExecuteScalar and a NULL column as DBNull;
            // both map to a null flag.
            return flag == null || flag == DBNull.Value ? (int?)null : Convert.ToInt32(flag);
        }
    }
}
