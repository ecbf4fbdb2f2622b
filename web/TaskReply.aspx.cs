/*
 * Shows the task-help post named by the id query value, counts the view, and lists the post's
 * comments with paging, each comment followed by its replies. Page_Load sets _id and newsInfo
 * before any postback event runs, and the handlers depend on both. Comments are type 6 UserMessage
 * rows whose RelID is the post id; replies are type -1 rows whose RelID is the comment id. The
 * handlers add and delete comments and replies, record likes, toggle a reply box, and let the
 * post's owner accept an answer, which debits the owner, credits the answerer and sends each of
 * them a system message.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dalrizo.WebControls;
using LogicLayer.DAL;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class TaskReply : System.Web.UI.Page
{
    /// <summary>
    /// The post id from the query string; 0 means it was missing or not numeric.
    /// </summary>
    protected int _id = 0;
    /// <summary>
    /// The type value used to filter both the category list and the recommended posts.
    /// </summary>
    protected int _ctype = 1;
    protected NewsInfo newsInfo;
    protected NewsCategoryInfo cinfo;


    protected void Page_Load(object sender, EventArgs e)
    {
        // Stored on every request, postbacks included.
        Session["currentUrl_r"] = Request.RawUrl;  // 用于登录

        // Without an id nothing is loaded, newsInfo stays null and no list is bound.
        if (Request["id"] != null)
        {
            // TryParse leaves _id at 0 for non-numeric input, and the next check sends that case
            // to the list page.
            int.TryParse(Request.QueryString["id"], out _id);

            if (_id == 0)
            {
                Response.Redirect("task-0-1.html");
                return;
            }

            // 获取这条数据以生成title与set head data
            IList<NewsInfo> _list = HostControler.BaseDalControl.GetTopListByCondition2<NewsInfo>("newsview", 1, "newsid = '" + _id + "'", "");

            // An id with no matching row in newsview is also redirected.
            if (_list.Count == 0)
            {
                Response.Redirect("task-0-1.html");
                return;
            }

            newsInfo = _list[0];

            Title = newsInfo.NewsTitle + "_任务求助";


            // 增加浏览计数
            LogicLayer.Model.NewsInfo newsinfo = new NewsInfo();
            // This runs outside the IsPostBack check, so every postback also adds one to
            // ReadCount. Update receives a new NewsInfo that carries only the id and the new
            // count.
            newsinfo.NewsID = newsInfo.NewsID;
            newsinfo.ReadCount = newsInfo.ReadCount + 1;
            HostControler.BaseDalControl.Update<NewsInfo>(newsinfo);


            // 分页计算
            AspNetPager2.RecordCount = Server.HtmlDecode(newsInfo.NewsContent).Replace("@black@", Global.BlackWordReplaceText()).Replace("_ueditor_page_break_tag_", "î").Split('î').Length;


            // Below this point binding happens only on the first GET; on postbacks the handlers
            // call BindFlexPapers or bind a nested reply list themselves.
            if (!Page.IsPostBack)
            {
                // 在当页加载评论op
                IList<NewsCategoryInfo> newsCategoryInfo = new List<NewsCategoryInfo>();
                // Takes the categories with Flag 0 and type _ctype in ascending sequence; passing
                // Int32.MaxValue as the count takes all of them.
                newsCategoryInfo = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), Int32.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");
                Repeater1.DataSource = newsCategoryInfo;
                Repeater1.DataBind();

                // 获取评论
                BindFlexPapers();

                // 推荐新任务
                string sql = String.Format("select top 10 * from newsview where newsflag = 0 and type = '{1}' order by NewsID desc", newsInfo.UserID, _ctype);
                // The ten newest posts with newsflag 0 and type _ctype.
                DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                Repeater2.DataSource = dt;
                Repeater2.DataBind();


                // Status 1 marks a post whose answer was accepted; MsgID then holds the accepted
                // comment id, set by the "setright" command.
                if (newsInfo.Status == 1)
                {
                    // 绑定最佳答案
                    sql = String.Format("select * from UserMessageView where id = '{0}'", newsInfo.MsgID);
                    dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                    Repeater3.DataSource = dt;
                    Repeater3.DataBind();
                }
            }

        }

    }

    /// <summary>
    /// 获取评论
    /// </summary>
    protected void BindFlexPapers()
    {
        string orderBy = @"ID DESC";
        // Top-level comments on this post are type 6 rows whose RelID is _id. Replies, which are
        // type -1, are loaded per row in rpList_ItemDataBound.
        string condition = String.Format("where Flag = 0  and RelID = '{0}' and type=6 ", _id);
        AspNetPager1.PageSize = 10;
        int recordCount = 0;
        // StartRecordIndex comes from the pager's current page and the page size of 10 set just
        // above. recordCount is filled by reference with the total for the pager.
        var table = Message.GetTableInfo(condition, "UserMessageView", orderBy, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordCount);
        AspNetPager1.RecordCount = recordCount;
        DataList2.DataSource = table;
        DataList2.DataBind();
    }

    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Runs for each bound row. Rows without these controls, such as headers or footers, are
        // skipped by the null check.
        Repeater dtlDataName = e.Item.FindControl("DataList3") as Repeater;
        HiddenField hdnID_c = e.Item.FindControl("hdnID_c") as HiddenField;
        if (dtlDataName == null || hdnID_c == null)
            return;

        int relID;
        // The row's hidden field holds the comment id; a non-numeric value skips the row.
        if (!int.TryParse(hdnID_c.Value, out relID))
            return;

        // Replies are ordered by ascending ID, oldest first, unlike the comment list, which is
        // newest first.
        string sql = String.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-1 order by ID", relID);
        DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
        dtlDataName.DataSource = dt;
        dtlDataName.DataBind();
    }

    /// <summary>
    /// 赞,评论
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void repList_DataCommand(object source, RepeaterCommandEventArgs e)
    {
        // Guests are sent to the login page before any command is handled.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }

        Repeater dtlDataName = e.Item.FindControl("DataList3") as Repeater;
        HiddenField hdnID_c = (HiddenField)e.Item.FindControl("hdnID_c");
        HiddenField hiddenUserID = (HiddenField)e.Item.FindControl("hiddenUserID");
        PlaceHolder ph = (PlaceHolder)e.Item.FindControl("ph1");
        HtmlTextArea textareaComment = (HtmlTextArea)e.Item.FindControl("textareaComment1");
        Literal literalZan = (Literal)e.Item.FindControl("LiteralZan");
        LinkButton btnReply = (LinkButton)e.Item.FindControl("LinkButton1");

        // Convert.ToInt32 throws if CommandArgument is not numeric. In most commands it is the id
        // of the comment acted on.
        Int32 _id = System.Convert.ToInt32(e.CommandArgument);
        if (e.CommandName == "del")
        {
            // 删除评论op
            string sql = String.Format("delete UserMessage  where id = '{0}'", _id);
            // The row is removed by id alone, and the comment list is then rebound.
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            BindFlexPapers();

            return;
        }
        else if (e.CommandName == "zan")
        {
            // 赞op
            // 获取这条数据的赞
            LogicLayer.Model.UserMessageInfo userMessageInfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UserMessageInfo>(int.Parse(hdnID_c.Value));

            // Wrapping both sides in commas matches whole ids only. With ZanList ",12,5", user 2
            // checks ",2," against ",,12,5," and finds no match, while user 5 matches ",5,".
            if (("," + userMessageInfo.ZanList + ",").IndexOf("," + Global.LoginUser.ID + ",") == -1)
            {
                // 如果此用户没有赞过此评论
                string sql = String.Format("update UserMessage set zan = zan+1,zanlist = (isnull(zanlist,'') + ',{1}') where id = '{0}' ", _id, Global.LoginUser.ID);
                // The update adds one to zan and appends a comma and the user id to zanlist,
                // treating NULL as empty. The count shown is the loaded value plus one; nothing is
                // rebound.
                HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

                // 前台显示赞数
                literalZan.Text = (userMessageInfo.Zan + 1).ToString();
            }
            else
            {
                // The script is registered on UpdatePanel1 so the alert runs after a partial
                // postback.
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "alert1", "alert('您已经赞同了此评论！')", true); 

            }
        }
        else if (e.CommandName == "reply")
        {
            // 回复op

            if (!ph.Visible)
            {
                // Toggles the reply box for this row only, and flips the button text to match.
                btnReply.Text = "取消回复";
                ph.Visible = true;
            }
            else
            {
                btnReply.Text = "回复";
                ph.Visible = false;
            }
        }
        else if (e.CommandName == "setright")
        {
            // 给予悬赏,设为正确答案

            if (Global.LoginUser.ID == newsInfo.UserID && newsInfo.Status == 0)
            {
                // Only the post's owner can accept an answer, and only while Status is 0;
                // otherwise this command does nothing.
                Global.LoginUserReset();


                // The balance checked depends on ScoreType: Score by default, or giveScore when
                // ScoreType is 1.
                double _totalScore = Global.LoginUser.Score;
                if (newsInfo.ScoreType == 1)
                {
                    _totalScore = Global.LoginUser.giveScore;
                }


                // For example, a reward of 20 against a balance of 15 shows the alert and sends
                // the browser to the recharge page, and nothing is written.
                if (_totalScore < newsInfo.Score)
                {
                    ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "alert1", "alert('您的帐户余额不足，无法给予对方悬赏，请先充值！');window.location.href='UserManage/Recharge.aspx';", true);

                    return;
                }



                // 设置正式答案
                _totalScore = newsInfo.Score;  // 支付的知道币或RMB币
                // hiddenUserID holds the answer author's user id, and that user receives the
                // reward. int.Parse throws if the field is empty or not numeric.
                int _userID = int.Parse(hiddenUserID.Value);

                // MsgID now points at the accepted comment. Status 1 blocks a second acceptance
                // and makes Page_Load bind the best answer.
                NewsInfo _inews = new NewsInfo();
                _inews.NewsID = newsInfo.NewsID;
                _inews.MsgID = _id;
                _inews.Status = 1;
                _inews.MsgReplyDate = System.DateTime.Now;
                HostControler.BaseDalControl.Update<NewsInfo>(_inews);


                // 给予悬赏
                LogicLayer.Model.UserScoreInfo userScoreInfo = new LogicLayer.Model.UserScoreInfo();
                // The two score rows use the same amount with opposite signs: type 51 here debits
                // the owner, and type 50 below credits the answerer. A reward of 20 gives -20 and
                // +20.
                userScoreInfo.UserID = Global.LoginUser.ID;  // 给钱的，作者扣钱
                userScoreInfo.RelID = newsInfo.NewsID;
                userScoreInfo.Score = -_totalScore;
                userScoreInfo.CreateTime = System.DateTime.Now;
                userScoreInfo.Type = 51; // 任务求助的悬赏
                userScoreInfo.Flag = 0;

                HostControler.BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);


                Global.LoginUserReset();


                // 产生系统消息提示该付出悬赏
                string reslut;
                // ScoreType 0 uses the site's score name as the unit; any other value uses 元.
                if (newsInfo.ScoreType == 0)
                {
                reslut = Global.WebSite_ScoreName();  // 结果是‘知道币’
                } else 
                {
                reslut = "元"; // 结果是RMB币
                }
                LogicLayer.Model.MessageInfo Message = new LogicLayer.Model.MessageInfo();
                // UserID 1 is used as the sender of the system message, and ToUserID is the
                // recipient, here the owner.
                Message.UserID = 1;
                Message.Subject = String.Format("{0}付出{1}{2}", "任务求助确认悬赏", _totalScore, reslut);
                // The placeholders are {0} a link to the post, {1} the amount, {2} the unit and
                // {3} the current time.
                Message.Content = String.Format("您在{3}任务求助确认悬赏【{0}】付出{1}{2}。", String.Format("<a href='../t-{0}.html' target='_blank'>{1}</a>", newsInfo.NewsID, newsInfo.NewsTitle), _totalScore, reslut, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                Message.Flag = 0;
                Message.IsRead = 0;
                Message.ToUserIsRead = 1;
                Message.CreateTime = System.DateTime.Now;
                Message.Type = 1;
                Message.SysType = 2;
                Message.ToUserID = Global.LoginUser.ID;
                HostControler.BaseDalControl.Insert<MessageInfo>(Message);

                // 消息提醒
                Global.GetUsersMsgInfo(true);

                // 给予悬赏
                userScoreInfo = new LogicLayer.Model.UserScoreInfo();
                // The credit goes to _userID, which was read from the row of the answer.
                userScoreInfo.UserID = _userID;
                userScoreInfo.RelID = newsInfo.NewsID;
                userScoreInfo.Score = _totalScore;
                userScoreInfo.CreateTime = System.DateTime.Now;
                userScoreInfo.Type = 50; // 任务求助赏金
                userScoreInfo.Flag = 0;
                HostControler.BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);


                // 产生系统消息提示该对方获得得悬赏
                Message = new LogicLayer.Model.MessageInfo();
                Message.UserID = 1;
                Message.Subject = String.Format("{0}{1}{2}", "任务求助获得悬赏", _totalScore, reslut);
                Message.Content = String.Format("任务发布者在{3}确认任务求助悬赏【{0}】获得{1}{2}。", String.Format("<a href='../t-{0}.html' target='_blank'>{1}</a>", newsInfo.NewsID, newsInfo.NewsTitle), _totalScore, reslut, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                Message.Flag = 0;
                Message.IsRead = 0;
                Message.ToUserIsRead = 1;
                Message.CreateTime = System.DateTime.Now;
                Message.Type = 1;
                Message.SysType = 2;
                // This second message goes to the answerer rather than the owner.
                Message.ToUserID = _userID;
                HostControler.BaseDalControl.Insert<MessageInfo>(Message);


                Global.LoginUserReset();


                // 页面脚步提示操作成功
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "alert1", "alert('设置答案成功！');window.location.href='t-" + newsInfo.NewsID + ".html';", true);

                // The registered script sends the browser to the post's page, which then loads
                // with Status 1 and shows the accepted answer.
                return;

            }
        }
        else if (e.CommandName == "ping")
        {
            // 放置评论op

            string msg = Common.Text.Tools.SqlNoHtml_Email(textareaComment.Value);
            // The text is cut to 500 characters before trimming, apostrophe removal and the
            // blacklist filter.
            msg = msg.Length > 500 ? msg.Substring(0, 500) : msg;
            msg = Global.GetBlackWordRegex(msg.Trim().Replace("'", ""));

            int relID;
            // The id of the comment being replied to; a non-numeric value leaves 0.
            int.TryParse(hdnID_c.Value, out relID);

            IList<UserMessageInfo> _list = new List<UserMessageInfo>();
            // Looks for an identical reply by the same user to the same comment created today. The
            // range runs from today's date to tomorrow's date, so any time on day D falls between
            // D and D+1. The stored message is compared with the HTML-encoded text.
            _list = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage", 1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = -1 and CreateTime Between '{3}' and '{4}'  
                ", relID, Global.LoginUser.ID, Server.HtmlEncode(msg), System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");



            // A reply is stored only when no such match exists, so a repeated submit on the same
            // day is dropped without notice.
            if (_list.Count == 0)
            {
                UserMessageInfo userMessageInfo = new UserMessageInfo();

                userMessageInfo.UserID = Global.LoginUser.ID;
                // Convert.ToInt32 throws on an empty or non-numeric value, whereas relID above
                // falls back to 0.
                userMessageInfo.RelID = Convert.ToInt32(hdnID_c.Value);  // rpitem里的评论ID
                userMessageInfo.FromUserID = Global.LoginUser.ID;       // 评论人
                userMessageInfo.CreateTime = System.DateTime.Now;
                userMessageInfo.Message = msg;                          // 评论内容
                userMessageInfo.Flag = 0;
                userMessageInfo.Type = -1; // 指定为“回复评论”

                HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessageInfo);


                // 在顶部，在评论里面评论一下就不用了
                if (Global.LoginUser.ID != newsInfo.UserID) // 投稿人不用顶自己的问题
                {
                    NewsInfo inews = new NewsInfo();
                    inews.NewsID = newsInfo.NewsID;
                    // IsTop is set only when someone other than the post's author replies.
                    inews.IsTop = 1;
                    HostControler.BaseDalControl.Update<NewsInfo>(inews);
                }


                // 重新绑定评论
                textareaComment.Value = "";

                // Only this comment's reply list is rebound; the top-level comment list is left as
                // it is.
                string sql = String.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-1 order by ID", relID);
                DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                dtlDataName.DataSource = dt;
                dtlDataName.DataBind();
            }
        }

    }

    /// <summary>
    /// 回复评论
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void repList_ItemCommand2(object source, RepeaterCommandEventArgs e)
    {
        // Handles commands from reply rows; only "del" is acted on, and other command names are
        // ignored.
        Int32 _id = System.Convert.ToInt32(e.CommandArgument);
        if (e.CommandName == "del")
        {
            string sql = String.Format("delete UserMessage  where id = '{0}'", _id);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            // Rebinds the top-level comment list after the delete.
            BindFlexPapers();
        }
    }

    /// <summary>
    /// A page change on this pager moves StartRecordIndex, which BindFlexPapers reads.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

    /// <summary>
    /// This pager's page count was set in Page_Load, yet a page change here also only rebinds the
    /// comment list.
    /// </summary>
    protected void AspNetPager2_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }





    // 最后发布评论
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        // Guests are sent to the login page before anything is posted.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }

        // Blank input posts nothing but still rebinds the list.
        if (textareaComment.Value.Trim() == string.Empty)
        {
            BindFlexPapers();
            return;
        }


        // The same cleaning as for a reply: trim, cut to 500 characters, remove apostrophes, then
        // apply the blacklist filter.
        string msg = Common.Text.Tools.SqlNoHtml_Email(textareaComment.Value.Trim());
        msg = msg.Length > 500 ? msg.Substring(0, 500) : msg;
        msg = Global.GetBlackWordRegex(msg.Trim().Replace("'", ""));

        IList<UserMessageInfo> _list = new List<UserMessageInfo>();
        // The same-day duplicate check used for replies, applied here to type 6 comments on this
        // post.
        _list = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage", 1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = 6 and CreateTime Between '{3}' and '{4}'  
                ", _id, Global.LoginUser.ID, Server.HtmlEncode(msg), System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");



        if (_list.Count == 0)
        {
            UserMessageInfo userMessageInfo = new UserMessageInfo();

            userMessageInfo.UserID = Global.LoginUser.ID;
            // RelID is the post id, so BindFlexPapers picks the new comment up.
            userMessageInfo.RelID = _id;    // 当前的id
            userMessageInfo.FromUserID = Global.LoginUser.ID;
            userMessageInfo.CreateTime = System.DateTime.Now;
            userMessageInfo.Message = msg;
            userMessageInfo.Flag = 0;
            userMessageInfo.Type = 6; // 发布评论
            HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessageInfo);


            // A comment by the post's own author does not set IsTop.
            if (Global.LoginUser.ID != newsInfo.UserID) // 投稿人不用顶自己的问题
            {
                // 在顶部
                NewsInfo inews = new NewsInfo();
                inews.NewsID = newsInfo.NewsID;
                inews.IsTop = 1;
                HostControler.BaseDalControl.Update<NewsInfo>(inews);
            }


            // 重新绑定答案
            textareaComment.Value = "";
        }

        // The list is rebound whether or not a row was inserted.
        BindFlexPapers();
    }

}
