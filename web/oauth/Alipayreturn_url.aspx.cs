/*
 * Handles the browser's return from Alipay quick login. It copies every query-string pair into a
 * sorted dictionary and has Notify0.Verify check it together with notify_id and sign; only on
 * success does it read user_id, token and real_name. A user_id already linked as an openid is
 * logged in, given a Type 11 score row at most once per day, logged and redirected. An unknown
 * user_id is registered with a random GUID password, then logged in, stamped with login fields and
 * an SSO cookie, given an IP-capped Type 1 score and redirected, with Session["currentUrl"]
 * overriding either default target.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using Com.Alipay;
using Common.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer;
using LogicLayer.Model;

public partial class Alipayreturn_url : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Verify is handed the whole sorted parameter set, not just the fields read further down.
        SortedDictionary<string, string> sPara = GetRequestGet();
        if (sPara.Count > 0)//判断是否有带返回参数
        {
            Notify0 aliNotify = new Notify0();
            // notify_id and sign are read straight from the query and are also present in sPara;
            // all login and registration work below runs only when Verify returns true.
            bool verifyResult = aliNotify.Verify(sPara,Request.QueryString["notify_id"],Request.QueryString["sign"]);
            if (verifyResult)//验证成功
            {

                // * 快捷登录接口
                //获取支付宝的通知返回参数，可参考技术文档中页面跳转同步通知参数列表
                string user_id = Request.QueryString["user_id"]; //支付宝用户号 6位字母数字组合
                string token = Request.QueryString["token"];  //动态生成的尽可能唯一的值
                string real_name = Request.QueryString["real_name"]; //支付宝账户的昵称
                string email = Request.QueryString["email"]; //用户email地址

                // Registration always receives the fixed value "男" as sex, since none of the
                // values read above carries a gender.
                string sex = "男";

                // s stays empty and is passed as the 14th argument of ClientReg_third.
                string s = "";
                //判断openid是否注册过网站，注册过就登录，没有就注册，注册成功就直接登录
                if (Users.IsExistopenid(user_id))
                {
                    // The linked account becomes Global.LoginUser before the score check, which
                    // reads Global.LoginUser.ID, so this assignment must come first.
                    UsersInfo uinfo = Users.UserLoginByopenid(user_id);
                    Global.LoginUser = uinfo;
                    // Login_GetScore returns the configured login reward as text: 0 or less skips
                    // the reward, and a non-numeric value makes double.Parse throw.
                    if (double.Parse(Global.Login_GetScore()) > 0)
                    {
                        IList<UserScoreInfo> useScorelist = new List<UserScoreInfo>();
                        // Looks for at most one Type 11 row of this user created today: SQL Server
                        // DATEDIFF(day, createtime, today) is 0 only for the same calendar day, so
                        // a row from late yesterday gives 1 and doesn't block today's award.
                        useScorelist = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
                            string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"),(int)11),
                            " CreateTime desc ");
                        // No row today means no reward yet; a second login on the same day finds
                        // the row and skips both the insert and the message.
                        if (useScorelist.Count == 0)
                        {
                            UserScoreInfo userScoreInfo = new UserScoreInfo();
                            userScoreInfo.UserID = Global.LoginUser.ID;
                            userScoreInfo.RelID = Global.LoginUser.ID;
                            userScoreInfo.Score = double.Parse(Global.Login_GetScore());
                            userScoreInfo.CreateTime = DateTime.Now;
                            userScoreInfo.Type = (int)11;
                            BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);
                            // LoginUserReset runs only on the branch that inserted a score row.
                            Global.LoginUserReset();
                            //添加消息给用户
                            MessageInfo message2 = new MessageInfo();
                            // The message goes from the fixed sender UserID 1 to ToUserID, the
                            // logged-in user; the Flag, IsRead, ToUserIsRead, Type and SysType
                            // values match those used on the QQ callback page.
                            message2.UserID = 1;
                            message2.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                            message2.Content = string.Format("您在{3}在网站上进行支付宝快捷{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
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
                   string logip = Common.Web.IP.GetIPAddress();
                    // The log entry is written for every existing-account login, whether or not a
                    // score was awarded.
                    LogicLayer.BLL.OperateLog.Add(uinfo.ID, "登录", "登录成功", logip);
                    // Existing users default to ../index.html; a URL stored in
                    // Session["currentUrl"] takes precedence.
                    string refer = "../index.html";
                    if (Session["currentUrl"] != null)
                    {
                        refer = Session["currentUrl"].ToString();
                    }
                    Response.Redirect(refer);
                }
                else
                {
                    //支付宝快捷登录,注册，user_id相当于用户名，密码随机生成
                    UsersInfo uinfo = Users.ClientReg_third(user_id, real_name, Guid.NewGuid().ToString("N"), sex, string.Empty, string.Empty, null, null, null, token, string.Empty, string.Empty, string.Empty, s,false, 3);
                    if (uinfo.ID > 0)
                    {
                        try
                        {
                            //用户数据匹配成功,登录成功
                            //修改登陆次数和时间
                            string sourceUrl = Common.Web.IP.GetIPAddress();

                            // A new UsersInfo holding the ID and the login fields is passed to
                            // Update, then the same values are copied onto uinfo, so the object
                            // placed in Global.LoginUser carries them without a reload; a
                            // LoginCount of 0 becomes 1 in both.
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
                            // Writes the single sign-on cookie for the new user ID with the
                            // configured ID, name and domain, passing DateTime.MinValue as the
                            // date argument.
                            SSOCookieManager.AddLoginCookieToCurrent(uinfo.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), dt);

                            //判断用户IP当天内是否超过*次获得积分奖励

                            //奖励积分IP

                            string reg_ip = Common.Web.IP.GetIPAddress();

                           
                            //和积分有关
                            IList<LogicLayer.Model.UserScoreInfo> userScoreList = new List<LogicLayer.Model.UserScoreInfo>();
                            // Fetches up to Reg_RewardsCount() Type 1 rows whose transaction_id
                            // equals the caller's IP, with single quotes doubled for the SQL
                            // literal; the row inserted below stores the IP the same way, so it is
                            // counted for later registrations.
                            userScoreList = BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), Global.Reg_RewardsCount(),
                          string.Format(" Type={0}  and transaction_id='{1}'", (int)1, (reg_ip ?? "").Replace("'", "''")), "");
                            // The registration score is awarded only when it is positive and this
                            // IP has fewer rows than Reg_IPRewardsCount(). With both limits at 3
                            // and two earlier registrations from the IP, 2 < 3 grants one more,
                            // and the next registration finds 3 and gets nothing.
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
                                message.Content = string.Format("您在{3}在网站上进行支付宝快捷{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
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

                            // New users default to the user center page rather than the home page;
                            // Session["currentUrl"] still wins.
                            string refer = "../usermanage/userdefault.aspx";
                            if (Session["currentUrl"] != null)
                            {
                                refer = Session["currentUrl"].ToString();
                            }
                            Response.Redirect(refer);

                           
                        }
                        catch
                        {
                           
                            // Any exception in the login steps shows the same failure alert as a
                            // failed registration and runs a script that sets window.location.href
                            // to the login page.
                            Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                            Tools.ExeScript("window.location.href='../login.aspx';");
                        }
                    }
                    else
                    {
                        Tools.Alert("绑定帐号失败，请使用其他帐号登录！");
                        Tools.ExeScript("window.location.href='../login.aspx';");
                    }
                }

                // Response.Redirect(string) ends the response, so this text is written only on
                // paths that didn't redirect, such as a failed registration.
                Response.Write("验证成功<br />");
            }
            else//验证失败
            {
                Response.Write("验证失败");
            }
        }
        else
        {
            // An empty query string, e.g. opening the page directly, skips verification entirely.
            Response.Write("无返回参数");
        }

    }

    /// <summary>

    /// 获取支付宝GET过来通知消息，并以“参数名=参数值”的形式组成数组

    /// </summary>

    /// <returns>request回来的信息组成的数组</returns>

    public SortedDictionary<string, string> GetRequestGet()
    {

        int i = 0;

        // SortedDictionary orders keys with the default string comparer, so the parameters reach
        // Verify in key order whatever their order in the URL.
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();

        NameValueCollection coll;

        //Load QueryString variables into NameValueCollection variable.

        coll = Request.QueryString;

        // Get names of all forms into a string array.

        String[] requestItem = coll.AllKeys;

        for (i = 0; i < requestItem.Length; i++)
        {

            // QueryString[name] joins repeated values with commas, so ?a=1&a=2 stores "1,2" under
            // a. An item with no name, such as ?abc, gives a null key, which SortedDictionary.Add
            // rejects with ArgumentNullException.
            sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);

        }

        return sArray;

    }
}
