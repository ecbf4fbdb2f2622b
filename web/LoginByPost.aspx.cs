/*
 * Answers POSTs with a plain-text "code;text" body: "0;" and a message on failure, "1;" and the
 * next URL on success, and "2;" and a verification page when a new account still needs email
 * checking. With username, password and k it signs the user in: it finds the account by any of
 * four identifiers plus a password hash, stores login details, sets Global.LoginUser, may grant a
 * daily score and may write a single-sign-on cookie. With username, password, email and reg
 * instead, it validates the input and creates the account. It then either asks for verification or
 * signs the user in with an IP-limited score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using System.Web.Configuration;


/// <summary>
///LoginByPost 的摘要说明
/// </summary>
public class LoginByPost : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside a '...' SQL literal, so a'b becomes a''b; null
    /// passes through unchanged.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // This test runs before the registration branch, so a request that also carries k is
        // treated as a login.
        if (Request.HttpMethod == "POST" && Request["username"] != null && Request["password"] != null && Request["k"] != null)
        {
            // The login name is trimmed, passed through Tools.SqlNoHtml_Email and then
            // quote-escaped, because it is pasted into the queries below.
            string username = SqlEscape(Tools.SqlNoHtml_Email(Request["username"].Trim()));
            string password = Request["password"].Trim();
            string k = Request["k"].Trim();
            // Clearing the buffer limits the reply to the code and text written below.
            Response.Clear();
            if (string.IsNullOrEmpty(username))
            {
                Response.Write(string.Format("0;{0}", "请输入用户名！"));
                Response.End();
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                Response.Write(string.Format("0;{0}", "请输入密码！"));
                Response.End();
                return;
            }

            string newMD5pwd = Common.Text.MD5Def.GetMD5(password, "utf-8");
            string newMD5pwd2 = HostControler.Hosts.GetMD5_New(password);
            //兼容老的MD5          
            bool isoldmd5 = false;
            // Tries the GetMD5_New hash first. The name may match openid, UserName, email or
            // mobile. Accounts with flag -1 are found too, so they get the activation message
            // below rather than a password error. Only one row is taken, and no order is given.
            IList<UsersInfo> users = HostControler.BaseDalControl.GetTopListByCondition(new UsersInfo(), "UsersView", 1, "(openid = '" + username + "' or UserName = '" + username + "' or email = '" + username + "' or mobile='" + username + "') and Password='" + newMD5pwd2 + "' and (flag=0 or flag=-1) ", "");

            if (users.Count == 0)
            {
                // Falls back to the MD5Def.GetMD5 hash; isoldmd5 records that the stored password
                // must be rehashed below.
                users = HostControler.BaseDalControl.GetTopListByCondition(new UsersInfo(), "UsersView", 1, "(openid = '" + username + "' or UserName = '" + username + "' or email = '" + username + "' or mobile='" + username + "') and Password='" + newMD5pwd + "' and (flag=0 or flag=-1) ", "");
                isoldmd5 = true;
            }
            if (users.Count == 0)
            {
                Response.Write(string.Format("0;{0}", "账号或密码错误，请重新登录！"));
                Response.End();
                return;
            }
            UsersInfo userInfo = users[0];
            // Locked accounts (Status -1) are answered before the activation check.
            if (userInfo.Status == -1)
            {
                Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与联系管理员或客服！"));
                Response.End();
            }
            if (userInfo.Flag == -1)
            {
                Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));
                Response.End();
                return;
            }

            #region 保存最后一次登录

            string ip = Common.Web.IP.GetIPAddress();

            // Update receives a separate object holding the ID and the fields this login changes.
            // userInfo is then patched in memory with the same values, so the signed-in user
            // reflects this login without another read.
            LogicLayer.Model.UsersInfo updateLoginUser = new LogicLayer.Model.UsersInfo();
            updateLoginUser.ID = userInfo.ID;
            updateLoginUser.LoginCount = userInfo.LoginCount + 1;//登录次数增加1
            updateLoginUser.LastLoginTime = System.DateTime.Now;
            updateLoginUser.LastLoginIP = ip;
            updateLoginUser.SessionID = HttpContext.Current.Session.SessionID;
            updateLoginUser.Status = 1;// 在线状态
            // On a match by the MD5Def.GetMD5 hash, the GetMD5_New hash is stored and copied into
            // userInfo, so the next login succeeds on the first query.
            if (isoldmd5)
            {
                updateLoginUser.Password = newMD5pwd2;
                userInfo.Password = newMD5pwd2;
            }

            HostControler.BaseDalControl.Update(updateLoginUser);

            userInfo.LoginCount = userInfo.LoginCount + 1;
            userInfo.LastLoginTime = System.DateTime.Now;
            userInfo.LastLoginIP = ip;
            userInfo.SessionID = HttpContext.Current.Session.SessionID;
            userInfo.Status = 1;

            #endregion

            #region LoginUser

            // This must be set before the score block, which reads Global.LoginUser.ID.
            Global.LoginUser = userInfo;

            #endregion


            #region 登录获取积分
            //登录获取积分
            if (double.Parse(Global.Login_GetScore()) > 0)
            {
                IList<UserScoreInfo> scores = new List<UserScoreInfo>();
                // Grants the login score once a day. It looks for a login-score row for this user
                // whose CreateTime falls on today's date (datediff by day = 0). A score and a
                // notice are inserted only when no such row is found. Login_GetScore() is parsed
                // as a double each time, so "5" gives 5.
                scores = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new UserScoreInfo(), 1, String.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), (int)Common.Enums.ScoreType.登录加分), " CreateTime desc ");

                if (scores.Count == 0)
                {
                    var score = new LogicLayer.Model.UserScoreInfo();
                    score.UserID = Global.LoginUser.ID;
                    score.RelID = Global.LoginUser.ID;
                    score.Score = double.Parse(Global.Login_GetScore());
                    score.CreateTime = System.DateTime.Now;
                    // The literal 11 must equal the (int)ScoreType.登录加分 value used in the query
                    // above, or the daily check will never find this row.
                    score.Type = 11; //登录加分
                    HostControler.BaseDalControl.Insert(score);

                    LogicLayer.Model.MessageInfo message = new LogicLayer.Model.MessageInfo();
                    message.UserID = 1;
                    message.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                    message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}"
                         , "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    message.Flag = 0;
                    message.IsRead = 0;
                    message.ToUserIsRead = 1;
                    message.CreateTime = System.DateTime.Now;
                    message.Type = 1; //短消息
                    message.SysType = 2; //积分奖励
                    message.ToUserID = Global.LoginUser.ID;
                    HostControler.BaseDalControl.Insert(message);
                }
            }
            #endregion


            DateTime ExpireDate = DateTime.MinValue;
            // Only k = "1" writes the single-sign-on cookie, expiring one day from now. Any other
            // k skips the cookie, and ExpireDate goes unused.
            if (k == "1")
            {
                ExpireDate = DateTime.Now.AddDays(1);

                int id = userInfo.ID;
                SSOCookieManager.AddLoginCookieToCurrent(id.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), ExpireDate);

            }

            LogicLayer.BLL.OperateLog.Add(userInfo.ID, "登录", "登录成功", ip);

            // The success reply points to Session["currentUrl"] when it is set, otherwise to
            // index.html.
            string url = "index.html";
            if (Session["currentUrl"] != null)
            {
                url = Session["currentUrl"].ToString();
            }

            Response.Write("1;" + url);
            Response.End();

        }
        else if (Request.HttpMethod == "POST" && Request["username"] != null && Request["password"] != null && Request["email"] != null && Request["reg"] != null)
        {
            // In registration the nickname and email are only filtered here; quote escaping is
            // applied just before each query.
            string username = Tools.SqlNoHtml_Email(Request["username"].Trim()); //昵称
            string password = Request["password"].Trim();
            string email = Tools.SqlNoHtml_Email(Request["email"].Trim());//邮箱
            Response.Clear();


            // Email is checked first, for presence and then for format via Check.IsEmail, before
            // any lookup.
            if (string.IsNullOrEmpty(email))
            {
                Response.Write(string.Format("0;{0}", "请输入邮箱！"));
                Response.End();
                return;
            }

            if (!string.IsNullOrEmpty(email))
            {
                if (!Check.IsEmail(email))
                {
                    Response.Write(string.Format("0;{0}", "邮箱格式不正确！"));
                    Response.End();
                    return;
                }
            }

            //判断是否有这个用户名

            string sqlEmail = SqlEscape(email);
            // The email must not equal the openid, UserName, email or mobile of any account with
            // flag 0 or -1.
            IList<UsersInfo> users = HostControler.BaseDalControl.GetTopListByCondition(new UsersInfo(), "UsersView", 1, "(openid = '" + sqlEmail + "' or UserName = '" + sqlEmail + "' or email = '" + sqlEmail + "' or mobile='" + sqlEmail + "')  and (flag=0 or flag=-1) ", "");
            if (users.Count > 0)
            {
                Response.Write(string.Format("0;{0}", "你输入的邮箱已经被注册！"));
                Response.End();
                return;
            }

            if (string.IsNullOrEmpty(username))
            {
                Response.Write(string.Format("0;{0}", "请输入昵称！"));
                Response.End();
                return;
            }

            string sqlUsername = SqlEscape(username);
            // The nickname is checked against the same four columns, so a nickname equal to
            // another user's email is also refused.
            users = HostControler.BaseDalControl.GetTopListByCondition(new UsersInfo(), "UsersView", 1, "(openid = '" + sqlUsername + "' or UserName = '" + sqlUsername + "' or email = '" + sqlUsername + "' or mobile='" + sqlUsername + "')  and (flag=0 or flag=-1) ", "");
            if (users.Count > 0)
            {
                Response.Write(string.Format("0;{0}", "昵称已经被注册！"));
                Response.End();
                return;
            }

            if (string.IsNullOrEmpty(password))
            {
                Response.Write(string.Format("0;{0}", "请输入密码！"));
                Response.End();
                return;
            }

            // Length is measured after trimming, so " abc12 " counts as 5 characters and is
            // refused.
            if (password.Length < 6)
            {
                Response.Write(string.Format("0;{0}", "密码长度不能小于6位！"));
                Response.End();
                return;
            }
            string sex = "男";
            // The email is passed as both the first and the sixth argument, and sex is fixed.
            // Global.Reg_IsEmailValidate() is passed through, and a returned ID above 0 is treated
            // as success.
            UsersInfo u = Users.ClientReg(email, username, (password), sex, "", email, null, null, null, "", string.Empty, "", "", string.Empty, Global.Reg_IsEmailValidate(), 0);

            if (u.ID > 0)
            {
                // Flag -1 leaves the user signed out. The reply is "2;" followed by RegEmail.aspx
                // with the encrypted, URL-encoded ID.
                if (u.Flag == -1)
                {
                    //处理注册邮件发送　//发送email验证
                    string url = "RegEmail.aspx?uid=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(u.ID.ToString()));
                    Response.Write("2;" + url);
                    Response.End();
                    return;
                }
                else
                {
                    #region LoginUser
                    Global.LoginUser = u;
                    #endregion

                    #region 用户IP注册获取积分
                    string ip = Common.Web.IP.GetIPAddress();
                    IList<UserScoreInfo> scores = new List<UserScoreInfo>();
                    // Limits the registration bonus per IP. Earlier registration-score rows whose
                    // transaction_id equals this IP are fetched, up to Reg_RewardsCount() rows.
                    // The bonus is granted only when Reg_GetScore() is above 0 and fewer than
                    // Reg_IPRewardsCount() rows were found. With a limit of 3, two earlier rows
                    // still grant a bonus; three do not.
                    scores = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new UserScoreInfo(), Global.Reg_RewardsCount(), string.Format(" Type={0}  and transaction_id='{1}'", (int)Common.Enums.ScoreType.注册加分, ip), "");
                    if (double.Parse(Global.Reg_GetScore()) > 0 && scores.Count < Global.Reg_IPRewardsCount())
                    {

                        var score = new UserScoreInfo();
                        score.UserID = Global.LoginUser.ID;
                        score.RelID = Global.LoginUser.ID;
                        score.Score = double.Parse(Global.Reg_GetScore());
                        score.CreateTime = System.DateTime.Now;
                        score.Type = (int)Common.Enums.ScoreType.注册加分; //注册加分
                        // Storing the IP here is what lets the query above count later
                        // registrations from the same address.
                        score.transaction_id = ip;
                        HostControler.BaseDalControl.Insert(score);
                        Global.LoginUserReset();

                        LogicLayer.Model.MessageInfo message = new LogicLayer.Model.MessageInfo();
                        message.UserID = 1;
                        message.Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                        message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}"
                             , "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        message.Flag = 0;
                        message.IsRead = 0;
                        message.ToUserIsRead = 1;
                        message.CreateTime = System.DateTime.Now;
                        message.Type = 1; //短消息
                        message.SysType = 2; //积分奖励
                        message.ToUserID = Global.LoginUser.ID;
                        HostControler.BaseDalControl.Insert(message);
                    }
                    #endregion

                    string url = "index.html";
                    if (Session["currentUrl"] != null)
                    {
                        url = Session["currentUrl"].ToString();
                    }
                    Response.Write("1;" + url);
                    Response.End();
                    return;
                }
            }
            else
            {
                // A returned ID of 0 or less is reported as a failure.
                Response.Write(string.Format("0;{0}", "注册失败！"));
                Response.End();

            }
        }


    }



}
