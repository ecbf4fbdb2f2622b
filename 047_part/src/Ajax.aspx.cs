/*
 * Serves AJAX calls by checking request parameters in Page_Load and running whichever blocks
 * match. Most blocks need a POST, write a short plain-text reply and end the response. The blocks
 * cover: bumping read counts, logging visits, replaying operations stashed in session under
 * "tuifei" keys, reporting and recording daily 签到/签退 scores, building an activity feed, and
 * building a related-resource list. The "rel" block copies its parameters into the public fields,
 * which BindFlexPapers and the HTML builders then read. Replies join parts with ',' or '|', and
 * commas inside HTML are swapped for full-width commas so the client can split on the first
 * separators.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using Common.Text;

public partial class Ajax : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// These public fields keep their defaults unless the "rel" request supplies a value.
    /// BindFlexPapers reads _cid, _id, _OrderType, _keyWords and _total.
    /// </summary>
    public int _cid = -1;
    public int _id = -1;
    public int _OrderType = 0;
    /// <summary>
    /// Row limit passed to the search and to the _OrderType 10 query; five rows when the request
    /// gives none.
    /// </summary>
    public int _total = 5;
    public string _title = string.Empty;
    public string _nodecode = string.Empty;
    public int _count = 0;
    public string _keyWords = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    { 

        // Runs for any HTTP method and never ends the response, so later blocks can still run in
        // the same request.
        if (Request["read"] != null && Request["table"] != null && Request["id"] != null)
        {
            // The table name is only trimmed, so it is compared exactly as sent: "Book" matches
            // neither named branch and falls to the generic regex branch.
            string table = Request["table"].Trim();
            // Doubling single quotes keeps the id inside the quoted literal of the update, e.g. 7'
            // becomes 7''.
            string id = Request["id"].Trim().Replace("'", "''");
            // Default statement for the generic branch. For table=video and id=7 it reads "update
            // video set readcount = readcount + 1 where id = '7'".
            string sql = string.Format(@" update {1} set readcount = readcount + 1  where id = '{0}' ", id, table);
            // The book branch never runs sql; it records a zero-cost BookReadInfo row for the
            // logged-in user instead.
            if (table == "book")
            {//资源
                try
                {
                    // int.Parse throws on a non-numeric id, and the empty catch then drops the
                    // whole read record silently.
                    _id = int.Parse(Request["id"].Trim());
                    LogicLayer.Model.BookReadInfo bookread = new LogicLayer.Model.BookReadInfo();
                    bookread.UserID = Global.LoginUser.ID;
                    // For any id that int.Parse accepts, the quote-escaped string has no quotes,
                    // so this yields the same number as _id.
                    bookread.DocID = int.Parse(id);
                    bookread.Cost = 0;
                    bookread.CreateTime = DateTime.Now;
                    bookread.Flag = 0;
                    HostControler.BaseDalControl.Insert(bookread);
                }
                catch { }
            }
            else if (table == "news")
            {//新闻
                try
                {
                    // The news table is keyed by newsid rather than id, so the default statement
                    // is replaced.
                    sql = string.Format(@" update {1} set readcount = readcount + 1  where newsid = '{0}' ", id, table);
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
                }
                catch { }
            }
            else if (Regex.IsMatch(table, @"^\w+$"))
            {
                try
                {
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
                }
                catch { }
            }


        }

        // Only sets a session flag; no reply is written and processing continues.
        if (Request["test"] != null)
        {
            Session["test_flex"] = 1;
        }

        if (Request.HttpMethod == "POST")
        {
            if (Request["writelog"] != null)
            {
                // Nothing is logged when Global.IsFromPachong() returns true.
                if (!Global.IsFromPachong())
                {
                    string ip = Common.Web.IP.GetIPAddress();
                    // Guests are logged under user id -1. The raw URL goes through Tools.SubStrEx
                    // with a limit of 100.
                    LogicLayer.BLL.OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "前台访问",
                        Tools.SubStrEx(Request.RawUrl, 100), ip);
                }
            }

        }



        if (Request.HttpMethod == "POST")
        {
            // Reply codes: "1" when the stash ran or held nothing to run, "2" when any step threw,
            // and "0" when there is no "tuifei" session entry at all.
            if (Request["tuifei"] != null)
            {
                string result = string.Format("1");
                if (Session["tuifei"] != null)
                {
                    try
                    {
                        string sqls = Session["tuifei"].ToString();
                        // The session string holds '|'-separated SQL statements. Split on a
                        // non-null string always returns at least one element, so the transaction
                        // call below always runs.
                        string[] script = sqls.Split('|');

                        if (script.Length > 0)
                        {
                            // RunSqlByTransation2 gets the whole script with a list holding one
                            // empty parameter array.
                            List<System.Data.SqlClient.SqlParameter[]> cmdParms = new List<SqlParameter[]>();
                            System.Data.SqlClient.SqlParameter[] param = new System.Data.SqlClient.SqlParameter[0];
                            cmdParms.Add(param);
                            HostControler.SQLPlus.RunSqlByTransation2(script, cmdParms);
                            // The login user is reset only after the statements have run without
                            // throwing.
                            Global.LoginUserReset();
                        }

                        // "tuifei_1" must hold a boxed int, or the cast throws and the catch turns
                        // the reply into "2".
                        if (Session["tuifei_1"] != null)
                        {
                            int id = (int)Session["tuifei_1"];
                            LogicLayer.BLL.FlexPaper.DelFlexPaper(id);
                            Global.LoginUserUseSpaceReset();
                        }


                        // Only ID and Flag are set on the temp record, and it is updated with Flag
                        // = 1.
                        if (Session["tuifei_11"] != null)
                        {
                            int id = (int)Session["tuifei_11"];
                            LogicLayer.Model.FlexPaperInfo_Temp mm = new LogicLayer.Model.FlexPaperInfo_Temp();
                            mm.ID = id;
                            mm.Flag = 1;
                            HostControler.BaseDalControl.Update(mm);

                            Global.LoginUserUseSpaceReset();
                        }


                        if (Session["tuifei_edit"] != null)
                        {
                            //--------编辑书簿
                            LogicLayer.Model.FlexPaperInfo mm = (LogicLayer.Model.FlexPaperInfo)Session["tuifei_edit"];

                            // Writes back the whole FlexPaperInfo object that was stored in
                            // session.
                            LogicLayer.BLL.FlexPaper.UpdateFlexPaper(mm);
                        }

                        if (Session["tuifei_usergroupuser"] != null)
                        {
                            LogicLayer.Model.BookUserGroupUserInfo mm = (LogicLayer.Model.BookUserGroupUserInfo)Session["tuifei_usergroupuser"];

                            HostControler.BaseDalControl.Delete(mm);
                        }

                        if (Session["tuifei_usergroup"] != null)
                        {
                            LogicLayer.Model.BookShareFolderUserGroupInfo mm = (LogicLayer.Model.BookShareFolderUserGroupInfo)Session["tuifei_usergroup"];

                            HostControler.BaseDalControl.Delete(mm);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any throw skips the remaining steps, while steps that already ran stay
                        // done. The message is kept only in this local.
                        string error = ex.Message;
                        result = "2";
                    }



                }
                else
                {
                    result = "0";
                }


                // These session entries are removed whatever the result, before the reply is
                // written.
                Session.Remove("tuifei");
                Session.Remove("tuifei_1");
                Session.Remove("tuifei_2");
                Session.Remove("tuifei_edit");

                Session.Remove("tuifei_usergroupuser");
                Session.Remove("tuifei_usergroup");
                Response.Write(result);
                // Response.End stops the request here, so the daka and later blocks never run on a
                // tuifei call.
                Response.End();
            }

            //打卡日期获取
            if (Request["isdaka"] != null&&Request["id"] != null)
            {
                // Reports today's state for the user id sent in the request: "0" if there is no 签到
                // row, "1|HH:mm|score" if only 签到 exists, and "2|HH:mm|score" once 签退 exists.
                string openid = Request["id"].Replace("'", "''");

                //获取上班卡
                IList<LogicLayer.Model.UserScoreInfo> rows = new List<LogicLayer.Model.UserScoreInfo>();
                // Takes up to two rows of type 签到 whose createtime falls on today's calendar date.
                // datediff(day, ...) = 0 means the same day in SQL Server.
                rows = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                    new LogicLayer.Model.UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  "
                    , openid, DateTime.Now.ToString("yyyy-MM-dd"), (int)LogicLayer.Model.UserScoreInfo.ScoreType.签到), "");
                if (rows.Count == 0)
                {
                    Response.Write("0");
                }
                else
                {
                    
                    IList<LogicLayer.Model.UserScoreInfo> rows1 = new List<LogicLayer.Model.UserScoreInfo>();
                    rows1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                        new LogicLayer.Model.UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  "
                        , openid, DateTime.Now.ToString("yyyy-MM-dd"), (int)LogicLayer.Model.UserScoreInfo.ScoreType.签退), "");
                    // A 签退 row takes precedence, so its time and score are reported instead of the
                    // 签到 row's.
                    if (rows1.Count == 0)
                    {
                        Response.Write("1|" + rows[0].CreateTime.ToString("HH:mm")+"|"+rows[0].Score.ToString() );
                    }
                    else
                    {
                        Response.Write("2|" + rows1[0].CreateTime.ToString("HH:mm") + "|" + rows1[0].Score.ToString());
                    }
                }

                Response.End();
            }
            // The request id only has to be present. Rows are read and written for
            // Global.LoginUser.ID.
            if (Request["daka"] != null && Request["id"] != null)
            {
                string openid = Request["id"];
                //获取上班卡
                IList<LogicLayer.Model.UserScoreInfo> rows = new List<LogicLayer.Model.UserScoreInfo>();
                rows = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                    new LogicLayer.Model.UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  "
                    ,Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), (int)LogicLayer.Model.UserScoreInfo.ScoreType.签到), "");
                // The score range comes back as "min-max" or as a single value. For "0.5-2", n11 =
                // 500 and n12 = 2000, and Random.Next returns 500 to 1999 because its upper bound
                // is exclusive, giving 0.5 to 1.999.
                string str = Global.Daka_GetScore();
                string[] ns = str.Split('-');
                string n1 = ns[0];
                string n2 = n1;
                if (ns.Length == 2)
                { n2 = ns[1]; }
                // Scaling by 1000 keeps three decimals. A single value "1" gives Next(1000, 1000),
                // which returns 1000, so the score is 1. If min exceeds max, Random.Next throws
                // ArgumentOutOfRangeException.
                int n11 = (int)(decimal.Parse(n1) * 1000);
                int n12 = (int)(decimal.Parse(n2) * 1000);
                System.Random r = new Random();
                int n = r.Next(n11, n12);
                double score = n / 1000.0;
                // Unless the score name is "元", the score is truncated toward zero, so 1.999
                // becomes 1.
                if (Global.WebSite_ScoreName() != "元")
                {
                    score = (int)(score);
                }
                // With no 签到 row today, this call records 签到 with the random score.
                if (rows.Count == 0)
                {
                    LogicLayer.Model.UserScoreInfo s = new LogicLayer.Model.UserScoreInfo();
                    s.UserID = Global.LoginUser.ID;
                    s.RelID = Global.LoginUser.ID;
                    s.Score = score;
                    s.CreateTime = DateTime.Now;
                    s.Type = (int)(LogicLayer.Model.UserScoreInfo.ScoreType.签到);
                    HostControler.BaseDalControl.Insert(s);
                    Global.LoginUserReset();

                    // A notification addressed to the current user (ToUserID), with UserID fixed
                    // at 1. GetUsersMsgInfo(true) is called after the insert.
                    LogicLayer.Model.MessageInfo msg = new LogicLayer.Model.MessageInfo();
                    msg.UserID = 1;
                    msg.Subject = string.Format("{0}获取{1}{2}", "上班打卡", score, Global.WebSite_ScoreName());
                    msg.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                       "上班打卡", score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    msg.Flag = 0;
                    msg.IsRead = 0;
                    msg.ToUserIsRead = 1;
                    msg.CreateTime = DateTime.Now;
                    msg.Type = 1;
                    msg.SysType = 2;
                    msg.ToUserID = Global.LoginUser.ID;
                    HostControler.BaseDalControl.Insert(msg);
                    Global.GetUsersMsgInfo(true);

                    // Reply format is "1|text|score|HH:mm", so the client can show the awarded
                    // score and the time.
                    Response.Write("1|上班打卡成功|" + score.ToString()+"|"+DateTime.Now.ToString("HH:mm"));

                }
                else
                {

                    // 签退 needs six hours after the 签到 row's time. After a 09:00 clock-in, a call
                    // at 14:59 gets code 0 because 15:00 is still later than now.
                    if (rows[0].CreateTime.AddHours(6) > DateTime.Now)
                    {
                        Response.Write("0|下班打卡需要与上班打卡最少需要间隔6个小时！");
                    }
                    else
                    {
                        IList<LogicLayer.Model.UserScoreInfo> rows1 = new List<LogicLayer.Model.UserScoreInfo>();
                        rows1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                            new LogicLayer.Model.UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ",
                            Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), (int)LogicLayer.Model.UserScoreInfo.ScoreType.签退), "");
                        // Records 签退 only once per day. A second attempt gets the "0|" reply
                        // below.
                        if (rows1.Count == 0)
                        {
                            LogicLayer.Model.UserScoreInfo s = new LogicLayer.Model.UserScoreInfo();
                            s.UserID = Global.LoginUser.ID;
                            s.RelID = Global.LoginUser.ID;
                            s.Score = score;
                            s.CreateTime = DateTime.Now;
                            s.Type = (int)(LogicLayer.Model.UserScoreInfo.ScoreType.签退);
                            HostControler.BaseDalControl.Insert(s);
                            Global.LoginUserReset();

                            LogicLayer.Model.MessageInfo msg = new LogicLayer.Model.MessageInfo();
                            msg.UserID = 1;
                            msg.Subject = string.Format("{0}获取{1}{2}", "下班打卡", score, Global.WebSite_ScoreName());
                            msg.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                             "下班打卡", score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            msg.Flag = 0;
                            msg.IsRead = 0;
                            msg.ToUserIsRead = 1;
                            msg.CreateTime = DateTime.Now;
                            msg.Type = 1;
                            msg.SysType = 2;
                            msg.ToUserID = Global.LoginUser.ID;
                            HostControler.BaseDalControl.Insert(msg);
                            Global.GetUsersMsgInfo(true);

                            Response.Write("2|下班打卡成功|" + score.ToString() + "|" + DateTime.Now.ToString("HH:mm"));

                        }
                        else
                        {
                            // Both refusals start with "0|" followed by a message, unlike the
                            // success replies, which carry four parts.
                            Response.Write("0|您已经下班打卡了！");
                        }
                    }

                }
                Response.End();
            }
        }




        if (Request.HttpMethod == "POST")
        {
            // Reply is "users,books,html". The html part stays empty unless the feed is enabled in
            // configuration.
            if (Request["ua"] != null)
            {
                int user_count = LogicLayer.BLL.FlexPaper.GetUserCount();
                int book_count = LogicLayer.BLL.FlexPaper.GetBookCount();
                string msgstr = "";
                // The feed is built only when the appSetting is exactly "1".
                if (System.Configuration.ConfigurationManager.AppSettings["Index_IsUserActive"] == "1")
                {
                    string showtype = System.Configuration.ConfigurationManager.AppSettings["useractive_showtype"];

                    // Trimming turns ",3,5," into "3,5", which gives " type in (3,5)". When the
                    // feed is enabled, the setting must exist, because TrimStart is called on it
                    // directly.
                    showtype = showtype.TrimStart(',');
                    showtype = showtype.TrimEnd(',');

                    string where = string.Format(" type in ({0})", showtype);
                    // Takes the newest 20 rows from UserScore_AllView, ordered by ID descending.
                    IList<LogicLayer.Model.UserScoreInfo> rows = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                        "UserScore_AllView", 20, where, @" ID desc ");
                    if (rows.Count > 0)
                    {
                        foreach (var userscore in rows)
                        {
                            string type = "";
                            // Each row's type is compared as the string of the enum's integer
                            // value and mapped to a display label. The first match in the chain
                            // wins, and unknown types fall back to "其他".
                            if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.注册).ToString()) type = "注册";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.评分).ToString()) type = "给资源评分";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.被下载).ToString()) type = "浏览资源";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.被全文阅读).ToString()) type = "资源被全文下载";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.付费阅读).ToString()) type = "资源被全文阅读";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.下载收费).ToString()) type = "下载资源";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.LOGIN).ToString()) type = "登录";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.全文阅读回报).ToString()) type = "全文阅读退费";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.全文阅读付出).ToString()) type = "全文下载付出退费";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.全文阅读付费).ToString()) type = "全文阅读获取退费";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.全文阅读回报2).ToString()) type = "全文下载获取退费";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.购买阅读).ToString()) type = "购买全文阅读";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.评分回报下载).ToString()) type = "奖励积分";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.惩罚).ToString()) type = "惩罚积分";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.注册推广).ToString()) type = "注册推广";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.页面推广).ToString()) type = "页面推广";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.签到).ToString()) type = "上班打卡";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.签退).ToString()) type = "下班打卡";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.升级).ToString()) type = "升级用户级别";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.上传资源).ToString()) type = "上传资源";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.删除资源奖惩).ToString()) type = "删除资源退还赠送积分";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.删除专题奖惩).ToString()) type = "删除专题退还赠送积分";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.删除专题奖惩).ToString()) type = "创建专题";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.提现).ToString()) type = "提现";
                            else if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.充值).ToString()) type = "充值";
                            else type = "其他";

                            // 充值 and 提现 use a template without "通过". For both templates, the verb
                            // is "支付" for the listed payment types and "获取" otherwise.
                            if (userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.充值).ToString()
                                || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.提现).ToString())
                            {
                                msgstr = msgstr + @"<li>&nbsp;&nbsp;&nbsp;{0}<span style=""color:#777"">{1}</span> <span style=""color:Blue"">{2}</span>{3}<span style=""color: #ff1100"">{4} </span>{5}
                                        </li>"
                                                              .FormatWith(
                                        HttpUtility.HtmlEncode(userscore.UserName), GetDateString(userscore.CreateTime), type,
                                        userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.下载收费).ToString() || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.升级).ToString() ? "支付" : "获取",
                                        userscore.Score > 0 ? userscore.Score : -userscore.Score, Global.WebSite_ScoreName());
                            }
                            else
                            {
                                // The amount is always shown as a positive number, so a score of
                                // -5 appears as 5. Only the 支付 or 获取 verb shows the direction.
                                msgstr = msgstr + @"<li>&nbsp;&nbsp;&nbsp;{0}<span style=""color:#777"">{1}</span> 通过<span style=""color:Blue"">{2}</span>{3}<span style=""color: #ff1100"">{4} </span>{5}
                                        </li>"
                       .FormatWith(
                                HttpUtility.HtmlEncode(userscore.UserName), GetDateString(userscore.CreateTime), type,
                         userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.下载收费).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.升级).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.全文阅读回报).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.购买阅读).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.删除资源奖惩).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.删除专题奖惩).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.惩罚).ToString()
                         || userscore.Type.ToString() == ((int)LogicLayer.Model.UserScoreInfo.ScoreType.升级).ToString()
                         || userscore.Type.ToString()== ((int)LogicLayer.Model.UserScoreInfo.ScoreType.升级).ToString() ? "支付" : "获取",
                                userscore.Score > 0 ? userscore.Score : -userscore.Score, Global.WebSite_ScoreName());
                            }
                        }

                    }
                }
                // Full-width commas replace ASCII commas in the HTML, so only the first two ASCII
                // commas separate the three reply parts.
                Response.Write(user_count + "," + book_count + "," + msgstr.Replace(",", "，"));
                Response.End();
            }

            if (Request["rel"] != null)
            {
                // Numeric parameters go through int.Parse with no catch, so a non-numeric value
                // makes the request fail. Empty values keep the field defaults.
                if (Request["_keyWords"] != null)
                {
                    _keyWords = Request["_keyWords"].Trim();
                }
                if (Request["_title"] != null)
                {
                    _title = Request["_title"].Trim();
                }
                if (Request["_cid"] != null && Request["_cid"].Trim() != string.Empty)
                {
                    _cid = int.Parse(Request["_cid"].Trim());
                }
                if (Request["_id"] != null && Request["_id"].Trim() != string.Empty)
                {
                    _id = int.Parse(Request["_id"].Trim());
                }
                if (Request["_OrderType"] != null && Request["_OrderType"].Trim() != string.Empty)
                {
                    _OrderType = int.Parse(Request["_OrderType"].Trim());
                }
                if (Request["_total"] != null && Request["_total"].Trim() != string.Empty)
                {
                    _total = int.Parse(Request["_total"].Trim());
                }

                string text = string.Empty;
                // BindFlexPapers reads the fields set just above, so these assignments must come
                // first.
                IList<LogicLayer.Model.FlexPaperInfo> list = BindFlexPapers();
                
                for (int i = 0; i < list.Count; i++)
                {
                    string time = "";
                    // For the "最新资源" title each entry shows its creation time. Otherwise it shows
                    // a score image and the number of raters.
                    if(_title == "最新资源"){
                        time = list[i].CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
                    }else{
                        time = Global.GetScoreImage(list[i].BookScore) + "&nbsp;&nbsp;" + list[i].ScoreCount.ToString() + "人评";
                    }
                    // In this template, {0} is the p-ID.html link, {4} is the file-format CSS
                    // class, {5} and {6} are the HTML-encoded title, and {7} is the time or rating
                    // line.
                    text = text + @" <li>
                    <dl>
                        <dt><span class=""{4}"" style=""padding-top: 0px;
                                margin-top: 2px; width: 20px; height: 18px;"">
                                <img style=""clear: both"" src=""Images/s.gif"" align=""absmiddle"" width=""20"" height=""18""
                                    alt=""{5}"" border=""0"" /></span></dt>
                        <dd style=""float: left; line-height: 20px;"">
                            <a title=""{5}""   href=""{0}"" target=""_self"">
                                        {6}</a><br /> 
                                {7}<br />
                                <img src=""images/s.gif"" width=""100%"" height=""10"" alt=""{5}"" /> </dd></dl> 
                </li>
                    ".FormatWith(Global.UrlRoot() + "p-" + list[i].ID + ".html", Global.UrlRoot(),
                                             (list[i].VirtualRoot == null ? Global.UrlRoot() + "flexpaper/FileRoot/" : list[i].VirtualRoot) + list[i].TempFileName + "/" + list[i].PictrueUrl,
                                             list[i].FileCount, Global.GetFileFormatCss2(list[i].FileName, list[i].AttachmentPath), HttpUtility.HtmlEncode(list[i].Title), HttpUtility.HtmlEncode(list[i].Title),time);
                }



                // Except for "最新资源", up to 10 BookGroupView groups with Flag = 0 that hold
                // document _id through the mulu tables are listed, top groups first.
                if(_title != "最新资源"){
                    IList<LogicLayer.Model.BookGroupInfo> list1 = new List<LogicLayer.Model.BookGroupInfo>();
                    list1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookGroupInfo>(
                                                                     "BookGroupView", 10, string.Format(" Flag=0 and ID in (select groupid from bookgroupmulu where id in (select muluid from BookGroupMuluBook where docid = '{0}'))", _id), @"IsTop desc");
                    string text1 = string.Empty;
                    foreach (LogicLayer.Model.BookGroupInfo gp in list1)
                    {
                        text1 = text1 + @" <li>
                    <dl>
                        <dt><span class=""zt"" style=""padding-top: 0px;
                                margin-top: 1px; width: 20px; height: 18px;"">
                                <img style=""clear: both"" src=""Images/s.gif"" align=""absmiddle"" width=""20"" height=""18""
                                    alt=""{5}"" border=""0"" /></span></dt>
                        <dd style=""float: left; line-height: 20px;"">
                            <a title=""{2}""
                                        href=""g-{0}.html"" target=""_self"">
                                        {5}</a> <br /> 
                                 <img src=""images/u174_normal.png""  align=""absmiddle""/>  
                                <br />
                                <img src=""images/s.gif"" width=""100%"" height=""10"" alt=""{5}"" /></dd></dl> 
                </li>
                    ".FormatWith(gp.ID, gp.Pic, HttpUtility.HtmlEncode(gp.Name), Global.UrlRoot(), gp.BookCount,HttpUtility.HtmlEncode(gp.Name ?? ""), gp.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }

                    // Group entries are placed before the resource entries.
                    text = text1+text;
                }

                // The wrapper markup is added only when there is at least one entry, so an empty
                // result replies with just the count and an empty string.
                if (text != string.Empty)
                {

                    text = @"<div class=""p-content clear"" style=""float: none""> 
            <div id=""colRecomove3"" class=""colReco-move"" style=""float: none"">
                <div class=""colReco-box"" style=""float: none"">
                    <ul class=""b-content2 clear"" >" + text + @"</ul> </div></div></div>";
                }

                // The count covers resources only and excludes the group entries added above.
                Response.Write(list.Count + "," + text.Replace(",", "，"));
                Response.End();
            }

        }
    }

    /// <summary>
    /// For _OrderType other than 10, searches with the request fields and tops up from the same
    /// category when fewer than 10 rows come back. For 10, returns the newest _total published rows
    /// in any category.
    /// </summary>
    protected IList<LogicLayer.Model.FlexPaperInfo> BindFlexPapers()
    {
        int resultsum = 0;
        IList<LogicLayer.Model.FlexPaperInfo> list = null;
        // _total is passed as the size to GetSearchFlexPapers. resultsum receives an output value.
        if (_OrderType != 10)
            list = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers(
            Global.LoginUser.ID, _OrderType, _id.ToString(),
            string.Empty,_keyWords,
            string.Empty,string.Empty, 50,
            -1,_cid, -1, 0, 1, _total, out resultsum);

        // When the search returns fewer than 10 rows, up to 10 more rows from the same category
        // are offered to fill the list.
        if (_OrderType != 10 && list.Count < 10)
            {
            int user_ID = Global.LoginUser.ID;
            // With no _cid in the request, this matches CID = '-1'.
            string _ScriptNodeCode = " Flag=0 and CID = '"+_cid+"'";
            IList<LogicLayer.Model.FlexPaperInfo> rows = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.FlexPaperInfo>(
               new LogicLayer.Model.FlexPaperInfo(), "book", 10, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", _ScriptNodeCode), @" ID desc ");
            foreach (var v in rows)
            {
                // A row is added only when list.Contains reports it absent, which depends on how
                // FlexPaperInfo defines equality.
                if (!list.Contains(v))
                {
                    list.Add(v);
                }
            }    
        }
        // The search is skipped entirely for this order type and the list comes only from this
        // query.
        if (_OrderType == 10)
        {
            int user_ID = Global.LoginUser.ID;
            string _ScriptNodeCode = "";
            _ScriptNodeCode = " Flag=0";
            list =
                 HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.FlexPaperInfo>(
                    new LogicLayer.Model.FlexPaperInfo(), "book", _total, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", _ScriptNodeCode), @" ID desc ");
        }

        return list;
    }

    /// <summary>
    /// Returns a relative time using the largest nonzero unit: 1 day 3 hours gives "1天前", and 2
    /// hours 10 minutes gives "2小时前".
    /// </summary>
    protected string GetDateString(object date)
    {
        string temp = "1天前";

        // The value is parsed back from its string form, so it must round-trip through
        // DateTime.Parse in the current culture.
        TimeSpan t = DateTime.Now - DateTime.Parse(date.ToString());
        // A date in the future makes every component negative, so the result falls through to
        // "1秒钟".
        if (t.Days > 0)
            temp = string.Format("{0}天前", t.Days);
        else if (t.Hours > 0)
            temp = string.Format("{0}小时前", t.Hours);
        else if (t.Minutes > 0)
            temp = string.Format("{0}分钟前", t.Minutes);
        else if (t.Seconds > 0)
            temp = string.Format("{0}秒钟前", t.Seconds);
        else
            temp = string.Format("1秒钟", t.Days);
        // The initial "1天前" is always overwritten, because one branch of the chain always assigns.
        return temp;
    }

}
