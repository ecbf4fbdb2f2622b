/*
 * Serves a document detail page and, on the same URL, several form-post endpoints that reply with
 * short delimited text. Page_Load tests the posted fields in a fixed order: rating, new comment,
 * comment paging, purchase tip, then purchase operation. Each of the first four branches writes a
 * reply such as "4.5;12", "count,html" or "flag|html" and ends the request; the purchase branch
 * does the same for the request types it handles. A plain request decodes the id query value into
 * _id, then LoadFlexPaperInfo fills FlexPaperEditor, the player path and the read, download and
 * vip arrays. BindCategory runs after it because it reads FlexPaperEditor.NodeCode, and the page
 * title, meta tags and first comment page are built last from FlexPaperEditor, title2 and desc.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using HostControler;
using System.Collections.Generic;
using System.Text;
using Common;
using Common.Text;
using LogicLayer.BLL;
using System.Text.RegularExpressions;
public class book : System.Web.UI.Page
{
    protected Literal Literalnav;
    protected Label labelTime;
    protected TreeView tvMenus;
    protected UserControl_BookRel BookRel1;
    protected Repeater rpFlexPaper;
    protected UserControl_AD AD2;
    protected HtmlInputHidden HiddenTotal;
    protected Literal LiteralComment;
    protected UserControl_AD AD1;
    /// <summary>
    /// Document ID for the current request. A plain request sets it by decoding the id query value,
    /// and the purchase-operation branch sets it from the posted docid; it stays 0 until one of
    /// those runs.
    /// </summary>
    protected int _id = 0;
    /// <summary>
    /// Copied from FlexPaperEditor.FileCount at the end of LoadFlexPaperInfo, so for file types 6,
    /// 7 and 8 it holds int.MaxValue.
    /// </summary>
    protected int _fileCount = 0;
    protected bool _isScore = false;
    protected int _commentCount = 0;
    protected int _dayDownLoadCount = 0;
    /// <summary>
    /// Player file URL built in LoadFlexPaperInfo; its shape depends on PageCount, FileType and
    /// whether VirtualRoot is set, and backslashes are turned into forward slashes as the last
    /// step.
    /// </summary>
    protected string _filePath = string.Empty;
    protected string _fileName = string.Empty;
    /// <summary>
    /// Set from the document title in LoadFlexPaperInfo, which also assigns it to this.Title;
    /// Page_Load later overwrites Page.Title with title2.
    /// </summary>
    protected string title = string.Empty;
    /// <summary>
    /// HTML-decoded description from LoadFlexPaperInfo; Page_Load then strips its whitespace and
    /// passes it to SubStrEx with a limit of 400 for the description meta tag.
    /// </summary>
    protected string desc = string.Empty;
    /// <summary>
    /// Empty for guests; for a logged-in user it becomes "ID;name;score;" with any ';' in the name
    /// changed to a full-width semicolon, so the four fields stay separable.
    /// </summary>
    protected string _userinfo = string.Empty;
    /// <summary>
    /// Breadcrumb HTML built by BindCategory from the document's ancestor categories and written
    /// into Literalnav.
    /// </summary>
    protected string nav = string.Empty;
    /// <summary>
    /// Category suffix set by BindCategory in the form "_Name"; Page_Load prefixes the document
    /// title and strips all whitespace before using it as the page title.
    /// </summary>
    protected string title2 = string.Empty;
    protected ArrayList _arrayList;
    /// <summary>
    /// Four entries filled in LoadFlexPaperInfo: [0] is "1" while full reading is gated and "0"
    /// when it is not, [1] the reading validity days, [2] remaining days or "0", and [3] the
    /// reading cost with the score name, or a paid marker once a valid reading purchase exists.
    /// </summary>
    protected string[] read;
    /// <summary>
    /// Seven entries filled in LoadFlexPaperInfo: [0] show flag, [1] file size text, [2] download
    /// validity days, [3] remaining purchase days or "0", [4] cost with score name, [5] remaining
    /// downloads today and [6] remaining downloads overall, where [5] and [6] read as unlimited
    /// when the level's limit is 0.
    /// </summary>
    protected string[] download;
    /// <summary>
    /// Three entries for free downloads: [0] is "0" when the document cannot be downloaded, [1] the
    /// free downloads left today and [2] the free downloads left in total, each shown as unlimited
    /// when the level's setting is 0 with free download switched on.
    /// </summary>
    protected string[] vip;
    /// <summary>
    /// Only set for file types 6 and 7 when reading is gated and unpaid, IsMakeFreeFlv is off, and
    /// FreePage lies strictly between 0 and Seconds; it then holds FreePage.
    /// </summary>
    protected int _freeSeconds = 0;
    /// <summary>
    /// Document view loaded by FlexPaper.GetFlexPaperViewById; every branch that reads it assigns
    /// it first, and LoadFlexPaperInfo changes some of its fields (FileCount, FreePage, PageIndex,
    /// RepeatID) for display only.
    /// </summary>
    protected FlexPaperInfo FlexPaperEditor;
    /// <summary>
    /// Response.End stops the request by throwing ThreadAbortException, so once a branch has
    /// written its reply, the return statements after it and all later regions are skipped. A post
    /// carrying fields for two regions is handled only by the first matching one.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 页面评分
        // Rating branch. It needs both score and docid; int.Parse throws on a non-numeric value,
        // so a malformed post fails before anything is written.
        if (Request.HttpMethod == "POST" && Request["score"] != null && Request["docid"] != null)
        {

            string score = Request["score"].Trim();
            string docid = Request["docid"].Trim();
             
            IList<BookScoreInfo> list = new List<BookScoreInfo>();
            // Guests skip the lookup and keep an empty list. That makes the next test always true
            // for guests, while a logged-in user inserts a rating only when no earlier rating of
            // theirs for this document exists.
            if (!Global.LoginUser.IsGuest)
            {
                list = BaseDalControl.GetTopListByCondition<BookScoreInfo>(new BookScoreInfo(), 1, string.Format(" UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, int.Parse(docid)), " CreateTime desc ");
            }
            if (list.Count == 0 || Global.LoginUser.IsGuest)
            {
                BookScoreInfo info = new BookScoreInfo();
                info.UserID = Global.LoginUser.ID;
                info.DocID = int.Parse(docid);
                info.Score = int.Parse(score);
                info.CreateTime = DateTime.Now;

                  BaseDalControl.Insert<BookScoreInfo>(info);


                  // The rating bonus goes only to users with a positive ID and only when the
                  // configured bonus parses to more than 0; double.Parse throws if the setting is
                  // not numeric.
                  if (double.Parse(Global.BookScore_GetScore()) > 0 && Global.LoginUser.ID > 0)
                  {
                      // Counts today's type-2 score rows for this user. The SQL datediff by day
                      // against today's "yyyy-MM-dd" string is 0 only for rows created on the
                      // current date.
                      IList<UserScoreInfo> dayList = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), int.MaxValue, string.Format(" UserID='{0}' and Type='{1}'  and datediff(day,createtime , '{2}') = 0   ", Global.LoginUser.ID, 2, DateTime.Now.ToString("yyyy-MM-dd")), "");
                      // Daily cap check: with a limit of 5 and four bonus rows already today, a
                      // fifth is written; with five rows, no bonus and no message are created.
                      if (dayList.Count < Global.BookScore_GetScoreDayLimit())
                      {
                          UserScoreInfo item = new UserScoreInfo();
                          item.UserID = Global.LoginUser.ID;
                          item.RelID = int.Parse(docid);
                          item.Score = double.Parse(Global.BookScore_GetScore());
                          item.CreateTime = DateTime.Now;
                          item.Type = 2;
                          item.Flag = 0;
                          BaseDalControl.Insert<UserScoreInfo>(item);

                          // The document is reloaded by primary key only to put its title into the
                          // notification link p-{docid}.html.
                          FlexPaperInfo book = BaseDalControl.GetObjectByPK<FlexPaperInfo>(int.Parse(docid));
                          MessageInfo msg = new MessageInfo();
                          msg.UserID = 1;
                          msg.Subject = string.Format("{0}获取{1}{2}", "评价资源", double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName());
                          msg.Content = string.Format("您在{3}评价资源【{0}】获取{1}{2}", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, book.Title), double.Parse(Global.BookScore_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                          msg.Flag = 0;
                          msg.IsRead = 0;
                          msg.ToUserIsRead = 1;
                          msg.CreateTime = DateTime.Now;
                          msg.Type = 1;
                          msg.SysType = 2;
                          msg.ToUserID = Global.LoginUser.ID;
                          BaseDalControl.Insert<MessageInfo>(msg);

                          // Both refresh calls come after the score and message rows have been
                          // inserted.
                          Global.GetUsersMsgInfo(true);


                          Global.LoginUserReset();
                      }

                  }
               
            }


            // The reply is the document's average score with one decimal, a semicolon, then the
            // number of ratings, for example "4.5;12". It is sent whether or not a new rating was
            // stored.
            FlexPaperEditor = FlexPaper.GetFlexPaperViewById(int.Parse(docid));
            Response.Write(FlexPaperEditor.BookScore.ToString("N1") + ";" + FlexPaperEditor.ScoreCount);
            Response.End();
        }
        #endregion

        #region 页面评论
        // New-comment branch, keyed on bid and Remark. Because it comes before the paging branch,
        // a post carrying bid, Remark and PageNo is treated as a new comment.
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["Remark"] != null)
        {
            string Text = Request["Remark"].Trim();
            int bid = int.Parse(Request["bid"].Trim());
            // A comment is stored when login is not required or the user is logged in. Otherwise
            // nothing is written, but the reply is still "1".
            if (!Global.IsBookCommentNeedLogin() || !Global.LoginUser.IsGuest)
            {
                // Long text is cut to the configured limit before filtering: with a limit of 200,
                // a 250-character remark keeps its first 200 characters.
                string content = Text.Length > Global.BookCommentLimitCount() ? Text.Substring(0, Global.BookCommentLimitCount()) : Text;

                // Filtering happens before the duplicate check, so the stored comment and the
                // lookup both use the filtered text, with blocked words already replaced.
                content = Global.GetBlackWordRegex(content);

                IList<BookCommentInfo> list = new List<BookCommentInfo>();


                // Skips the insert when this user already posted identical text on this document.
                // Single quotes are doubled so the text stays inside the SQL string literal.
                list = BaseDalControl.GetTopListByCondition<BookCommentInfo>(new BookCommentInfo(), 1, string.Format("  UserID='{0}' and docid='{1}' and  Comment = '{2}' ", Global.LoginUser.ID, bid, content.Replace("'", "''")), " CreateTime desc ");
                    if (list.Count == 0)
                    {
                        string ip = Common.Web.IP.GetIPAddress();
                        BookCommentInfo item = new BookCommentInfo();
                        item.UserID = Global.LoginUser.ID;
                        item.DocID = bid;



                        item.Comment = content;
                        // Flag 0 publishes the comment at once; -2 leaves it waiting when
                        // auto-approval is switched off.
                        item.Flag = Global.IsBookCommentAutoPass() ? 0 : -2;//自动通过审核?
                        item.IsRead = 1;
                        item.IP = ip;
                        item.CreateTime = DateTime.Now;

                        BaseDalControl.Insert<BookCommentInfo>(item);
                    }
                    
                
            }

            // "1" is returned in every case, including when login is required, when the text is a
            // duplicate, and when nothing was stored.
            Response.Write("1");
            Response.End();
        }
        #endregion

        #region 页面评论分页
        // Comment-paging branch. It expects PageNo and pagesize along with bid, and writes nothing
        // but ends the request when comments are disabled.
        if (Request.HttpMethod == "POST" && Request["bid"] != null && Request["PageNo"] != null)
        {
            int CurrentPage = int.Parse(Request["PageNo"].Trim());
            int PageSize = int.Parse(Request["pagesize"].Trim());

            int bid = int.Parse(Request["bid"].Trim());
            if (Global.IsBookComment())
            {
                IList<BookCommentInfo> commentList = FlexPaper.GetBookComment(bid, -1, -1, 0, CurrentPage, PageSize, out _commentCount);

                // Comments are numbered downwards from the total. With 23 comments, page 2 and
                // page size 10, the first row shows 13 and the last shows 4.
                int index = _commentCount - ((CurrentPage - 1) * PageSize);
                StringBuilder sb = new StringBuilder();
                foreach (BookCommentInfo item in commentList)
                {
                    // A null UserName renders the anonymous template with the stored IP. Otherwise
                    // the avatar and name link to u-{UserID}.html.
                    if (item.UserName == null)
                    {
                        sb.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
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
            </table>", item.PicUrl, item.IP, item.UserID, item.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(item.Comment), index);
                    }
                    else
                    {
                        sb.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <a href=""u-{2}.html"" target=""_blank"">
                            <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" /></a>
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        <a href=""u-{2}.html"" target=""_blank"">{1}</a> <span style=""text-transform: capitalize"">{3}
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
            </table>", item.PicUrl, item.UserName, item.UserID.ToString(), item.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(item.Comment), index);
                    }
                    index--;
                }

                // The reply is "count,html". Any ASCII comma inside the HTML is changed to a
                // full-width comma, so the comma after the count is the only one left.
                Response.Write(_commentCount + "," + sb.ToString().Replace(",", "，"));
            }

            Response.End();
        }
        #endregion

        #region 页面查看TIP
        // Purchase-tip branch. It returns "flag|html" describing what reading (the read type) or
        // downloading (types 2 and 3) would cost and whether it can go ahead, without changing any
        // data.
        if (Request.HttpMethod == "POST" && Request["downtip"] != null && Request["docid"] != null)
        {
            //整卷阅读
            string docid = Request["docid"].Trim();
            int type = int.Parse(Request["type"].Trim());

            // IsGuest is tested first, so the loaded user's Status and Flag are read only for
            // logged-in users. A guest, a status of -1 or a nonzero Flag gets the locked-account
            // reply after LogReset2.
            UsersInfo user = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
            if (Global.LoginUser.IsGuest || user.Status == -1 || user.Flag != 0)
            {
                Global.LogReset2();
                Response.Write("0|对不起，您的帐户已经被锁定，请联系管理员！");
                Response.End();
                return;
            }




            string mssage = string.Format(@"
            <div id=""DivDown"" style=""text-align: left; font-size: 12px; width:400px; padding: 10px 10px;word-break:break-all; word-wrap:break-word;""> 
            ");
            // Becomes 1 only on paths where the reading or download can go ahead, either because
            // it is already paid for, free, or affordable. Every other path leaves it 0, and it is
            // written before the '|'.
            int error = 0;




            FlexPaperInfo book = FlexPaper.GetFlexPaperViewById(int.Parse(docid));

            // A missing or deleted document adds only the removal notice; control then drops
            // through to the error label, which closes the div.
            if (book == null || book.Flag == (int)FlexPaperInfo.FlagType.COMMON_STATE_DELETED)
            {
                mssage += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源已经被删除。<br></p>");
            }
            else
            {

                // For file types 6, 7 and 8 the page count shown in the reading branch becomes
                // int.MaxValue.
                if (book.FileType == 7 || book.FileType == 6 || book.FileType == 8)
                {
                    book.FileCount = int.MaxValue;
                }

                UsersInfo userinfo = Global.LoginUser;

                mssage += string.Format(@"
            <div>
                <h3 style=""height: 35px; font-weight:bold; font-size:14px;"">{0}</h3>
            </div>", book.Title);


                bool isBuy = false;


                // list holds at most the newest unrevoked (Flag=0) purchase of any type. A
                // purchase counts as current while the limit minus its age in whole days is 0 or
                // more. With a 30-day limit, a 30-day-old purchase gives 0 and is current, and a
                // 31-day-old one gives -1 and is not. TimeSpan.Days truncates, so 30 days and 23
                // hours counts as 30.
                IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
                if (!Global.LoginUser.IsGuest)
                {
                    if (!Global.LoginUser.IsGuest)
                    {
                        list = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 ", Global.LoginUser.ID, int.Parse(docid)), " CreateTime desc ");
                    }
                    if (list.Count > 0)
                    {
                        int dayCount = (list[0].Type == (int)BookDownLoadInfo.DownLoadType.DownLoadBookType) ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays();
                        int days = dayCount - ((TimeSpan)(DateTime.Now - list[0].CreateTime)).Days;

                        if (days >= 0)
                        {
                            isBuy = true;
                        }
                    }
                }

                //打包的
                if (!isBuy && book.UserID != Global.LoginUser.ID && book.OpenType == (int)FlexPaperInfo.OpenTypeFlag.SELECT_USER)
                {
                    if (!Global.LoginUser.IsGuest)
                    {
                        if (book.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                        {
                            goto ret;
                        }
                    }
                    mssage += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，您没有权限查看或者下载此资源。<br></p>");
                    goto error;
                }
            ret:
                //下载类型
                if (book.DownLoadType == (int)FlexPaperInfo.DownLoadTypeFlag.IS_NOT_DOWN)
                {
                    if (type == 3 || type == 2)
                    {
                        mssage += string.Format(@"<p style=""line-height: 30px;color:#ff1100"">
                        <br>对不起，此资源不允许下载。<br></p>");
                        goto error;
                    }
                }

                //浏览
                if (type == (int)BookDownLoadInfo.DownLoadType.ReadBookType)
                {

                    mssage += string.Format(
                        @"<p style=""line-height: 30px"">
                        文件页数：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文阅读费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ",
                        book.FileCount, book.CostRead, Global.WebSite_ScoreName(), Global.Full_ReadLimitDays());
                    bool isRead = false;
                    // The newest purchase of either type is measured here against the reading
                    // limit, and its remaining days are shown.
                    if (list.Count > 0)
                    {
                        int days = Global.Full_ReadLimitDays() - ((TimeSpan)(DateTime.Now - list[0].CreateTime)).Days;
                        if (days >= 0)
                        {
                            isRead = true;
                            mssage += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文阅读，剩余天数：<span style=""color: #ff1100"">{0}</span></span>。
                        <br />", days);
                        }
                    }
                    if (!isRead)
                    {
                        // Affordability is a plain comparison of the user's score with the reading
                        // cost; an equal balance counts as enough.
                        if (userinfo.Score >= book.CostRead)
                        {
                            //可以购买
                            error = 1;
                            mssage += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", userinfo.Score, Global.WebSite_ScoreName());
                        }
                        else
                        {
                            mssage += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", userinfo.Score, Global.WebSite_ScoreName());
                        }
                    }

                    mssage += string.Format(@"</p>");
                }
                else if (type == 2)//下载
                {
                    mssage += string.Format(
                      @"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ",
                      Global.GetFileSize(book.FileSize), book.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());



                    IList<BookDownLoadInfo> listS = new List<BookDownLoadInfo>();
                    if (!Global.LoginUser.IsGuest)
                    {
                        listS = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, int.Parse(docid)), " CreateTime desc ");
                    }


                    bool isRead = false;

                    // A limit of 0 means unlimited, because each flag needs a positive limit. With
                    // a daily limit of 5 and 5 downloads today, 5 - 5 = 0 sets the flag.
                    bool isDayCompate = Global.LoginUserLevel().DownLoadCount > 0 && (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day) <= 0;//今天是否超过下载次数
                    bool isTotolCompate = Global.LoginUserLevel().TotalDownLoadCount > 0 && (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total) <= 0;//总下载次数

                    if (listS.Count > 0)
                    {
                        int days = Global.Full_DownLoadLimitDays() - ((TimeSpan)(DateTime.Now - listS[0].CreateTime)).Days;
                        if (days >= 0)
                        {
                            isRead = true;
                            // Remaining counts are limit minus used, or the unlimited text when
                            // the level's limit is 0.
                            mssage += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载，剩余天数：<span style=""color: #ff1100"">{0}</span> <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", days, Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : ((Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day) + "")
                            , Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total) + "");

                            // The daily limit is reported before the total limit, so only one
                            // limit message appears even when both are reached.
                            if (isDayCompate)
                            {
                                mssage += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (isTotolCompate)
                            {
                                mssage += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else
                            {
                                error = 1;
                            }
                        }
                    }


                    // With no current purchase, the limits are still checked before the balance,
                    // so a user at a limit is told so even with enough score.
                    if (!isRead)
                    {

                        if (isDayCompate)
                        {
                            mssage += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                        }
                        else if (isTotolCompate)
                        {
                            mssage += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                        }
                        else if (userinfo.Score >= book.Cost)
                        {
                            //可以购买
                            error = 1;
                            mssage += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                        <br />", userinfo.Score, Global.WebSite_ScoreName());
                        }
                        else
                        {
                            mssage += string.Format(@"<p style=""line-height: 30px"">
                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                          <br />
                          <span class=""form-btn downloadBtn21"">
                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                  value=""在线充值"" /></span>  ", userinfo.Score, Global.WebSite_ScoreName());
                        }
                    }
                    // Forces the flag back to 0 whenever the daily-limit flag is set, whatever the
                    // branches above chose.
                    error = isDayCompate || isDayCompate ? 0 : error;

                    mssage += string.Format(@"</p>");
                }
                else if (type == 3)
                {
                    // A daily free allowance of 0 with free download switched on reads as
                    // unlimited. The free counts subtract today's and total downloads from the
                    // level's allowances and are clamped to 0 when negative or when free download
                    // is off.
                    bool isFreeDayCompate = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0;
                    bool isFreeTotolCompate = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0;//总下载次数
                    int freeDayDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                    int freeTotalDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;
                    int dayCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeDayDownLoadCount < 0 ? 0 : freeDayDownLoadCount;
                    int totalCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeTotalDownLoadCount < 0 ? 0 : freeTotalDownLoadCount;

                    // Daily free downloads cannot exceed the total left unless the total is
                    // unlimited. With 3 per day and 1 used, dayCount is 2; with 10 in total and 9
                    // used, totalCount is 1, so dayCount becomes 1.
                    dayCount = dayCount > totalCount && !isFreeTotolCompate ? totalCount : dayCount;

                    // The download is free when the daily allowance is unlimited or at least one
                    // daily free download remains.
                    isFreeDayCompate = isFreeDayCompate || dayCount > 0;

                    mssage += string.Format(
                      @"<p style=""line-height: 30px"">
                        文件大小：{0}&nbsp;&nbsp;&nbsp;<br />
                        全文下载费用：<img src=""images/score.gif"" align=""absmiddle"" /><span style=""color: #ff1100;"">{1}</span>{2}，有效期{3}天。<br />
                        ",
                        Global.GetFileSize(book.FileSize), book.Cost, Global.WebSite_ScoreName(), Global.Full_DownLoadLimitDays());

                    // When free, the message shows the remaining free counts (or unlimited) and
                    // the level name, and no purchase lookup is made.
                    if (isFreeDayCompate)
                    {
                        error = 1;
                        mssage += string.Format(@"<span style=""color:green"">您当前级别为【{2}】,可以免费下载此资源！<br/>当日剩余免费下载次数：<span style=""color: #ff1100"">{0}</span>，总剩余免费下载次数：<span style=""color: #ff1100"">{1}</span></span>。
                        <br />", Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? "不限制" : dayCount.ToString(), Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? "不限制" : totalCount.ToString(), Global.LoginUserLevel().Name);

                    }
                    else
                    {

                        IList<BookDownLoadInfo> listS = new List<BookDownLoadInfo>();
                        if (!Global.LoginUser.IsGuest)
                        {
                            listS = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, int.Parse(docid)), " CreateTime desc ");
                        }


                        bool isRead = false;

                        bool isDayCompate = Global.LoginUserLevel().DownLoadCount > 0 && (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day) <= 0;//今天是否超过下载次数
                        bool isTotolCompate = Global.LoginUserLevel().TotalDownLoadCount > 0 && (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total) <= 0;//总下载次数

                        if (listS.Count > 0)
                        {
                            int dayss = Global.Full_DownLoadLimitDays() - ((TimeSpan)(DateTime.Now - listS[0].CreateTime)).Days;
                            if (dayss >= 0)
                            {
                                isRead = true;
                                mssage += string.Format(@"<span style=""color:green"">您已经购买了此资源的全文下载，剩余天数：<span style=""color: #ff1100"">{0}</span> <br/>
                        当日剩余下载次数：<span style=""color: #ff1100"">{1}</span>，总剩余下载次数：<span style=""color: #ff1100"">{2}</span></span>。
                        <br />", dayss, Global.LoginUserLevel().DownLoadCount == 0 ? "不限制" : ((Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day) + "")
                                    , Global.LoginUserLevel().TotalDownLoadCount == 0 ? "不限制" : (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total) + "");

                                if (isDayCompate)
                                {
                                    mssage += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else if (isTotolCompate)
                                {
                                    mssage += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                                }
                                else
                                {
                                    error = 1;
                                }
                            }
                        }


                        if (!isRead)
                        {

                            if (isDayCompate)
                            {
                                mssage += string.Format(@"<span style=""color:#ff1100"">您当日剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (isTotolCompate)
                            {
                                mssage += string.Format(@"<span style=""color:#ff1100"">您总剩余下载次数为0，不能继续下载了。</span>");
                            }
                            else if (userinfo.Score >= book.Cost)
                            {
                                //可以购买
                                error = 1;
                                mssage += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额充足，可放心购买。
                                        <br />", userinfo.Score, Global.WebSite_ScoreName());
                            }
                            else
                            {
                                mssage += string.Format(@"<p style=""line-height: 30px"">
                                        您账户余额：<span style=""color: #ff1100"">{0}</span>{1}，余额不足，请先充值。<br />
                                          <br />
                                          <span class=""form-btn downloadBtn21"">
                                              <input type=""button"" onclick=""window.open('UserManage/Recharge.aspx');"" class=""form-btn downloadBtn2""
                                                  value=""在线充值"" /></span>  ", userinfo.Score, Global.WebSite_ScoreName());
                            }
                        }
                        error = isDayCompate || isDayCompate ? 0 : error;

                    }

                    mssage += string.Format(@"</p>");


                }
            }
        // Reached by the normal flow and by both goto error jumps. Any '|' inside the HTML is
        // changed to '·', so the only '|' in the reply separates the flag from the message.
        error:
            mssage += string.Format(@"</div>");
            Response.Write(error.ToString() + "|" + mssage.Replace("|", "·"));
            Response.End();
        }
        #endregion

        #region 页面购买处理

        // Purchase-operation branch. For reading it charges the user and credits the owner at
        // once; for types 2 and 3 it only records the outcome in Session, without deducting any
        // score here.
        if (Request.HttpMethod == "POST" && Request["operate"] != null && Request["docid"] != null)
        {
            string docid = Request["docid"].Trim();
            int type = int.Parse(Request["type"].Trim());

            UsersInfo user = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
            if (Global.LoginUser.IsGuest || user.Status == -1 || user.Flag != 0)
            {
                Global.LogReset2();
                Response.Write("0|对不起，您的帐户已经被锁定，请联系管理员！");
                Response.End();
                return;
            }



            FlexPaperInfo book = FlexPaper.GetFlexPaperViewById(int.Parse(docid));
            // _id is set here because the purchase and score rows below are keyed on it.
            _id = int.Parse(docid);
            if (book == null || book.Flag == (int)FlexPaperInfo.FlagType.COMMON_STATE_DELETED)
            {

                Response.Write("0|对不起，此资源已经被删除。");
                Response.End();
                return;
            }

            if (book.FileType == 7 || book.FileType == 6 || book.FileType == 8)
            {
                book.FileCount = int.MaxValue;
            }

            UsersInfo userinfo = Global.LoginUser;

            // ScorePrice is the owner's share factor: a reading cost of 10 with ScorePrice 0.7
            // credits the owner 7.
            double cost = book.ScorePrice;

            bool isBuy = false;


            IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
            if (!Global.LoginUser.IsGuest)
            {
                if (!Global.LoginUser.IsGuest)
                {
                    list = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0  ", Global.LoginUser.ID, _id), " CreateTime desc ");
                }
                if (list.Count > 0)
                {
                    int dayCount = (list[0].Type == (int)BookDownLoadInfo.DownLoadType.DownLoadBookType) ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays();
                    int days = dayCount - ((TimeSpan)(DateTime.Now - list[0].CreateTime)).Days;

                    if (days >= 0)
                    {
                        isBuy = true;
                    }
                }
            }

            //打包的
            if (!isBuy && book.OpenType == (int)FlexPaperInfo.OpenTypeFlag.SELECT_USER)
            {
                if (!Global.LoginUser.IsGuest)
                {
                    if (book.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                    {
                        goto ret;
                    }
                }

                Response.Write("0|对不起，您没有权限查看或者下载此资源。");
                Response.End();
                return;
            }
        ret:
            //下载类型
            if (book.DownLoadType == (int)FlexPaperInfo.DownLoadTypeFlag.IS_NOT_DOWN)
            {
                if (type == 3 || type == 2)
                {

                    Response.Write("0|对不起，此资源不允许下载。");
                    Response.End();
                    return;
                }
            }

            if (type == (int)BookDownLoadInfo.DownLoadType.ReadBookType)
            {
                // Levels with free reading get a "0|" reply telling them to refresh, and no
                // purchase row is written.
                if (Global.LoginUserLevel().IsFreeRead == 1)
                {
                    Response.Write(string.Format("0|您可以免费阅读全文，请刷新页面查看。"));
                    Response.End();
                    return;
                }

                bool isRead = false;
                if (list.Count > 0)
                {
                    // A current purchase of either type, measured against the reading limit, ends
                    // with a "0|" reply that gives the days left instead of charging again.
                    int days = Global.Full_ReadLimitDays() - ((TimeSpan)(DateTime.Now - list[0].CreateTime)).Days;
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
                    // The purchase row is written even when the reading cost is 0. The debit, both
                    // messages and the owner's credit happen only for a positive cost.
                    if (userinfo.Score >= book.CostRead)
                    {
                        //可以购买

                        BookDownLoadInfo info = new BookDownLoadInfo();
                        info.UserID = Global.LoginUser.ID;
                        info.DocID = _id;
                        info.Cost = book.CostRead;
                        info.CreateTime = DateTime.Now;
                        info.Flag = 0;
                        info.Type = (int)BookDownLoadInfo.DownLoadType.ReadBookType;
                        info.ScorePrice = cost;
                        BaseDalControl.Insert<BookDownLoadInfo>(info);



                        if (book.CostRead > 0)
                        {
                            UserScoreInfo item = new UserScoreInfo();
                            item.UserID = Global.LoginUser.ID;
                            item.RelID = _id;
                            // The debit is stored as a negative score row of the reading type.
                            item.Score = -book.CostRead;
                            item.CreateTime = DateTime.Now;
                            item.Type = (int)UserScoreInfo.ScoreType.BookReadTotalType;
                            item.Flag = 0;
                            BaseDalControl.Insert<UserScoreInfo>(item);



                            // Called right after the debit row and again before the reply, so the
                            // final call follows the owner's credit as well.
                            Global.LoginUserReset();

                            MessageInfo msg = new MessageInfo();
                            msg.UserID = 1;
                            msg.Subject = string.Format("{0}消耗{1}{2}", "购买全文阅读", book.CostRead, Global.WebSite_ScoreName());
                            msg.Content = string.Format("您在{3}全文阅读资源【{0}】消耗{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, book.Title), book.CostRead, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            msg.Flag = 0;
                            msg.IsRead = 0;
                            msg.ToUserIsRead = 1;
                            msg.CreateTime = DateTime.Now;
                            msg.Type = 1;
                            msg.SysType = 2;
                            msg.ToUserID = Global.LoginUser.ID;
                            BaseDalControl.Insert<MessageInfo>(msg);
                            
                            Global.GetUsersMsgInfo(true);




                            item = new UserScoreInfo();
                            item.UserID = book.UserID;
                            item.RelID = _id;
                            // Owner credit is cost times ScorePrice: a cost of 10 at 0.7 gives 7,
                            // and at 0 gives 0 while the rows are still written.
                            item.Score = book.CostRead * cost;
                            item.CreateTime = DateTime.Now;
                            item.Type = (int)UserScoreInfo.ScoreType.BookGainReadTotalType;
                            item.Flag = 0;
                            BaseDalControl.Insert<UserScoreInfo>(item);

                            msg = new MessageInfo();
                            msg.UserID = 1;
                            msg.Subject = string.Format("{0}获取{1}{2}", "全文阅读", book.CostRead * cost, Global.WebSite_ScoreName());
                            msg.Content = string.Format("用户【{4}】在{3}全文阅读了您的资源【{0}】，您获取{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", docid, book.Title), book.CostRead * cost, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>", Global.LoginUser.ID, Global.LoginUser.UserName));
                            msg.Flag = 0;
                            msg.IsRead = 0;
                            msg.ToUserIsRead = 1;
                            msg.CreateTime = DateTime.Now;
                            msg.Type = 1;
                            msg.SysType = 2;
                            msg.ToUserID = book.UserID;
                            BaseDalControl.Insert<MessageInfo>(msg);
                        }
                        Global.LoginUserReset();
                        Response.Write(string.Format("1|"));
                        Response.End();
                        return;
                    }
                    else
                    {
                        Response.Write(string.Format("0|您账户余额不足，请先充值。"));
                        Response.End();
                        return;
                    }
                }
            }
            else if (type == 2 || type == 3)//下载
            {
                // The session key "DownLoad_{user}_{doc}" lets repeat requests in the same session
                // get "1|" without any further checks. This handler only tests that the key
                // exists, not its value.
                if (Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] != null)
                {
                    Response.Write(string.Format("1|"));
                    Response.End();
                    return;
                }

                // Same free-download calculation as the tip branch, but here it applies to type 2
                // as well as type 3.
                bool isFreeDayCompate = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0;
                bool isFreeTotolCompate = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0;//总下载次数
                int freeDayDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
                int freeTotalDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;
                int dayCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeDayDownLoadCount < 0 ? 0 : freeDayDownLoadCount;
                int totalCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeTotalDownLoadCount < 0 ? 0 : freeTotalDownLoadCount;

                dayCount = dayCount > totalCount && !isFreeTotolCompate ? totalCount : dayCount;

                isFreeDayCompate = isFreeDayCompate || dayCount > 0;


                if (isFreeDayCompate)
                {
                    // Marks a free download with the value 1.
                    Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 1;
                    Response.Write(string.Format("1|"));
                    Response.End();
                    return;
                }

                IList<BookDownLoadInfo> listS = new List<BookDownLoadInfo>();
                if (!Global.LoginUser.IsGuest)
                {
                    listS = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 0 ", Global.LoginUser.ID, _id), " CreateTime desc ");
                }


                bool isRead = false;

                // A limit of 0 means unlimited; otherwise reaching the limit (remaining 0 or less)
                // refuses the download, checking the daily limit before the total.
                bool isDayCompate = Global.LoginUserLevel().DownLoadCount > 0 && (Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day) <= 0;//今天是否超过下载次数
                bool isTotolCompate = Global.LoginUserLevel().TotalDownLoadCount > 0 && (Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total) <= 0;//总下载次数

                if (listS.Count > 0)
                {
                    // A current Type = 0 purchase within both limits is marked 1 in Session and
                    // answered with "1|".
                    int days = Global.Full_DownLoadLimitDays() - ((TimeSpan)(DateTime.Now - listS[0].CreateTime)).Days;
                    if (days >= 0)
                    {
                        if (isDayCompate)
                        {
                            Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。"));
                            Response.End();
                            return;
                        }
                        else if (isTotolCompate)
                        {
                            Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。"));
                            Response.End();
                            return;
                        }
                        else
                        {
                            isRead = true;
                            Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 1;
                            Response.Write(string.Format("1|"));
                            Response.End();
                            return;
                        }
                    }
                }


                if (!isRead)
                {

                    if (isDayCompate)
                    {
                        Response.Write(string.Format("0|您当日剩余下载次数为0，不能继续下载。"));
                        Response.End();
                        return;
                    }
                    else if (isTotolCompate)
                    {
                        Response.Write(string.Format("0|您总剩余下载次数为0，不能继续下载。"));
                        Response.End();
                        return;
                    }
                    else if (userinfo.Score >= book.Cost)
                    {
                        //可以购买
                        Session["DownLoad_" + Global.LoginUser.ID + "_" + _id] = 0;
                        Response.Write(string.Format("1|"));
                        Response.End();
                        return;
                    }
                    else
                    {
                        Response.Write(string.Format("0|您账户余额不足，请先充值。"));
                        Response.End();
                        return;
                    }
                }

            }

        }

        #endregion


        // The user name is HTML-encoded after its semicolons are replaced, keeping the four-field
        // layout intact.
        if (!Global.LoginUser.IsGuest)
        {
            _userinfo = string.Format("{0};{1};{2};{3}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；")), Global.LoginUser.Score, "");
        }
        // Cleared so the timing lines below start from empty on each request.
        this.labelTime.Text = string.Empty;
   
        if (Request["id"] != null)
        {
            // The id value is decoded before parsing. A value that fails to decode or parse leaves
            // _id at 0 and redirects to tip.aspx.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);

            if (_id == 0)
            {
                Response.Redirect("tip.aspx");
                return;
            }



            // Everything below runs only on the first request, not on postbacks of this page.
            if (!IsPostBack)
            {
                labelTime.Text += string.Format("LoadFlexPaperInfo开始：{0}<br/>", DateTime.Now.ToString());
                LoadFlexPaperInfo();
                labelTime.Text += string.Format("LoadFlexPaperInfo结束：{0}<br/>", DateTime.Now.ToString());
                BindCategory();
                labelTime.Text += string.Format("BindCategory结束：{0}<br/>", DateTime.Now.ToString());

                //获取其他设置
                if (!Global.IsFromPachong())
                {
                    // Both ad controls take the document's category code; this is skipped when
                    // Global.IsFromPachong() is true.
                    AD1.NodeCode = FlexPaperEditor.NodeCode;
                    AD2.NodeCode = FlexPaperEditor.NodeCode;
                }

                if (!Global.IsFromPachong())
                {
                    IList<UserScoreInfo> list = new List<UserScoreInfo>();
                    // Viewing bonus: logged-in users only, and only when the configured value is
                    // positive. Type 33 rows are counted per day against the daily cap.
                    if (!Global.LoginUser.IsGuest && Double.Parse(Global.View_GetScore()) > 0)
                    {
                        list = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), int.MaxValue, string.Format(" UserID='{0}' and Type='{1}'  and datediff(day,createtime , '{2}') = 0   ", Global.LoginUser.ID, 33, DateTime.Now.ToString("yyyy-MM-dd")), "");
                        if (list.Count < Global.View_GetScore_DayCount())
                        {
                            // A document earns the viewing bonus once per user: any earlier
                            // type-33 row for this RelID blocks it, whatever its date.
                            list = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(" UserID='{0}' and RelID='{1}' and Type='{2}'  ", Global.LoginUser.ID, _id, 33), "");
                            if (list.Count == 0)
                            {
                                UserScoreInfo item = new UserScoreInfo();
                                item.UserID = Global.LoginUser.ID;
                                item.RelID = _id;
                                item.Score = double.Parse(Global.View_GetScore());
                                item.CreateTime = DateTime.Now;
                                item.Type = 33;
                                item.Flag = 0;
                                BaseDalControl.Insert<UserScoreInfo>(item);


                                // Reloaded by primary key only for its title in the notification
                                // link.
                                FlexPaperInfo book = BaseDalControl.GetObjectByPK<FlexPaperInfo>(_id);
                                MessageInfo msg = new MessageInfo();
                                msg.UserID = 1;
                                msg.Subject = string.Format("{0}获取{1}{2}", "浏览文档", double.Parse(Global.View_GetScore()), Global.WebSite_ScoreName());
                                msg.Content = string.Format("您在{3}浏览文档【{0}】获取{1}{2}", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, book.Title), double.Parse(Global.View_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                msg.Flag = 0;
                                msg.IsRead = 0;
                                msg.ToUserIsRead = 1;
                                msg.CreateTime = DateTime.Now;
                                msg.Type = 1;
                                msg.SysType = 2;
                                msg.ToUserID = Global.LoginUser.ID;
                                BaseDalControl.Insert<MessageInfo>(msg);

                                Global.GetUsersMsgInfo(true);


                                Global.LoginUserReset();
                            }
                        }
                    }



                    // First page of comments, 10 per page, rendered with the same two templates
                    // and numbering as the paging branch. HiddenTotal carries the total to the
                    // page.
                    int CurrentPage = 1;
                    int PageSize = 10;
                    int bid = _id;
                    if (Global.IsBookComment())
                    {
                        IList<BookCommentInfo> commentList = FlexPaper.GetBookComment(bid, -1, -1, 0, CurrentPage, PageSize, out _commentCount);

                        int index = _commentCount - ((CurrentPage - 1) * PageSize);
                        StringBuilder sb = new StringBuilder();
                        foreach (BookCommentInfo item in commentList)
                        {
                            if (item.UserName == null)
                            {
                                sb.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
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
            </table>", item.PicUrl, item.IP, item.UserID, item.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(item.Comment), index);
                            }
                            else
                            {
                                sb.AppendFormat(@"<div class=""csep""><img src=""images/s.gif"" /></div>
            <table cellpadding=""5"" cellspacing=""5"" width=""100%"">
                <tr>
                    <td rowspan=""2"" width=""70"" valign=""top"" class=""cleft"">
                        <a href=""u-{2}.html"" target=""_blank"">
                            <img onerror=""this.src='images/default_self.gif'"" width=""50"" height=""50"" src=""{0}"" /></a>
                    </td>
                    <td align=""left"" valign=""top"" class=""cuser"">
                        <a href=""u-{2}.html"" target=""_blank"">{1}</a> <span style=""text-transform: capitalize"">{3}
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
            </table>", item.PicUrl, item.UserName, item.UserID.ToString(), item.CreateTime.ToString("yyyy-MM-dd HH:mm"), FormatComment(item.Comment), index);
                            }
                            index--;
                        }

                        this.HiddenTotal.Value = _commentCount.ToString();
                        // Full-width commas match the paging reply, so both sources render the
                        // same text.
                        this.LiteralComment.Text = sb.ToString().Replace(",", "，");
                    }

                }
                //显示标题
                title2 = this.FlexPaperEditor.Title + title2;
                // title2 becomes the document title followed by BindCategory's "_Category" suffix,
                // for example "Report_Finance". Every newline, carriage return and other
                // whitespace character is removed, spaces between words included.
                title2 = Regex.Replace(title2, @"[\n\r\s]", "");
                this.Page.Title = title2;
                HtmlMeta meta = new HtmlMeta();
                meta.Name = "keywords";
                // A null KeyWords becomes an empty keywords meta tag, with all whitespace removed.
                meta.Content = (Regex.Replace((FlexPaperEditor.KeyWords == null ? "" : FlexPaperEditor.KeyWords), @"[\n\r\s]", ""));

                this.Page.Header.Controls.Add(meta);
                desc = (Regex.Replace((desc), @"[\n\r\s]", ""));
                meta = new HtmlMeta();
                meta.Name = "description";
                // desc is stripped of whitespace first, then passed to Common.Text.Tools.SubStrEx
                // with 400 for the description tag.
                meta.Content = Common.Text.Tools.SubStrEx(desc, 400);
                this.Page.Header.Controls.Add(meta);
            }
        }
        else
        {
            // A request without an id goes straight to tip.aspx.
            Response.Redirect("tip.aspx");
        }

    }
    /// <summary>
    /// Returns true for every request when Global.IsHideDesc() is false. Otherwise it returns true
    /// when the lowercased user agent (or "other" when none is sent) contains any non-empty entry
    /// of the comma-separated Global.SpiderList(). Entries are compared as given, so only lowercase
    /// entries can match. Page_Load calls Global.IsFromPachong() rather than this method.
    /// </summary>
    protected bool IsFromPachong()
    {
        if (!Global.IsHideDesc())
        {
            return true;
        }

        string url = HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"]; //如果访问用户代理不存在时，设置浏览者访问标识为：other(其他)
        if (url == null)
        {
            url = "other";
        }
        url = url.ToLower();
        string key = Global.SpiderList();

        string[] keys = key.Split(',');
        bool isCustomProLink = false;
        foreach (string k in keys)
        {
            if (k != string.Empty && url.IndexOf(k) > -1)
            {
                isCustomProLink = true;
                break;
            }
        }
        return isCustomProLink;
    }
    /// <summary>
    /// Encodes the ID with Encrypt.Encode and then URL-encodes the result so it can sit in a query
    /// string; Page_Load reverses the first step with Encrypt.Decode.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }
    private string FormatComment(string comment)
    {
        return Server.HtmlEncode(Server.HtmlDecode(comment)).Replace("@black@", string.Format("<span class='blackwords'>{0}</span>", Global.BlackWordReplaceText()));
    }
    /// <summary>
    /// Walks the category list in the order Global returns it. A category whose NodeCode is a
    /// proper prefix of the document's code adds a breadcrumb link, and an exact match adds the
    /// last link and stops the walk. With document code "001002", category "001" is an ancestor and
    /// "001002" is the match. Ancestors listed after the match are never reached. This needs
    /// FlexPaperEditor to be loaded first.
    /// </summary>
    protected void BindCategory()
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();

        string sBindNodeCode = FlexPaperEditor.NodeCode;
        foreach (BookCategoryInfo item in list)
        {
            if (sBindNodeCode.IndexOf(item.NodeCode) == 0 && item.NodeCode != sBindNodeCode)
            {
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a>&nbsp;&gt;&nbsp;", item.NodeCode, Server.HtmlEncode(item.Title));
                // Ancestors are prefixed to title2, but the exact match on the next branch assigns
                // rather than prefixes, so title2 ends holding only the document's own category.
                title2 = string.Format("_{1}", item.NodeCode, Server.HtmlEncode(item.Title)) + title2;
            }
            else if (item.NodeCode == sBindNodeCode)
            {
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a>", item.NodeCode, Server.HtmlEncode(item.Title));
                title2 = string.Format("_{1}", item.NodeCode, Server.HtmlEncode(item.Title));
                break;
            }

        }

        Literalnav.Text = nav;

    }
    /// <summary>
    /// Loads the document and prepares the page state read by the markup. When
    /// Global.IsFromPachong() is true, only FlexPaperEditor and desc are set and every check below
    /// is skipped. Otherwise it checks access, redirecting to tip.aspx when needed, fills the read,
    /// download and vip arrays, builds _filePath and logs a read row.
    /// </summary>
    private void LoadFlexPaperInfo()
    {
        if (Global.IsFromPachong())
        {
            FlexPaperEditor = FlexPaper.GetFlexPaperViewById(_id);
            desc = Server.HtmlDecode(FlexPaperEditor.Description);
            return;
        }
        FlexPaperEditor = FlexPaper.GetFlexPaperViewById(_id);
        if (Global.LoginUser.IsGuest)
        {
            // Guests have this page's p-{id}.html address stored in Session.
            Session["currentUrl"] = Global.UrlRoot() + "p-" + _id + ".html";
        }
        // Response.Redirect ends the response by default, so later checks never touch a null
        // FlexPaperEditor.
        if (FlexPaperEditor == null)
        {
            Response.Redirect("tip.aspx");
        }

        // Documents not in the normal state are shown only to role 9; for that role the next check
        // sets FreePage to 0, which makes the reading gate below report "0".
        if (FlexPaperEditor.Flag != (int)FlexPaperInfo.FlagType.COMMON_STATE_NORMAL && Global.LoginUser.RoleID != 9)
        {
            Response.Redirect("tip.aspx");
        }

        if (Global.LoginUser.RoleID == 9 && FlexPaperEditor.Flag != (int)FlexPaperInfo.FlagType.COMMON_STATE_NORMAL)
        {
            FlexPaperEditor.FreePage = 0;
        }




        // With FileCount at int.MaxValue, the "FreePage >= FileCount" test below can never make
        // these file types free to read.
        if (FlexPaperEditor.FileType == 7 || FlexPaperEditor.FileType == 6 || FlexPaperEditor.FileType == 8)
        {
            FlexPaperEditor.FileCount = int.MaxValue;
        }

        bool isRead = false;

        IList<BookDownLoadInfo> list = new List<BookDownLoadInfo>();
        if (!Global.LoginUser.IsGuest)
        {
            if (!Global.LoginUser.IsGuest)
            {
                // At most one row, the newest unrevoked purchase. It decides isRead, and the
                // download and reading sections below can only find a purchase if it is this
                // newest row.
                list = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0", Global.LoginUser.ID, _id), " CreateTime desc ");
            }
            if (list.Count > 0)
            {
                int limitDays = (list[0].Type == (int)BookDownLoadInfo.DownLoadType.DownLoadBookType) ? Global.Full_DownLoadLimitDays() : Global.Full_ReadLimitDays();
                int days = limitDays - ((TimeSpan)(DateTime.Now - list[0].CreateTime)).Days;

                if (days >= 0)
                {
                    isRead = true;
                }
            }

            IList<BookmarkInfo> mlist = new List<BookmarkInfo>();
            // A stored bookmark sets the page the reader opens at.
            mlist = BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0   ", Global.LoginUser.ID, _id), "");
            if (mlist.Count > 0)
            {
                FlexPaperEditor.PageIndex = mlist[0].PageIndex;
            }
        }

        //打包的
        if (!isRead && FlexPaperEditor.UserID != Global.LoginUser.ID && FlexPaperEditor.OpenType == (int)FlexPaperInfo.OpenTypeFlag.SELECT_USER)
        {
            if (!Global.LoginUser.IsGuest)
            {
                if (FlexPaperEditor.UserList.IndexOf("," + Global.LoginUser.ID + ",") != -1)
                {
                    goto ret;
                }
            }
            if (FlexPaperEditor.Flag == (int)FlexPaperInfo.FlagType.COMMON_STATE_NORMAL || Global.LoginUser.RoleID != 9)
            {
                Response.Redirect("tip.aspx?uid=" + Server.UrlEncode(Encrypt.Encode(FlexPaperEditor.UserID + "")));
            }


        }
        // read starts as gated ("1") with no remaining days ("0"); the sections below may clear
        // the gate or fill in the paid details.
        ret:
        read = new string[] { "1", Global.Full_ReadLimitDays() + "", "0", FlexPaperEditor.CostRead + Global.WebSite_ScoreName() };




        // Remaining paid downloads: with a daily limit of 5 and 2 used, the day count is 3; with a
        // total limit of 20 and 19 used, it is capped to 1. Negative results are then raised to 0.
        int dayDownLoadCount = Global.LoginUserLevel().DownLoadCount - Global.LoginUser.DownLoadCount_Day;
        int totalDownLoadCount = Global.LoginUserLevel().TotalDownLoadCount - Global.LoginUser.DownLoadCount_Total;
        if (dayDownLoadCount > totalDownLoadCount && Global.LoginUserLevel().TotalDownLoadCount > 0)
        {
            dayDownLoadCount = totalDownLoadCount;
        }

        if (dayDownLoadCount < 0)
        {
            dayDownLoadCount = 0;
        }

        if (totalDownLoadCount < 0)
        {
            totalDownLoadCount = 0;
        }

        download = new string[] { "1", Global.GetFileSize(FlexPaperEditor.FileSize), Global.Full_DownLoadLimitDays() + "", "0", FlexPaperEditor.Cost + Global.WebSite_ScoreName(), (Global.LoginUserLevel().DownLoadCount == 0) ? "不限制" : dayDownLoadCount.ToString(), (Global.LoginUserLevel().TotalDownLoadCount == 0) ? "不限制" : totalDownLoadCount.ToString() };



        // Here the flag tests whether the total free allowance is unlimited, and it serves only to
        // skip the cap on the next lines.
        bool isFreeDayCompate = Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0;
        int freeDayDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadDays - Global.LoginUser.DownLoadCount_Day;
        int freeTotalDownLoadCount = Global.LoginUserLevel().IsFreeDownLoadTotal - Global.LoginUser.DownLoadCount_Total;
        int dayCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeDayDownLoadCount < 0 ? 0 : freeDayDownLoadCount;
        int totalCount = Global.LoginUserLevel().IsFreeDownLoad == 0 || freeTotalDownLoadCount < 0 ? 0 : freeTotalDownLoadCount;

        // Same capping as the handlers: with 2 free downloads left today and 1 in total, dayCount
        // becomes 1 unless the total is unlimited.
        dayCount = dayCount > totalCount && !isFreeDayCompate ? totalCount : dayCount;

        vip = new string[] { "1", Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0 ? "不限制" : dayCount.ToString(), Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0 ? "不限制" : totalCount.ToString() };

        if (FlexPaperEditor.DownLoadType == (int)FlexPaperInfo.DownLoadTypeFlag.IS_NOT_DOWN)
        {
            vip[0] = "0";
        }

        // The paid-download panel is hidden when downloading is barred, when a daily free download
        // remains, or when the daily free allowance is unlimited.
        if (FlexPaperEditor.DownLoadType == (int)FlexPaperInfo.DownLoadTypeFlag.IS_NOT_DOWN || dayCount > 0 || (Global.LoginUserLevel().IsFreeDownLoad == 1 && Global.LoginUserLevel().IsFreeDownLoadDays == 0))
        {
            download[0] = "0";
        }
        else
        {
            IList<BookDownLoadInfo> listDown = new List<BookDownLoadInfo>();
            if (!Global.LoginUser.IsGuest)
            {
                // list has at most one row, so a download purchase is found only when it is the
                // user's newest purchase of this document.
                foreach (BookDownLoadInfo item in list)
                {
                    if (item.Type == (int)BookDownLoadInfo.DownLoadType.DownLoadBookType)
                    {
                        listDown.Add(item);
                        break;
                    }

                }
            }


            if (listDown.Count > 0)
            {
                int days = Global.Full_DownLoadLimitDays() - ((TimeSpan)(DateTime.Now - listDown[0].CreateTime)).Days;
                if (days >= 0)
                {
                    // A current download purchase replaces the "0" with the days left and the cost
                    // with what was actually paid.
                    download[3] = days + "天";
                    download[4] = listDown[0].Cost + Global.WebSite_ScoreName();
                }
            }
        }


        //全文阅读
        if (FlexPaperEditor.IsOnline == 1 || FlexPaperEditor.FreePage == 0 || FlexPaperEditor.FreePage >= FlexPaperEditor.FileCount || Global.LoginUserLevel().IsFreeRead == 1)
        {
            read[0] = "0";
        }
        else
        {

            IList<BookDownLoadInfo> listS = new List<BookDownLoadInfo>();
            // Same one-row list: a reading purchase counts only when it is the newest purchase.
            foreach (BookDownLoadInfo item in list)
            {
                if (item.Type == (int)BookDownLoadInfo.DownLoadType.ReadBookType)
                {
                    listS.Add(item);
                    break;
                }

            }

            if (listS.Count > 0)
            {
                int days = Global.Full_ReadLimitDays() - ((TimeSpan)(DateTime.Now - listS[0].CreateTime)).Days;
                if (days >= 0)
                {
                    read[2] = days + "天";
                    read[3] = "已付费";
                }
            }

        }
        title = FlexPaperEditor.Title;

        this.Title = title;
        desc = Server.HtmlDecode(FlexPaperEditor.Description);
        _fileCount = FlexPaperEditor.FileCount;

        _fileName = FlexPaperEditor.FileName;
        // Built from TempFileName with backslashes turned into slashes, plus its last segment and
        // a page pattern. "docs\abc" gives UrlRoot + "FlexPaper/FileRoot/docs/abc/abc[*,0].swf".
        _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + (FlexPaperEditor.TempFileName).Replace("\\", "/") + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";


        // A non-empty VirtualRoot replaces UrlRoot plus the FileRoot folder as the base of the
        // path.
        if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
        {
            _filePath = FlexPaperEditor.VirtualRoot + (FlexPaperEditor.TempFileName).Replace("\\", "/") + "/" + FlexPaperEditor.TempFileName.Substring(FlexPaperEditor.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";
        }





        if (FlexPaperEditor.PageCount > 1)
        {
            // Multi-page documents use the "[*].swf" pattern inside the TempFileName folder;
            // backslashes are converted at the end of the method.
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/[*].swf";
            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + FlexPaperEditor.TempFileName + "/[*].swf";
            }
        }


        //视频类型
        if (FlexPaperEditor.FileType == 7 || FlexPaperEditor.FileType == 6)
        {

            // For file types 6 and 7 the file is taken from FilePath when it contains ".flv" after
            // its first character. Otherwise the name is derived from FileSize times 3 divided by
            // 5, so 1000 gives "600.flv".
            string filename = "";
            if (FlexPaperEditor.FilePath.ToLower().IndexOf(".flv") > 0)
            {
                filename = FlexPaperEditor.FilePath;
            }
            else
            {
                filename = (FlexPaperEditor.FileSize * 3 / 5) + ".flv";
            }



            // While reading is gated and unpaid, with IsMakeFreeFlv on, a RUNREADY file whose
            // FreePage is between 0 and Seconds switches to FileSize times 3 divided by 7, so 700
            // gives "300.flv". This overrides a name taken from FilePath.
            if (read[0] != "0" && read[3] != "已付费" && Global.IsMakeFreeFlv())
            {
                if (FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds)
                {
                    if (FlexPaperEditor.Status == (int)FlexPaperInfo.StatusFlag.RUNREADY)
                    {
                        filename = (FlexPaperEditor.FileSize * 3 / 7) + ".flv";
                    }

                }

            }
            // With IsMakeFreeFlv off, the same conditions pass FreePage to the page as
            // _freeSeconds and the file name stays unchanged.
            if (read[0] != "0" && read[3] != "已付费" && !Global.IsMakeFreeFlv())
            {
                if (FlexPaperEditor.FreePage > 0 && FlexPaperEditor.FreePage < FlexPaperEditor.Seconds && FlexPaperEditor.Status == (int)FlexPaperInfo.StatusFlag.RUNREADY)
                {
                    _freeSeconds = FlexPaperEditor.FreePage;
                }

            }




            // The path for file types 6 and 7 is rebuilt from scratch, replacing any swf path set
            // above.
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + (FlexPaperEditor.TempFileName) + "/" + filename;

     
            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + (FlexPaperEditor.TempFileName) + "/" + filename;
            }
        }

        if (FlexPaperEditor.FileType == 8)
        {
            // File type 8 uses FilePath directly inside the TempFileName folder.
            _filePath = Global.UrlRoot() + "FlexPaper/FileRoot/" + (FlexPaperEditor.TempFileName) + "/" + FlexPaperEditor.FilePath;


            if (FlexPaperEditor.VirtualRoot != null && FlexPaperEditor.VirtualRoot != "")
            {
                _filePath = FlexPaperEditor.VirtualRoot + (FlexPaperEditor.TempFileName) + "/" + (FlexPaperEditor.FilePath);
            }
        }

        // The only conversion of backslashes for the paths built from the raw TempFileName and
        // FilePath.
        _filePath = _filePath.Replace("\\", "/");
        // A read row is inserted on every first load that reaches this point, guests included
        // under their ID.
        BookReadInfo readInfo = new BookReadInfo();
        readInfo.UserID = Global.LoginUser.ID;
        readInfo.DocID = _id;
        readInfo.Cost = 0;
        readInfo.CreateTime = DateTime.Now;
        readInfo.Flag = 0;
        BaseDalControl.Insert<BookReadInfo>(readInfo);




        // RepeatID is 1 when the logged-in user has already rated this document and 0 for guests
        // and users who have not.
        int isRepeat = 0;
        if (!Global.LoginUser.IsGuest)
        {
            IList<BookScoreInfo> listScore = new List<BookScoreInfo>();
            listScore = BaseDalControl.GetTopListByCondition<BookScoreInfo>("BookScore", 1, string.Format(" Docid='{1}' and UserID='{0}'  ", Global.LoginUser.ID, _id), " CreateTime desc ");
            if (listScore.Count > 0)
            {
                isRepeat = 1;
            }
        }




        FlexPaperEditor.RepeatID = isRepeat;
        // The related-documents control receives the keywords, CID, document ID and category code.
        this.BookRel1.KeyWords = FlexPaperEditor.KeyWords;


        BookRel1.CID = FlexPaperEditor.CID;
        BookRel1.BID = FlexPaperEditor.ID;
        BookRel1.NodeCode = FlexPaperEditor.NodeCode;




        string filter = " Flag=0 ";
       
   
        IList<FlexPaperInfo> newBook24List = new List<FlexPaperInfo>();

        // The 24 newest documents by ID that have Flag 0 and either status 1 or isonline 1, bound
        // to the repeater.
        newBook24List = BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), "book", 24, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", filter), " ID desc ");


        this.rpFlexPaper.DataSource = newBook24List;
        this.rpFlexPaper.DataBind();

        // The contents tree is built only for documents whose status is ZIPED and that are online.
        if (FlexPaperEditor.Status == (int)FlexPaperInfo.StatusFlag.ZIPED && FlexPaperEditor.IsOnline == 1)
        {
            LoadFunctions(FlexPaperEditor.FileName, FlexPaperEditor.ID);
        }
    }
    /// <summary>
    /// Adds a root node named after the file and fills it from the stored contents rows for this
    /// document, ordered by nodecode. With no rows the tree keeps only the root, and the expand
    /// depth, image set and line settings below are not applied.
    /// </summary>
    protected void LoadFunctions(string filename, int docid)
    {
        TreeNode rootNode = new TreeNode(filename);
        rootNode.SelectAction = TreeNodeSelectAction.Expand;
        tvMenus.Nodes.Add(rootNode);

        IList<BookZipMuluInfo> ZipMuluList = BaseDalControl.GetTopListByCondition<BookZipMuluInfo>(new BookZipMuluInfo(), "BookZipMulu", int.MaxValue, string.Format("docid= {0} ", docid), " nodecode asc ");
        if (ZipMuluList == null || ZipMuluList.Count == 0)
        {
            return;
        }

        LoadFuncTree(string.Empty, rootNode.ChildNodes, ZipMuluList);

        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }
    /// <summary>
    /// Contents codes grow by five characters per level. An empty parent code selects codes of
    /// length 5, and a parent like "00001" selects codes that start with it and are exactly 10
    /// long, such as "0000100003". Each call scans the whole list and recurses once per child, so
    /// the work grows with the number of nodes times the number of rows.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookZipMuluInfo> list)
    {
        ArrayList tempList = new ArrayList();
        string _nodecode = nodecode;
        foreach (BookZipMuluInfo item in list)
        {
            if (nodecode == string.Empty && item.NodeCode.Length == 5)
            {
                tempList.Add(item);
            }
            if (nodecode != string.Empty)
            {
                // IndexOf(...) == 0 acts as a prefix test, and the length check limits matches to
                // direct children.
                if (item.NodeCode.IndexOf(_nodecode) == 0 && item.NodeCode.Length == _nodecode.Length + 5)
                {
                    tempList.Add(item);
                }
            }
        }

        if (tempList.Count == 0)
        {
            return;
        }
        TreeNode tn = null;
        foreach (BookZipMuluInfo item in tempList)
        {
            tn = new TreeNode(item.Title);
            tn.SelectAction = TreeNodeSelectAction.Expand;

            nodes.Add(tn);
            LoadFuncTree(item.NodeCode, tn.ChildNodes, list);

        }

    }

    /// <summary>
    /// Returns the user's folders as "id:name" pairs joined by '|', cached in Session under a key
    /// that does not include userid, so the first result is returned for any userid later in the
    /// session.
    /// </summary>
    public string GetBookFolder(int userid)
    {
        if (Session["BookFolderInfo"] != null)
        {
            return Session["BookFolderInfo"].ToString();
        }

        IList<BookFolderInfo> list = new List<BookFolderInfo>();

        list = BaseDalControl.GetTopListByCondition<BookFolderInfo>(new BookFolderInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", userid), " CreateTime ");
        string info = string.Empty;
        foreach (BookFolderInfo item in list)
        {
            info += string.Format("{0}:{1}|", item.ID, item.Name);
        }

        // A user with no folders gets a default folder created. The value Insert returns is used
        // as its ID, so the result is a single "id:name" pair.
        if (info == string.Empty)
        {
            string name = "默认文件夹";
            BookFolderInfo bookFolder = new BookFolderInfo();
            bookFolder.UserID = userid;
            bookFolder.Name = name;
            bookFolder.CreateTime = DateTime.Now;
            bookFolder.Flag = 0;
            bookFolder.IsDefault = 0;
            int folderID = BaseDalControl.Insert<BookFolderInfo>(bookFolder);
            info = string.Format("{0}:{1}", folderID, name);
        }
        else
        {
            // Removes the trailing separator: "3:A|7:B|" becomes "3:A|7:B".
            info = info.TrimEnd('|');
        }


        Session["BookFolderInfo"] = info;
        return info;
    }
}
