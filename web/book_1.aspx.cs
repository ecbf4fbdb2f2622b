/*
 * Serves a document's detail page. On the same URL it also serves several form-post endpoints,
 * chosen by which fields are present: score+docid stores a rating, bid+Remark stores a comment,
 * bid+PageNo returns a page of comments, downtip+docid returns the read/download dialog HTML, and
 * operate+docid performs a read purchase or authorizes a download. Each endpoint writes its reply
 * and ends the response, so a request runs at most one of them. Otherwise the encrypted id query
 * is decoded and LoadFlexPaperInfo and BindCategory fill the fields the markup uses. A view reward
 * may be granted, the first comment page is rendered, and the title and meta tags are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LogicLayer;
using System.Web.UI;
using Common.Web;
using Common;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using System.Text;
using System.Data;
using System.Web.UI.HtmlControls;
using Common.Text;
using System.Text.RegularExpressions;
using System.Web.SessionState;

public partial class book_1 : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Document ID. It is decrypted from the id query for a page view or parsed from docid in the
    /// operate handler. When the page-view decode fails it stays 0, and the visitor is sent to
    /// tip.aspx.
    /// </summary>
    protected int _id = 0;
    protected int _fileCount;
    protected bool _isScore = false;
    protected int _commentCount = 0;
    protected int _dayDownLoadCount;
    protected ArrayList _arrayList;
    /// <summary>
    /// One-element flag read by the markup: "1" by default, switched to "0" by LoadFlexPaperInfo
    /// when a logged-in viewer has full access.
    /// </summary>
    protected string[] read;
    protected string[] download;
    protected string[] vip;
    /// <summary>
    /// Viewer URL built by LoadFlexPaperInfo. For paged documents it ends in a pattern such as
    /// [*,0].swf or [*].swf; for audio and video it names a single .flv file.
    /// </summary>
    protected string _filePath = string.Empty;
    protected string _fileName = string.Empty;
    protected string title = string.Empty;
    protected string desc = string.Empty;
    protected string _userinfo = string.Empty;
    /// <summary>
    /// Seconds of free playback. It stays 0 unless a media preview is limited without a separate
    /// free .flv file.
    /// </summary>
    protected int _freeSeconds = 0;
    protected string nav = string.Empty;//用于当前位置导航的HTML代码
    /// <summary>
    /// BindCategory first puts "-category" here, then LoadFlexPaperInfo's caller puts the document
    /// title in front, giving the page title.
    /// </summary>
    protected string title2 = string.Empty;
    /// <summary>
    /// The document being shown or acted on. Loading it again after LoadFlexPaperInfo and finding
    /// null leads to tip.aspx.
    /// </summary>
    protected FlexPaperInfo FlexPaperEditor;
    /// <summary>
    /// The POST endpoints are tested in order before any page-view work. Response.End stops the
    /// request after each reply, so the page-view code further down never runs for these posts.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod == "POST" && Request["score"] != null && Request["docid"] != null)
        {
            // Both values are trimmed strings. DocID and Score are later parsed with int.Parse, so
            // a non-numeric value throws instead of being skipped.
            string Score = Request["score"].Trim();
            string DocID = Request["docid"].Trim();
            IList<BookScoreInfo> list = new List<BookScoreInfo>();
            if (!Global.LoginUser.IsGuest)
            {
                // Only logged-in users are checked for an earlier rating of this document; guests
                // skip the lookup.
                list = HostControler.BaseDalControl.GetTopListByCondition<BookScoreInfo>(new BookScoreInfo(), 1, string.Format(" UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, int.Parse(DocID)), " CreateTime desc ");
            }
            // A logged-in user's rating is stored once per document, and later ratings are not
            // stored but still get the current totals back. A guest's rating is inserted on every
            // such request.
            if (list.Count == 0 || Global.LoginUser.IsGuest)
            {
                BookScoreInfo bookScoreInfo = new BookScoreInfo();
                bookScoreInfo.UserID = Global.LoginUser.ID;
                bookScoreInfo.DocID = int.Parse(DocID);
                bookScoreInfo.Score = int.Parse(Score);
                bookScoreInfo.CreateTime = DateTime.Now;
                HostControler.BaseDalControl.Insert(bookScoreInfo);


                // A reward needs a configured score above zero and a positive user ID; a user
                // whose ID is 0 or less earns nothing here.
                if (double.Parse(Global.BookScore_GetScore()) > 0 && Global.LoginUser.ID > 0)
                {
                    // Reads at most limit+1 of today's ratings by this user, and these already
                    // include the one just inserted. With a limit of 3, the third rating today
                    // gives a count of 3 and earns the reward; the fourth gives 4 and does not.
                    list = HostControler.BaseDalControl.GetTopListByCondition<BookScoreInfo>(new BookScoreInfo(), Global.BookScore_GetScoreDayLimit() + 1, string.Format(" UserID='{0}' and datediff(day,createtime , '{1}') = 0   ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd")), " CreateTime desc ");
                    if (list.Count <= Global.BookScore_GetScoreDayLimit())
                    {

                        UserScoreInfo score = new UserScoreInfo();
                        score.UserID = Global.LoginUser.ID;
                        score.RelID = int.Parse(DocID);
                        score.Score = double.Parse(Global.BookScore_GetScore());
                        score.CreateTime = DateTime.Now;
                        score.Type = (int)ScoreOperate.Star;
                        score.Flag = 0;
                        // The reward row is tied to the document through RelID and typed as a star
                        // rating.
                        HostControler.BaseDalControl.Insert(score);

                        // The document is loaded only to put its title into the link inside the
                        // notification.
                        FlexPaperInfo article_tmp = HostControler.BaseDalControl.GetObjectByPK<FlexPaperInfo>(int.Parse(DocID));
                        MessageInfo message = new MessageInfo();
                        message.UserID = 1;
                        message.Subject = string.Format("{0}获取{1}{2}", "评价资源", double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName());
                        message.Content = string.Format("您在{3}评价资源【{0}】获取{1}{2}", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", DocID, article_tmp.Title), double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                        message.Flag = (int)ReadStatus.UnRead;
                        message.IsRead = (int)ReadStatus.UnRead;
                        message.ToUserIsRead = (int)ToUserReadStatus.UnRead;
                        message.CreateTime = DateTime.Now;
                        message.Type = (int)MessageType.Personal;
                        message.SysType = (int)MessageSysType.SysType;
                        message.ToUserID = Global.LoginUser.ID;
                        HostControler.BaseDalControl.Insert(message);
                        // These calls run after both inserts, so whatever they reload already
                        // includes the new score row and message.
                        Global.GetUsersMsgInfo(true);

                        Global.LoginUserReset();
                    }
                }
            }
            // The reply is the average rating with one decimal and the rating count, separated by
            // ';', e.g. "4.5;12". It is fetched after the insert step.
            FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(DocID));
            Response.Write(FlexPaperEditor.BookScore.ToString("N1") + ";" + FlexPaperEditor.ScoreCount.ToString());
            Response.End();
        }
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["Remark"] != null)
        {
            string content = Request["Remark"].Trim();
            // bid must parse as an integer, otherwise int.Parse throws before any check.
            int docid = int.Parse(Request["bid"].Trim());
            // Comments are accepted when login is not required or when the user is logged in.
            // Otherwise nothing is stored, but the reply below is still "1".
            if (!Global.IsBookCommentNeedLogin() || !Global.LoginUser.IsGuest)
            {
                // Overlong text is cut to the configured limit before filtering. With a limit of
                // 200, a 250-character comment keeps its first 200 characters.
                content = content.Length > Global.BookCommentLimitCount() ? content.Substring(0, Global.BookCommentLimitCount()) : content;
                // Filtering happens before the duplicate check, so the comparison uses the same
                // text that would be stored.
                content = Global.GetBlackWordRegex(content);
                IList<BookCommentInfo> list = new List<BookCommentInfo>();
                // Skips a comment identical to one the same user already posted on the same
                // document. Single quotes are doubled only inside this query; the stored comment
                // keeps its original quotes.
                list = HostControler.BaseDalControl.GetTopListByCondition<BookCommentInfo>(new BookCommentInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and  Comment = '{2}' ", Global.LoginUser.ID, docid, content.Replace("'", "''")), " CreateTime desc ");
                if (list.Count == 0)
                {

                    //IP
                    string IP = Common.Web.IP.GetIPAddress();
                    BookCommentInfo bookCommentInfo = new BookCommentInfo();
                    bookCommentInfo.UserID = Global.LoginUser.ID;
                    bookCommentInfo.DocID = docid;
                    bookCommentInfo.Comment = content;
                    // A new comment is either shown at once or held for approval, depending on the
                    // auto-pass setting.
                    bookCommentInfo.Flag = Global.IsBookCommentAutoPass() ? (int)BookCommentFlag.Pass : (int)BookCommentFlag.UnPass;
                    bookCommentInfo.IsRead = (int)BookCommentIsRead.False;
                    bookCommentInfo.IP = IP;
                    bookCommentInfo.CreateTime = DateTime.Now;
                    HostControler.BaseDalControl.Insert(bookCommentInfo);
                }
            }
            // The client gets "1" whether the comment was stored, was a duplicate or was refused.
            Response.Write("1");
            Response.End();
        }
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["PageNo"] != null)
        {
            // PageNo, pagesize and bid must all be present and numeric; a missing pagesize makes
            // Trim throw.
            int pageindex = int.Parse(Request["PageNo"].Trim());
            int pagesize = int.Parse(Request["pagesize"].Trim());
            int docid = int.Parse(Request["bid"].Trim());
            if (Global.IsBookComment())
            {
                // The call fills _commentCount with the total number of matching comments. That
                // total drives both the floor numbers and the reply prefix.
                IList<LogicLayer.Model.BookCommentInfo> list = LogicLayer.BLL.FlexPaper.GetBookComment(docid,-1, -1, 0, pageindex, pagesize, out _commentCount);
                // Floors count down across pages. With 23 comments and 10 per page, page 2 starts
                // at 23 - 10 = 13 and ends at 4.
                int floor = _commentCount - ((pageindex - 1) * pagesize);
                StringBuilder builder = new StringBuilder();
                foreach (BookCommentInfo bookCommentInfo in list)
                {
                    // A comment without a user name is shown as an anonymous visitor with its IP
                    // and no profile link. A named comment links the name and avatar to the user's
                    // page.
                    if (bookCommentInfo.UserName == null)
                    {
                        builder.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" />
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        网友(ip:{1}) <span style=""text-transform: capitalize"">{3}
                            </span>说：
                    </td>
                    <td align=""right"" valign=""middle"" rowspan=""2"" class=""cright"">
                        {5}
                    </td>
                </tr>
                <tr>
                    <td align=""left"" style="""" valign=""top"" class=""cdesc"">
                        {4}
                    </td>
                </tr>
            </table>", bookCommentInfo.PicUrl, bookCommentInfo.IP, bookCommentInfo.UserID, bookCommentInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(bookCommentInfo.Comment), floor);
                    }
                    else
                    {
                        builder.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <a href=""u-{2}.html"" target=""_blank"">
                            <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" /></a>
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        <a href=""u-{2}.html"" target=""_blank"">{1}</a> <span style=""text-transform: capitalize"">{3}
                            23:20</span>说：
                    </td>
                    <td align=""right"" valign=""middle"" rowspan=""2"" class=""cright"">
                        {5}
                    </td>
                </tr>
                <tr>
                    <td align=""left"" style="""" valign=""top"" class=""cdesc"">
                        {4}
                    </td>
                </tr>
            </table>", bookCommentInfo.PicUrl, bookCommentInfo.UserName, bookCommentInfo.UserID, bookCommentInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(bookCommentInfo.Comment), floor);
                    }
                    floor--;
                }
                // The reply is total + "," + HTML. Commas inside the HTML are turned into
                // full-width commas so the first ASCII comma always separates the count, e.g.
                // "23,<div…>".
                Response.Write(_commentCount + "," + builder.ToString().Replace(",", "，"));
            }
            // The response ends even when comments are disabled; in that case the reply is empty.
            Response.End();
        }


        #region  输出点击下载效果

        if (Request.HttpMethod == "POST" && Request["downtip"] != null && Request["docid"] != null)
        {
            string id = Request["docid"].Trim();
            // type tells which button was clicked and is compared with ClickNode values; it must
            // be numeric.
            int type = int.Parse(Request["type"].Trim());
            // Guests are sent to the login page instead of getting a dialog.
            if (Global.LoginUser.IsGuest)
            {
                Response.Redirect("login.aspx");
                return;
            }
            string result = string.Format(@"
            <div id=""DivDown"" style=""text-align: left; font-size: 12px; width:400px; padding: 10px 10px;word-break:break-all; word-wrap:break-word;""> 
            ");
            // Becomes the reply prefix: 1 when the client may go on to the operate call, 0
            // otherwise.
            int can = 0;
            //文件
            FlexPaperInfo fileinfo = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(id));
            // A missing or deleted document still gets a dialog, holding only the deletion notice,
            // with can = 0.
            if (fileinfo == null || fileinfo.Flag == (int)FlexPaperFlag.Delete)
            {
                result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源已经被删除。<br></p>");
            }
            else
            {
                // Audio and video documents have FileCount replaced by int.MaxValue before the
                // dialog uses it.
                if (fileinfo.FileType == (int)FlexPaperType.flv || fileinfo.FileType == (int)FlexPaperType.mp3 || fileinfo.FileType == (int)FlexPaperType.wmv)//视频音频
                {
                    fileinfo.FileCount = int.MaxValue;
                }

                //会员
                UsersInfo loginUser = Global.LoginUser;
                result += string.Format(@"
            <div>
                <h3 style=""height: 35px; font-weight:bold; font-size:14px;"">{0}</h3>
            </div>", fileinfo.Title);

                bool isRead = false;
                //全文阅读
                IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
                if (!Global.LoginUser.IsGuest)
                {
                    if (!Global.LoginUser.IsGuest)
                    {
                        // Finds the latest active record of any type for this user and document.
                        // The read branch below reuses it.
                        list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 ", Global.LoginUser.ID, id), " CreateTime desc ");
                    }

                    if (list.Count > 0)
                    {
                        // The validity period depends on the record's type. With a 7-day download
                        // period and a purchase made 3 days and 5 hours ago, (Now -
                        // CreateTime).Days is 3 and diffday is 4, so access still holds. On day 8,
                        // diffday is -1 and access lapses.
                        int diffday = (list[0].Type == (int)BookDownType.Download ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays()) - (DateTime.Now - list[0].CreateTime).Days;
                        if (diffday >= 0)
                        {
                            isRead = true;
                        }
                    }
                }

                bool denied = false;
                // A password-protected document is blocked unless the viewer owns it, holds a
                // valid purchase, or appears in UserList.
                if (!isRead && fileinfo.UserID != Global.LoginUser.ID && fileinfo.OpenType == (int)FlexPaperOpenType.Password)
                {
                    // UserList is matched with commas on both sides of the ID, so user 1 does not
                    // match ",12,". A list like ",3,12," admits users 3 and 12 only.
                    if (!Global.LoginUser.IsGuest && fileinfo.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                    {
                    }
                    else
                    {
                        result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，您没有权限查看或者下载此资源。<br></p>");
                        denied = true;
                    }
                }

                //可下载设置
                if (!denied && fileinfo.DownLoadType == (int)FlexPaperDownLoadType.Open)
                {
                    // A document whose DownLoadType is Open refuses both download buttons but
                    // still lets the read button through.
                    if (type == (int)ClickNode.FreeDownload || type == (int)ClickNode.PayDownload)
                    {
                        result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源不允许下载。<br></p>");
                        denied = true;
                    }
                }

                // Once access is denied, no cost section is added and can stays 0.
                if (!denied)
                {
                    #region 全文阅读
                    if (type == (int)ClickNode.ReadBook)
                    {
                        result += string.Format(@"<p style=""line-height: 30px"">
                        文件页数：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文阅读费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}。<br />
                        ", fileinfo.FileCount, fileinfo.CostRead, Global.WebSite_ScoreName(), Global.Full_ReadLimitDays());

                        bool isBuy = false;
                        // Uses the record found above, whatever its type, measured against the
                        // read period.
                        if (list.Count > 0)
                        {
                            int diffday = Global.Full_ReadLimitDays() - (DateTime.Now - list[0].CreateTime).Days;
                            if (diffday >= 0)
                            {
                                isBuy = true;
                                result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文阅读</span>。
                        <br />", diffday);
                            }
                        }
                        if (!isBuy)
                        {
                            // If the score covers the read price, the client may continue;
                            // otherwise a recharge button is shown.
                            if (loginUser.Score >= fileinfo.CostRead)
                            {
                                can = 1;
                                result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", loginUser.Score, Global.WebSite_ScoreName());
                            }
                            else
                            {
                                result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", loginUser.Score, Global.WebSite_ScoreName());
                            }
                        }
                        result += string.Format(@"</p>");
                    }
                    #endregion

                    #region //支付下载
                    if (type == (int)ClickNode.PayDownload)
                    {
                        result += string.Format(@"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}。<br />
                        ", Global.GetFileSize(fileinfo.FileSize), fileinfo.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());

                        // Only download records (Type = 0) count as an earlier download purchase
                        // here.
                        list = new List<BookDownLoadInfo>();
                        if (!Global.LoginUser.IsGuest)
                        {
                            list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, id), " CreateTime desc ");
                        }

                        bool isDown = false;
                        // levelRuleTotal is true when the level has a positive daily cap
                        // (DownLoadCount) and today's count has reached it. Example: cap 10 with
                        // 10 downloads today gives 10 - 10 = 0, which is not > 0, so the flag is
                        // true. A cap of 0 keeps it false.
                        bool levelRuleTotal = Global.LoginUserLevel().DownLoadCount > 0 && !(Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day > 0) ? true : false;
                        // levelRuleDay does the same check against the level's total cap
                        // (TotalDownLoadCount) and the user's total download count.
                        bool levelRuleDay = Global.LoginUserLevel().TotalDownLoadCount > 0 && !(Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total > 0) ? true : false;

                        if (list.Count > 0)
                        {
                            int diffday = Global.Full_DownLoadLimitDays() - (DateTime.Now - list[0].CreateTime).Days;
                            if (diffday >= 0)
                            {
                                isDown = true;
                                // A remaining count shows the unlimited text when the cap is 0;
                                // otherwise it shows the cap minus the used count.
                                result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载。 <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", diffday, (Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day).ToString()), (Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total).ToString()));

                                if (levelRuleTotal)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else if (levelRuleDay)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else
                                {
                                    can = 1;
                                }
                            }
                        }

                        // Without a valid purchase, the caps are checked before the balance, so a
                        // user at a cap is refused even with enough score.
                        if (!isDown)
                        {

                            if (levelRuleTotal)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (levelRuleDay)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (loginUser.Score >= fileinfo.Cost)
                            {
                                can = 1;
                                result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", loginUser.Score, Global.WebSite_ScoreName());

                            }
                            else
                            {
                                result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", loginUser.Score, Global.WebSite_ScoreName());
                            }
                        }
                        can = levelRuleTotal || levelRuleTotal ? 0 : can;
                        result += string.Format(@"</p>");
                    }
                    #endregion

                    #region 免费下载设置
                    //免费下载
                    if (type == (int)ClickNode.FreeDownload)
                    {
                        // Free downloading needs IsFreeDownLoad == 1. With that set, a daily free
                        // count of 0 means no daily limit; levelRuleFreeTotal likewise marks a
                        // total free count of 0 as no total limit.
                        bool levelRuleFree = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? true : false;//不限制资源数
                        bool levelRuleFreeTotal = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? true : false;//不限制资源数
                        int DayCanDown = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                        int TotalCanDown = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;

                        // When free downloading is off, or the quota is already exceeded, the
                        // remaining count becomes 0.
                        DayCanDown = (Global.LoginUserLevel().IsFreeDownLoad == 0 || DayCanDown < 0) ? 0 : DayCanDown;
                        TotalCanDown = (Global.LoginUserLevel().IsFreeDownLoad == 0 || TotalCanDown < 0) ? 0 : TotalCanDown;

                        // The daily remainder is capped by the total remainder unless the total is
                        // unlimited. Example: daily quota 5 with 2 used today, and total quota 20
                        // with 18 used, leaves 3 for today and 2 in total, so the result is 2.
                        DayCanDown = (DayCanDown > TotalCanDown && !levelRuleFreeTotal) ? TotalCanDown : DayCanDown;

                        // Free access holds with an unlimited daily quota or any remaining daily
                        // count. In the example above it is true, since 2 > 0.
                        levelRuleFree = levelRuleFree || DayCanDown > 0 ? true : false;

                        result += string.Format(@"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}。<br />
                        ", Global.GetFileSize(fileinfo.FileSize), fileinfo.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());

                        if (levelRuleFree)
                        {
                            can = 1;
                            // Shows the level name and the remaining free counts, or the unlimited
                            // text for a quota of 0.
                            result += string.Format(@"<span style=""color:green"">您当前级别为【{2}】,可以免费下载此资源！<br/>当日剩余免费下载次数：<span style=""color: #ff1100"">{0}</span>，总剩余免费下载次数：<span style=""color: #ff1100"">{1}</span></span>。
                        <br />", Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? "不限制" : DayCanDown.ToString(), Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? "不限制" : TotalCanDown.ToString(), Global.LoginUserLevel().Name);
                        }
                        else
                        {
                            // Without free access, the click is handled like a paid download:
                            // first a valid earlier purchase, then the caps, then the balance.
                            list = new List<BookDownLoadInfo>();
                            if (!Global.LoginUser.IsGuest)
                            {
                                list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, id), " CreateTime desc ");
                            }

                            bool isDown = false;
                            bool levelRuleTotal = Global.LoginUserLevel().DownLoadCount > 0 && !(Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day > 0) ? true : false;
                            bool levelRuleDay = Global.LoginUserLevel().TotalDownLoadCount > 0 && !(Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total > 0) ? true : false;
                            if (list.Count > 0)
                            {
                                int diffday = Global.Full_DownLoadLimitDays() - (DateTime.Now - list[0].CreateTime).Days;
                                if (diffday >= 0)
                                {
                                    isDown = true;

                                    result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载。 <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", diffday, (Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day).ToString()), (Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total).ToString()));

                                    if (levelRuleTotal)
                                    {
                                        result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                                    }
                                    else if (levelRuleDay)
                                    {
                                        result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                                    }
                                    else
                                    {
                                        can = 1;
                                    }
                                }
                            }
                            if (!isDown)
                            {
                                if (levelRuleTotal)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else if (levelRuleDay)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else if (loginUser.Score >= fileinfo.Cost)
                                {
                                    can = 1;
                                    result += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                                        <br />", loginUser.Score, Global.WebSite_ScoreName());
                                }
                                else
                                {
                                    result += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                                          <br />
                                          <span class=""form-btn downloadBtn21"">
                                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                                  value=""在线充值"" /></span>  ", loginUser.Score, Global.WebSite_ScoreName());
                                }
                            }

                            can = levelRuleTotal || levelRuleTotal ? 0 : can;
                        }

                        result += string.Format(@"</p>");
                    }
                    #endregion
                }
            }

            result += string.Format(@"</div>");
            // The reply is can + '|' + HTML. Any '|' inside the HTML becomes '·', so the first '|'
            // separates the flag, e.g. "1|<div …>".
            Response.Write(can.ToString() + '|' + result.Replace('|', '·'));
            Response.End();
        }
        #endregion


        #region 输入下载函数
        // Performs the action the dialog offered. It repeats the deletion, permission and
        // download-type checks because the dialog stores nothing that this request could rely on.
        if (Request.HttpMethod == "POST" && Request["operate"] != null && Request["docid"] != null)
        {
            string docid = Request["docid"].Trim();
            // type must be numeric and selects the read branch or the download branch below.
            int type = int.Parse(Request["type"].Trim());
            if (Global.LoginUser.IsGuest)
            {
                Response.Redirect("login.aspx");
                return;
            }
            FlexPaperInfo fileinfo = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(docid));
            // _id is set here for the records and session keys written below.
            _id = int.Parse(docid);
            //文件
            if (fileinfo == null || fileinfo.Flag == (int)FlexPaperFlag.Delete)
            {
                // Replies use the same "flag|text" shape as the dialog: 0 with a message, or 1 to
                // let the client proceed.
                Response.Write("0|对不起，此资源已经被删除。");
                Response.End();
                return;
            }
            if (fileinfo.FileType == (int)FlexPaperType.flv || fileinfo.FileType == (int)FlexPaperType.mp3 || fileinfo.FileType == (int)FlexPaperType.wmv)//视频音频
            {
                fileinfo.FileCount = int.MaxValue;
            }
            //会员
            UsersInfo loginUser = Global.LoginUser;

            // Factor used below to compute the uploader's share of a read purchase.
            double needscore = fileinfo.ScorePrice;

            bool isRead = false;
            //全文阅读
            IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
            if (!Global.LoginUser.IsGuest)
            {
                if (!Global.LoginUser.IsGuest)
                {
                    // Finds the latest active record of any type; both the permission check and
                    // the read branch use it.
                    list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0  ", Global.LoginUser.ID, docid), " CreateTime desc ");
                }


                if (list.Count > 0)
                {
                    int diffday = (list[0].Type == (int)BookDownType.Download ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays()) - (DateTime.Now - list[0].CreateTime).Days;
                    if (diffday >= 0)
                    {
                        isRead = true;
                    }
                }
            }

            // A password-protected document needs a valid purchase or a UserList entry for the
            // current user.
            if (!isRead && fileinfo.OpenType == (int)FlexPaperOpenType.Password)
            {
                if (!Global.LoginUser.IsGuest && fileinfo.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                {
                }
                else
                {
                    Response.Write("0|对不起，您没有权限查看或者下载此资源。");
                    Response.End();
                    return;
                }
            }


            //可下载设置
            if (fileinfo.DownLoadType == (int)FlexPaperDownLoadType.Open)
            {
                // Download clicks on a document whose DownLoadType is Open are refused before any
                // quota or balance check.
                if (type == (int)ClickNode.FreeDownload || type == (int)ClickNode.PayDownload)
                {
                    Response.Write("0|对不起，此资源不允许下载。");
                    Response.End();
                    return;
                }
            }

            if (type == (int)ClickNode.ReadBook)
            {
                // A level with free reading gets no purchase record; the client is told to reload
                // the page instead.
                if (Global.LoginUserLevel().IsFreeRead == 1)
                {
                    Response.Write(string.Format("0|您可以免费阅读全文，请刷新页面查看。", string.Empty));
                    Response.End();
                    return;
                }

                bool isBuy = false;
                if (list.Count > 0)
                {
                    // Measures the latest record of any type against the read period. A valid
                    // record means the user already paid, so nothing is charged again.
                    int diffday = Global.Full_ReadLimitDays() - (DateTime.Now - list[0].CreateTime).Days;
                    if (diffday >= 0)
                    {
                        isBuy = true;
                        Response.Write(string.Format("0|您已经购买了此资源的全文阅读，剩余天数：{0}，请刷新页面查看。", diffday));
                        Response.End();
                        return;
                    }
                }
                if (!isBuy)
                {
                    // When the balance covers the read price, the download record is written even
                    // for a price of 0. Score rows and messages follow only for a positive price.
                    if (loginUser.Score >= fileinfo.CostRead)
                    {
                        BookDownLoadInfo bookDownLoadInfo = new BookDownLoadInfo();
                        bookDownLoadInfo.UserID = Global.LoginUser.ID;
                        bookDownLoadInfo.DocID = _id;
                        bookDownLoadInfo.Cost = fileinfo.CostRead;
                        bookDownLoadInfo.CreateTime = DateTime.Now;
                        bookDownLoadInfo.Flag = (int)BookDownLoadFlag.Success;
                        bookDownLoadInfo.Type = (int)BookDownType.Read;
                        bookDownLoadInfo.ScorePrice = needscore;
                        HostControler.BaseDalControl.Insert(bookDownLoadInfo);

                        if (fileinfo.CostRead > 0)
                        {
                            UserScoreInfo score = new UserScoreInfo();
                            score.UserID = Global.LoginUser.ID;
                            score.RelID = _id;
                            // The buyer is charged through a negative score row typed ReadBook.
                            score.Score = -fileinfo.CostRead;
                            score.CreateTime = DateTime.Now;
                            score.Type = (int)ScoreOperate.ReadBook;
                            score.Flag = 0;
                            HostControler.BaseDalControl.Insert(score);
                            Global.LoginUserReset();

                            MessageInfo message = new MessageInfo();
                            message.UserID = 1;
                            message.Subject =string.Format("{0}消耗{1}{2}", "购买全文阅读", fileinfo.CostRead, Global.WebSite_ScoreName());
                            message.Content = string.Format("您在{3}全文阅读资源【{0}】消耗{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, fileinfo.Title), fileinfo.CostRead, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            message.Flag = (int)ReadStatus.UnRead;
                            message.IsRead = (int)ReadStatus.UnRead;
                            message.ToUserIsRead = (int)ToUserReadStatus.UnRead;
                            message.CreateTime = DateTime.Now;
                            message.Type = (int)MessageType.Personal;
                            message.SysType = (int)MessageSysType.SysType;
                            message.ToUserID = Global.LoginUser.ID;

                            HostControler.BaseDalControl.Insert(message);
                            Global.GetUsersMsgInfo(true);

                            score = new UserScoreInfo();
                            score.UserID = fileinfo.UserID;
                            score.RelID = _id;
                            // The uploader is credited CostRead times the document's ScorePrice.
                            // Example: a read price of 10 with ScorePrice 0.5 gives the uploader
                            // 5.
                            score.Score = fileinfo.CostRead * needscore;
                            score.CreateTime = DateTime.Now;
                            score.Type = (int)ScoreOperate.BookByRead;
                            score.Flag = 0;
                            HostControler.BaseDalControl.Insert(score);

                            message = new MessageInfo();
                            message.UserID = 1;
                            message.Subject =string.Format("{0}获取{1}{2}", "全文阅读", fileinfo.CostRead * needscore, Global.WebSite_ScoreName());
                            // The uploader's message links to the document and to the buyer's
                            // profile page.
                            message.Content = string.Format("用户【{4}】在{3}全文阅读了您的资源【{0}】，您获取{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, fileinfo.Title), fileinfo.CostRead * needscore, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>", Global.LoginUser.ID, Global.LoginUser.UserName));
                            message.Flag = (int)ReadStatus.UnRead;
                            message.IsRead = (int)ReadStatus.UnRead;
                            message.ToUserIsRead = (int)ToUserReadStatus.UnRead;
                            message.CreateTime = DateTime.Now;
                            message.Type = (int)MessageType.Personal;
                            message.SysType = (int)MessageSysType.SysType;
                            message.ToUserID = fileinfo.UserID;
                            HostControler.BaseDalControl.Insert(message);
                        }

                        // Called again here so that it also runs when the price was 0 and the
                        // branch above was skipped.
                        Global.LoginUserReset();
                        Response.Write(string.Format("1|", string.Empty));
                        Response.End();
                        return;
                    }
                    else
                    {
                        Response.Write(string.Format("0|您账户余额不足，请先充值。", string.Empty));
                        Response.End();
                        return;
                    }

                }
            }

            // A session entry keyed by user and document, whatever its value, answers "1|" at once
            // for repeated clicks. Quotas and balance are then not checked again for the rest of
            // the session.
            if (type == (int)ClickNode.FreeDownload || type == (int)ClickNode.PayDownload)
            {
                ////直接下载
                if (Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] != null)
                {
                    Response.Write(string.Format("1|", string.Empty));
                    Response.End();
                    return;
                }

                // Same free-quota computation as in the dialog. The two must stay in step so that
                // the dialog and the action agree.
                bool levelRuleFree = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? true : false;//不限制资源数
                bool levelRuleFreeTotal = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? true : false;//不限制资源数
                int DayCanDown = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                int TotalCanDown = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;

                DayCanDown = (Global.LoginUserLevel().IsFreeDownLoad == 0 || DayCanDown < 0) ? 0 : DayCanDown;
                TotalCanDown = (Global.LoginUserLevel().IsFreeDownLoad == 0 || TotalCanDown < 0) ? 0 : TotalCanDown;
                DayCanDown = (DayCanDown > TotalCanDown && !levelRuleFreeTotal) ? TotalCanDown : DayCanDown;
                levelRuleFree = levelRuleFree || DayCanDown > 0 ? true : false;
                //免费下载
                if (levelRuleFree)
                {
                    // A free download is recorded in the session with value 1.
                    Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 1;
                    Response.Write(string.Format("1|", string.Empty));
                    Response.End();
                    return;
                }
                else
                {
                    list = new List<BookDownLoadInfo>();
                    if (!Global.LoginUser.IsGuest)
                    {
                        // Only earlier download records (Type = 0) count here.
                        list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, docid), " CreateTime desc ");
                    }


                    bool isDown = false;
                    // Same cap flags as in the dialog: levelRuleTotal holds the daily cap,
                    // levelRuleDay the total cap.
                    bool levelRuleTotal = Global.LoginUserLevel().DownLoadCount > 0 && !(Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day > 0) ? true : false;
                    bool levelRuleDay = Global.LoginUserLevel().TotalDownLoadCount > 0 && !(Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total > 0) ? true : false;
                    if (list.Count > 0)
                    {
                        int diffday = Global.Full_DownLoadLimitDays() - (DateTime.Now - list[0].CreateTime).Days;
                        if (diffday >= 0)
                        {
                            // Even with a valid purchase, a reached cap refuses the download.
                            if (levelRuleTotal)
                            {
                                Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。", string.Empty));
                                Response.End();
                                return;
                            }
                            if (levelRuleDay)
                            {
                                Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。", string.Empty));
                                Response.End();
                                return;
                            }
                            isDown = true;
                            // A valid earlier purchase is also recorded in the session with value
                            // 1.
                            Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 1;
                            Response.Write(string.Format("1|", string.Empty));
                            Response.End();
                            return;
                        }
                    }

                    if (!isDown)
                    {
                        if (levelRuleTotal)
                        {
                            Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。", string.Empty));
                            Response.End();
                            return;
                        }
                        if (levelRuleDay)
                        {
                            Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。", string.Empty));
                            Response.End();
                            return;
                        }
                        // A sufficient balance is recorded in the session with value 0. This
                        // handler writes no score row or download record.
                        if (loginUser.Score >= fileinfo.Cost)
                        {
                            Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 0;
                            Response.Write(string.Format("1|", string.Empty));
                            Response.End();
                            return;
                        }
                        else
                        {

                            Response.Write(string.Format("0|您账户余额不足，请先充值。", string.Empty));
                            Response.End();
                            return;


                        }
                    }
                }

            }
        }
        #endregion

        // _userinfo is "id;name;score;" for the client. Semicolons in the name become full-width
        // and the name is HTML-encoded, so splitting on ';' yields the four parts.
        if (!Global.LoginUser.IsGuest)
        {
            _userinfo = string.Format("{0};{1};{2};{3}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；")), Global.LoginUser.Score, string.Empty);
        }

        if (Request["id"] != null)
        {
            // The id query holds an encrypted document ID; a value that does not decode to an
            // integer leaves _id at 0.
            Int32.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Response.Redirect("tip.aspx");
                return;
            }
            // All page-view work runs only on the first request; postbacks skip loading, binding
            // and rewards.
            if (!IsPostBack)
            {
                // Must run before BindCategory, which reads FlexPaperEditor.NodeCode.
                LoadFlexPaperInfo();
                //标签
                BindCategory();
                if (FlexPaperEditor == null)
                {
                    Response.Redirect("tip.aspx");
                    return;
                }
                // Requests judged to come from a crawler get no ad node codes, no view reward and
                // no server-rendered comments.
                if (!Global.IsFromPachong())
                {
                    // Both ad controls receive the document's category code.
                    AD1.NodeCode = FlexPaperEditor.NodeCode;
                    AD2.NodeCode = FlexPaperEditor.NodeCode;
                    //浏览获取积分次数根据文档IDips记录
                    IList<UserScoreInfo> list = new List<UserScoreInfo>();
                    // A view reward needs a logged-in user and a configured reward above zero.
                    if (!Global.LoginUser.IsGuest && double.Parse(Global.View_GetScore()) > 0)
                    {
                        list = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), int.MaxValue, string.Format(" UserID='{0}' and Type='{1}'  and datediff(day,createtime , '{2}') = 0   ", Global.LoginUser.ID, (int)ScoreOperate.ViewBook, DateTime.Now.ToString("yyyy-MM-dd")), "");
                        // Counts all of today's view rewards for this user; only below the daily
                        // count is the document itself checked.
                        if (list.Count < Global.View_GetScore_DayCount())
                        {
                            // A document earns a user its view reward once at most, with no date
                            // limit on this check.
                            list = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(" UserID='{0}' and RelID='{1}' and Type='{2}'  ", Global.LoginUser.ID, _id, (int)ScoreOperate.ViewBook), "");
                            if (list.Count == 0)
                            {
                                UserScoreInfo score = new UserScoreInfo();
                                score.UserID = Global.LoginUser.ID;
                                score.RelID = _id;
                                score.Score = double.Parse(Global.View_GetScore());
                                score.CreateTime = DateTime.Now;
                                score.Type = (int)ScoreOperate.ViewBook;
                                score.Flag = 0;
                                HostControler.BaseDalControl.Insert(score);

                                FlexPaperInfo article_tmp = HostControler.BaseDalControl.GetObjectByPK<FlexPaperInfo>(_id);
                                MessageInfo message = new MessageInfo();
                                message.UserID = 1;
                                message.Subject = string.Format("{0}获取{1}{2}", "浏览文档", double.Parse(Global.View_GetScore()), Global.WebSite_ScoreName());
                                message.Content = string.Format("您在{3}浏览文档【{0}】获取{1}{2}", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, article_tmp.Title), double.Parse(Global.View_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                message.Flag = (int)ReadStatus.UnRead;
                                message.IsRead = (int)ReadStatus.UnRead;
                                message.ToUserIsRead = (int)ToUserReadStatus.UnRead;
                                message.CreateTime = DateTime.Now;
                                message.Type = (int)MessageType.Personal;
                                message.SysType = (int)MessageSysType.SysType;
                                message.ToUserID = Global.LoginUser.ID;
                                HostControler.BaseDalControl.Insert(message);
                                Global.GetUsersMsgInfo(true);

                                Global.LoginUserReset();
                            }
                        }
                    }


                    //用于指定文档评论的加载，分页
                    int pageindex = 1;
                    // The first ten comments are rendered here. Later pages come from the PageNo
                    // endpoint, and HiddenTotal gives the client the total.
                    int pagesize = 10;
                    int docid = _id;
                    if (Global.IsBookComment())
                    {
                        IList<LogicLayer.Model.BookCommentInfo> list2 = LogicLayer.BLL.FlexPaper.GetBookComment(docid,-1, -1, 0, pageindex, pagesize, out _commentCount);
                        int floor = _commentCount - ((pageindex - 1) * pagesize);
                        StringBuilder builder = new StringBuilder();
                        foreach (BookCommentInfo bookCommentInfo in list2)
                        {
                            if (bookCommentInfo.UserName == null)
                            {
                                builder.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" />
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        网友(ip:{1}) <span style=""text-transform: capitalize"">{3}
                            23:20</span>说：
                    </td>
                    <td align=""right"" valign=""middle"" rowspan=""2"" class=""cright"">
                        {5}
                    </td>
                </tr>
                <tr>
                    <td align=""left"" style="""" valign=""top"" class=""cdesc"">
                        {4}
                    </td>
                </tr>
            </table>", bookCommentInfo.PicUrl, bookCommentInfo.IP, bookCommentInfo.UserID, bookCommentInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(bookCommentInfo.Comment), floor);
                            }
                            else
                            {
                                builder.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <a href=""u-{2}.html"" target=""_blank"">
                            <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" /></a>
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        <a href=""u-{2}.html"" target=""_blank"">{1}</a> <span style=""text-transform: capitalize"">{3}
                            23:20</span>说：
                    </td>
                    <td align=""right"" valign=""middle"" rowspan=""2"" class=""cright"">
                        {5}
                    </td>
                </tr>
                <tr>
                    <td align=""left"" style="""" valign=""top"" class=""cdesc"">
                        {4}
                    </td>
                </tr>
            </table>", bookCommentInfo.PicUrl, bookCommentInfo.UserName, bookCommentInfo.UserID, bookCommentInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(bookCommentInfo.Comment), floor);
                            }
                            floor--;
                        }
                        HiddenTotal.Value = _commentCount.ToString();
                        // Commas become full-width here too, matching the endpoint's output.
                        LiteralComment.Text = builder.ToString().Replace(",", "，");
                    }
                }
            }
        }
        else
        {
            // A request without an id that reaches this point is sent to tip.aspx.
            Response.Redirect("tip.aspx");
        }

        if (FlexPaperEditor != null)
        {
            title2 = FlexPaperEditor.Title + title2;
            // All whitespace is removed, so a title "My Doc-Books" becomes "MyDoc-Books".
            title2 = Regex.Replace(title2, "[\\n\\r\\s]", "");
            this.Page.Title = title2;
            HtmlMeta keywords = new HtmlMeta();
            keywords.Name = "keywords";
            keywords.Content = Regex.Replace(FlexPaperEditor.KeyWords ?? "", "[\\n\\r\\s]", "");
            this.Page.Header.Controls.Add(keywords);
            // HTML is stripped, and SubStrEx then cuts the text to 400 for the description meta
            // tag.
            desc = Global.NoHTML(desc);
            HtmlMeta description = new HtmlMeta();
            description.Name = "description";
            description.Content = Common.Text.Tools.SubStrEx(desc, 400);
            this.Page.Header.Controls.Add(description);
            // Stores the absolute page URL, replacing the relative one that LoadFlexPaperInfo
            // stores for guests.
            Session["currentUrl"] = Global.UrlRoot() + "p-" + FlexPaperEditor.ID.ToString() + ".html";
        }
    }
    private string FormatComment(string comment)
    {
        // Decoding first and then encoding keeps stored entities from being encoded twice: "a &lt;
        // b" decodes to "a < b" and encodes back to "a &lt; b". The @black@ marker passes through
        // encoding unchanged and is then replaced by a span holding the configured replacement
        // text. A null comment becomes an empty string.
        return Server.HtmlEncode(Server.HtmlDecode(comment ?? string.Empty)).Replace("@black@", string.Format("<span class='blackwords'>{0}</span>", Global.BlackWordReplaceText()));
    }

    /// <summary>
    /// 判断是否为蜘蛛搜索
    /// </summary>
    /// <returns></returns>
    protected bool IsFromPachong()
    {
        //隐藏文档某些数据
        if (!Global.IsHideDesc())
        {
            // When hiding is off, this method treats every request as coming from a crawler.
            return true;
        }
        string agent = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"];
		if (agent == null)
		{
			// A request without a user agent is compared as "other".
			agent="other";
		}
        // Only the agent is lowercased, so SpiderList entries match only when they are written in
        // lowercase.
        agent = agent.ToLower();
        string SpiderList = Global.SpiderList();
        string[] spiderchineseArray = SpiderList.Split(',');

        bool isPachong = false;
        foreach (string spiderchinese in spiderchineseArray)
        {
            // Empty entries, such as the one after a trailing comma, are skipped; IndexOf("")
            // returns 0 and would otherwise match every agent.
            if (spiderchinese != string.Empty)
            {
                if (agent.IndexOf(spiderchinese) > -1)
                {
                    isPachong = true;
                    break;
                }
            }
        }
        return isPachong;
    }
    /// <summary>
    /// 加密id
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // The encoded ID is URL-encoded so that it can be placed in a link's query string.
        string id = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return id;
    }

    /// <summary>
    /// 绑定标签树
    /// </summary>
    protected void BindCategory()
    {
        // Without a node code there is no breadcrumb, and Literalnav is left unchanged.
        if (FlexPaperEditor.NodeCode == null || FlexPaperEditor.NodeCode == "")
        {
            return;
        }
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        string currentnodecode = FlexPaperEditor.NodeCode;
        foreach (BookCategoryInfo item in list)
        {
            // An entry whose code is a proper prefix of the current code is treated as an
            // ancestor, e.g. "001" for "001002", and its link is added with a separator.
            if (currentnodecode.IndexOf(item.NodeCode) == 0 && item.NodeCode != currentnodecode)
            {
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a>&nbsp;&gt;&nbsp;", item.NodeCode, Server.HtmlEncode(item.Title));
                title2 =string.Format("-{1}", item.NodeCode, Server.HtmlEncode(item.Title)) + title2;
            }
            else if (item.NodeCode == currentnodecode)
            {
                nav +=string.Format("<a href=\"c-{0}.html\">{1}</a>", item.NodeCode, Server.HtmlEncode(item.Title));
                // The current category overwrites title2 instead of prefixing it, so only its own
                // title follows the document title in the page title.
                title2 = string.Format("-{1}", item.NodeCode, Server.HtmlEncode(item.Title));
                // Stops at the current category; entries after it in the list are not considered.
                break;
            }
        }
        Literalnav.Text = nav;
    }

    /// <summary>
    /// 初始化页面基本信息
    /// </summary>
    private void LoadFlexPaperInfo()
    {
        #region 判断是不是采集的，如果是采集的就调用以前从ID抓取数据的函数，否则就调用临时表查询
        // For crawler requests, only the document and its decoded description are loaded. Access
        // checks, file paths and related lists are skipped.
        if (Global.IsFromPachong())
        {
            FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(_id);
            if (FlexPaperEditor == null)
            {
                Response.Redirect("tip.aspx");
                return;
            }
            desc = Server.HtmlDecode(FlexPaperEditor.Description);
        }
        else
        {
            if (Request["f"] == null)//如果是从审核页面切换（上一条，下一条）就不从正式表里取数据，从临时表里取，接下来临时表的数据输出和正式表相同，都使用FlexPaperEditor调用数据
            {
                FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(_id);
            }
            else
            {
                // The f query switches the source to the book_temp table; a missing row leaves
                // FlexPaperEditor null, which redirects below.
                IList<FlexPaperInfo> list = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>("book_temp", 1, string.Format("id = '{0}' ", _id), "");
                if (list.Count == 1)
                {
                    FlexPaperEditor = list[0];
                }

            }
            #region 文档审核逻辑设置
            if (Global.LoginUser.IsGuest)
            {
                // Guests remember the page as a relative URL.
                Session["currentUrl"] = "p-" + _id.ToString() + ".html";
            }
            if (FlexPaperEditor == null)
            {
                Response.Redirect("tip.aspx");
                return;
            }


            // Documents not in the Normal state are shown only to users whose RoleID is 9;
            // everyone else is redirected.
            if (FlexPaperEditor.Flag != (int)FlexPaperFlag.Normal && Global.LoginUser.RoleID != 9)
            {
                Response.Redirect("tip.aspx");
                return;
            }
            else
            {
                if (Global.LoginUser.RoleID == 9 && FlexPaperEditor.Flag != (int)FlexPaperFlag.Normal)
                {
                    // For those users, FreePage 0 makes isRead true below, so the whole document
                    // is shown.
                    FlexPaperEditor.FreePage = 0;
                }
                if (FlexPaperEditor.FileType == (int)FlexPaperType.mp3 || FlexPaperEditor.FileType == (int)FlexPaperType.wmv || FlexPaperEditor.FileType == (int)FlexPaperType.flv)//视频音频
                {
                    FlexPaperEditor.FileCount = int.MaxValue;
                }
            }
            #endregion
            #region 判断是不是能全文阅读，来决定输出什么转换文件给用户
            read = new string[] { "1" };
            // Full access without a purchase comes from IsOnline == 1, FreePage 0, or FreePage of
            // at least FileCount. Example: FreePage 5 of 20 pages gives false; FreePage 25 of 20
            // gives true. Media documents have FileCount int.MaxValue, so for them only IsOnline
            // or FreePage 0 applies.
            bool isRead = FlexPaperEditor.IsOnline == 1 || (FlexPaperEditor.FreePage == 0 || FlexPaperEditor.FreePage >= FlexPaperEditor.FileCount) ? true : false;
            if (!Global.LoginUser.IsGuest)
            {
                IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
                // A download record newer than now minus the download period also grants full
                // reading.
                list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and type=0 and createtime > '{2}'", Global.LoginUser.ID, _id, DateTime.Now.AddDays(-Global.Full_DownLoadLimitDays())), " CreateTime desc ");
                if (list.Count > 0)
                {
                    isRead = true;
                }

                if (!isRead)
                {
                    //如果该用户权限可以免费下载
                    bool canFree = Global.LoginUserLevel().IsFreeDownLoad == 1;
                    if (canFree)
                    {
                        // Both free quotas at 0 means unlimited free access.
                        if (Global.LoginUserLevel().IsFreeDownLoadDays == 0 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0)
                        {
                            isRead = true;
                        }
                        else
                        {
                            if (Global.LoginUserLevel().IsFreeDownLoadDays == 0)
                            {
                                int todaydownload = 0;
                                // With no daily quota, the user's count of rows with flag = 1 is
                                // compared with the total quota. A failing query or parse leaves
                                // the count at 0.
                                string strsql = string.Format(@"select count(*) as c from bookdownload where  userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID.ToString());

                                try
                                {
                                    todaydownload = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(strsql)).ToString());
                                }
                                catch
                                {
                                }
                                if (todaydownload < Global.LoginUserLevel().IsFreeDownLoadTotal)
                                {
                                    isRead = true;
                                }
                            }
                            else
                            {
                                int todaydownload = 0;
                                // Otherwise, the distinct documents with flag = 1 created since
                                // the start of today are compared with the daily quota.
                                string strsql = string.Format(@"select count(distinct docid) as c from bookdownload where createtime > '{0}' and userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"),Global.LoginUser.ID.ToString());

                                try
                                {
                                    todaydownload = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(strsql)).ToString());
                                }
                                catch
                                {
                                }
                                if (todaydownload < Global.LoginUserLevel().IsFreeDownLoadDays)
                                {
                                    isRead = true;
                                }
                            }
                        }
                    }
                }
                // read[0] is set only inside the logged-in branch, so guests keep "1" even when
                // isRead is true.
                if (isRead)
                {
                    read[0] = "0";
                }
                //收藏
                IList<BookmarkInfo> bmlist = new List<BookmarkInfo>();
                // A bookmark for this document restores the page index saved with it.
                bmlist = HostControler.BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0   ", Global.LoginUser.ID, _id), "");
                if (bmlist.Count > 0)
                {
                    FlexPaperEditor.PageIndex = bmlist[0].PageIndex;
                }
            }
            #endregion
            // Another user's password-protected document redirects to tip.aspx with the encrypted
            // owner ID. The redirect is skipped when the viewer is in UserList, or when the
            // document is not Normal and the viewer's RoleID is 9.
            if (FlexPaperEditor.UserID != Global.LoginUser.ID && FlexPaperEditor.OpenType == (int)FlexPaperOpenType.Password)
            {
                if (!Global.LoginUser.IsGuest && FlexPaperEditor.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                {
                }
                else if (FlexPaperEditor.Flag != (int)FlexPaperFlag.Normal && Global.LoginUser.RoleID == 9)
                {
                }
                else
                {
                    Response.Redirect("tip.aspx?uid=" + Server.UrlEncode(Common.Text.Encrypt.Encode(FlexPaperEditor.UserID.ToString())));
                }
            }
            desc = Server.HtmlDecode(FlexPaperEditor.Description);
            _fileCount = FlexPaperEditor.FileCount;
            _fileName = FlexPaperEditor.FileName;
            // The last backslash-separated segment of TempFileName is repeated as the file-name
            // prefix. Example: "a\b" gives root + "a\b/b[*,0].swf", which the replacement below
            // turns into "a/b/b[*,0].swf".
            _filePath = (Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1)) + "[*,0].swf";

            // A non-empty VirtualRoot takes the place of the site root plus FlexPaper/FileRoot/.
            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = (FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1)) + "[*,0].swf";
            }


            // Documents with more than one page use the [*].swf pattern inside their folder
            // instead.
            if (FlexPaperEditor.PageCount > 1)
            {
                _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/[*].swf";
                if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
                {
                    _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/[*].swf";
                }
            }

            #region 视频
            // wmv and mp3 play from an .flv file. FilePath is used when ".flv" appears after its
            // first character; otherwise the name is derived from FileSize.
            if (FlexPaperEditor.FileType == (int)FlexPaperType.wmv || FlexPaperEditor.FileType == (int)FlexPaperType.mp3)
            {
                string fileurl = "";
                if (FlexPaperEditor.FilePath.ToLower().IndexOf(".flv") > 0)
                {
                    fileurl = FlexPaperEditor.FilePath;
                }
                else
                {
                    fileurl = (FlexPaperEditor.FileSize * 3 / 5).ToString() + ".flv";
                }

                // Without full access, a separate FileSize-derived name is used when free .flv
                // files are made, FreePage is between 0 and Seconds, and conversion succeeded.
                if (read[0] != "0" && Global.IsMakeFreeFlv() && FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds && FlexPaperEditor.Status == (int)ConvertStatus.Success)
                {
                    fileurl = (FlexPaperEditor.FileSize * 3 / 7).ToString() + ".flv";
                }

                // When free .flv files are not made, the same conditions set _freeSeconds to
                // FreePage instead.
                if (read[0] != "0" && !Global.IsMakeFreeFlv() && FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds && FlexPaperEditor.Status == (int)ConvertStatus.Success)
                {
                    _freeSeconds = FlexPaperEditor.FreePage;
                }

                _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + fileurl;
                if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
                {
                    _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/" + fileurl;
                }
            }
            #endregion

            #region flv
            // flv documents play FilePath directly from their folder.
            if (FlexPaperEditor.FileType == (int)FlexPaperType.flv)
            {
                _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.FilePath;
                if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
                {
                    _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.FilePath;
                }
            }
            #endregion


            // All backslashes become forward slashes for the URL.
            _filePath = _filePath.Replace("\\", "/");

            int repeat = 0;
            FlexPaperEditor.RepeatID = repeat;


            int userid = Global.LoginUser.ID;
            // Lists up to 24 other documents, newest first, whose userid equals the current
            // login's ID and which have Flag 0 and status 1 or isonline 1.
            string where = "  id <> '" + FlexPaperEditor.ID.ToString() + "' and userid = '" + userid + "'";
            IList<FlexPaperInfo> list2 = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("Book", "ID,FileName,Title,AttachmentPath,VirtualRoot,TempFileName,PictrueUrl,Seconds,FileCount,ReadCount,DownloadCount", 24, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", where), " ID desc ");
            rpFlexPaper.DataSource = list2;
            rpFlexPaper.DataBind();

            //文件类型为压缩包的，加载目录
            if (FlexPaperEditor.FileType == (int)FlexPaperType.zip)
            {
                // Zip documents also get a contents tree.
                LoadFunctions(FlexPaperEditor.FileName, FlexPaperEditor.ID);
            }
        }
        #endregion
    }
    #region 压缩包目录
    protected void LoadFunctions(string filename, int docid)
    {
        // The root node carries the archive's file name and is added even when the archive has no
        // entries; in that case the tree settings below are not applied.
        TreeNode parentNode = new TreeNode(filename);
        parentNode.SelectAction = TreeNodeSelectAction.Expand;
        tvMenus.Nodes.Add(parentNode);
        IList<BookZipMuluInfo> list = HostControler.BaseDalControl.GetTopListByCondition<BookZipMuluInfo>(new BookZipMuluInfo(), "BookZipMulu", int.MaxValue, string.Format("docid= {0} ", docid), " nodecode asc ");
        if (list == null || list.Count == 0)
        {
            return;
        }
        // Recursion starts with an empty code, which selects the five-character top-level entries.
        LoadFuncTree(string.Empty, parentNode.ChildNodes, list);
        //默认展开第一层
        tvMenus.ExpandDepth = 1;
        //显示节点前面的图片样式
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        //显示小方框
        tvMenus.ShowLines = true;
    }
    /// <summary>
    /// 内部调用，递归算法添加树节点
    /// </summary>
    /// <param name="nodecode"></param>
    /// <param name="nodes"></param>
    /// <param name="list"></param>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookZipMuluInfo> list)
    {
        ArrayList relIDArray = new ArrayList();
        string currentnodecode = nodecode;
        foreach (BookZipMuluInfo item in list)
        {
            // Each tree level adds five characters to the node code. With an empty code, entries
            // of length 5 are roots; under "00001", the children are entries that start with it
            // and are 10 characters long, such as "0000100003".
            if (nodecode == string.Empty && item.NodeCode.Length == 5)
            {
                relIDArray.Add(item);
            }
            if (nodecode != string.Empty && item.NodeCode.IndexOf(currentnodecode) == 0 && item.NodeCode.Length == currentnodecode.Length + 5)
            {
                relIDArray.Add(item);
            }
        }
        // Each call rescans the full list. Recursion ends at a node that has no entry exactly five
        // characters longer under its code.
        if (relIDArray.Count != 0)
        {
            TreeNode node = null;

            ///遍历指定分类的子节点
            foreach (BookZipMuluInfo item in relIDArray)
            {
                node = new TreeNode(item.Title);
                node.SelectAction = TreeNodeSelectAction.Expand;

                ///反复递归添加子节点
                nodes.Add(node);

                // 递归调用加载树型栏目
                LoadFuncTree(item.NodeCode, node.ChildNodes, list);
            }
        }
    }
    #endregion
}
