/*
 * Each database test inserts its own rows through BaseDalControl, using names that Name marks with
 * a random suffix, then filters the list queries on that suffix so other rows cannot change the
 * counts. The HTTP tests use Get and Location against the running site, both with automatic
 * redirects turned off so that the first response is the one checked. Get returns the body even
 * for error statuses, and Location returns only the path of the redirect target.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using Xunit;

namespace Tests.UserPages
{
    // The user, level, score, recharge, payment and sign-in pages: the BLL calls their lists and
    // buttons make, against the SQL Server stand-in of tests/App.config; and the running site (127.0.0.1:8080)
    // for what a guest and a payment gateway get.
    public class UserPagesTests
    {
        /// <summary>
        /// "N" formats the GUID as 32 hex digits without hyphens, and the first 8 become the
        /// suffix; Name("C") gives C followed by eight hex digits.
        /// </summary>
        static string Name(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // FlexPaper/RechargeCard: the cards list (flag = 0), the status filter, and "删除" (Flag 不可用) drops a card.
        [Fact]
        public void RechargeCardsListFilterDelete()
        {
            string no = Name("C");
            // Card no+"1" is unused and no+"2" is used; both are available, so both pass the flag
            // filter below.
            int first = AddCard(no + "1", RechargeCardInfoFlag.未使用);
            AddCard(no + "2", RechargeCardInfoFlag.已使用);
            int count;
            // The like on the suffix keeps only this test's cards, and flag = 0 keeps only the
            // available ones.
            string where = " where flag = 0 and CardNo like '%" + no + "%'";
            // Expects the two cards in the order they were inserted, with a total count of 2.
            Assert.Equal(new[] { no + "1", no + "2" }, FlexPaper.GetRechargeCard(where, 1, 20, out count).Select(c => c.CardNo));
            Assert.Equal(2, count);
            // The status filter is appended as a quoted number, which narrows the list to the used
            // card.
            FlexPaper.GetRechargeCard(where + " and Status = '" + (int)RechargeCardInfoFlag.已使用 + "'", 1, 20, out count);
            Assert.Equal(1, count);

            // Deleting is an update: the object passed to Update has only ID and Flag set, and
            // once Flag is not-available the flag = 0 filter no longer returns the card.
            RechargeCardInfo del = new RechargeCardInfo();
            del.ID = first;
            del.Flag = (int)AbleFlag.不可用;
            Assert.True(BaseDalControl.Update(del));
            Assert.Equal(no + "2", FlexPaper.GetRechargeCard(where, 1, 20, out count).Single().CardNo);
        }

        /// <summary>
        /// Returns the id from Insert, which the caller uses as the key for a later update.
        /// </summary>
        static int AddCard(string cardNo, RechargeCardInfoFlag status)
        {
            RechargeCardInfo card = new RechargeCardInfo();
            card.CardNo = cardNo;
            card.Password = "pw";
            card.Amount = 50;
            card.Status = (int)status;
            card.Flag = (int)AbleFlag.可用;
            return BaseDalControl.Insert(card);
        }

        // FlexPaper/RegCode: the registration codes of RegCodeView, in card order, and the unused ones.
        [Fact]
        public void RegCodesListFromView()
        {
            string no = Name("R");
            // Inserts "2" before "1", so only the ascending sort can put no+"1" first; "1" is
            // unused and "2" is used.
            foreach (string suffix in new[] { "2", "1" })
            {
                RegCodeInfo code = new RegCodeInfo();
                code.CardNo = no + suffix;
                code.Status = suffix == "1" ? (int)EnumRegCodeStatus.NoUse : (int)EnumRegCodeStatus.Used;
                code.Flag = 0;
                BaseDalControl.Insert(code);
            }
            int count;
            // Takes the bracketed view name, the filter, the sort, page 1 with 20 rows, and
            // returns the total count through count.
            DataTable dt = FlexPaper.GetDataTable("[RegCodeView]", " where flag = 0 and CardNo like '%" + no + "%'", "CardNo asc", 1, 20, out count);
            Assert.Equal(2, count);
            Assert.Equal(no + "1", dt.Rows[0]["CardNo"]);
            // Adding the unused status narrows the two codes to one.
            FlexPaper.GetDataTable("[RegCodeView]", " where flag = 0 and CardNo like '%" + no + "%' and Status = '" + (int)EnumRegCodeStatus.NoUse + "'", "CardNo asc", 1, 20, out count);
            Assert.Equal(1, count);
        }

        // UserManage/Withdrawals, UserSetScore and UserScoreAwards write a user's score records; UserScore (f=2, f=3),
        // UserSetScore and UserScoreAwards list them by the types those pages read.
        [Fact]
        public void ScoreRecordsListedByTheirPages()
        {
            UsersInfo user = new UsersInfo();
            user.UserName = Name("u");
            user.Flag = 0;
            // One user receives four score rows, each with a different type and flag, so that
            // every query below can be told apart by its score.
            int uid = BaseDalControl.Insert(user);
            AddScore(uid, -30, (int)ScoreInfoType.withdraw, (int)PaymentStatusType.NotPaid);
            AddScore(uid, 100, (int)ScoreInfoType.chongzhiscore, (int)DataFlag.Normal);
            AddScore(uid, 5, (int)ImportType.reward, 0);
            AddScore(uid, -2, (int)ImportType.penalty, 0);

            int count;
            // The page's score type selects the record type: ExchangeGoodsPay returns only the
            // withdrawal row of -30, and AddMoneyPay only the recharge row of 100.
            Assert.Equal(-30, Users.GetQueryUserScore(uid, (int)EnumUserScoreType.ExchangeGoodsPay, -1, "", "", 1, 20, out count).Single().Score);
            Assert.Equal(100, Users.GetQueryUserScore(uid, (int)EnumUserScoreType.AddMoneyPay, -1, "", "", 1, 20, out count).Single().Score);
            // ImportType.chongzhi with 0 as the third argument also finds the single recharge row.
            Assert.Equal(100, Users.GetQueryUserScore(uid, (int)ImportType.chongzhi, 0, "", "", 1, 20, out count).Single().Score);
            // -1 for both the type and the third argument removes both filters and returns all 4
            // rows.
            Assert.Equal(4, Users.GetQueryUserScore(uid, -1, -1, "", "", 1, 20, out count).Count);
            // Awards are looked up by user name, not id; the reward type returns the 5-point row
            // and leaves the penalty row out.
            IList<UserScoreInfo> awards = Users.GetQueryUserScoreAwards(user.UserName, -1, (int)ImportType.reward, 0, "", "", 1, 20, out count);
            Assert.Equal(5, awards.Single().Score);
        }

        // UserManage/UserList: the users found by login name, but for the one excepted; a registration start date that does not parse is left out.
        [Fact]
        public void UserListFindsUsersByLoginName()
        {
            UsersInfo user = new UsersInfo();
            user.openid = Name("u");
            user.UserName = user.openid;
            user.Flag = 0;
            user.Regdate = DateTime.Now;
            int uid = BaseDalControl.Insert(user);
            int count;
            // The user is found by the generated login name; the seventh argument, 0 here, is the
            // id to leave out.
            Assert.Equal(uid, Users.GetQueryUsers("-1", -1, user.openid, "", "", "", 0, 0, 1, 20, out count).Single().ID);
            Assert.Equal(uid, Users.GetQueryUsers("-1", -1, user.openid, "", "abc", "", 0, 0, 1, 20, out count).Single().ID);
            // Passing the user's own id as the id to leave out removes the only match.
            Assert.Empty(Users.GetQueryUsers("-1", -1, user.openid, "", "", "", uid, 0, 1, 20, out count));
        }

        /// <summary>
        /// Writes one score row stamped with the current time; the id that Insert returns is not
        /// needed.
        /// </summary>
        static void AddScore(int uid, double score, int type, int flag)
        {
            UserScoreInfo info = new UserScoreInfo();
            info.UserID = uid;
            info.Score = score;
            info.Type = type;
            info.Flag = flag;
            info.CreateTime = DateTime.Now;
            BaseDalControl.Insert(info);
        }

        // UserManage/ModifyInfo, UserEdit and UsersNew: provinces, the cities of the chosen province, and the companies.
        [Fact]
        public void ProvinceCitiesAndCompanies()
        {
            string name = Name("省");
            SqlParameter[] prms = { new SqlParameter("@name", name) };
            // Inserts the province and reads its identity in the same batch. @@IDENTITY comes back
            // as a numeric value, hence the Convert to int.
            int pid = Convert.ToInt32(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("insert into P_Province (ProvinceName) values (@name); select @@IDENTITY"), prms));
            foreach (string city in new[] { "甲", "乙" })
            {
                CityInfo info = new CityInfo();
                info.CityName = name + city;
                info.ProvinceID = pid;
                BaseDalControl.Insert(info);
            }
            CompanyInfo company = new CompanyInfo();
            company.CompanyName = Name("单位");
            BaseDalControl.Insert(company);

            Assert.Contains(Province.GetProvinceList().Rows.Cast<DataRow>(), r => (string)r["ProvinceName"] == name);
            // Expects exactly the two cities of this province, in the order they were inserted.
            Assert.Equal(new[] { name + "甲", name + "乙" }, City.GetCityByProvinceID(pid).Select(c => c.CityName));
            // A province id with no cities gives an empty list rather than null.
            Assert.Empty(City.GetCityByProvinceID(-1));
            Assert.Contains(Company.GetAllCompany(), c => c.CompanyName == company.CompanyName);
        }

        // A guest: the user-centre pages send him to the login page, the recharge pages to ../login.aspx, the admin
        // pages refuse; the user list stops at the licence, and QQ sign-in goes nowhere at licence edition 0.
        [Fact]
        public void GuestOnTheSite()
        {
            // Only the path is compared, so the host and query string do not matter, but case
            // does: the recharge page sends to /login.aspx in lower case.
            Assert.Equal("/Login.aspx", Location("UserManage/ModifyInfo.aspx"));
            Assert.Equal("/Login.aspx", Location("UserManage/UserScore.aspx"));
            Assert.Equal("/login.aspx", Location("UserManage/cz_apliy.aspx"));
            // The admin page answers with a not-found body instead of a redirect.
            Assert.Contains("您访问的页面不存在", Get("FlexPaper/UsersLevel.aspx"));
            Assert.Contains("not licensed", Get("UserManage/UserList.aspx"));
            // Null means the response had no Location header, so the page did not redirect.
            Assert.Null(Location("oauth/QQlogin.aspx"));
        }

        // The payment gateways' return and notify pages: a forged, unsigned "paid" answer is refused.
        [Fact]
        public void ForgedPaymentAnswersAreRefused()
        {
            // A random trade number and a fixed, invalid sign; each page has to answer with its
            // own failure text.
            string query = "?out_trade_no=" + Name("T") + "&trade_no=1&trade_status=TRADE_SUCCESS&sign=forged";
            Assert.Contains("付款失败", Get("UserManage/notify_url.aspx" + query));
            Assert.Contains("付款失败", Get("UserManage/OrderReturnAlipay.aspx" + query));
            Assert.Contains("付款失败", Get("UserManage/OrderBackAlipay.aspx" + query));
            Assert.Contains("验证失败", Get("UserManage/return_url.aspx" + query));
            // A billing number with no signature fields fails the signature check.
            Assert.Contains("认证签名失败", Get("UserManage/OrderBack.aspx?sp_billno=1"));
        }

        /// <summary>
        /// With redirects off, a redirect's own body is read. An error status throws a WebException
        /// that carries the response, and its body is returned as well. Failures that carry no
        /// response, such as a refused connection, still throw. The body is always decoded as
        /// UTF-8.
        /// </summary>
        static string Get(string path)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/" + path);
            request.AllowAutoRedirect = false;
            try
            {
                using (WebResponse response = request.GetResponse())
                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (WebException e) when (e.Response != null)
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        static string Location(string path)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/" + path);
            request.AllowAutoRedirect = false;
            // An error status throws here, unlike in Get, so this is only used for pages that
            // answer with a redirect or success.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                string location = response.Headers["Location"];
                // A relative target is resolved against the site root and the query is dropped;
                // "../login.aspx?x=1" becomes "/login.aspx".
                return location == null ? null : new Uri(new Uri("http://127.0.0.1:8080/"), location).AbsolutePath;
            }
        }
    }
}
