/*
 * Handles admin sign-in in two ways. A POST that carries username, password and k is answered in
 * plain text, "0;message" on failure or "1;url" on success, and the response then ends. The form's
 * button goes through btnLogin_Click, which adds a password length check and an image verification
 * code. Both paths look the account up with UserLogin, check its Status, Flag and Score, set
 * Global.LoginUser, may grant a login score with a system message, set a single sign-on cookie on
 * request and log the login. A user who is already signed in is redirected before either path
 * runs.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Common;
using Common.Text;
using LogicLayer;
using LogicLayer.Model;

public partial class Admin_LoginIn : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so nothing below runs for a user who is
        // already signed in.
        if (!Global.LoginUser.IsGuest)
        {
            //已登录
            string currentUrl = "../News/SiteConfig.aspx";
            if (Session["currentUrl"] != null)
            {
                currentUrl = Session["currentUrl"].ToString();
            }
            Response.Redirect(currentUrl);
        }
        //处理Ajax登录
        if (Request.HttpMethod == "POST" 
            && Request["username"]!=null 
            && Request["password"]!=null
            && Request["k"] != null)
        {
            string username = Request["username"].Trim();
            string password = Request["password"].Trim();
            string k = Request["k"].Trim();
            // Clears buffered output so the client receives only the "code;text" string that it
            // splits on the semicolon.
            Response.Clear();
            if (username == string.Empty)
            {
                Response.Write(string.Format("0;{0}", "请输入用户名！"));
                Response.End();
                return;

            }
            if (password == string.Empty)
            {
                Response.Write(string.Format("0;{0}", "请输入密码！"));
                Response.End();
                return;

            }


            UsersInfo info = LogicLayer.BLL.Users.UserLogin(Server.HtmlEncode(username), password);
            if (info == null)
            {
                Response.Write(string.Format("0;{0}", "用户名或密码错误，请重新登录！"));
                Response.End();
                return;

            }

            if (info.Status == -1)
            {
                Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与联系管理员或客服！"));
                Response.End();
            }
            //是否激活
            if (info.Flag == -1)
            {
                Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));
                Response.End();
                return;

            }
            if (info.Score < 0)
            {
                Response.Write(string.Format("0;{0}", "您的帐户积分为负值，不能登录，请与联系管理员或客服！"));
                Response.End();
                return;

            }
            // The user is stored as signed in only after the checks above.
            Global.LoginUser = info;


            //===执行登录奖励==
            if (info.LastLoginTime.ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd"))
            {
                // The configured value is a string that is parsed each time it is used; 0 or less
                // turns the reward off.
                if (double.Parse(Global.Login_GetScore()) > 0)
                {
                    UserScoreInfo newinfo = new UserScoreInfo();
                    newinfo.UserID = Global.LoginUser.ID;
                    newinfo.RelID = Global.LoginUser.ID;
                    newinfo.Score = double.Parse(Global.Login_GetScore());
                    newinfo.CreateTime = DateTime.Now;
                    newinfo.Type = (int)UserScoreInfo.RecordType.登陆;
                    HostControler.BaseDalControl.Insert<UserScoreInfo>(newinfo);
                    //发送系统消息
                    MessageInfo message = new MessageInfo();
                    message.UserID = 1;
                    message.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                    message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                    message.Flag = 0;
                    message.IsRead = 0;
                    message.ToUserIsRead = 1;
                    message.CreateTime = DateTime.Now;
                    message.Type = (int)MessageInfo.MessageType.系统消息;
                    message.SysType = (int)MessageInfo.SysMessageType.系统操作;
                    // The message goes to the signed-in user through ToUserID.
                    message.ToUserID = Global.LoginUser.ID;
                    HostControler.BaseDalControl.Insert<MessageInfo>(message);

                }
            }

            //单点登录cookie
            DateTime dt = DateTime.MinValue;
            // k = "1" asks for a lasting sign-on, so the cookie gets DateTime.MaxValue as its
            // expiry; any other value sets no cookie here.
            if (k == "1")
            {



                //单点登录
                dt = DateTime.MaxValue;
                //只设置一个时间即可
                SSOCookieManager.AddLoginCookieToCurrent(info.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);


            }
            string ip = Common.Web.IP.GetIPAddress();
            LogicLayer.BLL.OperateLog.Add(info.ID, "登录", "登录成功", ip);
            // Success points the client to Session["currentUrl"] if it is set, otherwise the home
            // page; this path has no role check.
            string currentUrl = "../index.html";
            if (Session["currentUrl"] != null)
            {
                currentUrl = Session["currentUrl"].ToString();
            }
            Response.Write("1;" + currentUrl);
            Response.End();
            return;


        }



        if (!IsPostBack)
        {
            this.txtUserName.Focus();

        }


        this.linkRefreshVerifierCode.NavigateUrl = "#";
        // The link's href goes nowhere, and a click runs the verifier's RefreshCode script to load
        // a new image.
        this.linkRefreshVerifierCode.Attributes["onclick"] = this.BmImageVerifier1.RefreshCode;
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string username = this.txtUserName.Text.Trim();
        if (username == string.Empty)
        {
            Tools.Alert("请输入用户名！");
            this.txtUserName.Focus();
            return;

        }
        string password = this.txtPassword.Text.Trim();
        if (password == string.Empty)
        {
            Tools.Alert("请输入密码！");
            this.txtPassword.Focus();
            return;

        }

        // Only the button path requires a password of at least six characters.
        if (password.Length < 6)
        {
            Tools.Alert("密码长度不能小于6位！");
            this.txtPassword.Focus();
            return;


        }


        if (!this.BmImageVerifier1.IsCorrect(this.textBoxVarifierCode.Text, true))
        {
            // A wrong code clears the box, so the next attempt starts empty.
            this.textBoxVarifierCode.Text = string.Empty;
            Tools.Alert("验证码输入错误！");
            this.textBoxVarifierCode.Focus();
            return;

        }


        UsersInfo info = LogicLayer.BLL.Users.UserLogin(Server.HtmlEncode(username), password);
        if (info == null)
        {
            Tools.Alert("用户名或密码错误，请重新登录！");
            this.txtUserName.Focus();
            return;

        }


        //==如果用户没有激活重导向激活页面
        if (info.Flag == -1)
        {

            // Inactive users go to the email activation page with their id encrypted and
            // URL-encoded.
            Response.Redirect("../RegEmail.aspx?uid=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(info.ID.ToString())));
            return;
        }
        //==帐户已被锁定
        if (info.Status == -1)
        {
           
           Tools.Alert("您的帐户已经被锁定，请与联系管理员或客服！");
           this.txtUserName.Focus();
           return;
          
        }

        if (info.Score < 0)
        {
            Tools.Alert("您的帐户积分为负值，不能登录，请与联系管理员或客服！");
            this.txtUserName.Focus();
            return;

        }
        Global.LoginUser = info;

        //===执行登录奖励
        if (double.Parse(Global.Login_GetScore()) > 0)
        {
            IList<UserScoreInfo> listSong = new List<UserScoreInfo>();
            // Finds at most one login-type score row for this user on today's date; datediff(day,
            // ...) = 0 means the same calendar day. One row is enough because only whether a row
            // exists matters.
            listSong = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(@" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ",
                    Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"),(int)UserScoreInfo.RecordType.登陆), " CreateTime desc ");
            //每天登录只赠送1次
            if (listSong.Count == 0)
            {
                UserScoreInfo newinfo = new UserScoreInfo();
                newinfo.UserID = Global.LoginUser.ID;
                newinfo.RelID = Global.LoginUser.ID;
                newinfo.Score = double.Parse(Global.Login_GetScore());
                newinfo.CreateTime = DateTime.Now;
                newinfo.Type = (int)UserScoreInfo.RecordType.登陆;
                newinfo.Flag = 0;
                HostControler.BaseDalControl.Insert<UserScoreInfo>(newinfo);
                //重新赋值全局的登录用户
                Global.LoginUserReset();
                //发送系统消息
                MessageInfo message = new MessageInfo();
                message.UserID = 1;
                message.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                message.Flag = 0;
                message.IsRead = 0;
                message.ToUserIsRead = 1;
                message.CreateTime = DateTime.Now;
                message.Type = (int)MessageInfo.MessageType.系统消息;
                message.SysType = (int)MessageInfo.SysMessageType.系统操作;
                message.ToUserID = Global.LoginUser.ID;
                HostControler.BaseDalControl.Insert<MessageInfo>(message);

            }

        }


        //单点登录cookie
        DateTime dt = DateTime.MinValue;
        // The autologin box plays the part that k plays in the text reply.
        if (autologin.Checked)
        {



            //单点登录
            dt = DateTime.MaxValue;
            //只设置一个时间即可
            SSOCookieManager.AddLoginCookieToCurrent(info.ID.ToString(), Global.SingleSignOnID(),Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);


        }
        string ip = Common.Web.IP.GetIPAddress();
        LogicLayer.BLL.OperateLog.Add(info.ID, "登录", "登录成功", ip);
        // Only senior administrators go on to the saved page or the site config page; every other
        // role goes to the home page.
        if (Global.LoginUser.RoleID != (int)UsersInfo.RoleType.高级管理员)
        {
            Response.Redirect("../index.html");
            return;
        }
        string currentUrl = "../News/SiteConfig.aspx";
        if (Session["currentUrl"] != null)
        {
            currentUrl = Session["currentUrl"].ToString();
        }
        Response.Redirect(currentUrl);
    }
}
