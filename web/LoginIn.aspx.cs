/*
 * Signs users in through two paths, a POST that carries username, password and k and gets a
 * plain-text reply, and a normal postback of the login button. Both look up one row in UsersView
 * whose openid, user name, email or mobile equals the entered name. The first lookup tries the new
 * password hash and the second tries the older MD5. A match on the older hash rewrites the stored
 * password in the new format. After a successful login the count, time, IP, session ID and status
 * are updated in the database and in Global.LoginUser, a daily login score may be granted, a
 * one-day SSO cookie may be set, the login is logged and the user goes to the saved currentUrl or
 * index.html.
 */
using System;

public class LoginIn : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox txtUserName;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
    protected System.Web.UI.WebControls.CheckBox autologin;
    protected System.Web.UI.WebControls.Button btnLogin;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // A user who is already logged in is sent straight to the saved page or index.html.
        if (!Global.LoginUser.IsGuest)
        {
            string url = "index.html";
            if (Session["currentUrl"] != null)
            {
                url = Session["currentUrl"].ToString();
            }
            Response.Redirect(url);
        }
        if (Request.HttpMethod == "POST")
        {
            // Request[...] checks the query string and form together, and this branch only runs
            // when all three values are present.
            if (Request["username"] != null && Request["password"] != null && Request["k"] != null)
            {
                string username_Logon = Common.Text.Tools.SqlNoHtml_Email(Request["username"].Trim());
                string userpwd_Logon = Request["password"].Trim();
                string rememberusername = Request["k"].Trim();

                // Clears buffered page output so the reply holds only the result text: "0;message"
                // on failure or "1;url" on success. Response.End stops the page after writing.
                Response.Clear();
                if (string.IsNullOrEmpty(username_Logon))
                {
                    Response.Write(string.Format("0;{0}", "请输入账户！"));
                    Response.End();
                    return;
                }
                if (string.IsNullOrEmpty(userpwd_Logon))
                {
                    Response.Write(string.Format("0;{0}", "请输入密码！"));
                    Response.End();
                    return;
                }

                string username_Sql = username_Logon.Replace("'", "''");
                string password = Common.Text.MD5Def.GetMD5(userpwd_Logon, "utf-8");//32位
                string passwordnew = HostControler.Hosts.GetMD5_New(userpwd_Logon);//40位
                bool isoldpassword = false;
                // Fetches at most one row and accepts flag 0 or -1, so accounts that are not yet
                // activated are still found and get their own message further down.
                System.Collections.Generic.IList<LogicLayer.Model.UsersInfo> userlist = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "(openid = '" + username_Sql + "' or UserName = '" + username_Sql + "' or email = '" + username_Sql + "' or mobile='" + username_Sql + "') and Password='" + passwordnew + "' and (flag=0 or flag=-1) ", "");
                if (userlist.Count == 0)
                {
                    // Second attempt with the older 32-character MD5. isoldpassword marks that a
                    // match here needs its stored hash upgraded.
                    userlist = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "(openid = '" + username_Sql + "' or UserName = '" + username_Sql + "' or email = '" + username_Sql + "' or mobile='" + username_Sql + "') and Password='" + password + "' and (flag=0 or flag=-1) ", "");
                    isoldpassword = true;
                }

                if (userlist.Count == 0)
                {
                    Response.Write(string.Format("0;{0}", "账号或密码错误，请重新登录！"));
                    Response.End();
                    return;
                }
                LogicLayer.Model.UsersInfo userinfo = userlist[0];

                // Status -1 marks a locked account.
                if (userinfo.Status == -1)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与联系管理员或客服！"));
                    Response.End();
                }
                // Flag -1 is reported as an account that has not been activated yet.
                if (userinfo.Flag == -1)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));
                    Response.End();
                    return;
                }

                // Keeps the previous login time before it is overwritten, because the daily bonus
                // below compares its date with today.
                DateTime loginDatetime = userinfo.LastLoginTime;
                string fromip = Common.Web.IP.GetIPAddress();
                // A separate model holding only the changed fields is passed to Update, so the
                // fetched row is not written back in full.
                LogicLayer.Model.UsersInfo updatemodel = new LogicLayer.Model.UsersInfo();
                updatemodel.ID = userinfo.ID;
                updatemodel.LoginCount = userinfo.LoginCount + 1;
                updatemodel.LastLoginTime = System.DateTime.Now;
                updatemodel.LastLoginIP = fromip;
                updatemodel.SessionID = System.Web.HttpContext.Current.Session.SessionID;
                updatemodel.Status = 1;
                // Writing the new-format hash means the next login matches the first lookup.
                if (isoldpassword)
                {
                    updatemodel.Password = passwordnew;
                    userinfo.Password = passwordnew;
                }

                #region 存储在session

                HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(updatemodel);
                // Applies the same changes to the in-memory user so the session copy matches the
                // database without a second query.
                userinfo.LoginCount = userinfo.LoginCount + 1;
                userinfo.LastLoginTime = System.DateTime.Now;
                userinfo.LastLoginIP = fromip;
                userinfo.SessionID = System.Web.HttpContext.Current.Session.SessionID;
                userinfo.Status = 1;

                Global.LoginUser = userinfo;

                #endregion

                //每天首次登录送积分
                if (loginDatetime.ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd"))
                {
                    // Login_GetScore returns a string that is parsed as a number; a value of 0 or
                    // less turns the bonus off. Comparing yyyy-MM-dd strings grants it when the
                    // last login fell on an earlier calendar day, even if that was only one hour
                    // earlier across midnight.
                    if (double.Parse(Global.Login_GetScore()) > 0)
                    {
                        LogicLayer.Model.UserScoreInfo model1 = new LogicLayer.Model.UserScoreInfo();
                        model1.UserID = Global.LoginUser.ID;
                        model1.RelID = Global.LoginUser.ID;
                        model1.Score = double.Parse(Global.Login_GetScore());
                        model1.CreateTime = System.DateTime.Now;
                        model1.Type = (int)Common.EnumManager.UserScoreType.登录;
                        HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(model1);
                        LogicLayer.Model.MessageInfo msg = new LogicLayer.Model.MessageInfo();
                        msg.UserID = 1;
                        // The subject and content use the login score type name, the score value
                        // and the site's score name.
                        msg.Subject = string.Format("{0}获取{1}{2}", Common.EnumManager.UserScoreType.登录, double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                        msg.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                        Common.EnumManager.UserScoreType.登录,
                        double.Parse(Global.Login_GetScore()),
                        Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        msg.Flag = 0;
                        msg.IsRead = 0;
                        msg.ToUserIsRead = 1;
                        msg.CreateTime = System.DateTime.Now;
                        msg.Type = 1;
                        msg.SysType = 2;
                        msg.ToUserID = Global.LoginUser.ID;
                        HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(msg);
                    }
                }


                // Keeps MinValue unless the user asked to be remembered.
                DateTime autologinTime = DateTime.MinValue;
                // The value "1" in k asks for the automatic-login cookie.
                if (rememberusername == "1")
                {
                    //置上自动登陆cookie 1天后过期
                    autologinTime = System.DateTime.Now.AddDays(1);
                    SSOCookieManager.AddLoginCookieToCurrent(userinfo.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(),
                        Global.SingleSignOnCookieDomain(), autologinTime);
                }

                // Records the successful login and the client IP.
                LogicLayer.BLL.OperateLog.Add(userinfo.ID, "登录", "登录成功", fromip);
                string goUrl = "index.html";
                if (Session["currentUrl"] != null)
                {
                    goUrl = Session["currentUrl"].ToString();
                }

                // Success reply in the form 1;url, where url is the page to open next.
                Response.Write("1;" + goUrl);
                Response.End();



                return;
            }
        }

        // Puts focus on the user name box only on the first load.
        if (!IsPostBack)
        {
            this.txtUserName.Focus();
        }

        // Same refresh-link setup as the other login forms: NavigateUrl "#" plus the verifier's
        // RefreshCode script as onclick.
        linkRefreshVerifierCode.NavigateUrl = "#";
        linkRefreshVerifierCode.Attributes["onclick"] = BmImageVerifier1.RefreshCode;
    }
    /// <summary>
    /// Postback login. Unlike the POST path it requires at least 6 characters and a correct image
    /// code. It checks Flag before Status and sends unactivated accounts to RegEmail.aspx. It
    /// decides the daily bonus by looking for a login score row created today instead of comparing
    /// the last login time.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string username_Logon = Common.Text.Tools.SqlNoHtml_Email(txtUserName.Text.Trim());
        if (string.IsNullOrEmpty(username_Logon))
        {
            Common.Text.Tools.Alert("请输入用户名！");
            txtUserName.Focus();
            return;
        }

        string userpwd_Logon = txtPassword.Text.Trim();
        if (string.IsNullOrEmpty(userpwd_Logon))
        {
            Common.Text.Tools.Alert("请输入密码！");
            txtPassword.Focus();
            return;
        }

        // Counts the trimmed password, so five characters are rejected.
        if (userpwd_Logon.Length < 6)
        {
            Common.Text.Tools.Alert("密码长度不能小于6位！");
            txtPassword.Focus();
            return;
        }
        if (!BmImageVerifier1.IsCorrect(textBoxVarifierCode.Text, true))
        {
            // The typed code is cleared so a new one must be entered.
            textBoxVarifierCode.Text = string.Empty;
            Common.Text.Tools.Alert("验证码输入错误！");
            textBoxVarifierCode.Focus();
            return;
        }

        // Doubles single quotes so the entered name stays inside the quoted SQL literals.
        string username_Sql = username_Logon.Replace("'", "''");
        string password = Common.Text.MD5Def.GetMD5(userpwd_Logon, "utf-8");//32位
        string passwordnew = HostControler.Hosts.GetMD5_New(userpwd_Logon);//40位
        bool isoldpassword = false;
        // Same two-step lookup as the POST path: the new hash first, then the older MD5 with
        // isoldpassword set.
        System.Collections.Generic.IList<LogicLayer.Model.UsersInfo> userlist = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "(openid = '" + username_Sql + "' or UserName = '" + username_Sql + "' or email = '" + username_Sql + "' or mobile='" + username_Sql + "') and Password='" + passwordnew + "' and (flag=0 or flag=-1) ", "");
        if (userlist.Count == 0)
        {
            userlist = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "(openid = '" + username_Sql + "' or UserName = '" + username_Sql + "' or email = '" + username_Sql + "' or mobile='" + username_Sql + "') and Password='" + password + "' and (flag=0 or flag=-1) ", "");
            isoldpassword = true;
        }

        if (userlist.Count == 0)
        {
            Common.Text.Tools.Alert("账号或密码错误，请重新登录！");
            txtUserName.Focus();
            return;
        }

        LogicLayer.Model.UsersInfo userinfo = userlist[0];
        if (userinfo.Flag == -1)
        {
            // The user ID passes through Encrypt.Encode and is then URL-encoded before it goes
            // into the query string.
            Response.Redirect("RegEmail.aspx?uid=" + System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(userinfo.ID.ToString())));
            return;
        }

        if (userinfo.Status == -1)
        {
            Common.Text.Tools.Alert("您的帐户已经被锁定，请与联系管理员或客服！");
            txtUserName.Focus();
            return;
        }

        string fromip = Common.Web.IP.GetIPAddress();
        LogicLayer.Model.UsersInfo updatemodel = new LogicLayer.Model.UsersInfo();
        updatemodel.ID = userinfo.ID;
        updatemodel.LoginCount = userinfo.LoginCount + 1;
        updatemodel.LastLoginTime = System.DateTime.Now;
        updatemodel.LastLoginIP = fromip;
        updatemodel.SessionID = System.Web.HttpContext.Current.Session.SessionID;
        updatemodel.Status = 1;
        if (isoldpassword)
        {
            updatemodel.Password = passwordnew;
            userinfo.Password = passwordnew;
        }

        #region 存储在session

        // Writes only the changed fields, and the in-memory user is updated to match so the
        // session copy agrees with the database.
        HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(updatemodel);
        userinfo.LoginCount = userinfo.LoginCount + 1;
        userinfo.LastLoginTime = System.DateTime.Now;
        userinfo.LastLoginIP = fromip;
        userinfo.SessionID = System.Web.HttpContext.Current.Session.SessionID;
        userinfo.Status = 1;

        Global.LoginUser = userinfo;

        #endregion

        //每天首次登录送积分
        if (double.Parse(Global.Login_GetScore()) > 0)
        {
            // Looks for this user's login score rows whose createtime falls on today's date
            // (datediff by day equals 0). Only whether one exists matters, so a single newest row
            // is enough.
            System.Collections.Generic.IList<LogicLayer.Model.UserScoreInfo> listscore = new System.Collections.Generic.List<LogicLayer.Model.UserScoreInfo>();

            //判断当天是否已加过积分
            listscore = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), 1, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd")
, (int)Common.EnumManager.UserScoreType.登录), " CreateTime desc ");

            // No login score row today means this is the first login of the day, so the bonus is
            // granted.
            if (listscore.Count == 0)
            {
                LogicLayer.Model.UserScoreInfo model1 = new LogicLayer.Model.UserScoreInfo();
                model1.UserID = Global.LoginUser.ID;
                model1.RelID = Global.LoginUser.ID;
                model1.Score = double.Parse(Global.Login_GetScore());
                model1.CreateTime = System.DateTime.Now;
                model1.Type = (int)Common.EnumManager.UserScoreType.登录;
                model1.Flag = 0;
                HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(model1);
                // Called after the score row is inserted.
                Global.LoginUserReset();
                LogicLayer.Model.MessageInfo msg = new LogicLayer.Model.MessageInfo();
                msg.UserID = 1;
                msg.Subject = string.Format("{0}获取{1}{2}", Common.EnumManager.UserScoreType.登录, double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                msg.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                Common.EnumManager.UserScoreType.登录,
                double.Parse(Global.Login_GetScore()),
                Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                msg.Flag = 0;
                msg.IsRead = 0;
                msg.ToUserIsRead = 1;
                msg.CreateTime = System.DateTime.Now;
                msg.Type = 1;
                msg.SysType = 2;
                msg.ToUserID = Global.LoginUser.ID;
                HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(msg);
            }
        }


        DateTime autologinTime = DateTime.MinValue;
        // The checkbox plays the same role as k on the POST path.
        if (autologin.Checked)
        {
            //置上自动登陆cookie 1天后过期
            autologinTime = System.DateTime.Now.AddDays(1);
            SSOCookieManager.AddLoginCookieToCurrent(userinfo.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(),
                Global.SingleSignOnCookieDomain(), autologinTime);
        }

        LogicLayer.BLL.OperateLog.Add(userinfo.ID, "登录", "登录成功", fromip);
        string goUrl = "index.html";
        if (Session["currentUrl"] != null)
        {
            goUrl = Session["currentUrl"].ToString();
        }

        // Sends the user to the saved currentUrl or to index.html.
        Response.Redirect(goUrl);
    }

}
