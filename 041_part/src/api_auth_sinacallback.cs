/*
 * Handles the return leg of a Weibo OAuth2 sign-in: Page_Load checks the returned state against
 * the session, trades the code for a token, fetches the Weibo profile and then signs in or
 * registers the matching local user. For a returning user it may add a once-per-day login score
 * and a notice, then logs the login and redirects. For a new user it registers the account, may
 * add a registration score capped per client IP, and redirects, falling back to a script alert on
 * failure. The two HTTP helpers and the regex-based ParseJson feed data into that flow.
 */
using LogicLayer.Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;

public class api_auth_sinacallback : Page, IRequiresSessionState
{
    /// <summary>
    /// Casts the request's HttpApplication to the site's Global type; it throws if the application
    /// class is anything else.
    /// </summary>
    protected Global ApplicationInstance
    {
        get
        {
            return (Global) base.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string appId = ConfigurationManager.AppSettings["Login_Weibo_appid"].ToString();
        string appKey = ConfigurationManager.AppSettings["Login_Weibo_appkey"].ToString();
        // OAuth2 requires this redirect_uri to match the one sent in the authorization request, so
        // changing the path here alone breaks the token exchange.
        string url = Global.UrlRoot() + "oauth/sinacallback.aspx";
        // Without a code parameter there is nothing to exchange, so the request is sent to the
        // home page at the end of this method.
        if (base.Request.Params["code"] != null)
        {
            string code = base.Request["code"].ToString();
            // The session must already hold requeststate; if it is missing, ToString throws before
            // the comparison runs.
            string requestState = base.Session["requeststate"].ToString();
            if (base.Request["state"].ToString().Equals(requestState))
            {
                string tokenUrl = "https://api.weibo.com/oauth2/access_token?grant_type=authorization_code&client_id=" + appId + "&redirect_uri=" + base.Server.UrlEncode(url) + "&client_secret=" + appKey + "&code=" + code;
                // The token endpoint is called with POST, all parameters in the query string and
                // no body.
                string tokenJson = this.file_post_contents(tokenUrl, Encoding.UTF8);
                NameValueCollection nvc = this.ParseJson(tokenJson);
                // ParseJson returns raw strings, and the indexer gives null for a missing key, so
                // a reply without uid throws here.
                string openid = nvc["uid"].ToString();
                string userUrl = "https://api.weibo.com/2/users/show.json?uid=" + nvc["uid"].ToString() + "&access_token=" + nvc["access_token"];
                string userJson = this.file_get_contents(userUrl, Encoding.UTF8);
                // Each field parses the same user JSON again; gender "f" maps to 女 and any other
                // value to 男.
                string screenName = this.ParseJson(userJson)["screen_name"].ToString();
                string headimgurl = this.ParseJson(userJson)["profile_image_url"].ToString();
                string sex = this.ParseJson(userJson)["gender"].ToString() == "f" ? "女" : "男";
                if (LogicLayer.BLL.Users.IsExistopenid(openid))
                {
                    UsersInfo userinfo = LogicLayer.BLL.Users.UserLoginByopenid(openid);
                    Global.LoginUser = userinfo;
                    // Login_GetScore returns a string that is parsed as a number; the daily login
                    // reward is skipped when it is zero or less.
                    if (double.Parse(Global.Login_GetScore()) > 0.0)
                    {
                        IList<UserScoreInfo> list = new List<UserScoreInfo>();
                        // Type 11 marks login rewards; datediff(day, createtime, today) = 0 finds
                        // one already granted on today's calendar date, so at most one is added
                        // per day.
                        list = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), 11), " CreateTime desc ");
                        if (list.Count == 0)
                        {
                            UserScoreInfo model = new UserScoreInfo {
                                UserID = Global.LoginUser.ID,
                                RelID = Global.LoginUser.ID,
                                Score = double.Parse(Global.Login_GetScore()),
                                CreateTime = DateTime.Now,
                                Type = 11
                            };
                            HostControler.BaseDalControl.Insert<UserScoreInfo>(model);
                            // Reloads the cached login user so the new score row is reflected.
                            Global.LoginUserReset();
                            MessageInfo loginMessage = new MessageInfo {
                                UserID = 1,
                                Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName()),
                                Content = string.Format("您在{3}在网站上进行微博快捷{0}获取{1}{2}", new object[] { "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }),
                                Flag = 0,
                                IsRead = 0,
                                ToUserIsRead = 1,
                                CreateTime = DateTime.Now,
                                Type = 1,
                                SysType = 2,
                                ToUserID = Global.LoginUser.ID
                            };
                            HostControler.BaseDalControl.Insert<MessageInfo>(loginMessage);
                        }
                    }
                    // The operate log and redirect run whether or not a score was granted.
                    string iPAddress = Common.Web.IP.GetIPAddress();
                    LogicLayer.BLL.OperateLog.Add(userinfo.ID, "登录", "登录成功", iPAddress);
                    string returnUrl = "../index.aspx";
                    if (base.Session["currentUrl"] != null)
                    {
                        returnUrl = base.Session["currentUrl"].ToString();
                    }
                    // The one-argument Redirect ends the response, so nothing after it runs for a
                    // returning user.
                    base.Response.Redirect(returnUrl);
                }
                else
                {
                    // The Weibo uid is passed both as the openid and as the second identity
                    // argument; the screen name, gender and avatar URL fill the profile.
                    UsersInfo newUser = LogicLayer.BLL.Users.ClientReg_third(openid, screenName, openid, sex, string.Empty, string.Empty, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, headimgurl, false, 2);
                    // A non-positive ID means registration did not produce a user, and the alert
                    // branch below runs.
                    if (newUser.ID > 0)
                    {
                        try
                        {
                            Global.LoginUser = newUser;
                            string clientIp = Common.Web.IP.GetIPAddress();
                            IList<UserScoreInfo> ipScores = new List<UserScoreInfo>();
                            // Counts earlier type-1 registration rewards recorded under this
                            // client IP (stored in transaction_id, with quotes doubled for the SQL
                            // string), fetching at most Reg_RewardsCount rows.
                            ipScores = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), Global.Reg_RewardsCount(), string.Format(" Type={0}  and transaction_id='{1}'", 1, (clientIp ?? string.Empty).Replace("'", "''")), "");
                            // Example: with an IP cap of 3 and two earlier rewards from this IP, 2
                            // < 3 and a reward is granted; a third earlier reward would block it.
                            if ((double.Parse(Global.Reg_GetScore()) > 0.0) && (ipScores.Count < Global.Reg_IPRewardsCount()))
                            {
                                UserScoreInfo regScore = new UserScoreInfo {
                                    UserID = Global.LoginUser.ID,
                                    RelID = Global.LoginUser.ID,
                                    Score = double.Parse(Global.Reg_GetScore()),
                                    CreateTime = DateTime.Now,
                                    Type = 1,
                                    transaction_id = clientIp,
                                    Flag = 0
                                };
                                HostControler.BaseDalControl.Insert<UserScoreInfo>(regScore);
                                MessageInfo regMessage = new MessageInfo {
                                    UserID = 1,
                                    Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName()),
                                    Content = string.Format("您在{3}在网站上进行微博快捷{0}获取{1}{2}", new object[] { "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }),
                                    Flag = 0,
                                    IsRead = 0,
                                    ToUserIsRead = 1,
                                    CreateTime = DateTime.Now,
                                    Type = 1,
                                    SysType = 2,
                                    ToUserID = newUser.ID
                                };
                                HostControler.BaseDalControl.Insert<MessageInfo>(regMessage);
                            }
                            string regReturnUrl = "../index.aspx";
                            if (base.Session["currentUrl"] != null)
                            {
                                regReturnUrl = base.Session["currentUrl"].ToString();
                            }
                            // Passing false keeps Redirect from ending the response, so no
                            // ThreadAbortException is raised inside this try and caught by the
                            // catch below.
                            base.Response.Redirect(regReturnUrl, false);
                        }
                        catch
                        {
                            // Any exception in the new-user steps lands here: the alert runs and
                            // the browser is scripted back to the login page.
                            Common.Text.Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                            Common.Text.Tools.ExeScript("window.location.href='../login.aspx';");
                        }
                    }
                    else
                    {
                        Common.Text.Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                        Common.Text.Tools.ExeScript("window.location.href='../login.aspx';");
                    }
                }
            }
            else
            {
                // Echoes both state values HTML-encoded and stops; no sign-in happens when they
                // differ.
                base.Response.Write("The state does not match. You may be a victim of CSRF.request=" + HttpUtility.HtmlEncode(base.Request["state"].ToString()) + ",session=" + HttpUtility.HtmlEncode(base.Session["requeststate"].ToString()));
            }
        }
        else
        {
            base.Response.Redirect("/index.aspx");
        }
    }

    /// <summary>
    /// Returns the whole response body of a GET to url, decoded with encode; network or HTTP errors
    /// propagate from GetResponse.
    /// </summary>
    public string file_get_contents(string url, Encoding encode)
    {
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
        request.Method = "GET";
        WebResponse response = request.GetResponse();
        Stream responseStream = response.GetResponseStream();
        MemoryStream destination = new MemoryStream();
        // The bytes from encoding the URL act only as a read buffer whose contents each Read
        // overwrites; its length sets the chunk size.
        byte[] bytes = encode.GetBytes(url);
        int count = responseStream.Read(bytes, 0, bytes.Length);
        // Read returns 0 only at end of stream, so this loop copies every chunk into the memory
        // stream before decoding.
        while (count > 0)
        {
            destination.Write(bytes, 0, count);
            count = responseStream.Read(bytes, 0, bytes.Length);
        }
        responseStream.Close();
        return encode.GetString(destination.ToArray());
    }

    /// <summary>
    /// Same read-and-decode loop as file_get_contents but with method POST and no request body.
    /// </summary>
    public string file_post_contents(string url, Encoding encode)
    {
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
        request.Method = "POST";
        WebResponse response = request.GetResponse();
        Stream responseStream = response.GetResponseStream();
        MemoryStream destination = new MemoryStream();
        byte[] bytes = encode.GetBytes(url);
        int count = responseStream.Read(bytes, 0, bytes.Length);
        while (count > 0)
        {
            destination.Write(bytes, 0, count);
            count = responseStream.Read(bytes, 0, bytes.Length);
        }
        responseStream.Close();
        return encode.GetString(destination.ToArray());
    }

    /// <summary>
    /// Reads a flat JSON object into key/value strings with a regex instead of a JSON parser, so
    /// nested objects and arrays are not parsed.
    /// </summary>
    private NameValueCollection ParseJson(string json_code)
    {
        NameValueCollection nvc = new NameValueCollection();
        json_code = json_code.Trim();
        // Drops the first and last characters, assuming the trimmed text ends with a closing
        // brace.
        if (json_code.StartsWith("{"))
        {
            json_code = json_code.Substring(1, json_code.Length - 2);
        }
        // Group 2 is the key and group 3 the value, each taken up to the next quote; for
        // "uid":"123","access_token":"abc" this yields uid=123 and access_token=abc.
        foreach (Match match in new Regex(@"(\s*\""?([^""]*)\""?\s*\:\s*\""?([^""]*)\""?\,?)").Matches(json_code))
        {
            // NameValueCollection.Add keeps duplicate keys, and the indexer then returns their
            // values joined with commas.
            nvc.Add(match.Groups[2].Value, match.Groups[3].Value);
        }
        return nvc;
    }

    /// <summary>
    /// Splits a query-style string on '&amp;' then '='; a pair without '=' makes parts[1] throw,
    /// and any text after a second '=' is dropped.
    /// </summary>
    private NameValueCollection ParseUrlParameters(string str_params)
    {
        NameValueCollection nvc = new NameValueCollection();
        foreach (string pair in str_params.Split(new char[] { '&' }))
        {
            string[] parts = pair.Split(new char[] { '=' });
            nvc.Add(parts[0], parts[1]);
        }
        return nvc;
    }

    /// <summary>
    /// Exposes the request's profile cast to DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) base.Context.Profile;
        }
    }
}
