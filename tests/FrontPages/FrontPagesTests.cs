using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using LogicLayer.Model;
using Xunit;

namespace Tests.FrontPages
{
    // The front pages of parts 001, 003, 006, 007, 011 and 014, on the running site (127.0.0.1:8080, started
    // by run-tests.sh), as a new visitor uses them. Jobs that reach the licence end with its refusal.
    public class FrontPagesTests
    {
        readonly SiteClient site = new SiteClient();

        static string Name(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // Posts a page's form back with its hidden fields (view state) and the given fields, from this visitor or
        // from another one (a visitor whose session has ended).
        string PostBack(string path, string fields, SiteClient poster = null)
        {
            string page = site.Send(path);
            StringBuilder form = new StringBuilder(fields);
            foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                form.Append("&" + m.Groups[1].Value + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(m.Groups[2].Value)));
            }
            return (poster ?? site).Send(path, form.ToString());
        }

        // LoginByPost: registration saves the user (its score step then meets the licence); a wrong password is
        // refused; the right one passes the password digest and the login then meets the licence.
        [Fact]
        public void RegisterThenLogin()
        {
            string user = Name("u");
            Assert.Contains("not licensed", site.Send("LoginByPost.aspx", "reg=1&username=" + user + "&password=secret12&email=" + user + "@example.com"));
            Assert.Equal("0;你输入的邮箱已经被注册！", site.Send("LoginByPost.aspx", "reg=1&username=x&password=secret12&email=" + user + "@example.com"));
            Assert.Equal("0;账号或密码错误，请重新登录！", site.Send("LoginByPost.aspx", "k=0&username=" + user + "&password=wrong12"));
            Assert.Contains("not licensed", site.Send("LoginByPost.aspx", "k=0&username=" + user + "&password=secret12"));
        }

        // LoginAuth (a signed-in user completes the account) asks for the user name first.
        [Fact]
        public void CompleteAccountRefusesEmptyName()
        {
            string user = Name("c");
            site.Send("LoginByPost.aspx", "reg=1&username=" + user + "&password=secret12&email=" + user + "@example.com");
            Assert.Contains("请输入用户名！", PostBack("LoginAuth.aspx", "ctl00%24Content%24txtUserName2=&ctl00%24Content%24btnLogin=x"));
        }

        // The checks that LoginByPost makes before it touches the database.
        [Theory]
        [InlineData("reg=1&username=a&password=secret12&email=", "0;请输入邮箱！")]
        [InlineData("reg=1&username=a&password=secret12&email=bad", "0;邮箱格式不正确！")]
        [InlineData("k=0&username=&password=secret12", "0;请输入用户名！")]
        [InlineData("k=0&username=a&password=", "0;请输入密码！")]
        public void LoginAndRegistrationRefuseEmptyFields(string form, string answer)
        {
            Assert.Equal(answer, site.Send("LoginByPost.aspx", form));
        }

        // SearchUser lists every user whose name holds the keyword.
        [Fact]
        public void SearchUserListsMatchingUsers()
        {
            string stem = Name("s");
            foreach (string user in new[] { stem + "a", stem + "b" })
            {
                site.Send("LoginByPost.aspx", "reg=1&username=" + user + "&password=secret12&email=" + user + "@example.com");
            }
            string page = Regex.Replace(site.Send("SearchUser.aspx?hotKeyword=" + stem), "<[^>]+>", "");
            Assert.Contains("找到 2 个用户", page);
            Assert.Contains(stem + "a", page);
            Assert.Contains(stem + "b", page);
            // A list of one-letter keywords (no word for the segmenter) that ends in a separator is searched too.
            Assert.Contains("个用户", site.Send("SearchUser.aspx?hotKeyword=s,"));
        }

        // List (c-<category>.html): 查询 posted after the visitor's session has ended lists the category again.
        [Fact]
        public void ListQueryAfterTheSessionEnded()
        {
            Assert.Contains("第1页", PostBack("c-1.html", "ctl00%24Content%24btnQuery=x", new SiteClient()));
        }

        // Order (the newest documents) lists what FlexPaper.GetSearchFlexPapers returns, on the tests' database:
        // both new documents, newest first (the newest-first order leaves the count to the page's cache).
        [Fact]
        public void NewestDocumentsListed()
        {
            string stem = Name("文档");
            int[] ids = new int[2];
            for (int i = 0; i < 2; i++)
            {
                FlexPaperInfo book = new FlexPaperInfo();
                book.Title = stem + i;
                book.Flag = 0;
                book.Status = 1;
                book.FileType = 1;
                book.CreateDate = DateTime.Now;
                ids[i] = HostControler.BaseDalControl.Insert(book);
            }
            int count;
            var list = global::LogicLayer.BLL.FlexPaper.GetSearchFlexPapers(0, 1, string.Empty, stem, string.Empty, string.Empty, string.Empty, 50, -1, -1, -1, 0, 1, 20, out count);
            Assert.Equal(new[] { ids[1], ids[0] }, list.Select(b => b.ID).ToArray());
            // BookGroupMuluBookSelect's search: a keyword list that ends in a separator finds both documents.
            list = global::LogicLayer.BLL.FlexPaper.GetSearchFlexPapers3(0, 1, "id desc", " and flag = 0", string.Empty, string.Empty, stem + ",", string.Empty, string.Empty, 50, -1, -1, -1, 0, 1, 20, out count);
            Assert.Equal(new[] { ids[1], ids[0] }, list.Select(b => b.ID).ToArray());
        }

        // GetPwd asks for the user name first.
        [Fact]
        public void GetPwdRefusesEmptyName()
        {
            string page = PostBack("GetPwd.aspx", "ctl00%24Content%24txtName=&ctl00%24Content%24txtEmail=&ctl00%24Content%24btnSave=x");
            Assert.Contains("请填写用户名！", page);
        }

        // The check-in and news pages refuse hosts below edition 1.
        [Theory]
        [InlineData("DaKa.aspx", "不支持打卡功能")]
        [InlineData("InfoList.aspx", "不支持新闻系统功能")]
        public void EditionOnePagesRefuseUnlicensedHost(string path, string text)
        {
            Assert.Contains(text, site.Send(path));
        }

        // List (a category's documents) answers for a guest; pages that need a login send a guest to login.aspx.
        [Fact]
        public void CategoryListAnswersAndMemberPagesNeedLogin()
        {
            Assert.Contains("第1页", site.Send("List.aspx?id=00001"));
            Assert.Equal("redirect:/login.aspx", site.Send("UserContribute.aspx"));
        }

        // book.aspx without a document sends the visitor to tip.aspx, which says why; with the owner's
        // encoded id (a document open to chosen readers) it links to the owner's page.
        [Fact]
        public void BookWithoutDocumentEndsOnTip()
        {
            Assert.Equal("redirect:/tip.aspx", site.Send("book.aspx"));
            Assert.Contains("您访问的文档不存在", site.Send("tip.aspx"));
            Assert.Contains("href=\"User.aspx?id=ab%2b%3d\"", site.Send("tip.aspx?uid=ab%2B%3D"));
        }
    }
}
