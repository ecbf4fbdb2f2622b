/*
 * Handles a login posted by script and answers with plain text, either "0;" plus an error message
 * or "1;" plus the URL to go to next. It checks the four fields and, unless disabled in config, a
 * verification code held in session. It then finds the account by any of four identifiers under a
 * new hash, falling back to an old one. On success it records login stats, sets Global.LoginUser,
 * awards a once-per-day login score, writes the single sign-on cookie and logs the event.
 */
using System;
using System.Configuration;
using System.Web.Security;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.Web;
using HostControler;
using System.Collections.Generic;
using Dalrizo.WebControls;
using System.Web;

public partial class LoginByPost : System.Web.UI.Page
{
  protected void Page_Load(object sender, EventArgs e)
  {
    // Nothing is written by this handler unless it is a POST carrying all four fields.
    if (Request.HttpMethod == "POST" && Request["username"] != null
      && Request["password"] != null
      && Request["k"] != null
      && Request["yz"] != null
      )
    {
      string userName = Tools.SqlNoHtml_Email(Request["username"].Trim()) ?? "";
      string password = Request["password"].Trim() ?? "";
      string rememberMe = Request["k"].Trim() ?? "";
      string yz = Request["yz"].Trim() ?? "";
      // Clearing first keeps the reply to just the "0;" or "1;" text that the caller parses.
      Response.Clear();
      if (string.IsNullOrEmpty(userName))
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
      // The code check runs when the setting is missing or "1"; any other value skips it.
      if (ConfigurationManager.AppSettings["IsVerifierCode"] == null || ConfigurationManager.AppSettings["IsVerifierCode"] == "1")
      {
        // The comparison ignores case, so "AbC" matches a stored "abc".
        if (Session["imageverifierrandom"] == null || Session["imageverifierrandom"].ToString().ToLower() != yz.ToLower())
        {
          Response.Write(string.Format("0;{0}", "验证码输入错误！"));
          Response.End();
          return;
        }
        // Removing the stored code makes each code good for one check only.
        Session.Remove("imageverifierrandom");
      }
      string password_md5 = MD5Def.GetMD5(password, "utf-8");
      string password_md5_new = Hosts.GetMD5_New(password);
      bool isOld = false;
      // Doubling quotes keeps the value inside its SQL literal, e.g. O'Neil becomes O''Neil.
      string safeUserName = userName.Replace("'", "''");
      UsersInfo ui = new UsersInfo();
      // Flags 0 and -1 are both fetched so that a not-yet-activated account can be told apart from
      // a wrong password below.
      IList<UsersInfo> list = BaseDalControl.GetTopListByCondition<UsersInfo>(ui, "UsersView", 1,
        "(openid = '" + safeUserName + "' or UserName = '" + safeUserName + "' or email = '" + safeUserName + "' or mobile='" + safeUserName + "') and Password='" + password_md5_new + "' and (flag=0 or flag=-1) ", "");
      if (list.Count == 0)
      {
        // Accounts still stored under the old hash are matched here; isOld marks that the stored
        // hash must be upgraded.
        list = BaseDalControl.GetTopListByCondition<UsersInfo>(ui, "UsersView", 1,
          "(openid = '" + safeUserName + "' or UserName = '" + safeUserName + "' or email = '" + safeUserName + "' or mobile='" + safeUserName + "') and Password='" + password_md5 + "' and (flag=0 or flag=-1) ", "");
        isOld = true;
      }
      if (list.Count == 0)
      {
        Response.Write(string.Format("0;{0}", "账号或密码错误，请重新登录！"));
        Response.End();
        return;
      }
      UsersInfo u = list[0];
      if (u.Status == -1)
      {
        Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与联系管理员或客服！"));
        Response.End();
      }
      if (u.Flag == -1)
      {
        Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));
        Response.End();
        return;
      }
      string ip = Common.Web.IP.GetIPAddress();
      // Only the fields set on nui are meant to be written by the update, keyed by ID.
      UsersInfo nui = new UsersInfo();
      nui.ID = u.ID;
      nui.LoginCount = u.LoginCount + 1;
      nui.LastLoginTime = System.DateTime.Now;
      nui.LastLoginIP = ip;
      nui.SessionID = HttpContext.Current.Session.SessionID;
      nui.Status = 1;
      // After an old-hash match the new hash is saved, so the next login matches on the first
      // query.
      if (isOld)
      {
        nui.Password = password_md5_new;
        u.Password = password_md5_new;
      }
      BaseDalControl.Update<UsersInfo>(nui);
      // The same values are mirrored onto u because u becomes the logged-in user without being
      // reloaded.
      u.LoginCount = u.LoginCount + 1;
      u.LastLoginTime = System.DateTime.Now;
      u.LastLoginIP = ip;
      u.SessionID = HttpContext.Current.Session.SessionID;
      u.Status = 1;
      Global.LoginUser = u;

      if (double.Parse(Global.Login_GetScore()) > 0)
      {
        IList<UserScoreInfo> listScore = new List<UserScoreInfo>();
        // datediff by day equal to 0 finds a login score already given today, so the score is
        // granted at most once per day.
        listScore = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
        string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, System.DateTime.Now.ToString("yyyy-MM-dd"), (int)ScoreType.User), " CreateTime desc ");
        if (listScore.Count == 0)
        {
          UserScoreInfo usi = new UserScoreInfo();
          usi.UserID = Global.LoginUser.ID;
          usi.RelID = Global.LoginUser.ID;
          usi.Score = double.Parse(Global.Login_GetScore());
          usi.CreateTime = System.DateTime.Now;
          usi.Type = (int)ScoreType.User;
          BaseDalControl.Insert<UserScoreInfo>(usi);

          MessageInfo mif = new MessageInfo();
          mif.UserID = 1;
          mif.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
          mif.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
          mif.Flag = 0;
          mif.IsRead = 0;
          mif.ToUserIsRead = 1;
          mif.CreateTime = System.DateTime.Now;
          mif.Type = (int)MessageType.SysInfo;
          mif.SysType = 2;
          mif.ToUserID = Global.LoginUser.ID;
          BaseDalControl.Insert<MessageInfo>(mif);
        }
      }

      // The cookie lasts two hours, or one day when k is "1".
      DateTime dtCookieExpires = DateTime.Now.AddHours(2);
      if (rememberMe == "1")
      {
        dtCookieExpires = DateTime.Now.AddDays(1);
      }
      try
      {
        Session.Remove("imageverifierrandom");
      }
      catch { }
      SSOCookieManager.AddLoginCookieToCurrent(
        u.ID.ToString()
        , Global.SingleSignOnID()
        , Global.SingleSignOnCookieName()
        , Global.SingleSignOnCookieDomain()
        , dtCookieExpires);
      OperateLog.Add(u.ID, "登录", "登录成功", ip);
      // Falls back to index.html unless the session holds a URL to return to.
      string tempUrl = "index.html";
      if (Session["currentUrl"] != null)
      {
        tempUrl = Session["currentUrl"].ToString();
      }
      Response.Write("1;" + tempUrl);
      Response.End();

    }
  }
}
