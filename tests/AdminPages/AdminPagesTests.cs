/*
 * Checks the admin pages by calling the BLL methods their buttons use and reading the results back
 * from the test database, and checks the running site over HTTP for what a guest sees. Each test
 * creates its own rows, with names made unique by Name, so repeated runs against the same database
 * do not match rows left by earlier runs. Several tests delete what they created through the same
 * calls they check. The two ad tests build an HttpContext by hand, because BL_AD and the ADTypeAdd
 * page read the session and the query string from it. Both reset HttpContext.Current to null when
 * they finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.SessionState;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using Xunit;

namespace Tests.AdminPages
{
    // The admin pages (roles and functions, news, messages, ads): the BLL calls their buttons make,
    // against the SQL Server stand-in of tests/App.config; and the running site (127.0.0.1:8080) for what a guest gets.
    public class AdminPagesTests
    {
        /// <summary>
        /// Appends the first 8 hex digits of a new GUID in "N" format (32 digits, no dashes). For
        /// example, Name("r") gives something like "r3f9a0c12", which keeps names, titles and
        /// contents distinct from run to run.
        /// </summary>
        static string Name(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // RoleManage/RoleAdd, RoleEdit, RoleList: a name is refused while an active role has it, except by that role itself.
        [Fact]
        public void RoleAddEditDelete()
        {
            string name = Name("角色");
            RoleInfo role = new RoleInfo();
            role.RoleName = name;
            role.Flag = 0;
            int id = Role.AddRole(role);
            Assert.True(id > 0);
            // With id 0 every active role counts, so the new name is reported as taken. Passing
            // the role's own id excludes it, which is what lets RoleEdit save a role without
            // renaming it.
            Assert.True(Role.IsExistRoleName(0, name));
            Assert.False(Role.IsExistRoleName(id, name));
            Assert.Contains(Role.GetRoles(name), r => r.ID == id);
            Assert.True(Role.DelRole(id));
            // After DelRole the name is free again and the search finds nothing, so a deleted role
            // no longer blocks its name.
            Assert.False(Role.IsExistRoleName(0, name));
            Assert.Empty(Role.GetRoles(name));
        }

        // FuncRoleManage/FunctionList: add under a node, refuse an empty name, list it in the parent tree, delete it.
        [Fact]
        public void FunctionAddListDelete()
        {
            string result = string.Empty;
            // A name of a single space is refused, so the name is checked after trimming. The
            // message comes back through the ref result.
            Assert.False(Functions.Insert(" ", "", "x.aspx", "", "", "1", "1", true, ref result));
            Assert.Equal("功能名称不能为空！", result);

            string name = Name("功能");
            Assert.True(Functions.Insert(name, "", "x.aspx", "", "", "1", "9", true, ref result));
            FunctionsInfo added = Functions.GetFunctionsByParentId(1).Single(f => f.FunctionName == name);
            // In the tree under node 1, the new child's name is expected with one full-width space
            // in front of it, not as stored.
            Assert.Contains(Functions.GetFuncTreeByFunctionId(1), f => f.FunctionName == "　" + name);
            Assert.Contains(Functions.GetAllLeafNodes(), f => f.FunctionID == added.FunctionID);
            Assert.True(Functions.Update(added.FunctionID, name, "说明", "y.aspx", "", "", "1", "2", false, ref result));
            FunctionsInfo updated = Functions.GetFunctionsByParentId(1).Single(f => f.FunctionID == added.FunctionID);
            Assert.Equal("说明", updated.Description);
            Assert.Equal(0, updated.IsDisplay);
            Assert.True(Functions.Delete(added.FunctionID));
            Assert.DoesNotContain(Functions.GetFunctionsByParentId(1), f => f.FunctionID == added.FunctionID);
        }

        // FunctionRoleConfig replaces a role's rights; FunctionUserConfig adds (Type 1) and removes (Type 2) a user's.
        [Fact]
        public void RoleRightsThenUserOverrides()
        {
            RoleInfo role = new RoleInfo();
            role.RoleName = Name("r");
            role.Flag = 0;
            int roleId = Role.AddRole(role);
            Assert.True(FunctionRole.Authorization(new List<FunctionRoleInfo> { Right(11, roleId, 0, 0), Right(12, roleId, 0, 0) }));
            // The second call replaces the first set instead of adding to it. Function 12 drops
            // out, leaving 11 and 13.
            Assert.True(FunctionRole.Authorization(new List<FunctionRoleInfo> { Right(11, roleId, 0, 0), Right(13, roleId, 0, 0) }));
            // GetFunctionsByRoleId returns its ids as strings, so they are cast to string and
            // sorted as text. GetFunctionsByUserId, below, returns ints.
            Assert.Equal(new[] { "11", "13" }, Functions.GetFunctionsByRoleId(roleId).Cast<string>().OrderBy(s => s));

            UsersInfo user = new UsersInfo();
            user.UserName = Name("u");
            user.RoleID = roleId;
            user.Flag = 0;
            int userId = BaseDalControl.Insert(user);
            // Type 1 grants function 14 on top of the role, and Type 2 takes away function 13,
            // which the role has.
            Assert.True(FunctionRole.UserExpandPermConfig(new List<FunctionRoleInfo> { Right(14, roleId, userId, 1), Right(13, roleId, userId, 2) }));
            ArrayList ids = Functions.GetFunctionsByUserId(userId);
            // The user's list combines both sources: 11 comes from the role, 14 from the override,
            // and 13 is missing because of the removal.
            Assert.Contains(11, ids.Cast<int>());
            Assert.Contains(14, ids.Cast<int>());
            Assert.DoesNotContain(13, ids.Cast<int>());
        }

        /// <summary>
        /// Builds one right. UserID and Type are set only for a user override (userId &gt; 0). Role
        /// rights leave both at their defaults.
        /// </summary>
        static FunctionRoleInfo Right(int functionId, int roleId, int userId, int type)
        {
            FunctionRoleInfo info = new FunctionRoleInfo();
            info.FunctionID = functionId;
            info.RoleID = roleId;
            if (userId > 0)
            {
                info.UserID = userId;
                info.Type = type;
            }
            return info;
        }

        // News/NewsList: the list of a category type (NewsView), delete to the bin and back, then delete for good.
        [Fact]
        public void NewsListDeleteRecover()
        {
            NewsCategoryInfo category = new NewsCategoryInfo();
            category.Name = Name("分类");
            // Type 1 is what the list query below filters on as type = '1'.
            category.Type = 1;
            category.Flag = 0;
            int cid = BaseDalControl.Insert(category);
            string title = Name("新闻");
            NewsInfo news = new NewsInfo();
            news.NewsTitle = title;
            news.NewsType = "新闻";
            news.CategoryID = cid;
            news.IsDisplay = 0;
            // NewsFlag 0 is required for the row to show in a list that selects NewsFlag = 0.
            news.NewsFlag = 0;
            int id = BaseDalControl.Insert(news);

            int count = 0;
            // The where clause, view and order are passed as text, with page 1 and a page size of
            // 20. The total row count comes back through the ref count. Only this category's
            // single row matches, so count is 1.
            DataTable dt = Message.GetTableInfo("where type = '1' and NewsFlag = 0 and CategoryID = '" + cid + "'", "NewsView", "Sequence asc,CreateDate desc", 1, 20, ref count);
            Assert.Equal(1, count);
            Assert.Equal(title, dt.Rows[0]["NewsTitle"]);

            // Flag 1 moves the news to the bin, and setting it back to 0 restores it. Only Delete
            // removes the row, after which GetNewsInfo returns null.
            Assert.True(News.ChangeFlag(id, 1));
            Assert.Equal(1, News.GetNewsInfo(id).NewsFlag);
            Assert.True(News.ChangeFlag(id, 0));
            Assert.True(News.Delete(id));
            Assert.Null(News.GetNewsInfo(id));
        }

        // MessageManage/MessageShow and MessageReply: replies count on the message, list in pages, go to the top, hide.
        [Fact]
        public void MessageRepliesListTopDelete()
        {
            MessageInfo msg = new MessageInfo();
            msg.Subject = Name("留言");
            msg.Content = "内容";
            msg.UserID = 1;
            msg.Flag = 0;
            msg.Type = 1;
            int mid = BaseDalControl.Insert(msg);
            // The third argument is a quote placed before the reply. The second reply has none.
            int first = MessageReply.AddMsgReply(mid, 1, "回复&nbsp;楼主", "第一条");
            int second = MessageReply.AddMsgReply(mid, 1, null, "第二条");
            Assert.Equal(2, Message.GetMessageById(mid).ReplyCount);

            int count = 0;
            // Page 1 with a page size of 1 returns one row, while count still reports both
            // replies.
            DataTable page = MessageReply.GetMessageReplys(mid, null, null, null, 1, 1, ref count);
            Assert.Equal(2, count);
            Assert.Single(page.Rows);
            // The stored content is HTML-encoded and joins the quote and the text with <br />, so
            // it is decoded before being compared. Before any reply is topped, the first reply
            // comes first.
            Assert.Equal("回复&nbsp;楼主<br />第一条", System.Web.HttpUtility.HtmlDecode((string)page.Rows[0]["Content"]));

            Assert.True(MessageReply.TopMsgReply(second));
            // After TopMsgReply the second reply is listed first, ahead of the older one.
            Assert.Equal("第二条", MessageReply.GetMessageReplys(mid, null, null, null, 1, 10, ref count).Rows[0]["Content"]);
            Assert.True(MessageReply.DelMsgReply(first));
            MessageReply.GetMessageReplys(mid, null, null, null, 1, 10, ref count);
            Assert.Equal(1, count);

            Assert.True(Message.TopMessage(mid));
            Assert.True(Message.DelMessage(mid));
            // DelMessage only hides the message by setting Flag to 1. The row can still be read.
            Assert.Equal(1, Message.GetMessageById(mid).Flag);
        }

        // SystemManage/ADList: the ads of the column chosen in the session, by name; no type chosen reads as type 0.
        [Fact]
        public void AdListOfSessionColumn()
        {
            // BL_AD keeps its chosen type and column in the session, so a context with an
            // in-process session container is built by hand. Otherwise the session is not
            // available to it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            try
            {
                // On a new session with no type chosen, AdTypeID is expected to read 0.
                Assert.Equal(0, BL_AD.SessionADType.AdTypeID);
                string name = Name("广告");
                // Three ads share one name, two in column 6 and one in column 1, so listing column
                // 6 by that name must give exactly 2.
                foreach (int column in new[] { 6, 6, 1 })
                {
                    EU_ADInfo ad = new EU_ADInfo();
                    ad.AdName = name;
                    ad.AdColumnID = column;
                    ad.CompanyID = 1;
                    ad.Flag = 0;
                    ad.RegTime = DateTime.Now;
                    BaseDalControl.Insert(ad);
                }
                BL_AD.SessionADColumn = BL_AD.GetAdDesc(6);
                Assert.Equal(2, BL_AD.GetAdList(1, name, "", null, null).Count);
                // A name that matches no ad gives an empty list.
                Assert.Empty(BL_AD.GetAdList(1, name + "x", "", null, null));
            }
            finally
            {
                // Clears the hand-made context so later tests do not pick it up.
                HttpContext.Current = null;
            }
        }

        // SystemManage/ADTypeAdd (ADTypeList's 添加栏目 with the chosen type): an empty name is refused and stores
        // nothing; a column is stored under that type with its size, and the page goes back to ADTypeList.
        [Fact]
        public void AdTypeAddStoresTheColumnUnderItsType()
        {
            string name = Name("栏目");
            StringBuilder count = new StringBuilder("select count(*) from EU_AdColumn");
            // The table's row count before the refused add, compared afterwards to prove nothing
            // was stored.
            object before = SQLPlus.ExecuteScalar(CommandType.Text, count);
            Assert.Contains("请填写栏目名称", new ColumnAdd().Add(" ", "2"));
            Assert.Equal(before, SQLPlus.ExecuteScalar(CommandType.Text, count));
            // On success the label text carries a link back to ADTypeList.aspx.
            Assert.Contains("ADTypeList.aspx", new ColumnAdd().Add(name, "2"));
            DataTable rows = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder("select ADWidth, ADHeight, Ad_TypeID from EU_AdColumn where ColumnName = @n"),
                new SqlParameter[] { new SqlParameter("@n", name) });
            Assert.Single(rows.Rows);
            // Width and height are compared as the strings typed into the text boxes, 200 and 300.
            // The type comes from the typeid=2 query string.
            Assert.Equal("200", rows.Rows[0]["ADWidth"]);
            Assert.Equal("300", rows.Rows[0]["ADHeight"]);
            Assert.Equal(2, Convert.ToInt32(rows.Rows[0]["Ad_TypeID"]));
        }

        /// <summary>
        /// Subclasses the page so the test can call its protected btnAdd_Click without the site
        /// running.
        /// </summary>
        class ColumnAdd : SystemManage_ADTypeAdd
        {
            public string Add(string name, string typeId)
            {
                // The query string typeid=... is where the page reads the column's type from.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/SystemManage/ADTypeAdd.aspx", "typeid=" + typeId), new HttpResponse(TextWriter.Null));
                try
                {
                    // Page has no public way to attach a context, so its non-public SetContext is
                    // invoked by reflection. This lets Request and Response on the page resolve to
                    // the fake context.
                    typeof(System.Web.UI.Page).GetMethod("SetContext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, new object[] { HttpContext.Current });
                    // No markup is parsed, so the controls the click handler reads and writes are
                    // created here.
                    lblAlert = new System.Web.UI.WebControls.Label();
                    txtColumnName = new System.Web.UI.WebControls.TextBox { Text = name };
                    txtWidth = new System.Web.UI.WebControls.TextBox { Text = "200" };
                    txtHeight = new System.Web.UI.WebControls.TextBox { Text = "300" };
                    btnAdd_Click(this, EventArgs.Empty);
                    // The handler reports refusal or success only through lblAlert, so its text is
                    // returned.
                    return lblAlert.Text;
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }
        }

        // News/EmailTemplate and WebClause save the text of a fixed news row that other pages read by ID.
        [Fact]
        public void EmailTemplateSavedIsRead()
        {
            NewsInfo news = new NewsInfo();
            // Row 9 must already exist, since Update changes it in place. The unique content
            // ensures the read-back cannot pass on text left from an earlier run.
            news.NewsID = 9;
            news.NewsTitle = "通知";
            news.NewsContent = Name("内容");
            Assert.True(BaseDalControl.Update(news));
            Assert.Equal(news.NewsContent, News.GetNewsInfo(9).NewsContent);
        }

        // A guest: admin pages send him to the login page or refuse the page, and a page without its id says so.
        [Fact]
        public void GuestIsSentAwayFromAdminPages()
        {
            // A new WebClient sends no session cookie, so every request arrives as a guest.
            using (WebClient client = new WebClient())
            {
                // The pages are decoded as UTF-8 so the Chinese text can be matched.
                client.Encoding = Encoding.UTF8;
                Assert.Contains("Login.aspx", client.DownloadString("http://127.0.0.1:8080/RoleManage/RoleList.aspx"));
                Assert.Contains("您访问的页面不存在", client.DownloadString("http://127.0.0.1:8080/News/WebClause.aspx"));
                // Requesting FunctionUserList.aspx without its query parameters gives the
                // parameter-error text rather than the page.
                Assert.Contains("参数错误", client.DownloadString("http://127.0.0.1:8080/FuncRoleManage/FunctionUserList.aspx"));
            }
        }
    }
}
