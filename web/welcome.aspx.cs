/*
 * Landing page for promotion links. It decodes the promoting user's id from "f" and picks a random
 * reward inside a configured range. It then caps rewards per user and client IP using earlier
 * score records. For a page-promotion visit ("t" is "1") it stores the score and a notice message
 * at once. For other visits it leaves the pending reward in session under the request host. The
 * cookie and view-state helpers are separate utilities the page can call.
 */
using System;
using System.Web;

public class welcome : System.Web.UI.Page {
    protected LogicLayer.Model.UsersInfo curUser;
    protected int uid;
    protected double score;
    protected void Page_Load(object sender, EventArgs e) {
        if (Request["t"] != null) {
            t = Common.Text.Tools.SqlNoHtml_Email(Request["t"].Trim());
        }

        if (Request["f"] != null) {
            // A missing or undecodable id leaves uid at 0, which sends the visitor away below.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["f"]), out uid);
        }

        string tmpScore = Global.Tuiguan_Hit_GetScore();
        // "0" selects the registration range; any other value keeps the click range.
        if (t == "0") {
            tmpScore = Global.Tuiguan_Reg_GetScore();
        }
        // Range is "min-max" or a single value; a lone "2" gives min = max.
        string[] score_T = tmpScore.Split('-');
        string strminscore = score_T[0];
        string strmaxscore = strminscore;
        if (score_T.Length == 2) {
            strmaxscore = score_T[1];
        }
        // Scaling by 1000 keeps three decimals in integer form: "0.5-2" gives cc=500 and dd=2000,
        // so Next returns 500..1999 and score 0.5..1.999; with "2" alone, Next(2000,2000) returns
        // 2000, score 2.
        int cc = (int)(decimal.Parse(strminscore) * 1000);
        int dd = (int)(decimal.Parse(strmaxscore) * 1000);
        Random ran = new Random();
        int a = ran.Next(cc, dd);
        score = a / 1000d;
        // Unless the score unit is "元", the fraction is dropped, so 1.734 becomes 1.
        if (Global.WebSite_ScoreName() != "元") {
            score = (int)score;
        }

        if (!IsPostBack) {
            if (uid == 0) {
                if (t == "1") {
                    Response.Redirect("index.html");
                }
                else {
                    Response.Redirect("reg.aspx");
                }
                return;
            }
            else {
                if (t != "1") {
                    Session["tuiguangreg"] = "1";
                }
                curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(uid);

                // Redirect ends the response here, so a null user is never used below.
                if (curUser == null) {
                    Response.Redirect("index.aspx");
                }
                string fromip1 = Common.Web.IP.GetIPAddress();
                System.Collections.Generic.IList<LogicLayer.Model.UserScoreInfo> listscore1 = new System.Collections.Generic.List<LogicLayer.Model.UserScoreInfo>();
                // Fetches at most Reg_RewardsCount rows for this user, reward type and caller IP
                // (stored as transaction_id, quotes doubled), so the count below shows whether
                // this IP reached the limit.
                listscore1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), Global.Reg_RewardsCount(), string.Format(" Type={2} and UserID='{0}' and transaction_id='{1}'", uid
                    , (fromip1 ?? "").Replace("'", "''"), (t == "1" ? (int)Common.EnumManager.UserScoreType.页面推广 : (int)Common.EnumManager.UserScoreType.注册推广)), "");
                if (listscore1.Count < Global.Reg_RewardsCount()) {
                    username = (curUser.Name ?? "").Trim() == "" ? curUser.UserName : curUser.Name;

                    // Only page promotion for a user with Flag 0 and Status not -1 is credited
                    // immediately.
                    if (t == "1" && curUser.Flag == 0 && curUser.Status != -1) {
                        //获取积分 
                        LogicLayer.Model.UserScoreInfo model1 = new LogicLayer.Model.UserScoreInfo();
                        model1.UserID = uid;
                        model1.RelID = uid;
                        model1.Score = score;
                        model1.CreateTime = System.DateTime.Now;
                        if (t == "1") {
                            model1.Type = (int)Common.EnumManager.UserScoreType.页面推广;
                        }
                        else {
                            model1.Type = (int)Common.EnumManager.UserScoreType.注册推广;
                        }
                        model1.transaction_id = fromip1;
                        HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(model1);
                        LogicLayer.Model.MessageInfo msg1 = new LogicLayer.Model.MessageInfo();
                        // The message is sent from user 1 to the promoting user as a system
                        // notice.
                        msg1.UserID = 1;
                        msg1.Subject = string.Format("{0}获取{1}{2}", t == "1" ? Common.EnumManager.UserScoreType.页面推广 : Common.EnumManager.UserScoreType.注册推广, score, Global.WebSite_ScoreName());
                        msg1.Content = string.Format("您在{3}通过{0}获取{1}{2}",
                          t == "1" ? Common.EnumManager.UserScoreType.页面推广 : Common.EnumManager.UserScoreType.注册推广,
                          score, Global.WebSite_ScoreName(),
                          System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        msg1.Flag = 0;
                        msg1.IsRead = 0;
                        msg1.ToUserIsRead = 1;
                        msg1.CreateTime = System.DateTime.Now;
                        msg1.Type = 1;
                        msg1.SysType = 2;
                        msg1.ToUserID = uid;
                        HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(msg1);
                    }
                    else if (curUser.Flag == 0 && curUser.Status != -1) {
                        // Stores "name;12;1.5" style data (name, uid, score) for the registration
                        // step to read; full-width semicolons keep the three fields intact.
                        Session["tuiguang" + Request.Url.Host] = username.Replace(";", "；") + ";" + uid + ";" + score.ToString();
                    }
                }
                else {
                    if (t == "1") {
                        Response.Redirect("index.html");
                    }
                    else {
                        Response.Redirect("reg.aspx");
                    }
                    return;
                }
            }
        }
        // Restores the user that LoadCurUser saved on an earlier request of this page.
        if (ViewState["curUser"] != null) {
            curUser = (LogicLayer.Model.UsersInfo)ViewState["curUser"];
        }
    }

    protected void LoadCurUser() {
        curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(Global.LoginUser.ID);
        ViewState["curUser"] = curUser;
    }

    /// <summary>
    /// Sets a persistent, HttpOnly cookie whose single key is "tuiguang" plus type, which
    /// CheckCookie later looks for.
    /// </summary>
    protected void WriteCookie(string cookieName, string type) {
        HttpCookie myCookie = new HttpCookie(cookieName);
        myCookie.HttpOnly = true;
        //所有存储的域都是以tuiguang开头的
        myCookie.Values.Add("tuiguang" + type, type);
        myCookie.Expires = DateTime.MaxValue;//定义Cookie过期时间为永不过期

        HttpContext.Current.Response.Cookies.Add(myCookie);
    }

    /// <summary>
    /// True only when the named cookie exists and holds the key written by WriteCookie for the same
    /// type.
    /// </summary>
    protected bool CheckCookie(string cookieName, string type) {
        System.Web.HttpCookie cookie = HttpContext.Current.Request.Cookies[cookieName];

        if (cookie == null)
            return false;

        if (cookie.Values["tuiguang" + type] == null) {
            return false;
        }

        return true;
    }

    protected string t = "1";
    protected string username = "";
}
