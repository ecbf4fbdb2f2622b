/*
 * Completes QQ login through QQ Connect's OAuth 2.0 flow. DoCallback, run from Page_Load, checks
 * the returned state against the value QQlogin.aspx stored in session. It then trades the code for
 * an access token, reads the openid from /me and fetches the profile from get_user_info, each
 * through HttpMethods.HttpGet against graph.qq.com. The openid decides between logging in the
 * linked account and registering a new one; both paths set Global.LoginUser, award scores and
 * redirect, as on the Alipay return page. Page_Load2 handles a separate oauth_token/oauth_vericode
 * exchange through QQOAuth with an XML profile, matching accounts by user name instead of openid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using HostControler;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Newtonsoft.Json;

public partial class oauth_GetRightQQTonken : System.Web.UI.Page
{
    /// <summary>
    /// The appid and appkey come from QQOAuth; client_id is sent on the token and profile calls,
    /// client_secret only on the token request.
    /// </summary>
    readonly string client_id = QQOAuth.appid; //申请的appid
    readonly string client_secret = QQOAuth.appkey; //申请的appkey
    /// <summary>
    /// Must equal the redirect_uri that QQlogin.aspx puts in the authorize request, since OAuth 2.0
    /// requires the token request to repeat the same value.
    /// </summary>
    readonly string redirect_uri = Global.UrlRoot()+"oauth/GetRightQQTonken.aspx";  //跳转地址
    /// <summary>
    /// These fields hold per-request state for DoCallback; send_url and rezult are reused for each
    /// of the three HTTP calls in turn.
    /// </summary>
    string send_url = "";
    string rezult = "";
    string state = "";
    string code = "";
    string access_token = "";//获取后的token
    string expires_in = "";
    string new_client_id = "";
    string openid = "";

    private void DoCallback()
    {
        state = Utils.GetQueryString("state");
        // Response.End aborts the request with a ThreadAbortException, which the runtime raises
        // again after the empty catch, so a missing session state still stops processing here.
        try
        {
            if (HttpContext.Current.Session["state"] == null || HttpContext.Current.Session["state"].ToString() == "")
            {
                HttpContext.Current.Response.Write("state未初始化");
                HttpContext.Current.Response.End();
            }
        }
        catch { }
        if (state == HttpContext.Current.Session["state"].ToString())//保证请求是回调而不是first party的CSRF
        {
            // On a state mismatch this whole block is skipped and the method returns without doing
            // anything.
            code = Utils.GetQueryString("code");
            // Only redirect_uri is URL-encoded; client_id, client_secret, code and state are
            // appended as they are.
            send_url = "https://graph.qq.com/oauth2.0/token?grant_type=authorization_code&client_id=" + client_id + "&client_secret=" + client_secret + "&code=" + code + "&state=" + state + "&redirect_uri=" + Utils.UrlEncode(redirect_uri);
            rezult = HttpMethods.HttpGet(send_url);
            // Any body containing "error" ends the response without writing a message.
            if (rezult.Contains("error"))
            {
                HttpContext.Current.Response.End();
                return;
            }
            // The token reply is read by position as an ampersand-separated form. For
            // "access_token=T&expires_in=N&refresh_token=R", Arr[0] yields T and Arr[1] yields N;
            // a reply with fewer than two pairs throws IndexOutOfRangeException.
            string[] Arr = rezult.Split('&');
            access_token = Arr[0].Split('=')[1];//取出token
            expires_in = Arr[1].Split('=')[1];//取出token到期时间

            // 返回 callback( {"client_id":"11111", "openid":"22222"} );
            //有时是back( {"client_id":"11111", "openid":"22222"} );
            send_url = "https://graph.qq.com/oauth2.0/me?access_token=" + access_token;
            rezult = HttpMethods.HttpGet(send_url);
            if (rezult.Contains("error"))
            {
                HttpContext.Current.Response.End();
            }
            //截取返回字符中的兼容Json
            int s, e; s = rezult.IndexOf('(') + 1; e = rezult.LastIndexOf(')') - 1;
            rezult = rezult.Substring(s, e - s);
            Dictionary<string, string> openid_dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(rezult);
            // TryGetValue sets the out variable to null for a missing key, so openid becomes null
            // if /me omits it.
            openid_dict.TryGetValue("client_id", out new_client_id);
            openid_dict.TryGetValue("openid", out openid);
            //写入session
            System.Web.HttpContext.Current.Session["access_token"] = access_token;
            System.Web.HttpContext.Current.Session["client_id"] = client_id;
            System.Web.HttpContext.Current.Session["openid"] = openid;

            // get_user_info needs the token, the appid as oauth_consumer_key and the openid, so
            // the three requests must run in this order.
            send_url = "https://graph.qq.com/user/get_user_info?access_token=" + access_token + "&oauth_consumer_key=" + client_id + "&openid=" + openid;
            rezult = HttpMethods.HttpGet(send_url);
            // ret arrives as a JSON number, and deserializing into string values turns 0 into "0",
            // which the check below compares against.
            Dictionary<string, string> openid_Info = JsonConvert.DeserializeObject<Dictionary<string, string>>(rezult);
            string ret = "";
            string msg = "";
            string sex = "";
            string vip = "";
            string level = "";
            openid_Info.TryGetValue("ret", out ret);
            openid_Info.TryGetValue("msg", out msg);
            // A nonzero or missing ret ends the response before any account work.
            if (ret != "0")
            {
                HttpContext.Current.Response.End();
            }
            string u = "QQ用户";
            string i = "";
            string pwd = "";
            // nickname fills u, figureurl_2 fills i and gender fills sex; of these, registration
            // passes u and i.
            openid_Info.TryGetValue("nickname", out u);
            openid_Info.TryGetValue("figureurl_2", out i);
            openid_Info.TryGetValue("gender", out sex);
            openid_Info.TryGetValue("vip", out vip);
            openid_Info.TryGetValue("level", out level);

            UsersInfo uinfo;
            //是否存在qq登录
            if (Users.IsExistopenid(openid))
            {
                // The openid selects the linked account, which becomes Global.LoginUser before the
                // daily check that reads its ID.
                uinfo = Users.UserLoginByopenid(openid);
                Global.LoginUser = uinfo;
                if (double.Parse(Global.Login_GetScore()) > 0)
                {
                    IList<UserScoreInfo> useScorelist = new List<UserScoreInfo>();
                    // At most one Type 11 row of this user dated today; finding one means today's
                    // login reward was already given.
                    useScorelist = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
                        string.Format(" Type=11 and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd")),
                        " CreateTime desc ");
                    if (useScorelist.Count == 0)
                    {
                        UserScoreInfo userScoreInfo = new UserScoreInfo();
                        userScoreInfo.UserID = Global.LoginUser.ID;
                        userScoreInfo.RelID = Global.LoginUser.ID;
                        userScoreInfo.Score = double.Parse(Global.Login_GetScore());
                        userScoreInfo.CreateTime = DateTime.Now;
                        userScoreInfo.Type = 11;
                        BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);
                        Global.LoginUserReset();
                        //添加消息给用户
                        MessageInfo message2 = new MessageInfo();
                        // Sender is the fixed UserID 1 and the recipient is the logged-in user;
                        // the text names QQ instead of Alipay.
                        message2.UserID = 1;
                        message2.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                        message2.Content = string.Format("您在{3}在网站上进行QQ快捷{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        message2.Flag = 0;
                        message2.IsRead = 0;
                        message2.ToUserIsRead = 1;
                        message2.CreateTime = DateTime.Now;
                        message2.Type = 1;
                        //发给系统消息
                        message2.SysType = 2;
                        message2.ToUserID = Global.LoginUser.ID;
                        BaseDalControl.Insert<MessageInfo>(message2);
                    }
                }

                //添加日志
                string sourceUrl = Common.Web.IP.GetIPAddress();
                // Logged with the caller's IP for every existing-account login, rewarded or not.
                LogicLayer.BLL.OperateLog.Add(uinfo.ID, "登录", "登录成功", sourceUrl);
                string refer = "../index.html";
                if (Session["currentUrl"] != null)
                {
                    refer = Session["currentUrl"].ToString();
                }
                Response.Redirect(refer);
            }
            else
            {
                //QQ快捷登录,注册，openid相当于用户名，密码随机生成
                uinfo = Users.ClientReg_third(openid, u, Guid.NewGuid().ToString("N"), pwd, string.Empty, string.Empty, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, i,false, 1);
                if (uinfo.ID > 0)
                {
                    try
                    {
                        //用户数据匹配成功,登录成功
                        //修改登陆次数和时间
                        string sourceUrl = Common.Web.IP.GetIPAddress();

                        // Only the ID and login fields are set on info before Update; the same
                        // values are then copied onto uinfo, so Global.LoginUser matches the
                        // stored row without a reload.
                        UsersInfo info = new UsersInfo();
                        info.ID = uinfo.ID;
                        info.LoginCount = uinfo.LoginCount + 1;
                        info.LastLoginTime = DateTime.Now;
                        info.LastLoginIP = sourceUrl;
                        info.SessionID = System.Web.HttpContext.Current.Session.SessionID;
                        info.Status = (int)UserStatus.Normal;
                        BaseDalControl.Update<UsersInfo>(info);

                        uinfo.LoginCount = uinfo.LoginCount + 1;
                        uinfo.LastLoginTime = DateTime.Now;
                        uinfo.LastLoginIP = sourceUrl;
                        uinfo.SessionID = System.Web.HttpContext.Current.Session.SessionID;
                        uinfo.Status = (int)UserStatus.Normal;


                        Global.LoginUser = uinfo;
                        DateTime dt = DateTime.MinValue;
                        //写入客户端配置文件cookie
                        SSOCookieManager.AddLoginCookieToCurrent(uinfo.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);

                        //判断用户IP当天内是否超过*次获得积分奖励

                        //奖励积分IP

                        string reg_ip = Common.Web.IP.GetIPAddress();

                        //和积分有关
                        IList<LogicLayer.Model.UserScoreInfo> userScoreList = new List<LogicLayer.Model.UserScoreInfo>();
                        // Counts up to Reg_RewardsCount() Type 1 rows already tagged with this IP
                        // in transaction_id; the insert below tags its row the same way, so it
                        // counts against later registrations from this IP.
                        userScoreList = BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), Global.Reg_RewardsCount(),
                      string.Format(" Type={0}  and transaction_id='{1}'", (int)1, (reg_ip ?? "").Replace("'", "''")), "");
                        // The registration score is given only when it is positive and under the
                        // per-IP limit: with a limit of 2, one earlier row allows it and two
                        // don't.
                        if (double.Parse(Global.Reg_GetScore()) > 0 && userScoreList.Count < Global.Reg_IPRewardsCount())
                        {
                            UserScoreInfo userScoreInfo = new UserScoreInfo();
                            userScoreInfo.UserID = uinfo.ID;
                            userScoreInfo.RelID = uinfo.ID;
                            userScoreInfo.Score = Double.Parse(Global.Reg_GetScore());
                            userScoreInfo.CreateTime = DateTime.Now;
                            userScoreInfo.Type = 1;
                            userScoreInfo.transaction_id = reg_ip;
                            userScoreInfo.Flag = 0;
                            BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);

                            MessageInfo message = new MessageInfo();
                            message.UserID = 1;
                            message.Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                            message.Content = string.Format("您在{3}在网站上进行QQ快捷{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            message.Flag = 0;
                            message.IsRead = 0;
                            message.ToUserIsRead = 1;
                            message.CreateTime = DateTime.Now;
                            message.Type = 1;
                            //发给系统消息
                            message.SysType = 2;
                            message.ToUserID = uinfo.ID;
                            BaseDalControl.Insert<MessageInfo>(message);

                        }

                        // New accounts default to the user center; Session["currentUrl"] overrides
                        // it.
                        string refer = "../usermanage/userdefault.aspx";
                        if (Session["currentUrl"] != null)
                        {
                            refer = Session["currentUrl"].ToString();
                        }
                        Response.Redirect(refer);

                    }
                    catch
                    {
                        // Exceptions after registration fall back to the failure alert and a
                        // script that sends the browser to the login page.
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
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        DoCallback();
    }

    /// <summary>
    /// Page_Load does not call this method; it handles a reply carrying oauth_token and
    /// oauth_vericode rather than code and state.
    /// </summary>
    protected void Page_Load2(object sender, EventArgs e)
    {
        // Without oauth_token in the query this method does nothing. Once it is present,
        // oauth_vericode and the session's oauth_token_secret must exist too, since Trim or
        // ToString on a missing one throws NullReferenceException.
        if (Request.QueryString["oauth_token"] != null)
        {
            string oauth_token = Request.QueryString["oauth_token"].Trim();
            string oauth_vericode = Request.QueryString["oauth_vericode"].Trim();

            //登录成功返回access_token，失败返回类似:error_code=108&error=oauth_param_error&error_description=oAuth%20parameter%20error
            string Ret = QQOAuth.GetAccessToken(oauth_token, oauth_vericode, Session["oauth_token_secret"].ToString());

            // Any reply without "error_code" is treated as success and split by QQOAuth.Str2Hash
            // into a Hashtable, from which the following statements read oauth_token,
            // oauth_token_secret and openid.
            if (Ret.IndexOf("error_code") < 0)
            {
                Hashtable hash = QQOAuth.Str2Hash(Ret);

                //获取后修改session里的oauth_token_secret令牌
                Session["oauth_token_secret"] = hash["oauth_token_secret"].ToString();

                string u = "QQ用户";
                string s = "";
                string pwd = "";
                // Reads the secret that was just written to the session, so these two statements
                // can't be swapped.
                string info = QQOAuth.GetQQUserInfo(hash["oauth_token"].ToString(), hash["openid"].ToString(), Session["oauth_token_secret"].ToString());
                System.Data.DataSet ds = new System.Data.DataSet();
                System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(info));
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // The profile reply is parsed as XML with DTDs prohibited and no resolver, so no
                // DTD is processed and no external resource is fetched; InferSchema builds tables
                // from the elements found.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                ds.ReadXml(System.Xml.XmlReader.Create(ms, settings), System.Data.XmlReadMode.InferSchema);
                // Takes nickname, figureurl_2 and gender from the first row of the first table
                // whose ret is "0"; if none matches, u keeps "QQ用户" and s and pwd stay empty.
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["ret"].ToString() == "0")
                    {
                        u = dr["nickname"].ToString();
                        s = dr["figureurl_2"].ToString();
                        pwd = dr["gender"].ToString();
                        break;
                    }
                }

                //用openid登录（第三方的数据唯一编号）
                if (Users.IsExistUserName(hash["openid"].ToString()))
                {
                    UsersInfo uinfo = Users.UserLogin(hash["openid"].ToString(), hash["openid"].ToString());
                    if (uinfo == null)
                    {
                        // A user name that exists but won't log in with the openid as password is
                        // sent to LoginAuth.aspx, with the openid URL-encoded in u.
                        Response.Redirect("../LoginAuth.aspx?u=" + Server.UrlEncode(hash["openid"].ToString()));
                        return;
                    }

                    Global.LoginUser = uinfo;
                    // Awards the daily Type 11 score as DoCallback does, but without
                    // LoginUserReset or a message.
                    if (double.Parse(Global.Login_GetScore()) > 0)
                    {
                        IList<UserScoreInfo> useScorelist = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
                            string.Format(" Type=11 and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd")),
                            " CreateTime desc ");
                        if (useScorelist.Count == 0)
                        {
                            UserScoreInfo userScoreInfo = new UserScoreInfo();
                            userScoreInfo.UserID = Global.LoginUser.ID;
                            userScoreInfo.RelID = Global.LoginUser.ID;
                            userScoreInfo.Score = double.Parse(Global.Login_GetScore());
                            userScoreInfo.CreateTime = DateTime.Now;
                            userScoreInfo.Type = 11;
                            BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);
                        }
                    }

                    DateTime dt = DateTime.MinValue;
                    //写入客户端配置文件cookie
                    SSOCookieManager.AddLoginCookieToCurrent(uinfo.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);

                    //添加日志
                    string sourceUrl = Common.Web.IP.GetIPAddress();
                    LogicLayer.BLL.OperateLog.Add(uinfo.ID, "登录", "登录成功", sourceUrl);

                    // Both paths of this method default to ../index.aspx rather than
                    // ../index.html.
                    string refer = "../index.aspx";
                    if (Session["currentUrl"] != null)
                    {
                        refer = Session["currentUrl"].ToString();
                    }
                    Response.Redirect(refer);
                    return;
                }

                //QQ快捷登录,注册，openid相当于用户名与密码
                UsersInfo reginfo = Users.ClientReg(hash["openid"].ToString(), u, hash["openid"].ToString(), pwd, string.Empty, string.Empty, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, s, false, 1);
                if (reginfo.ID > 0)
                {
                    try
                    {
                        //创建默认文件夹
                        string folderName = "默认文件夹";
                        BookFolderInfo folder = new BookFolderInfo();
                        folder.UserID = reginfo.ID;
                        folder.Name = folderName;
                        folder.CreateTime = DateTime.Now;
                        folder.Flag = 0;
                        folder.IsDefault = 0;
                        // Insert returns an int, which is used as the new folder's ID.
                        int folderID = BaseDalControl.Insert<BookFolderInfo>(folder);

                        Global.LoginUser = reginfo;
                        // Writes a semicolon-separated result: with ID 42, user name a;b and
                        // folder ID 7 it is "1;42;a；b;10;7:默认文件夹;0;7". Semicolons in the name
                        // become full-width ones before HTML encoding, so the field count stays
                        // fixed.
                        Response.Write(string.Format("1;{0};{1};{2};{3};{4};{5}", reginfo.ID, Server.HtmlEncode(reginfo.UserName.Replace(";", "；")), "10", folderID.ToString() + ":" + folderName, 0, folderID));

                        DateTime dt = DateTime.MinValue;
                        //写入客户端配置文件cookie
                        SSOCookieManager.AddLoginCookieToCurrent(Global.LoginUser.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);

                        // This registration score has no per-IP limit, unlike DoCallback.
                        if (double.Parse(Global.Reg_GetScore()) > 0)
                        {
                            UserScoreInfo userScoreInfo = new UserScoreInfo();
                            userScoreInfo.UserID = Global.LoginUser.ID;
                            userScoreInfo.RelID = Global.LoginUser.ID;
                            userScoreInfo.Score = double.Parse(Global.Reg_GetScore());
                            userScoreInfo.CreateTime = DateTime.Now;
                            userScoreInfo.Type = 1;
                            userScoreInfo.Flag = 0;
                            BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);
                        }

                        string refer = "../index.aspx";
                        if (Session["currentUrl"] != null)
                        {
                            refer = Session["currentUrl"].ToString();
                        }
                        Response.Redirect(refer);
                    }
                    catch
                    {
                        Common.Text.Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                        Common.Text.Tools.ExeScript("window.location.href='../login.aspx';");
                    }
                }
            }
        }
    }

}
