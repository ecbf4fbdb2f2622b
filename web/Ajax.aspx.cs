/*
 * Handles AJAX-style requests and picks its work from which query or form keys are present: read
 * counting, moderation flags, refunds, daily clock-in and clock-out scoring, site statistics with
 * recent score activity, and HTML for related resources. The read, deal, test and writelog
 * branches write no reply and do not end the response, so one request can trigger several of them.
 * The other branches require POST, write a plain-text reply split by commas or pipes, and call
 * Response.End, so later branches do not run. The rel branch stores its parameters in the page's
 * public fields, and BindFlexPapers then reads them, so those fields must be set before that call.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Common.Web;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using System.Text;
using System.Collections.Generic;
using System.Web.SessionState;
using Common.Text;
using HostControler;

public partial class Ajax : System.Web.UI.Page,IRequiresSessionState
{
    /// <summary>
    /// Defaults that BindFlexPapers uses when the rel request omits a parameter: category and id
    /// -1, 5 requested results, order type 0 and empty title and keywords.
    /// </summary>
    public int _cid = -1;
    public int _id = -1;
    public int _total = 5;
    public string _title = string.Empty;
    public string _nodecode = string.Empty;
    public string _keyWords = string.Empty;
    public int _OrderType = 0;
    public int _count = 0;

    /// <summary>
    /// Typed access to the request's profile; the cast throws if the configured profile is not a
    /// DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string _IP = Common.Web.IP.GetIPAddress();
        // The raw URL, capped at 120 characters, becomes the log text for the deal branch; a
        // 200-character URL keeps only its first 120.
        string msg = Request.RawUrl.ToString();
        if (msg.Length > 120)
        {
            msg = msg.Substring(0, 120);
        }

        //阅读
        if (Request["read"] != null && Request["table"] != null && Request["id"] != null)
        {
            // Semicolons and single quotes are stripped and SqlNoHtml_Email is applied before the
            // table name goes into the SQL text; the next line also cuts it to 15 characters, so a
            // longer name is shortened rather than rejected.
            string _table = Common.Text.Tools.SqlNoHtml_Email(Request["table"].Trim().Replace(";", "").Replace("'", ""));
            string _docid = Common.Text.Tools.SqlNoHtml_Email(Request["id"].Trim());
             string _sqlRead = string.Format(" update {1} set readcount = readcount + 1  where id = '{0}' ", _docid, _table.Length > 15 ? _table.Substring(0, 15) : _table);
             // Book reads are stored as a BookReadInfo row for the logged-in user and the
             // read-count update is not run; a non-integer id makes int.Parse throw, the empty
             // catch absorbs it and nothing is stored.
             if (_table == "book")
            {
                try
                {
                    _id = int.Parse(Request["id"].Trim());

                    BookReadInfo _model = new BookReadInfo();
                    _model.UserID = Global.LoginUser.ID;
                    _model.DocID = int.Parse(_docid);
                    _model.Cost = 0;
                    _model.CreateTime = DateTime.Now;
                    _model.Flag = 0;

                    BaseDalControl.Insert<BookReadInfo>(_model);
                }
                catch
                {
                }
            }
             else if (_table == "news")
             {
                 try
                 {
                     if (Regex.IsMatch(_docid, @"^[\w\-]+$"))
                     {
                         // News rows are keyed by newsid, so the statement is rebuilt for that
                         // column; it runs only when the id consists of letters, digits,
                         // underscores or hyphens.
                         _sqlRead = string.Format(" update {1} set readcount = readcount + 1  where newsid = '{0}' ", _docid, _table);
                         SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(_sqlRead));
                     }
                 }
                 catch
                 {
                 }
             }
             else
             {
                 try
                 {
                     // Any other table gets the generic id-keyed update only when the table name
                     // is all word characters and the id passes the same pattern as news; the
                     // check uses the untruncated name while the SQL uses the 15-character cut,
                     // and errors are swallowed.
                     if (Regex.IsMatch(_table, @"^\w+$") && Regex.IsMatch(_docid, @"^[\w\-]+$"))
                     {
                         SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(_sqlRead));
                     }
                 }
                 catch
                 {
                 }
             }
        }

        //处理
        if (Request["deal"] != null && Request["id"] != null)
        {
            // Guests are logged as user -1; the entry is written before parsing, so malformed
            // values are recorded too.
            int _UserID = Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID;
            OperateLog.Add(_UserID, "ajax", msg + "?deal=" + Request["deal"] + "&id=" + Request["id"], _IP);

            int _deal = 0;
            int _id = 0;

            // A parse failure leaves the failing value at 0; deal is parsed first, so a valid deal
            // with a bad id keeps the deal and uses id 0.
            try
            {
                _deal = int.Parse(Request["deal"].Trim());
                _id = int.Parse(Request["id"].Trim());
            }
            catch
            {
            }

            // Only role 9 can change a record's flag, and only to 1 or 4; any other deal value is
            // ignored and no reply is written.
            if (Global.LoginUser.RoleID == 9)
            {
                if (_deal == 1 || _deal == 4)
                {
                    FlexPaperInfo _model = new FlexPaperInfo();
                    _model.ID = _id;
                    _model.Flag = _deal;
                    BaseDalControl.Update<FlexPaperInfo>(_model);
                }
            }
        }

        // Marks the session with test_flex for other pages to read; no reply is written.
        if (Request["test"] != null)
        {
            Session["test_flex"] = 1;
        }

        //写操作日志
        if (Request.HttpMethod == "POST")
        {
            if (Request["writelog"] != null)
            {
                // The visit is not logged when Global.IsFromPachong reports the caller as a
                // crawler.
                if (!Global.IsFromPachong())
                {  //检查是否是盗链机器人人
                    string _IPTemp = Common.Web.IP.GetIPAddress();
                    int _UserIDTemp = Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID;
                    OperateLog.Add(_UserIDTemp, "前台访问", Common.Text.Tools.SubStrEx(Request.Url.ToString(), 120), _IPTemp);
                }         
            }
        }

        //退费
        if (Request.HttpMethod == "POST")
        {
            // Replies 1 on success, 2 if any step throws, and 0 when the session has no tuifei
            // entry.
            if (Request["tuifei"] != null)
            {
                string _ret = string.Format("1");
                if (Session["tuifei"] != null)
                {
                    try
                    {
                        if (Session["tuifei_1"] != null)
                        {
                            // The unboxing cast throws if the stored value is not an int, and the
                            // catch turns that into reply 2.
                            int _id = (int)Session["tuifei_1"];

                            //删除资源
                            FlexPaper.DelFlexPaper(_id);
                            // The cached category lists are dropped from application state after
                            // the delete so that they get rebuilt, and the user's used-space data
                            // is reset afterwards.
                            HttpContext.Current.Application.Remove("BookCategoryInfo");
                            HttpContext.Current.Application.Remove("BookCategoryInfo_Level1");

                            //刷新用户数据
                            Global.LoginUserUseSpaceReset();
                        }

                        //退费购买重新检查
                        if (Session["tuifei_11"] != null)
                        {
                            int _id = (int)Session["tuifei_11"];
                            // Sets Flag 1 on the FlexPaperInfo_Temp record whose id is stored
                            // under tuifei_11, then resets the user's used-space data.
                            FlexPaperInfo_Temp _model = new FlexPaperInfo_Temp();
                            _model.ID = _id;
                            _model.Flag = 1;
                            BaseDalControl.Update<FlexPaperInfo_Temp>(_model);

                            //刷新用户数据
                            Global.LoginUserUseSpaceReset();
                        }
                    }
                    catch (Exception ex)
                    {
                        string _err = ex.Message;
                        _ret = "2";
                    }
                }
                else
                {
                    _ret = "0";
                }

                // These keys are removed whatever the outcome, so a repeated POST finds no tuifei
                // entry and gets 0.
                Session.Remove("tuifei");
                Session.Remove("tuifei_1");
                Session.Remove("tuifei_2");
                Session.Remove("tuifei_edit");
                Session.Remove("tuifei_usergroupuser");
                Session.Remove("tuifei_usergroup");

                Response.Write(_ret);
                Response.End();

            }
        }
        
        //打卡状态
        if (Request.HttpMethod == "POST")
        {
            if (Request["isdaka"] != null && Request["id"] != null)
            {
                string _UserID = Common.Text.Tools.SqlNoHtml_Email(Request["id"]);
                int _UserIDValue;
                // A non-numeric id leaves _UserIDValue at 0, so the query then looks for user 0.
                int.TryParse(_UserID, out _UserIDValue);

                //积分操作记录
                IList<UserScoreInfo> _ListUserScore = new List<UserScoreInfo>();

                // Fetches up to two type-13 (clock-in) records for that user; datediff(day, ...) =
                // 0 matches any time on today's calendar date.
                _ListUserScore = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", _UserIDValue, DateTime.Now.ToString("yyyy-MM-dd"), 13), "");

                // Reply 0 means no clock-in today, 1|HH:mm|score means clocked in only, and
                // 2|HH:mm|score means already clocked out, with the time and score taken from the
                // first record returned.
                if (_ListUserScore.Count == 0)
                {
                    Response.Write("0");
                }
                else
                {
                    IList<UserScoreInfo> _ListUserScoreDown = new List<UserScoreInfo>();
                    _ListUserScoreDown = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", _UserIDValue, DateTime.Now.ToString("yyyy-MM-dd"), 14), "");

                    if (_ListUserScoreDown.Count == 0)
                    {
                        Response.Write("1|"+_ListUserScore[0].CreateTime.ToString("HH:mm")+"|" + _ListUserScore[0].Score.ToString());
                    }
                    else
                    {
                        Response.Write("2|" + _ListUserScoreDown[0].CreateTime.ToString("HH:mm") + "|" + _ListUserScoreDown[0].Score.ToString());
                    }
                }

                Response.End();
            }
        }

        //打卡
        if (Request.HttpMethod == "POST")
        {
            // Every query and insert here uses the logged-in user's ID; the posted id only has to
            // be present.
            if (Request["daka"] != null && Request["id"] != null)
            {
                string _UserID = Common.Text.Tools.SqlNoHtml_Email(Request["id"]);

                //积分操作记录
                IList<UserScoreInfo> _ListUserScore = new List<UserScoreInfo>();

                _ListUserScore = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), 13), "");

                //尝试获取积分分值
                string _score = Global.Daka_GetScore();
                // Global.Daka_GetScore gives either one number or a min-max pair, and both ends
                // are scaled by 1000 so Random.Next can draw with three decimals. For "0.5-2" this
                // gives 500 and 2000, Next returns 500 to 1999, and the score is 0.5 to 1.999. A
                // single "1" gives Next(1000, 1000), which returns 1000, so the score is exactly
                // 1. decimal.Parse throws on non-numeric text, and Next throws if min exceeds max.
                string[] _scores = _score.Split('-');
                string _scoremin = _scores[0];
                string _scoremax = _scoremin; if (_scores.Length == 2) { _scoremax = _scores[1]; }

                int _scoreintmi = (int)(decimal.Parse(_scoremin) * 1000);
                int _scoreintmx = (int)(decimal.Parse(_scoremax) * 1000);
                System.Random _random = new Random();

                int _scoreint = _random.Next(_scoreintmi, _scoreintmx);

                double _score2 = _scoreint / 1000.0;

                // Unless the score unit name is 元, the score is truncated to a whole number, so
                // 1.999 becomes 1 and 0.7 becomes 0.
                if (Global.WebSite_ScoreName() != "元")
                {
                    _score2 = (int)_score2;
                }


                // With no clock-in today: insert a type-13 record, refresh the cached login user,
                // send a score message from user 1 to this user, rebuild the online list, and
                // reply 1|text|score|HH:mm.
                if (_ListUserScore.Count == 0)
                {
                    //执行上班打卡
                    UserScoreInfo _UserScoreInfo = new UserScoreInfo();
                    _UserScoreInfo.UserID = Global.LoginUser.ID;
                    _UserScoreInfo.RelID = Global.LoginUser.ID;
                    _UserScoreInfo.Score = _score2;
                    _UserScoreInfo.CreateTime = DateTime.Now;
                    _UserScoreInfo.Type = 13;

                    //修改分数
                    BaseDalControl.Insert<UserScoreInfo>(_UserScoreInfo);

                    //更新缓存
                    Global.LoginUserReset();


                    //发送消息通知用户
                    MessageInfo message = new MessageInfo();
                    message.UserID = 1;
                    message.Subject = string.Format("{0}获取{1}{2}", "上班打卡", _score2, Global.WebSite_ScoreName());
                    message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "上班打卡", _score2, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    message.Flag = 0;
                    message.IsRead = 0;
                    message.ToUserIsRead = 1;
                    message.CreateTime = DateTime.Now;
                    message.Type = (int)CommonFlag.MessageType.Msg;
                    message.SysType = (int)CommonFlag.MessageSysType.Score;
                    message.ToUserID = Global.LoginUser.ID;
                    BaseDalControl.Insert<MessageInfo>(message);

                    //重新获取在线列表
                    Global.GetUsersMsgInfo(true);

                    Response.Write("1|上班打卡成功|" + _score2.ToString() + "|" + DateTime.Now.ToString("HH:mm"));
                }
                else
                {
                    //验证时间
                    if (_ListUserScore[0].CreateTime.AddHours(6) > DateTime.Now)
                    {
                        Response.Write("0|下班打卡需要与上班打卡最少需要间隔6个小时！");
                    }
                    else
                    {
                        IList<UserScoreInfo> _ListUserScoreDown = new List<UserScoreInfo>();
                        _ListUserScoreDown = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 2, string.Format(" Type={2} and UserID='{0}' and datediff(day,createtime , '{1}') = 0  ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd"), 14), "");

                        // Only one clock-out is allowed per day; a second attempt gets the 0
                        // reply, and a successful one follows the same insert, refresh and message
                        // steps with type 14 and reply 2.
                        if (_ListUserScoreDown.Count == 0)
                        {

                            //执行下班打卡
                            UserScoreInfo _UserScoreInfo = new UserScoreInfo();
                            _UserScoreInfo.UserID = Global.LoginUser.ID;
                            _UserScoreInfo.RelID = Global.LoginUser.ID;
                            _UserScoreInfo.Score = _score2;
                            _UserScoreInfo.CreateTime = DateTime.Now;
                            _UserScoreInfo.Type = 14;

                            //修改分数
                            BaseDalControl.Insert<UserScoreInfo>(_UserScoreInfo);

                            //更新缓存
                            Global.LoginUserReset();


                            //发送消息通知用户
                            MessageInfo message = new MessageInfo();
                            message.UserID = 1;
                            message.Subject = string.Format("{0}获取{1}{2}", "下班打卡", _score2, Global.WebSite_ScoreName());
                            message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "下班打卡", _score2, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            message.Flag = 0;
                            message.IsRead = 0;
                            message.ToUserIsRead = 1;
                            message.CreateTime = DateTime.Now;
                            message.Type = (int)CommonFlag.MessageType.Msg;
                            message.SysType = (int)CommonFlag.MessageSysType.Score;
                            message.ToUserID = Global.LoginUser.ID;
                            BaseDalControl.Insert<MessageInfo>(message);

                            //重新获取在线列表
                            Global.GetUsersMsgInfo(true);


                            Response.Write("2|下班打卡成功|" + _score2.ToString() + "|" + DateTime.Now.ToString("HH:mm"));
                        }
                        else
                        {
                            Response.Write("0|您已经下班打卡了！");
                        }
                    }
                }

                Response.End();


            }

        }

        //获取统计及积分动态
        if (Request.HttpMethod == "POST")
        {
            if (Request["ua"] != null)
            {
                int _c1 = LogicLayer.BLL.FlexPaper.GetUserCount();
                int _c2 = LogicLayer.BLL.FlexPaper.GetBookCount();

                string _con4 = "";

                // Score activity is added only when Index_IsUserActive is "1"; otherwise the third
                // part of the reply is empty.
                if (ConfigurationManager.AppSettings["Index_IsUserActive"] == "1")
                {
                    string _active_showtype = ConfigurationManager.AppSettings["useractive_showtype"];

                    string _activetype = _active_showtype;
                    // Leading and trailing commas are trimmed so the list fits an IN clause;
                    // ",13,14," becomes type in (13,14).
                    _activetype = _activetype.TrimStart(',').TrimEnd(',');
                    string _condition = string.Format(" type in ({0})", _activetype);

                    // The 20 newest activity rows from UserScore_AllView, by descending ID.
                    IList<UserScoreInfo> _ListUserScore = BaseDalControl.GetTopListByCondition<UserScoreInfo>("UserScore_AllView", 20, _condition, " ID desc ");

                    if (_ListUserScore.Count > 0)
                    {
                        foreach (UserScoreInfo info in _ListUserScore)
                        {
                            // Maps each numeric type to its display label; any type not listed
                            // falls back to the last label, 其他.
                            string _str = info.Type.ToString() == "1" ? "注册" : info.Type.ToString() == "2" ? "给资源评分" : info.Type.ToString() == "33" ? "浏览资源" : info.Type.ToString() == "3" ? "资源被全文下载" : info.Type.ToString() == "4" ? "资源被全文阅读" : info.Type.ToString() == "10" ? "下载资源" : info.Type.ToString() == "11" ? "登录" : info.Type.ToString() == "5" ? "全文阅读退费" : info.Type.ToString() == "6" ? "全文下载付出退费" : info.Type.ToString() == "7" ? "全文阅读获取退费" : info.Type.ToString() == "8" ? "全文下载获取退费" : info.Type.ToString() == "9" ? "购买全文阅读" : info.Type.ToString() == "31" ? "奖励积分" : info.Type.ToString() == "32" ? "惩罚积分" : info.Type.ToString() == "16" ? "注册推广" : info.Type.ToString() == "15" ? "页面推广" : info.Type.ToString() == "13" ? "上班打卡" : info.Type.ToString() == "14" ? "下班打卡" : info.Type.ToString() == "30" ? "升级用户级别" : info.Type.ToString() == "12" ? "上传资源" : info.Type.ToString() == "17" ? "删除资源退还赠送积分" : info.Type.ToString() == "34" ? "删除专题退还赠送积分" : info.Type.ToString() == "40" ? "提现" : info.Type.ToString() == "20" ? "充值" : "其他";
                            // Types 20 and 40 use a template without 通过 before the label; in both
                            // templates the score is shown as its absolute value, so -3 is shown
                            // as 3.
                            if (info.Type.ToString() == "20" || info.Type.ToString() == "40")
                            {
                                _con4 = _con4 + string.Format(@"<li>&nbsp;&nbsp;&nbsp;{0}<span style=""color:#777"">{1}</span> <span style=""color:Blue"">{2}</span>{3}<span style=""color: #ff1100"">{4} </span>{5}
                                        </li>", info.UserName, GetDateString(info.CreateTime), _str, (info.Type.ToString() == "10" || info.Type.ToString() == "30") ? "支付" : "获取", info.Score > 0 ? info.Score : -info.Score, Global.WebSite_ScoreName());
                            }
                            else
                            {
                                // Types 10, 30, 5, 9, 17, 34 and 32 take the 支付 verb and all
                                // others take 获取.
                                _con4 = _con4 + string.Format(@"<li>&nbsp;&nbsp;&nbsp;{0}<span style=""color:#777"">{1}</span> 通过<span style=""color:Blue"">{2}</span>{3}<span style=""color: #ff1100"">{4} </span>{5}
                                        </li>", info.UserName, GetDateString(info.CreateTime), _str, (info.Type.ToString() == "10" || info.Type.ToString() == "30" || info.Type.ToString() == "5" || info.Type.ToString() == "9" || info.Type.ToString() == "17" || info.Type.ToString() == "34" || info.Type.ToString() == "32") ? "支付" : "获取", info.Score > 0 ? info.Score : -info.Score, Global.WebSite_ScoreName());
                            }
                        }
                    }



                }
                
                // The reply is users,books,html; full-width commas replace the ASCII ones in the
                // HTML so that splitting on ',' gives exactly three parts.
                Response.Write(_c1.ToString() + "," + _c2.ToString()+"," + _con4.Replace(",", "，"));
                Response.End();


            }

        }

        if (Request.HttpMethod == "POST")
        {
            if (Request["rel"] != null)
            {
                if (Request["_keyWords"] != null)
                {
                    // SqlNoHtml filters the keywords and title before BindFlexPapers passes them
                    // on.
                    _keyWords = Common.Text.Tools.SqlNoHtml(Request["_keyWords"].Trim());
                }

                if (Request["_title"] != null)
                {
                    _title = Common.Text.Tools.SqlNoHtml(Request["_title"].Trim());
                }

                // Numeric parameters are parsed only when present and not blank; a non-numeric
                // value makes int.Parse throw, and nothing here catches it.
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

                string _con = string.Empty;

                // BindFlexPapers reads the fields set above, so this call must come after them.
                IList<FlexPaperInfo> _ilistbook = this.BindFlexPapers();
                for (int i = 0; i < _ilistbook.Count; i++)
                {
                    FlexPaperInfo _model = _ilistbook[i] as FlexPaperInfo;

                    string score_title = "";
                    // Under the 最新资源 title each item shows its creation time; under any other
                    // title it shows the score image and the rating count.
                    if (_title == "最新资源")
                    {
                        score_title = _model.CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        score_title = Global.GetScoreImage(_model.BookScore) + "&nbsp;&nbsp;" + _model.ScoreCount.ToString() + "人评";
                    }

                    // In the item template, {0} is the p-ID.html link, {4} the file-type CSS
                    // class, {5} and {6} the title, and {7} the time or score line.
                    _con = _con + string.Format(@" <li>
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
                    ", Global.UrlRoot() + "p-" + _model.ID.ToString() + ".html", Global.UrlRoot(), (_model.VirtualRoot == null ? Global.UrlRoot() + "flexpaper/FileRoot/" : _model.VirtualRoot) + _model.TempFileName + "/" + _model.PictrueUrl, _model.FileCount, Global.GetFileFormatCss2(_model.FileName, _model.AttachmentPath), _model.Title, _model.Title, score_title);
                }

                // Outside the 最新资源 list, up to 10 Flag=0 groups whose directories contain document
                // _id are listed, top-flagged first, and placed before the resource items.
                if (_title != "最新资源")
                {
                    IList<BookGroupInfo> _slist = new List<BookGroupInfo>();
                    _slist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10, string.Format(" Flag=0 and ID in (select groupid from bookgroupmulu where id in (select muluid from BookGroupMuluBook where docid = '{0}'))", _id), "IsTop desc");//已隐藏和审核的专题不计算在内,

                    string _con2 = string.Empty;

                    foreach (BookGroupInfo model in _slist)
                    {
                        // Group template links to g-ID.html and shows the name, with a null name
                        // shown as empty text.
                        _con2 = _con2 + string.Format(@" <li>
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
                    ", model.ID, model.Pic, model.Name, Global.UrlRoot(), model.BookCount, model.Name ?? "", model.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }


                    _con = _con2 + _con;
                }

                // The wrapper is added only when there is content, so an empty result replies with
                // the count and an empty string.
                if (_con != string.Empty)
                {
                    _con = @"<div class=""p-content clear"" style=""float: none""> 
            <div id=""colRecomove3"" class=""colReco-move"" style=""float: none"">
                <div class=""colReco-box"" style=""float: none"">
                    <ul class=""b-content2 clear"" >" + _con + @"</ul> </div></div></div>";
                }


                // The count covers the resources only; group entries are not included in it.
                Response.Write(_ilistbook.Count.ToString() + "," + _con.Replace(",", "，"));
                Response.End();

            }
        }
    }

    /// <summary>
    /// Builds the rel branch's resource list from the page fields: the search path, topped up when
    /// it returns too few, or, when the order type equals CommonFlag.OrderTypeNews, just the newest
    /// _total books.
    /// </summary>
    private IList<FlexPaperInfo> BindFlexPapers()
    {
        int _count = 0;
        IList<FlexPaperInfo> ilist = null;

        if (_OrderType != CommonFlag.OrderTypeNews)
        {
            // Searches by order type, related id, keywords and category for page 1 of _total rows;
            // the total match count goes into the local _count, not the field.
            ilist = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers(Global.LoginUser.ID, _OrderType, _id.ToString(), string.Empty, _keyWords, string.Empty, string.Empty, 50, -1, _cid, -1, 0, 1, _total, out _count);

            // When there are fewer results than CommonFlag.Limit_Recommove_Count, the newest books
            // of category _cid are appended, skipping any that ilist.Contains reports as present;
            // the list can then exceed _total, for example 2 results plus up to the limit of newer
            // books.
            if (ilist.Count < CommonFlag.Limit_Recommove_Count)
            {
                int _userid = Global.LoginUser.ID;

                string _wh = " Flag=0 and CID = '" + _cid + "'";
                IList<FlexPaperInfo> ilistbook = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), CommonFlag.TableBook, CommonFlag.Limit_Recommove_Count, string.Format(" Flag=0  {1} and {0} ", _wh, WebFlag.BookSearchWhere), " ID desc ");
                foreach (FlexPaperInfo var in ilistbook)
                {
                    if (!ilist.Contains(var)) { ilist.Add(var); }
                }
            }
        }
        else
        {
            int _userid = Global.LoginUser.ID;

            string _wh = " Flag=0";
            // The news order ignores keywords, category and id and takes the newest _total books
            // that pass Flag=0 and WebFlag.BookSearchWhere.
            ilist = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), CommonFlag.TableBook, _total, string.Format(" Flag=0  {1} and {0} ", _wh, WebFlag.BookSearchWhere), " ID desc ");
        }

        return ilist;

    }

    /// <summary>
    /// Turns a date into a relative phrase from the largest non-zero unit of elapsed time: 1 day 3
    /// hours gives 1天前, 2 hours 5 minutes gives 2小时前, and 40 seconds gives 40秒钟前. Under one second,
    /// or a future date, gives 1秒钟. DateTime.Parse throws if the date's text is not a date.
    /// </summary>
    protected string GetDateString(object date)
    {
        string result = "1天前";
        TimeSpan span = DateTime.Now - DateTime.Parse(date.ToString());
        if (span.Days > 0)
        {
            result = string.Format("{0}天前", span.Days);
        }
        else if (span.Hours > 0)
        {
            result = string.Format("{0}小时前", span.Hours);
        }
        else if (span.Minutes > 0)
        {
            result = string.Format("{0}分钟前", span.Minutes);
        }
        else if (span.Seconds > 0)
        {
            result = string.Format("{0}秒钟前", span.Seconds);
        }
        else
        {
            result = string.Format("1秒钟", span.Days);
        }
        return result;
    }
}
