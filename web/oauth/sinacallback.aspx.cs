/*
 * Handles the Weibo OAuth2 callback: it checks the returned state against the value sinalogin.aspx
 * put in session, trades the code for an access token and uid, then fetches the profile. A known
 * uid logs that member in, may grant a once-a-day login reward and returns to the saved page. An
 * unknown uid registers a member, records the login, sets the single-sign-on cookie, may grant a
 * registration reward limited per IP, and redirects. Both HTTP calls use the stream-reading
 * helpers, and both responses go through the regex-based ParseJson.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Com.Alipay;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using Common.Text;
using System.Net;
using System.IO;
using System.Collections.Specialized;

public partial class api_auth_sinacallback : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string appid = ConfigurationManager.AppSettings["Login_Weibo_appid"].ToString();
        string appkey = ConfigurationManager.AppSettings["Login_Weibo_appkey"].ToString();
        // backurl must equal the redirect_uri sent by sinalogin.aspx, since the token request
        // repeats it.
        string backurl = Global.UrlRoot() + "oauth/sinacallback.aspx";

        // Without a code parameter the request falls to the final else and goes to /index.aspx.
        if (Request.Params["code"] != null)
        {

            String code = Request["code"].ToString();
            // sinalogin.aspx writes this session value just before redirecting to Weibo; a missing
            // entry makes ToString throw.
            String state = Session["requeststate"].ToString();

            // The returned state must match exactly, as string Equals compares ordinally.
            if (Request["state"].ToString().Equals(state))
            {

                // Token exchange: the app key travels as client_secret and every parameter sits in
                // the query string, which file_post_contents sends as a POST with no body.
                string url = "https://api.weibo.com/oauth2/access_token?grant_type=authorization_code&client_id=" + appid + "&redirect_uri=" + Server.UrlEncode(backurl) + "&client_secret=" + appkey + "&code=" + code;

                string srt = file_post_contents(url, Encoding.UTF8);
                NameValueCollection json = ParseJson(srt);
                String uid = json["uid"].ToString();
                // uid and access_token from the token response select the profile; screen_name,
                // profile_image_url and gender are read from it.
                String showuser_url = "https://api.weibo.com/2/users/show.json?uid=" + json["uid"].ToString() + "&access_token=" + json["access_token"];
                srt = file_get_contents(showuser_url, Encoding.UTF8);
                NameValueCollection userinfo = ParseJson(srt);
                string screen_name = userinfo["screen_name"].ToString();

                string ico = userinfo["profile_image_url"].ToString();

                // Any gender value other than f maps to 男.
                string gender = userinfo["gender"].ToString() == "f" ? "女" : "男";

                // The Weibo uid is the open id that links the account.
                if (Users.IsExistopenid(uid))
                {
                    //开放授权存在会员
                    LogicLayer.Model.UsersInfo loginUser = LogicLayer.BLL.Users.UserLoginByopenid(uid);
                    // Set before the reward block because that block reads Global.LoginUser.ID.
                    Global.LoginUser = loginUser;

                     #region 登录赠送积分
                    // Login reward: granted only when the configured login score is above zero and
                    // the member has no login score row dated today.
                    if (double.Parse(Global.Login_GetScore()) > 0)
                    {
                         IList<UserScoreInfo> userscorelist = new List<UserScoreInfo>();
                        // Matches login-type rows for this user whose CreateTime falls on today
                        // (datediff in days is 0), newest first, one row at most. Example: a
                        // reward written at 09:00 makes a 17:00 login find one row and skip; the
                        // next day's first login finds none and earns again.
                        userscorelist =
                      HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
                    string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID,
                      DateTime.Now.ToString("yyyy-MM-dd"), (int)ScoreType.Login), " CreateTime desc ");
                        if (userscorelist.Count == 0)//登录并且登录日期不一样
                        {
                            UserScoreInfo model = new UserScoreInfo();
                            model.UserID = Global.LoginUser.ID;
                            model.RelID = Global.LoginUser.ID;
                            model.Score = double.Parse(Global.Login_GetScore());
                            model.CreateTime = DateTime.Now;
                            model.Type = (int)ScoreType.Login;
                            HostControler.BaseDalControl.Insert<UserScoreInfo>(model);
                            Global.LoginUserReset();
                            MessageInfo msgInfo = new MessageInfo();
                            // The notice is stored with UserID 1 as sender and the member as
                            // ToUserID.
                            msgInfo.UserID = 1;
                            msgInfo.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                            msgInfo.Content = string.Format("您在{3}在网站上进行微博快捷{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            msgInfo.Flag = 0;
                            msgInfo.IsRead = 0;
                            msgInfo.ToUserIsRead = 1;
                            msgInfo.CreateTime = DateTime.Now;
                            msgInfo.Type = 1;
                            msgInfo.SysType = 2;
                            msgInfo.ToUserID = Global.LoginUser.ID;
                            HostControler.BaseDalControl.Insert<MessageInfo>(msgInfo);
                        }
                    }
                    #endregion 

                    // The client IP is logged with the successful login.
                    string ip = Common.Web.IP.GetIPAddress();
                    //网站日志
                    OperateLog.Add(loginUser.ID, "登录", "登录成功", ip);

                    // Returns to the page saved in Session["currentUrl"] when present, otherwise
                    // to the home page.
                    string currentUrl = "../index.html";
                    if (Session["currentUrl"] != null)
                        currentUrl = Session["currentUrl"].ToString();

                    Response.Redirect(currentUrl);
                }
                else
                {

                    // Registers a new member with the uid as open id, a random password and the
                    // profile name, gender and avatar. An ID of 0 or less means registration
                    // failed.
                    LogicLayer.Model.UsersInfo user = Users.ClientReg_third(uid, screen_name, Guid.NewGuid().ToString("N"), gender, "", "", null, null, null, "", "", "", "", ico, false, 2);
                    if (user.ID > 0)
                    {
                        #region
                        // Any exception from the login update, cookie, reward or redirect steps
                        // ends in the alert and navigation to login.aspx below.
                        try
                        {
                            #region 更新用户成功登录次数
                            string ip = Common.Web.IP.GetIPAddress();
                            // Only ID and the login fields are set on this fresh model before
                            // Update; the same values are then copied onto user so
                            // Global.LoginUser matches what was written, with LoginCount one above
                            // the value returned by registration.
                            LogicLayer.Model.UsersInfo userinfoModel = new LogicLayer.Model.UsersInfo();
                            userinfoModel.ID = user.ID;
                            userinfoModel.LoginCount = user.LoginCount + 1;
                            userinfoModel.LastLoginTime = DateTime.Now;
                            userinfoModel.LastLoginIP = ip;
                            userinfoModel.SessionID = HttpContext.Current.Session.SessionID;
                            userinfoModel.Status = (int)UsersInfo.UsersInfo_Status.OK;
                            HostControler.BaseDalControl.Update<UsersInfo>(userinfoModel);
                            user.LoginCount = user.LoginCount + 1;
                            user.LastLoginTime = DateTime.Now;
                            user.LastLoginIP = ip;
                            user.SessionID = HttpContext.Current.Session.SessionID;
                            user.Status = (int)UsersInfo.UsersInfo_Status.OK;
                            Global.LoginUser = user;

                            DateTime time = DateTime.MinValue;

                            // Issues the single-sign-on cookie for the new member ID using the
                            // configured SSO id, cookie name and domain.
                            SSOCookieManager.AddLoginCookieToCurrent(user.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), time);
                            #endregion 

                            #region 注册赠送积分与通知
                            //注册赠送积分
                            string ip1 = Common.Web.IP.GetIPAddress();
                            IList<UserScoreInfo> userscorelist = new List<UserScoreInfo>();
                            // Counts earlier registration rewards from this client IP, kept in
                            // transaction_id with single quotes doubled for the SQL text, fetching
                            // at most Reg_RewardsCount rows.
                            userscorelist =
                            HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), Global.Reg_RewardsCount(),
                               string.Format(" Type={0}  and transaction_id='{1}'", (int)ScoreType.Reg, (ip1 ?? "").Replace("'", "''")), "");

                            // Example: with Reg_IPRewardsCount 3, a fourth registration from an IP
                            // that already has three reward rows gets no score; the count also
                            // cannot exceed the Reg_RewardsCount fetch limit.
                            if (double.Parse(Global.Reg_GetScore()) > 0 && userscorelist.Count < Global.Reg_IPRewardsCount())
                            {
                                UserScoreInfo model = new UserScoreInfo();
                                model.UserID = Global.LoginUser.ID;
                                model.RelID = Global.LoginUser.ID;
                                model.Score = double.Parse(Global.Reg_GetScore());
                                model.CreateTime = DateTime.Now;
                                model.Type = (int)ScoreType.Reg;
                                // Saving the IP here is what the per-IP count above reads on later
                                // registrations.
                                model.transaction_id = ip1;
                                model.Flag = 0;
                                HostControler.BaseDalControl.Insert<UserScoreInfo>(model);
                                MessageInfo msgInfo = new MessageInfo();
                                msgInfo.UserID = 1;
                                msgInfo.Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                                msgInfo.Content = string.Format("您在{3}在网站上进行微博快捷{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                msgInfo.Flag = 0;
                                msgInfo.IsRead = 0;
                                msgInfo.ToUserIsRead = 1;
                                msgInfo.CreateTime = DateTime.Now;
                                msgInfo.Type = 1;
                                msgInfo.SysType = 2;
                                msgInfo.ToUserID = user.ID;
                                HostControler.BaseDalControl.Insert<MessageInfo>(msgInfo);
                            }
                            #endregion 

                            #region
                            // New members land on the member home page unless a saved page exists
                            // in session.
                            string currentUrl = "../usermanage/userdefault.aspx";
                            if (Session["currentUrl"] != null)
                                currentUrl = Session["currentUrl"].ToString();

                            Response.Redirect(currentUrl);
                            #endregion 
                        }
                        catch
                        {
                            Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                            Tools.ExeScript("window.location.href='../login.aspx';");
                        }
                        #endregion 
                    }
                    else
                    {
                        // Registration returned no valid ID, so no login or cookie is set.
                        Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                        Tools.ExeScript("window.location.href='../login.aspx';");
                        return;
                    }
                }
            }
            else
            {
                // State mismatch: both values are HTML-encoded before being echoed, and nobody is
                // logged in.
                Response.Write("The state does not match. You may be a victim of CSRF." + "request=" + Server.HtmlEncode(Request["state"].ToString()) + ",session=" + Server.HtmlEncode(Session["requeststate"].ToString()));  //防CSRF攻击

                return;
            }
        }
        else
        {

            Response.Redirect("/index.aspx");
        }




    }
    /// <summary>
    /// Sends a POST with no request body to url and returns the whole response decoded with encode;
    /// HTTP errors surface as WebException from GetResponse.
    /// </summary>
    public string file_post_contents(string url, Encoding encode)
    {
        HttpWebRequest rqt = (HttpWebRequest)HttpWebRequest.Create(url);
        rqt.Method = "POST";
        WebResponse rps = rqt.GetResponse();
        using (MemoryStream outms = new MemoryStream())
        {
            using (Stream ins = rps.GetResponseStream())
            {
                int count;
                // The array only sets the read chunk size, equal to the URL's encoded byte count;
                // each Read overwrites it and only count bytes are copied.
                byte[] buffer = encode.GetBytes(url);
                while ((count = ins.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outms.Write(buffer, 0, count);
                }
            }
            // Decoding runs once on the full byte array, so multi-byte characters split across
            // chunks still decode correctly.
            return encode.GetString(outms.ToArray());
        }
    }

    /// <summary>
    /// Same reading loop as file_post_contents but with GET; used for the profile request.
    /// </summary>
    public string file_get_contents(string url, Encoding encode)
    {
        HttpWebRequest rqt = (HttpWebRequest)HttpWebRequest.Create(url);
        rqt.Method = "GET";
        WebResponse rps = rqt.GetResponse();
        using (MemoryStream outms = new MemoryStream())
        {
            using (Stream ins = rps.GetResponseStream())
            {
                int count;
                byte[] buffer = encode.GetBytes(url);
                while ((count = ins.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outms.Write(buffer, 0, count);
                }
            }
            return encode.GetString(outms.ToArray());
        }
    }
    /// <summary>
    /// Turns a flat JSON object into a NameValueCollection without a JSON parser. Example:
    /// {"uid":"42","access_token":"t"} loses its braces, then two matches give uid=42 and
    /// access_token=t.
    /// </summary>
    private NameValueCollection ParseJson(string json_code)
    {
        NameValueCollection collection = new NameValueCollection();
        // Group 2 is the key and group 3 the value, each a run of characters with no double quote;
        // the surrounding quotes, whitespace and trailing comma are optional.
        Regex regex = new Regex(@"(\s*\""?([^""]*)\""?\s*\:\s*\""?([^""]*)\""?\,?)");

        json_code = json_code.Trim();

        if (json_code.StartsWith("{"))
        {
            // Drops the first and last characters, taking the text to end with the closing brace.
            json_code = json_code.Substring(1, json_code.Length - 2);
        }
        foreach (Match item in regex.Matches(json_code))
        {
            // Add on an existing key appends, so a repeated key reads back as comma-joined values.
            collection.Add(item.Groups[2].Value, item.Groups[3].Value);
        }
        return collection;
    }
    /// <summary>
    /// Parses a query string such as a=1&amp;b=2 into a=1 and b=2 without URL-decoding.
    /// </summary>
    private NameValueCollection ParseUrlParameters(string str_params)
    {
        NameValueCollection collection = new NameValueCollection();
        string[] arrParams, arrSubParams;

        arrParams = str_params.Split(new Char[] { '&' });
        foreach (string key in arrParams)
        {
            arrSubParams = key.Split(new char[] { '=' });
            // A pair without '=' has no second element and throws IndexOutOfRangeException; for
            // a=b=c only b is kept.
            collection.Add(arrSubParams[0], arrSubParams[1]);
        }
        return collection;
    }

}
