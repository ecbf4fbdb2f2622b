using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using LogicLayer.Model.Enum;
using Xunit;

namespace Tests.FrontPages
{
    // The front pages of parts 015, 031, 037, 047 and 048, on the running site (127.0.0.1:8080, started by
    // run-tests.sh), as a new visitor uses them. Jobs that reach the licence end with its refusal.
    public class MemberPagesTests
    {
        readonly SiteClient site = new SiteClient();

        static string Name(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        string Register(string user)
        {
            return site.Send("WebServices.aspx?a=reg&id=1&l=" + user + "&p=secret12&e=" + user + "@example.com");
        }

        // WebServices (the reader's client): registration saves the user, and its score step then meets the licence;
        // the same name is refused next time; the client's login is refused by the licence.
        [Fact]
        public void ClientRegistersAndIsRefusedLogin()
        {
            string user = Name("r");
            Assert.Equal("0;注册信息保存失败。", Register(user));
            Assert.Equal("0;用户名已经被注册！", Register(user));
            Assert.Equal("0;登录名不能为空！", site.Send("WebServices.aspx?a=reg&id=1&l=&p=x&e=x"));
            Assert.Equal("0;用户名或密码错误，请重新登录！", site.Send("WebServices.aspx?a=login&id=1&l=" + user + "&p=secret12"));
        }

        // LoginIn (its AJAX form) checks the fields and the password digest and keeps the user in the session;
        // LoginOut ends it, so LoginIn shows its form again.
        [Fact]
        public void LoginThenLogout()
        {
            string user = Name("l");
            Register(user);
            Assert.Equal("0;请输入账户！", site.Send("LoginIn.aspx", "k=0&password=secret12&username="));
            Assert.Equal("0;账号或密码错误，请重新登录！", site.Send("LoginIn.aspx", "k=0&password=wrong12&username=" + user));
            Assert.Equal("1;index.html", site.Send("LoginIn.aspx", "k=0&password=secret12&username=" + user));
            Assert.StartsWith("redirect:", site.Send("LoginIn.aspx"));
            site.Send("LoginOut.aspx");
            Assert.Contains("txtUserName", site.Send("LoginIn.aspx"));
        }

        // Reg2 (registration) tells its form whether a nickname or an e-mail is taken.
        [Fact]
        public void RegistrationChecksNameAndEmail()
        {
            string user = Name("n");
            Register(user);
            Assert.Equal("昵称已经被注册", site.Send("Reg2.aspx", "txtlogin=" + user));
            Assert.Equal("邮箱已经被注册", site.Send("Reg2.aspx", "txtlogin2=" + user + "@example.com"));
            Assert.Equal("", site.Send("Reg2.aspx", "txtlogin=" + Name("n")));
        }

        // User (a member's page): a signed-in visitor is listed among the member's visitors; GroupList ranks users.
        [Fact]
        public void MemberPageListsVisitorsAndGroupListRanksUsers()
        {
            string host = Name("h"), guest = Name("g");
            Register(host);
            Register(guest);
            site.Send("LoginIn.aspx", "k=0&password=secret12&username=" + guest);
            string page = "User.aspx?id=" + Uri.EscapeDataString(global::Common.Text.Encrypt.Encode(UserID(host).ToString()));
            site.Send(page);
            site.Send("LoginOut.aspx");
            string shown = site.Send(page);
            Assert.Contains("<h1>" + host + "</h1>", shown);
            Assert.Contains(guest, shown);
            Assert.Contains("<span class=\"user\">", site.Send("GroupList.aspx"));
        }

        // UserActive lists the users' score records from UserScore_AllView, each with its user's name and the
        // label of its type.
        [Fact]
        public void UserActiveListsScoreRecords()
        {
            string a = Name("a"), b = Name("b");
            Execute("insert into Users (UserName, Flag) values (@a, 0); insert into Users (UserName, Flag) values (@b, 0); " +
                "insert into UserScore (UserID, Score, Type, CreateTime) select ID, 5, 11, getdate() from Users where UserName in (@a, @b)", a, b);
            int count = 0;
            DataTable table = global::LogicLayer.BLL.Message.GetTableInfo(" where type in (11) and UserName in ('" + a + "','" + b + "')", "UserScore_AllView", "ID DESC", 1, 20, ref count);
            Assert.Equal(2, count);
            Assert.Equal(new[] { b, a }, new[] { table.Rows[0]["UserName"], table.Rows[1]["UserName"] });
            UserActive page = new UserActive();
            Assert.Equal("登录", page.GetType(11));
            Assert.Equal("支付", page.GetTypeName(11));
            Assert.Equal("获取", page.GetTypeName((int)UserScoreType.Reg));
        }

        // Pages whose data is read behind the licence end with its refusal; TaskList needs edition 1.
        [Theory]
        [InlineData("CategoryList.aspx", "not licensed")]
        [InlineData("InfoView.aspx?id=1", "not licensed")]
        [InlineData("Friend.aspx", "not licensed")]
        [InlineData("BookUserRelList.aspx?id=1&uid=1", "not licensed")]
        [InlineData("Reg2.aspx", "not licensed")]
        [InlineData("SearchByHubble.aspx?hotKeyword=ab", "not licensed")]
        [InlineData("TaskList.aspx", "不支持任务求助功能")]
        public void PagesBehindTheLicenceRefuse(string path, string text)
        {
            Assert.Contains(text, site.Send(path));
        }

        // Mistakes the pages check before they read anything.
        [Theory]
        [InlineData("NewsView.aspx?id=0", "参数错误！")]
        [InlineData("UserBase.aspx", "用户不存在！")]
        [InlineData("User.aspx", "usercenter.html")]
        public void PagesRefuseMissingIds(string path, string text)
        {
            Assert.Contains(text, site.Send(path));
        }

        static int UserID(string name)
        {
            using (SqlConnection connection = new SqlConnection("Data Source=127.0.0.1,14330;Initial Catalog=Enterprise;User ID=sa;Password=sa;"))
            using (SqlCommand command = new SqlCommand("select ID from Users where UserName = @a", connection))
            {
                command.Parameters.AddWithValue("@a", name);
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        static void Execute(string sql, string a, string b)
        {
            using (SqlConnection connection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@a", a);
                command.Parameters.AddWithValue("@b", b);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
