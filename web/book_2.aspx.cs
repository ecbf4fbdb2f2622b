/*
 * Serves a document's viewing page and also answers several plain-text POST requests from the same
 * URL. The POST requests cover rating a document, posting and paging comments, building the
 * read/download tip dialog, and authorizing a read purchase or a download. Page_Load tests these
 * in a fixed order, and each matching branch writes its reply and ends the response, so a request
 * never reaches the page-rendering code after it. The one exception is the purchase branch when
 * its type is not 1, 2 or 3. On a normal visit the encrypted id is decoded, then LoadFlexPaperInfo
 * fills FlexPaperEditor, the read flag and the player path that the markup reads, and BindCategory
 * and BindFlexPapers fill the breadcrumb, SEO title and message list. Event handlers then work on
 * messages, likes, replies and keywords, using FlexPaperEditor as it was reloaded on that postback
 * and session keys such as "DownLoad_{user}_{doc}", "seotitle" and "currentUrl".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Text;
using Common.Web;
using HostControler;
using LogicLayer;
using LogicLayer.Model;

/// <summary>
/// Several fields in the class are read by the page markup rather than by this code: _filePath,
/// _fileName, read, _userinfo, _freeSeconds and _fileCount.
/// </summary>
public class book_2 : System.Web.UI.Page
{
    /// <summary>
    /// Document id for the current request. It comes from the decoded "id" query value, or from
    /// "docid" in the purchase branch. A value of 0 after decoding sends the visitor to tip.aspx.
    /// </summary>
    protected int _id = 0;
    /// <summary>
    /// Copied from FlexPaperEditor.FileCount in LoadFlexPaperInfo, so for file types 6, 7 and 8 it
    /// holds int.MaxValue.
    /// </summary>
    protected int _fileCount = 0;
    protected bool _isScore = false;
    /// <summary>
    /// Receives the total comment count from GetBookComment. It numbers the comments and is the
    /// first field of the paging reply.
    /// </summary>
    protected int _commentCount = 0;
    protected int _dayDownLoadCount = 0;
    protected ArrayList _arrayList;

    /// <summary>
    /// Control fields are matched by ID to the page markup. The reply branches of Page_Load end the
    /// response before any of these controls is used.
    /// </summary>
    protected Literal Literalkeywords;
    protected Literal LiteralDescription;
    protected Literal Literalnav;
    protected ScriptManager ScriptManager1;
    protected TreeView tvMenus;
    protected UserControl_AD AD2;
    protected UserControl_AD AD1;
    protected HtmlTextArea textareaComment;
    protected Button Button2;
    protected Repeater DataList2;
    /// <summary>
    /// BindFlexPapers reads its StartRecordIndex and PageSize to choose which page of messages to
    /// fetch.
    /// </summary>
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlTextArea txtkeywords;
    protected Button BtnJs2;
    protected UpdatePanel UpdatePanel3;
    protected UserControl_AD AD3;
    protected UserControl_AD AD4;

    /// <summary>
    /// Runs the POST reply branches first, in order: rating, comment post, comment page, download
    /// tip, purchase. Response.End inside each branch stops the request, so a later branch or the
    /// page setup below runs only when no earlier branch matched.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //检查评分
        if (Request.HttpMethod == "POST" && Request["score"] != null && Request["docid"] != null)
        {
            // docid and score go through int.Parse and double.Parse below, so a non-numeric value
            // throws before anything is stored.
            string score = Request["score"].Trim();
            string docid = Request["docid"].Trim();
            IList<BookScoreInfo> commentList = new List<BookScoreInfo>();
            // Guests skip this lookup, so the list stays empty and each guest rating is inserted.
            // A logged-in user's rating is stored only when the query finds no earlier rating of
            // this document by that user.
            if (!Global.LoginUser.IsGuest)
                commentList = BaseDalControl.GetTopListByCondition(new BookScoreInfo(), 1,
                    string.Format(" UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, int.Parse(docid)), " CreateTime desc ");

            if (commentList.Count == 0 || Global.LoginUser.IsGuest)
            {
                BookScoreInfo scoreInfo = new BookScoreInfo();
                scoreInfo.UserID = Global.LoginUser.ID;
                scoreInfo.DocID = int.Parse(docid);
                scoreInfo.Score = int.Parse(score);
                scoreInfo.CreateTime = DateTime.Now;

                // The rating row is written before the reward check, so the daily count below
                // already includes it.
                BaseDalControl.Insert(scoreInfo);

                //评分成功，增加用户积分。
                if (double.Parse(Global.BookScore_GetScore()) > 0 && Global.LoginUser.ID > 0)
                {
                    // Fetches at most limit+1 of the user's rating rows from today, which is
                    // enough to tell whether the limit is passed without counting them all. With a
                    // limit of 3, the third rating today returns 3 rows and earns points, and the
                    // fourth returns 4 rows and earns none.
                    commentList = BaseDalControl.GetTopListByCondition(new BookScoreInfo(), Global.BookScore_GetScoreDayLimit() + 1,
                    string.Format(" UserID='{0}' and datediff(day,createtime , '{1}') = 0   ", Global.LoginUser.ID, DateTime.Now.ToString("yyyy-MM-dd")), " CreateTime desc ");
                    if (commentList.Count <= Global.BookScore_GetScoreDayLimit())
                    {
                        UserScoreInfo userScore = new UserScoreInfo();
                        userScore.UserID = Global.LoginUser.ID;
                        userScore.RelID = int.Parse(docid);
                        userScore.Score = double.Parse(Global.BookScore_GetScore());
                        userScore.CreateTime = DateTime.Now;
                        // Type 2 is the score-record type this page uses for rating rewards. The
                        // read purchase below uses 9 for the buyer's charge and 4 for the
                        // uploader's share.
                        userScore.Type = 2;
                        userScore.Flag = 0;
                        BaseDalControl.Insert(userScore);

                        // The document is loaded only to put its title into the notice's link
                        // text.
                        FlexPaperInfo flex = BaseDalControl.GetObjectByPK<FlexPaperInfo>(int.Parse(docid));
                        // Notice sent from user ID 1 to the rater; it reports the reward and links
                        // to the p-{docid}.html page.
                        MessageInfo msg = new MessageInfo();
                        msg.UserID = 1;
                        msg.Subject = string.Format("{0}获取{1}{2}", "评价资源", double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName());
                        msg.Content = string.Format("您在{3}评价资源【{0}】获取{1}{2}", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, flex.Title), double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        msg.Flag = 0;
                        msg.IsRead = 0;
                        msg.ToUserIsRead = 1;
                        msg.CreateTime = DateTime.Now;
                        msg.Type = 1;
                        msg.SysType = 2;
                        msg.ToUserID = Global.LoginUser.ID;
                        BaseDalControl.Insert(msg);

                        // Refreshes the cached message info and login user so the new notice and
                        // the new score balance are seen on the next request.
                        Global.GetUsersMsgInfo(true);
                        Global.LoginUserReset();
                    }
                }
            }

            // Replies with the document's new average to one decimal and its rating count, split
            // by a semicolon. For example an average of 4.25 from 12 ratings gives "4.3;12" under
            // a culture that uses a dot; N1 follows the current culture.
            FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(docid));
            Response.Write(FlexPaperEditor.BookScore.ToString("N1") + ";" + FlexPaperEditor.ScoreCount.ToString());
            Response.End();
        }
        // Comment-post branch. It is tested before the paging branch, which also keys on "bid", so
        // a request carrying both Remark and PageNo is treated as a post.
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["Remark"] != null)
        {
            string Remark = Request["Remark"].Trim();
            int bid = int.Parse(Request["bid"].Trim());
            // Lets the comment through when login is not required, or when it is required and the
            // user is logged in. Otherwise nothing is stored but the reply is still "1".
            if ((Global.IsBookCommentNeedLogin() && !Global.LoginUser.IsGuest) || !Global.IsBookCommentNeedLogin())
            {
                // Truncates to the configured length before the black-word filter runs. For
                // example, with a limit of 200, a 250-character remark keeps its first 200
                // characters.
                string remark = Remark.Length > Global.BookCommentLimitCount() ? Remark.Substring(0, Global.BookCommentLimitCount()) : Remark;
                remark = Global.GetBlackWordRegex(remark);
                IList<BookCommentInfo> commentList = new List<BookCommentInfo>();
                // Duplicate check: the same user posting the same filtered text on the same
                // document again inserts nothing.
                commentList = BaseDalControl.GetTopListByCondition(new BookCommentInfo(), 1,
                    string.Format(" UserID='{0}' and docid='{1}' and  Comment = '{2}' ", Global.LoginUser.ID, bid,Common.Text.Tools.SqlNoHtml(remark)), " CreateTime desc ");

                if (commentList.Count == 0)
                {
                    string ip = IP.GetIPAddress();
                    BookCommentInfo comment = new BookCommentInfo();
                    comment.UserID = Global.LoginUser.ID;
                    comment.DocID = bid;
                    comment.Comment = remark;
                    // New comments get flag 0 when comments are set to pass automatically and -2
                    // otherwise, so comments waiting for approval carry their own flag value.
                    comment.Flag = Global.IsBookCommentAutoPass() ? 0 : -2;
                    comment.IsRead = 1;
                    comment.IP = ip;
                    comment.CreateTime = DateTime.Now;
                    BaseDalControl.Insert(comment);
                }
            }
            // The reply is "1" whether the comment was stored, rejected as a duplicate, or refused
            // for a guest, so the caller cannot tell these cases apart.
            Response.Write("1");
            Response.End();
        }
        //检查评论
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["PageNo"] != null)
        {
            int PageNo = int.Parse(Request["PageNo"].Trim());
            int pagesize = int.Parse(Request["pagesize"].Trim());
            int bid = int.Parse(Request["bid"].Trim());
            if (Global.IsBookComment())
            {
                // Fills _commentCount with the total number of comments, not only the number on
                // this page.
                IList<BookCommentInfo> list = LogicLayer.BLL.FlexPaper.GetBookComment(bid, -1, -1, 0, PageNo, pagesize, out _commentCount);

                // Comments are numbered downward from the total. For example, with 23 comments,
                // page 2 and a page size of 10, numbering starts at 23 - 10 = 13, and the ten
                // entries show 13 down to 4.
                int levelnext = _commentCount - (PageNo - 1) * pagesize;
                StringBuilder comment = new StringBuilder();
                foreach (BookCommentInfo c in list)
                {
                    // A comment with no user name gets the anonymous layout, which shows the
                    // poster's IP. A named comment links its avatar and name to u-{UserID}.html.
                    if (c.UserName == null)
                    {
                        // The stored text is HTML-decoded and then encoded again, so text stored
                        // as entities is not escaped twice: "&lt;b&gt;" decodes to "<b>" and
                        // encodes back to "&lt;b&gt;". The "@black@" marker is replaced after
                        // encoding, so its span stays real markup.
                        comment.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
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
            </table>", c.PicUrl, c.IP, c.UserID, c.CreateTime.ToString("yyyy-MM-dd HH:mm"), Server.HtmlEncode(Server.HtmlDecode(c.Comment)).Replace("@black@", string.Format("<span class='blackwords'>{0}</span>", Global.BlackWordReplaceText())), levelnext);
                    }
                    else
                    {
                        comment.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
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
            </table>", c.PicUrl, c.UserName, c.UserID.ToString(), c.CreateTime.ToString("yyyy-MM-dd HH:mm"), Server.HtmlEncode(Server.HtmlDecode(c.Comment)).Replace("@black@", string.Format("<span class='blackwords'>{0}</span>", Global.BlackWordReplaceText())), levelnext);
                    }
                    // Decrements once per comment so each entry gets the next lower number.
                    levelnext--;
                }
                // Reply format is "total,html". ASCII commas inside the HTML become full-width
                // commas, so the first comma is the only ASCII one and separates the count.
                Response.Write(_commentCount + "," + comment.ToString().Replace(",", "，"));
            }
            // Ends the response even when comments are turned off, which gives an empty reply.
            Response.End();
        }
        //检查下载
        if (Request.HttpMethod == "POST" && Request["downtip"] != null && Request["docid"] != null)
        {
            string docid = Request["docid"].Trim();
            int type = int.Parse(Request["type"].Trim());
            // Response.Redirect ends the response, so guests get a redirect to the login page
            // instead of a dialog.
            if (Global.LoginUser.IsGuest)
            {
                Response.Redirect(Global.UrlRoot() + "Login.aspx");
                return;
            }
            string result = string.Format(@"
            <div id=""DivDown"" style=""text-align: left; font-size: 12px; width:400px; padding: 10px 10px;word-break:break-all; word-wrap:break-word;""> 
            ");

            int executeable = 0;//0不可执行，1可执行。

            FlexPaperInfo flex = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(docid));
            // A missing document or one with flag 1 only gets the deleted message, and executeable
            // stays 0.
            if (flex == null || flex.Flag == 1)
            {
                result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源已经被删除。<br></p>");
            }
            else
            {
                // File types 6, 7 and 8 get an int.MaxValue page count, the same change
                // LoadFlexPaperInfo makes.
                if (flex.FileType == 7 || flex.FileType == 6 || flex.FileType == 8)
                    flex.FileCount = int.MaxValue;

                //显示标题，判断可执行操作。
                UsersInfo user = Global.LoginUser;

                result += string.Format(@"
            <div>
                <h3 style=""height: 35px; font-weight:bold; font-size:14px;"">{0}</h3>
            </div>", flex.Title);


                // isNotExecute becomes true when the user has a still-valid purchase of this
                // document of either kind, and it lets the private-access check below be skipped.
                bool isNotExecute = false;
                IList<BookDownLoadInfo> bookDownload_not = new List<BookDownLoadInfo>();
                if (!Global.LoginUser.IsGuest)
                {
                    if (!Global.LoginUser.IsGuest)
                        bookDownload_not = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 ", Global.LoginUser.ID, docid), " CreateTime desc ");

                    if (bookDownload_not.Count > 0)
                    {
                        // Days left equal the limit for the record's kind (download days for Type
                        // 0, read days otherwise) minus the whole days since purchase. With a
                        // 30-day limit and a purchase 10 days ago that is 20. On day 30 it is 0,
                        // which still counts as valid.
                        int days = (bookDownload_not[0].Type == 0 ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays()) - (DateTime.Now - bookDownload_not[0].CreateTime).Days;

                        if (days >= 0)
                        {
                            isNotExecute = true;
                        }
                    }
                }

                bool isDenied = false;
                // A private document (OpenType 1) not owned by the viewer needs the viewer's ID in
                // UserList. Wrapping the ID in commas, as in ",12,", stops ID 1 from matching
                // inside ",12,".
                if ((!isNotExecute) && flex.UserID != Global.LoginUser.ID && flex.OpenType == 1)
                {
                    if (Global.LoginUser.IsGuest || flex.UserList.IndexOf("," + Global.LoginUser.ID.ToString() + ",") == -1)
                    {
                        result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，您没有权限查看或者下载此资源。<br></p>");
                        isDenied = true;
                    }
                }

                // DownLoadType 1 refuses both download types (2 and 3) but still lets a read (type
                // 1) through.
                if (!isDenied && flex.DownLoadType == 1 && (type == 3 || type == 2))
                {
                    result += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源不允许下载。<br></p>");
                    isDenied = true;
                }

                //检查状态
                if (!isDenied && type == 1)
                {

                    result += string.Format(@"<p style=""line-height: 30px"">
                        文件页数：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文阅读费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ", flex.FileCount, flex.CostRead, Global.WebSite_ScoreName(), Global.Full_ReadLimitDays());

                    bool isRead = false;
                    //判断是否已经下载了此资源
                    if (bookDownload_not.Count > 0)
                    {
                        // Measures the latest purchase record, whatever its Type, against the
                        // read-limit days.
                        int days = Global.Full_ReadLimitDays() - (DateTime.Now - bookDownload_not[0].CreateTime).Days;

                        if (days >= 0)
                        {
                            isRead = true;
                            result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文阅读，剩余天数：<span style=""color: #ff1100"">{0}</span></span>。
                        <br />", days);
                        }
                    }
                    if (!isRead)
                    {
                        //判断积分是否足够
                        if (user.Score >= flex.CostRead)
                        {
                            executeable = 1;

                            result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", user.Score, Global.WebSite_ScoreName());
                        }
                        else
                        {
                            result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", user.Score, Global.WebSite_ScoreName());
                        }
                    }
                    result += string.Format(@"</p>");
                }
                else if (!isDenied && type == 2)
                {
                    result += string.Format(@"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ", Global.GetFileSize(flex.FileSize), flex.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());

                    IList<BookDownLoadInfo> bookDownload = new List<BookDownLoadInfo>();
                    if (!Global.LoginUser.IsGuest)
                        bookDownload = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, docid), " CreateTime desc ");

                    bool isDownload = false;
                    // A level quota of 0 means no limit, so the flag is set only for a positive
                    // quota that is used up. For example, a daily quota of 5 with 5 already used
                    // sets isDownLoadMax.
                    bool isDownLoadMax = Global.LoginUserLevel().DownLoadCount > 0 && Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day <= 0;
                    bool isDownLoadTotalMax = Global.LoginUserLevel().TotalDownLoadCount > 0 && Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total <= 0;
                    //判断是否已经下载了此资源
                    if (bookDownload.Count > 0)
                    {
                        int days = Global.Full_DownLoadLimitDays() - (DateTime.Now - bookDownload[0].CreateTime).Days;

                        if (days >= 0)
                        {
                            isDownload = true;
                            // Remaining counts show the no-limit text when the quota is 0, and the
                            // quota minus the used count otherwise.
                            result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载，剩余天数：<span style=""color: #ff1100"">{0}</span> <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", days, Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day).ToString(), Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total).ToString());
                            if (isDownLoadMax)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (isDownLoadTotalMax)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else
                                executeable = 1;
                        }
                    }
                    //判断积分是否足够
                    if (!isDownload)
                    {
                        //判断下载次数
                        if (isDownLoadMax)
                        {
                            result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                        }
                        else if (isDownLoadTotalMax)
                        {
                            result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                        }
                        else if (user.Score >= flex.Cost)
                        {
                            executeable = 1;

                            result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", user.Score, Global.WebSite_ScoreName());
                        }
                        else
                        {
                            result += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", user.Score, Global.WebSite_ScoreName());
                        }
                    }
                    // Sets executeable to 0 whenever the daily quota flag is set, whatever the
                    // branches above chose.
                    executeable = isDownLoadMax || isDownLoadMax ? 0 : executeable;
                    result += string.Format(@"</p>");

                }
                else if (!isDenied && type == 3)
                {
                    // With free downloads on, a daily free quota of 0 means unlimited per day, and
                    // a total free quota of 0 means unlimited overall.
                    bool isFreeDownAll = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0;
                    bool isFreeDownLoadTotalAll = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0;
                    // Remaining free downloads are quota minus used, clamped to 0 when the level
                    // has no free downloads or the result is negative.
                    int isFreeDownloadDay = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                    int isFreeDownloadTotal = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;
                    int isFreeDownLoad = Global.LoginUserLevel().IsFreeDownLoad == 0 || isFreeDownloadDay < 0 ? 0 : isFreeDownloadDay;
                    int isFreeDownLoadTotal = Global.LoginUserLevel().IsFreeDownLoad == 0 || isFreeDownloadTotal < 0 ? 0 : isFreeDownloadTotal;

                    // The daily remaining is capped by the total remaining unless the total is
                    // unlimited. For example, 5 left today and 2 left in total give 2; with a
                    // total quota of 0 the 5 stays.
                    isFreeDownLoad = isFreeDownLoad > isFreeDownLoadTotal && !isFreeDownLoadTotalAll ? isFreeDownLoadTotal : isFreeDownLoad;
                    // Any free download left, or unlimited daily free downloads, makes this
                    // download free.
                    isFreeDownAll = isFreeDownAll || isFreeDownLoad > 0;
                    result += string.Format(@"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ", Global.GetFileSize(flex.FileSize), flex.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());

                    if (isFreeDownAll)
                    {
                        executeable = 1;
                        // Shows the no-limit text for a quota of 0 and the computed remaining
                        // count otherwise, followed by the level's name.
                        result += string.Format(@"<span style=""color:green"">您当前级别为【{2}】,可以免费下载此资源！<br/>当日剩余免费下载次数：<span style=""color: #ff1100"">{0}</span>，总剩余免费下载次数：<span style=""color: #ff1100"">{1}</span></span>。
                        <br />", Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? "不限制" : isFreeDownLoad.ToString(),
                        Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? "不限制" : isFreeDownLoadTotal.ToString(),
                        Global.LoginUserLevel().Name);
                    }
                    else
                    {
                        // With no free quota left, falls back to the paid-download checks,
                        // repeated here from the type 2 branch.
                        IList<BookDownLoadInfo> bookDownload = new List<BookDownLoadInfo>();
                        if (!Global.LoginUser.IsGuest)
                            bookDownload = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, docid), " CreateTime desc ");

                        bool isDownload = false;

                        bool isDownLoadMax = Global.LoginUserLevel().DownLoadCount > 0 && Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day <= 0;
                        bool isDownLoadTotalMax = Global.LoginUserLevel().TotalDownLoadCount > 0 && Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total <= 0;

                        //判断是否已经下载了此资源
                        if (bookDownload.Count > 0)
                        {
                            int days = Global.Full_DownLoadLimitDays() - (DateTime.Now - bookDownload[0].CreateTime).Days;

                            if (days >= 0)
                            {
                                isDownload = true;
                                result += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载，剩余天数：<span style=""color: #ff1100"">{0}</span> <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", days, Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day).ToString(), Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total).ToString());
                                if (isDownLoadMax)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else if (isDownLoadTotalMax)
                                {
                                    result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else
                                    executeable = 1;
                            }
                        }
                        //判断积分是否足够

                        if (!isDownload)
                        {
                            if (isDownLoadMax)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (isDownLoadTotalMax)
                            {
                                result += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (user.Score >= flex.Cost)
                            {
                                executeable = 1;

                                result += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                                        <br />", user.Score, Global.WebSite_ScoreName());
                            }
                            else
                            {
                                result += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                                          <br />
                                          <span class=""form-btn downloadBtn21"">
                                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                                  value=""在线充值"" /></span>  ", user.Score, Global.WebSite_ScoreName());
                            }
                        }
                        // Same zeroing as in the type 2 branch, limited to this fallback path.
                        executeable = isDownLoadMax || isDownLoadMax ? 0 : executeable;
                    }
                    result += string.Format(@"</p>");

                }

            }

            // Closes the dialog div opened at the start, for every outcome including the
            // deleted-resource case.
            result += string.Format(@"</div>");

            // Every "|" in the HTML is replaced by a middle dot, so the first "|" in the reply is
            // the only one and separates the flag from the dialog.
            Response.Write(executeable.ToString() + "|" + result.Replace("|","·"));
            Response.End();
        }

        // Purchase branch. It does the read purchase, or authorizes a download, and replies "1|"
        // on success or "0|" followed by a message. Its checks mirror the tip branch, but they
        // stop at the first refusal.
        if (Request.HttpMethod == "POST" && Request["operate"] != null && Request["docid"] != null)
        {
            string docid = Request["docid"].Trim();
            int type = int.Parse(Request["type"].Trim());
            if (Global.LoginUser.IsGuest)
            {
                Response.Redirect(Global.UrlRoot() + "Login.aspx");
                return;
            }

            FlexPaperInfo flex = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(int.Parse(docid));

            // Sets _id from the posted docid; the purchase and session records below use it.
            _id = int.Parse(docid);

            if (flex == null || flex.Flag == 1)
            {
                Response.Write("0|对不起，此资源已经被删除。");
                Response.End();
                return;
            }

            if (flex.FileType == 7 || flex.FileType == 6 || flex.FileType == 8)
                flex.FileCount = int.MaxValue;

            //显示标题，判断可执行操作。
            UsersInfo user = Global.LoginUser;

            // ScorePrice is the multiplier for the uploader's share of a read purchase.
            double cost = flex.ScorePrice;

            bool isNotExecute = false;
            IList<BookDownLoadInfo> bookDownload_not = new List<BookDownLoadInfo>();
            if (!Global.LoginUser.IsGuest)
            {
                if (!Global.LoginUser.IsGuest)
                    bookDownload_not = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0  ", Global.LoginUser.ID, docid), " CreateTime desc ");

                if (bookDownload_not.Count > 0)
                {
                    // Same validity arithmetic as in the tip branch: download days for a Type 0
                    // record, read days otherwise.
                    int days = (bookDownload_not[0].Type == 0 ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays()) - (DateTime.Now - bookDownload_not[0].CreateTime).Days;

                    if (days >= 0)
                    {
                        isNotExecute = true;
                    }
                }
            }

            // A valid earlier purchase skips the private-access check; otherwise a private
            // document needs the user in UserList.
            if ((!isNotExecute) && flex.OpenType == 1)
            {
                if (Global.LoginUser.IsGuest || flex.UserList.IndexOf("," + Global.LoginUser.ID.ToString() + ",") == -1)
                {
                    Response.Write("0|对不起，您没有权限查看或者下载此资源。");
                    Response.End();
                    return;
                }
            }

            if (flex.DownLoadType == 1 && (type == 3 || type == 2))
            {

                Response.Write("0|对不起，此资源不允许下载。");
                Response.End();
                return;
            }

            //扣除积分
            if (type == 1)
            {
                // A level with free reading is charged nothing and is told to reload the page.
                if (Global.LoginUserLevel().IsFreeRead == 1)
                {
                    Response.Write(string.Format("0|您可以免费阅读全文，请刷新页面查看。"));
                    Response.End();
                    return;
                }

                bool isRead = false;
                //判断是否已经下载了此资源
                if (bookDownload_not.Count > 0)
                {
                    // A read purchase still inside its validity window is not charged again; the
                    // user is told to reload instead.
                    int days = Global.Full_ReadLimitDays() - (DateTime.Now - bookDownload_not[0].CreateTime).Days;

                    if (days >= 0)
                    {
                        isRead = true;
                        Response.Write(string.Format("0|您已经购买了此资源的全文阅读，剩余天数：{0}，请刷新页面查看。", days));
                        Response.End();
                        return;
                    }
                }
                if (!isRead)
                {
                    //判断积分是否足够
                    if (user.Score >= flex.CostRead)
                    {
                        // The purchase record is written whenever the balance covers the cost,
                        // including a cost of 0. That record is what LoadFlexPaperInfo and the
                        // checks above look up on later requests.
                        BookDownLoadInfo isDownInfo = new BookDownLoadInfo();
                        isDownInfo.UserID = Global.LoginUser.ID;
                        isDownInfo.DocID = _id;
                        isDownInfo.Cost = flex.CostRead;
                        isDownInfo.CreateTime = DateTime.Now;
                        isDownInfo.Flag = 0;
                        isDownInfo.Type = (int)SubmitType.Read;
                        isDownInfo.ScorePrice = cost;
                        BaseDalControl.Insert(isDownInfo);

                        //扣除用户积分

                        if (flex.CostRead > 0)
                        {
                            UserScoreInfo userScore = new UserScoreInfo();
                            userScore.UserID = Global.LoginUser.ID;
                            userScore.RelID = _id;
                            userScore.Score = -flex.CostRead;
                            userScore.CreateTime = DateTime.Now;
                            userScore.Type = 9;
                            userScore.Flag = 0;
                            BaseDalControl.Insert(userScore);

                            // Reloads the login user so the deducted score is used by later checks
                            // in this session.
                            Global.LoginUserReset();

                            MessageInfo msg = new MessageInfo();
                            msg.UserID = 1;
                            msg.Subject = string.Format("{0}消耗{1}{2}", "购买全文阅读", flex.CostRead, Global.WebSite_ScoreName());
                            msg.Content = string.Format("您在{3}全文阅读资源【{0}】消耗{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, flex.Title), flex.CostRead, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            msg.Flag = 0;
                            msg.IsRead = 0;
                            msg.ToUserIsRead = 1;
                            msg.CreateTime = DateTime.Now;
                            msg.Type = 1;
                            msg.SysType = 2;
                            msg.ToUserID = Global.LoginUser.ID;
                            BaseDalControl.Insert(msg);
                            Global.GetUsersMsgInfo(true);

                            //增加上传者的积分
                            userScore = new UserScoreInfo();
                            userScore.UserID = flex.UserID;
                            userScore.RelID = _id;
                            userScore.Score = flex.CostRead * cost;
                            userScore.CreateTime = DateTime.Now;
                            userScore.Type = 4;
                            userScore.Flag = 0;
                            BaseDalControl.Insert(userScore);



                            msg = new MessageInfo();
                            msg.UserID = 1;
                            msg.Subject = string.Format("{0}获取{1}{2}", "全文阅读", flex.CostRead * cost, Global.WebSite_ScoreName());
                            msg.Content = string.Format("用户【{4}】在{3}全文阅读了您的资源【{0}】，您获取{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, flex.Title), flex.CostRead * cost, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>", Global.LoginUser.ID, Global.LoginUser.UserName));
                            msg.Flag = 0;
                            msg.IsRead = 0;
                            msg.ToUserIsRead = 1;
                            msg.CreateTime = DateTime.Now;
                            msg.Type = 1;
                            msg.SysType = 2;
                            msg.ToUserID = flex.UserID;
                            BaseDalControl.Insert(msg);
                        }

                        Global.LoginUserReset();

                        Response.Write(string.Format("1|"));
                        Response.End();
                        return;
                    }
                    // Reached only when the balance is below the read cost.
                    Response.Write(string.Format("0|您账户余额不足，请先充值。"));
                    Response.End();
                    return;
                }
            }
            else if (type == 2 || type == 3)
            {
                // A key already set in this session returns success at once, with no quota or
                // balance recheck.
                if (Session[string.Format("DownLoad_{0}_{1}", Global.LoginUser.ID, _id)] != null)
                {
                    Response.Write(string.Format("1|"));
                    Response.End();
                    return;
                }
                // Same free-quota arithmetic as the tip branch's type 3 path, but here it applies
                // to both type 2 and type 3.
                bool isFreeDownAll = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0;
                bool isFreeDownLoadTotalAll = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0;
                int isFreeDownloadDay = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                int isFreeDownloadTotal = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;
                int isFreeDownLoad = Global.LoginUserLevel().IsFreeDownLoad == 0 || isFreeDownloadDay < 0 ? 0 : isFreeDownloadDay;
                int isFreeDownLoadTotal = Global.LoginUserLevel().IsFreeDownLoad == 0 || isFreeDownloadTotal < 0 ? 0 : isFreeDownloadTotal;

                isFreeDownLoad = isFreeDownLoad > isFreeDownLoadTotal && !isFreeDownLoadTotalAll ? isFreeDownLoadTotal : isFreeDownLoad;
                isFreeDownAll = isFreeDownAll || isFreeDownLoad>0;
                if (isFreeDownAll)
                {
                    // A free download stores 1 under the session key.
                    Session[string.Format("DownLoad_{0}_{1}", Global.LoginUser.ID, _id)] = 1;
                    Response.Write(string.Format("1|"));
                    Response.End();
                    return;
                }

                IList<BookDownLoadInfo> bookDownload = new List<BookDownLoadInfo>();
                if (!Global.LoginUser.IsGuest)
                    bookDownload = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, docid), " CreateTime desc ");


                bool isDownload = false;
                bool isDownLoadMax = Global.LoginUserLevel().DownLoadCount > 0 && Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day <= 0;
                bool isDownLoadTotalMax = Global.LoginUserLevel().TotalDownLoadCount > 0 && Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total <= 0;

                //判断是否已经下载了此资源
                if (bookDownload.Count > 0)
                {
                    // A valid earlier download purchase still has to pass the daily and total
                    // quotas before the key is set to 1.
                    int days = Global.Full_DownLoadLimitDays() - (DateTime.Now - bookDownload[0].CreateTime).Days;

                    if (days >= 0)
                    {
                        if (isDownLoadMax)
                        {
                            Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。"));
                            Response.End();
                            return;
                        }
                        else if (isDownLoadTotalMax)
                        {
                            Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。"));
                            Response.End();
                            return;
                        }

                        isDownload = true;
                        Session[string.Format("DownLoad_{0}_{1}", Global.LoginUser.ID, _id)] = 1;
                        Response.Write(string.Format("1|"));
                        Response.End();
                        return;
                    }
                }
                //判断积分是否足够

                if (!isDownload)
                {
                    // With no valid purchase, quota refusals come before the balance check.
                    if (isDownLoadMax)
                    {
                        Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。"));
                        Response.End();
                        return;
                    }
                    else if (isDownLoadTotalMax)
                    {
                        Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。"));
                        Response.End();
                        return;
                    }
                    else if (user.Score >= flex.Cost)
                    {
                        // Stores 0 where the free and already-bought paths store 1. This path
                        // neither deducts score nor inserts a purchase record.
                        Session[string.Format("DownLoad_{0}_{1}", Global.LoginUser.ID, _id)] = 0;
                        Response.Write(string.Format("1|"));
                        Response.End();
                        return;
                    }
                    Response.Write(string.Format("0|您账户余额不足，请先充值。"));
                    Response.End();
                    return;
                }

            }

        }

        // Passes the user to the markup as "id;name;score;". Semicolons in the name become
        // full-width semicolons so the fields stay separable, and the name is HTML-encoded.
        if (!Global.LoginUser.IsGuest)
        {
            _userinfo = string.Format("{0};{1};{2};{3}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；")), Global.LoginUser.Score, "");
        }

        if (Request["id"]!=null)
        {
            // The id is an encoded value. Decoding failure or a non-numeric result leaves _id at 0
            // and redirects.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Response.Redirect("tip.aspx");
                return;
            }

            // Runs on every request, postbacks included, so the event handlers and
            // CanDeleteMessage can rely on FlexPaperEditor.
            LoadFlexPaperInfo();

            if (!IsPostBack)
            {
                //填充分类
                BindCategory();

                //填充相关文档
                BindFlexPapers();

                //载入Meta
                if (FlexPaperEditor == null)
                {
                    Response.Redirect("tip.aspx");
                    return;
                }
                // Normalizes keywords to a comma list. Semicolons, full-width semicolons and
                // full-width commas become spaces, then every space becomes a comma, so "a;b，c"
                // gives "a,b,c" and "a; b" gives "a,,b".
                txtkeywords.Value = FlexPaperEditor.KeyWords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
            }
        }
        else
        {
            Response.Redirect("tip.aspx");
        }
        if (FlexPaperEditor!=null)
        {
            // desc was HTML-decoded in LoadFlexPaperInfo. Tags are stripped here, and the meta
            // description keeps at most 400 characters.
            desc = Global.NoHTML(desc);

            Literalkeywords.Text = string.Format("<meta name=\"keywords\" content=\"{0}\" />", Global.StringFilter(FlexPaperEditor.KeyWords));
            LiteralDescription.Text = string.Format("<meta name=\"description\" content=\"{0}\" />", Tools.SubStrEx(desc, 400));

            // Resets title2 to the filtered document title, so the category part built by
            // BindCategory reaches the page title only through Session["seotitle"].
            title2 = FlexPaperEditor.Title;
            title2 = Global.StringFilter(title2);

            this.Page.Title = title2 + (Session["seotitle"] == null ? "" : Session["seotitle"].ToString());
            // Logged-in viewers get the absolute p-{ID}.html URL. Guests got a relative one
            // earlier in LoadFlexPaperInfo, which this line overwrites.
            Session["currentUrl"] = Global.UrlRoot() + "p-" + FlexPaperEditor.ID.ToString() + ".html";
        }
    }

    protected bool IsFromPachong()
    {
        // Always returns false.
        return false;
    }
    //加密函数
    protected string EncryptID(string ID)
    {
        // Encodes the ID and then URL-encodes the result so it can be placed in a query string.
        string temp = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return temp;
    }
    /// <summary>
    /// 绑定分类导航条
    /// </summary>
    protected void BindCategory()
    {
        // Without a category code no breadcrumb, title part or SEO title is set;
        // Session["seotitle"] keeps whatever value it had.
        if (FlexPaperEditor.NodeCode == null||(FlexPaperEditor.NodeCode??"")=="")
            return;
        IList<BookCategoryInfo> categoryList = Global.GetBookCategoryInfo();
        ArrayList al = new ArrayList();

        // Category codes are hierarchical by prefix. A category is an ancestor when its code
        // starts the document's code without equalling it. The loop relies on ancestors appearing
        // in the list before the exact match, because it stops at the match.
        string scode = FlexPaperEditor.NodeCode;
        foreach (BookCategoryInfo c in categoryList)
        {
            if (scode.IndexOf(c.NodeCode) == 0 && c.NodeCode != scode)
            {
                // An ancestor adds a linked crumb followed by a separator. The document's own
                // category, matched below, adds the last crumb with no separator.
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a><span>&nbsp;&gt;&nbsp;</span>", c.NodeCode, Server.HtmlEncode(c.Title));
                // Only {1} appears in the format, so the NodeCode argument is ignored.
                title2 = string.Format("-{1}", c.NodeCode, Server.HtmlEncode(c.Title)) + title2;
                al.Add(c.Title);
            }
            else if (c.NodeCode == scode)
            {
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a>", c.NodeCode, Server.HtmlEncode(c.Title));
                // The exact match replaces title2 with only "-Title", dropping the ancestor parts
                // prepended above.
                title2 = string.Format("-{1}", c.NodeCode, Server.HtmlEncode(c.Title));
                al.Add(c.Title);
                break;
            }
        }
        string gg = "";
        // Joins the collected titles from last to first. For al = [Root, Leaf] this gives
        // "_Leaf_Root", with the document's own category first.
        for (int i = al.Count - 1; i >= 0; i--)
        {
            gg = gg + "_" + al[i].ToString();
        }
        Session["seotitle"] = gg;
        Literalnav.Text = nav;
    }

    /// <summary>
    /// Loads the document, enforces visibility, decides whether the viewer gets the full text, then
    /// builds the player path for the file type. Every failed check redirects to tip.aspx.
    /// </summary>
    private void LoadFlexPaperInfo()
    {
        IList<FlexPaperInfo> fpInfos;
        // With an "f" parameter the record is read from the book_temp table by id instead of the
        // normal view. If no single row is found, FlexPaperEditor stays null and the check below
        // redirects.
        if(Request["f"]== null)
        {
            FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(_id);
        }
        else
        {
            fpInfos = new List<FlexPaperInfo>();
            fpInfos = BaseDalControl.GetTopListByCondition<FlexPaperInfo>("book_temp", 1,string.Format("id = '{0}' ",_id), "");
            if (fpInfos.Count == 1)
            {
                FlexPaperEditor = fpInfos[0];
            }
        }

        if (Global.LoginUser.IsGuest == true)
        {
            Session["currentUrl"] = "p-" + _id.ToString() + ".html";
        }
        if(FlexPaperEditor == null)
        {
            Response.Redirect("tip.aspx");
            return;
        }
        // A document with a nonzero flag is shown only to role 9, and flag 1 is refused even to
        // role 9.
        if(FlexPaperEditor.Flag != 0 && Global.LoginUser.RoleID != 9)
        {
            Response.Redirect("tip.aspx");
            return;
        }
        if (FlexPaperEditor.Flag == 1)
        {
            Response.Redirect("tip.aspx");
            return;
        }
        // Role 9 viewing a flagged document gets FreePage 0, which makes isFreeRead true below.
        if (Global.LoginUser.RoleID == 9 && FlexPaperEditor.Flag != 0)
        {
            FlexPaperEditor.FreePage = 0;
        }

        if(FlexPaperEditor.FileType == 7 || FlexPaperEditor.FileType == 6 || FlexPaperEditor.FileType == 8)
            FlexPaperEditor.FileCount = int.MaxValue;
        //是否免费阅读
        read = new string[] { "1" };
        // Full reading is free when the document is online-type, has no free-page limit, allows at
        // least as many free pages as it has, or the user's level reads free. FreePage 0 is taken
        // as no limit here.
        bool isFreeRead = FlexPaperEditor.IsOnline == 1 || FlexPaperEditor.FreePage == 0 || FlexPaperEditor.FreePage >= FlexPaperEditor.FileCount || Global.LoginUserLevel().IsFreeRead == 1;
        //判断是否具备下载权限
        if (!Global.LoginUser.IsGuest)
        {
            if (!isFreeRead)
            {
                // A Type 0 purchase created within the last download-limit days also grants full
                // reading.
                IList<BookDownLoadInfo> bookDownload = BaseDalControl.GetTopListByCondition(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and type=0 and createtime > '{2}'",
                   Global.LoginUser.ID, _id, DateTime.Now.AddDays(-Global.Full_DownLoadLimitDays()))
                   , " CreateTime desc ");

                if (bookDownload.Count > 0)
                {
                   isFreeRead = true;
                }

                // Free-download levels also read in full while quota remains. Both quotas at 0
                // means unlimited.
                bool isFreeDownAll = Global.LoginUserLevel().IsFreeDownLoad == 1;
                if (isFreeDownAll)
                {
                    if (Global.LoginUserLevel().IsFreeDownLoadDays == 0 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0)
                        isFreeRead = true;
                    else if (Global.LoginUserLevel().IsFreeDownLoadDays == 0)
                    {
                        int total = 0;
                        // With daily free downloads unlimited, all of the user's rows with flag 1
                        // are counted against the total quota. The date argument is not used by
                        // this format.
                        string sql = string.Format(@"select count(*) as c from bookdownload where  userid = '{1}' and flag = 1",
                            DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        // On any failure the count stays 0, which grants full reading when the
                        // quota is positive.
                        try
                        {
                            total = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql)).ToString());
                        }
                        catch { }

                        if (total < Global.LoginUserLevel().IsFreeDownLoadTotal)
                            isFreeRead = true;
                    }
                    else
                    {
                        int isFreeDownload = 0;
                        // Otherwise counts distinct documents the user downloaded with flag 1
                        // since the start of today, and grants reading while that count is below
                        // the daily quota.
                        string sql = string.Format(@"select count(distinct docid) as c from bookdownload where createtime > '{0}' and userid = '{1}' and flag = 1",
                            DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            isFreeDownload = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql)).ToString());
                        }
                        catch { }

                        if (isFreeDownload < Global.LoginUserLevel().IsFreeDownLoadDays)
                            isFreeRead = true;
                    }
                }
            }
            if (isFreeRead)
                read[0] = "0";

            // A saved bookmark sets the start page to the bookmarked PageIndex.
            IList<BookmarkInfo> bookmarkList = new List<BookmarkInfo>();
            bookmarkList = BaseDalControl.GetTopListByCondition(new BookmarkInfo(), 1,
            string.Format(" UserID='{0}' and docid='{1}' and Flag=0   ", Global.LoginUser.ID, _id),
            "");

            if (bookmarkList.Count > 0)
            {
                FlexPaperEditor.PageIndex = bookmarkList[0].PageIndex;
            }
        }

        //判断用户权限

        if (FlexPaperEditor.UserID != Global.LoginUser.ID)
        {
            // A private document not owned by the viewer redirects unless the viewer is listed in
            // UserList. Role 9 gets past this only when the document's flag is nonzero, and the
            // redirect carries the uploader's encoded ID.
            if (FlexPaperEditor.OpenType == 1)
            {
                if ((!Global.LoginUser.IsGuest && FlexPaperEditor.UserList.IndexOf(","+Global.LoginUser.ID+",")!=-1)==false)
                {
                    //管理员可强行判断全文
                    if (FlexPaperEditor.Flag != 0 && Global.LoginUser.RoleID == 9)
                    { }
                    else
                        Response.Redirect("tip.aspx?uid=" + Server.UrlEncode(Encrypt.Encode(FlexPaperEditor.UserID.ToString())));
                }
            }
        }
        desc = Server.HtmlDecode(FlexPaperEditor.Description);
        // Copies the file count, already raised to int.MaxValue for types 6, 7 and 8.
        _fileCount = FlexPaperEditor.FileCount;
        _fileName = FlexPaperEditor.FileName;
        // Default single-file path. Backslashes in TempFileName become slashes and its last
        // segment is repeated as the file name, so "docs\abc" gives
        // ".../FlexPaper/FileRoot/docs/abc/abc[*,0].swf".
        _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";
        //如果有绝对路径，使用绝对路径
        if(FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
        {
            _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";
        }

        //单独1页文档，文件不需要切割
        if (FlexPaperEditor.PageCount > 1)
        {
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/[*].swf";
            if(FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/[*].swf";
            }
        }
        //引入flv，此处是视频播放器
        if (FlexPaperEditor.FileType == 7 || FlexPaperEditor.FileType == 6)
        {
            string filepath = "";
            if (FlexPaperEditor.FilePath.ToLower().IndexOf(".flv") > 0)
            {
                filepath = FlexPaperEditor.FilePath;
            }
            else
            {
                filepath = FlexPaperEditor.FileSize * 3 / 5 + ".flv";
            }
            //如果不可以阅读全文，使用生成文件的大小
            if (read[0] != "0" && Global.IsMakeFreeFlv() && FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds && FlexPaperEditor.Status == 1)
            {
                filepath = FlexPaperEditor.FileSize * 3 / 7 + ".flv";
            }
            // With clip generation off, the same conditions instead pass FreePage as _freeSeconds;
            // it stays 0 when they fail.
            if (read[0] != "0" && !Global.IsMakeFreeFlv() && FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds && FlexPaperEditor.Status == 1)
            {
                _freeSeconds = FlexPaperEditor.FreePage;
            }
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + filepath;
            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/" + filepath;
            }
        }
        // Type 8 points straight at the stored FilePath inside the document folder.
        if (FlexPaperEditor.FileType == 8)//网页类型，不能用ie查看器。
        {
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.FilePath;
            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.FilePath;
            }
        }
        _filePath = _filePath.Replace("\\", "/");
        // Type 6 keeps the folder part of the path and swaps in FilePath as the file name,
        // decrypted first when IsCompress is 1. The whole result is then URL-encoded.
        if (FlexPaperEditor.FileType == 6)
        {
            if (FlexPaperEditor.IsCompress == 1)
            {
                
                _filePath = Server.UrlEncode(_filePath.Substring(0, _filePath.LastIndexOf("/") + 1) + RijndaelHelper.DecryptDES(Server.HtmlDecode(FlexPaperEditor.FilePath)));
            }
            else
            {
               _filePath = Server.UrlEncode(_filePath.Substring(0, _filePath.LastIndexOf("/") + 1) + Server.HtmlDecode(FlexPaperEditor.FilePath));
            }
        }

        int repeatID = 0;

        // RepeatID is set to 0 for every document.
        FlexPaperEditor.RepeatID = repeatID;

        // Type 12 gets a contents tree built under tvMenus.
        if (FlexPaperEditor.FileType == 12)
        {
            LoadFunctions(FlexPaperEditor.FileName, FlexPaperEditor.ID);
        }
    }

    /// <summary>
    /// Adds a root node named after the file. If the document has contents entries, builds the tree
    /// beneath it and shows it expanded one level deep with lines.
    /// </summary>
    protected void LoadFunctions(string filename, int docid)
    {
        TreeNode node = new TreeNode(filename);
        node.SelectAction = TreeNodeSelectAction.Expand;
        tvMenus.Nodes.Add(node);

        // Loads at most 100 entries, ordered by nodecode so siblings are added in code order.
        IList<BookZipMuluInfo> dt = BaseDalControl.GetTopListByCondition(new BookZipMuluInfo(), "BookZipMulu", 100, string.Format("docid= {0} ", docid), " nodecode asc ");
        if (dt == null || dt.Count == 0)
        {
            return;
        }

        LoadFuncTree(String.Empty, node.ChildNodes, dt);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }

    /// <summary>
    /// Node codes grow by 5 characters per level. Top-level entries have 5-character codes, and the
    /// children of a code are the entries that start with it and are exactly 5 characters longer,
    /// so "00001" is the parent of "0000100002". The whole list is rescanned for each node.
    /// </summary>
    private void LoadFuncTree(String nodecode, TreeNodeCollection nodes, IList<BookZipMuluInfo> list)
    {
        ArrayList al = new ArrayList();
        string node = nodecode;

        foreach (BookZipMuluInfo c in list)
        {
            if (nodecode == String.Empty && c.NodeCode.Length == 5)
            {
                al.Add(c);
            }

            if (nodecode != String.Empty && c.NodeCode.IndexOf(node) == 0 && c.NodeCode.Length == node.Length + 5)
            {
                al.Add(c);
            }
        }
        // Leaf nodes end the recursion here.
        if (al.Count == 0)
        {
            return;
        }

        TreeNode n = null;
        foreach (BookZipMuluInfo c in al)
        {
            n = new TreeNode(c.Title);
            n.SelectAction = TreeNodeSelectAction.Expand;

            nodes.Add(n);
            LoadFuncTree(c.NodeCode, n.ChildNodes, list);
        }
    }

    /// <summary>
    /// Binds this document's type 8 messages, newest first, 10 per page. The pager's current index
    /// chooses the window, and the total count is written back so the pager can draw its pages.
    /// </summary>
    protected void BindFlexPapers()
    {
        string order1 = "ID DESC";
        string strWhere1 = string.Format("where Flag = 0  and RelID = '{0}' and type=8 ", _id);

        // PageSize is set before StartRecordIndex is read, so the window is computed with 10 rows
        // per page.
        AspNetPager1.PageSize = 10;
        int totalCount1 = 0;
        DataTable dt1 = LogicLayer.BLL.Message.GetTableInfo(strWhere1, "UserMessageView", order1, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref totalCount1);
        AspNetPager1.RecordCount = totalCount1;

        DataList2.DataSource = dt1;
        DataList2.DataBind();
    }

    /// <summary>
    /// For each message row, binds its replies (type -8 rows whose RelID is the ID in the hidden
    /// field), oldest first. Rows without these controls are skipped.
    /// </summary>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Repeater rpt = e.Item.FindControl("DataList3") as Repeater;
        HiddenField h = e.Item.FindControl("hdnID_c") as HiddenField;
        if (rpt == null || h == null)
            return;

        string sql = string.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-8 order by ID", h.Value);

        DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
       
        rpt.DataSource = dt;
        rpt.DataBind();
    }
    /// <summary>
    /// Handles the per-message commands "del", "zan", "reply" and "ping". Guests are sent to the
    /// login page before any command runs.
    /// </summary>
    protected void repList_DataCommand(object source, RepeaterCommandEventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        Repeater rpt = e.Item.FindControl("DataList3") as Repeater;
        HiddenField h = e.Item.FindControl("hdnID_c") as HiddenField;
        PlaceHolder plh = e.Item.FindControl("ph1") as PlaceHolder;
        HtmlTextArea txt = e.Item.FindControl("textareaComment1") as HtmlTextArea;
        Literal lt = e.Item.FindControl("LiteralZan") as Literal;
        LinkButton lh = e.Item.FindControl("LinkButton1") as LinkButton;

        int newsId = Convert.ToInt32(e.CommandArgument);

        // Deletion needs CanDeleteMessage to pass. The list is rebound afterwards so the removed
        // row disappears.
        if (e.CommandName == "del")
        {
            if (!CanDeleteMessage(newsId))
                return;
            string sql = string.Format("delete UserMessage  where id = '{0}'", newsId);

            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            //重新绑定评论
            BindFlexPapers();
        }
        else if (e.CommandName == "zan")
        {
            UserMessageInfo userM = BaseDalControl.GetObjectByPK<UserMessageInfo>(int.Parse(h.Value));

            // ZanList holds IDs that start with a comma. Wrapping it in commas lets whole IDs
            // match: ",3,7" becomes ",,3,7,", which contains ",7,".
            if (("," + userM.ZanList + ",").IndexOf("," + Global.LoginUser.ID + ",") == -1)
            {
                string sql = string.Format("update UserMessage set zan = zan+1,zanlist = (isnull(zanlist,'') + ',{1}') where id = '{0}' ", newsId, Global.LoginUser.ID);

                HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));
                // Shows the count read before the update plus one, without reloading the row.
                lt.Text = (userM.Zan + 1).ToString();
            }
            else
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, GetType(), "alert1", "alert('您已经赞同了此评论！')", true);
        }
        else if (e.CommandName == "reply")
        {
            // Toggles the reply box and switches the link text between cancel and reply.
            if (!plh.Visible)
            {
                lh.Text = "取消回复";
                plh.Visible = true;
            }
            else
            {
                lh.Text = "回复";
                plh.Visible = false;
            }
        }
        else if (e.CommandName == "ping")
        {
            // Reply text is cut to 250 characters, trimmed, stripped of apostrophes and passed
            // through the black-word filter before the duplicate check.
            string value = txt.Value;
            value = value.Length > 250 ? value.Substring(0, 250) : value;
            value = Global.GetBlackWordRegex(value.Trim().Replace("'", ""));

            IList<UserMessageInfo> resultSet = new List<UserMessageInfo>();
            // The same user posting the same reply to the same message between the start of today
            // and the start of tomorrow is ignored.
            resultSet = BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage", 1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = -8 and CreateTime Between '{3}' and '{4}'  
                ",
                int.Parse(h.Value), Global.LoginUser.ID, Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(value)), DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");

            if (resultSet.Count == 0)
            {
                UserMessageInfo us = new UserMessageInfo();

                us.UserID = Global.LoginUser.ID;
                us.RelID = int.Parse(h.Value);
                us.FromUserID = Global.LoginUser.ID;
                us.CreateTime = DateTime.Now;
                us.Message = value;
                us.Flag = 0;
                us.Type = -8;

                // After inserting, only the nested reply list of this row is rebound; the outer
                // message list is not.
                BaseDalControl.Insert(us);
               txt.Value = "";


               //重新绑定评论
               string sql = string.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-8 order by ID", h.Value);

               DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));

               rpt.DataSource = dt;
               rpt.DataBind();

            }

        }
    }
    /// <summary>
    /// 留言存在，且当前用户是留言者、管理员或文档作者时可删除
    /// </summary>
    private bool CanDeleteMessage(int newsId)
    {
        // Relies on FlexPaperEditor being loaded on postback; a null document only drops the
        // author case.
        UserMessageInfo delMsg = BaseDalControl.GetObjectByPK<UserMessageInfo>(newsId);
        return delMsg != null && (delMsg.FromUserID == Global.LoginUser.ID || Global.LoginUser.RoleID == 9 || (FlexPaperEditor != null && FlexPaperEditor.UserID == Global.LoginUser.ID));
    }
    /// <summary>
    /// Handles only the "del" command, with the same login and permission checks as the main
    /// command handler.
    /// </summary>
    protected void repList_ItemCommand2(object source, RepeaterCommandEventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        int newsId = Convert.ToInt32(e.CommandArgument);

        if (e.CommandName == "del")
        {
            if (!CanDeleteMessage(newsId))
                return;
            string sql = string.Format("delete UserMessage  where id = '{0}'", newsId);

            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            //重新绑定评论
            BindFlexPapers();
        }
    }

    #region   AspNetPager union1
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Rebinds for the pager's new page index.
        BindFlexPapers();
    }
    #endregion
    #region   AspNetPager union2
    protected void AspNetPager2_PageChanged(object sender, EventArgs e)
    {
        // The second pager rebinds the same message list.
        BindFlexPapers();
    }
    #endregion
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        // Empty text only rebinds the list.
        if (textareaComment.Value.Trim() == string.Empty)
        {
            BindFlexPapers();
            return;
        }
        // Trims, then truncates to 250, then removes apostrophes and filters black words, so the
        // stored text can end up shorter than 250 characters.
        string value = textareaComment.Value.Trim();
        value = value.Length > 250 ? value.Substring(0, 250) : value;
        value = Global.GetBlackWordRegex(value.Replace("'", ""));

        IList<UserMessageInfo> resultSet = new List<UserMessageInfo>();
        // A message with the same text from the same user on this document during the current day
        // is not inserted again.
        resultSet = BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage" ,1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = 8 and CreateTime Between '{3}' and '{4}'  
                ",
                _id, Global.LoginUser.ID, Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(value)), DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");

        if (resultSet.Count == 0)
        {
            UserMessageInfo us = new UserMessageInfo();

            us.UserID = Global.LoginUser.ID;
            us.RelID = _id;
            us.FromUserID = Global.LoginUser.ID;
            us.CreateTime = DateTime.Now;
            us.Message = value;
            us.Flag = 0;
            us.Type = (int)SubmitType.Msg;

            BaseDalControl.Insert(us);
            textareaComment.Value = "";
        }
        //重新绑定评论
        BindFlexPapers();
    }


    protected void btnAddAward2_Click(object sender, EventArgs e)
    {
        // Only the uploader or role 9 may save keywords; anyone else gets no response.
        if (FlexPaperEditor.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
        {
            return;
        }
        // Separators become commas. Unlike the display in Page_Load, spaces are left as they are.
        string temp = txtkeywords.Value.Trim().Replace(";", ",").Replace("；", ",").Replace("，", ",");
        // Writes to the table the page was loaded from: the normal record, or the temporary one
        // when "f" is present.
        if (Request["f"] == null)
        {
            FlexPaperInfo flexPaperEditor = new FlexPaperInfo();
            flexPaperEditor.ID = FlexPaperEditor.ID;
            flexPaperEditor.KeyWords = temp;
            BaseDalControl.Update(flexPaperEditor);
        }
        else
        {
            FlexPaperInfo_Temp flexPaperEditor = new FlexPaperInfo_Temp();
            flexPaperEditor.ID = FlexPaperEditor.ID;
            flexPaperEditor.KeyWords = temp;
            BaseDalControl.Update(flexPaperEditor);
        }
        // Updates the loaded object so the new keywords are used when this response renders.
        FlexPaperEditor.KeyWords = temp;

        ScriptManager.RegisterClientScriptBlock(UpdatePanel3, GetType(), "alert12", "alert('关键词保存成功！')", true);

    }


    #region 自动属性

    /// <summary>
    /// Document loaded by LoadFlexPaperInfo, or by the rating branch. It stays null until loaded,
    /// and most methods read it without a null check.
    /// </summary>
    protected FlexPaperInfo FlexPaperEditor;

    /// <summary>
    /// Player URL built by LoadFlexPaperInfo. For file type 6 it is URL-encoded.
    /// </summary>
    protected string _filePath = string.Empty;
    protected string _fileName = string.Empty;
    protected string title = string.Empty;
    protected string desc = string.Empty;
    protected string _userinfo = string.Empty;
    /// <summary>
    /// A single flag, read[0]: "0" allows full reading and "1" limits it.
    /// </summary>
    protected string[] read;
    protected string[] download;
    protected string[] vip;

    /// <summary>
    /// Free preview length for video. It stays 0 unless LoadFlexPaperInfo sets it from FreePage.
    /// </summary>
    protected int _freeSeconds = 0;
    //导航
    protected string nav = string.Empty;
    /// <summary>
    /// Changed by BindCategory and then reset to the document title in Page_Load before it becomes
    /// the page title.
    /// </summary>
    protected string title2 = string.Empty;

    #endregion
}
