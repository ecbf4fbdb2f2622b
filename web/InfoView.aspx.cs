/*
 * Shows one news item chosen by the id query value, with its paged top-level comments, nested
 * replies, and up to 10 items from the same category. Page_Load loads the item, fills in and saves
 * missing keywords, and counts content pages for AspNetPager2. On first load it binds comments and
 * the related list. Top-level comments are UserMessage rows with Type 16 and RelID equal to the
 * news id. Replies use Type -16, with RelID set to the parent comment's id. rpList_ItemDataBound
 * binds replies for each comment row, and repList_DataCommand handles delete, like, reply-box
 * toggling and posting replies.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using System.Web.Configuration;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

using HostControler;
using Wuqi.Webdiyer;

public partial class InfoView : System.Web.UI.Page
{
    /// <summary>
    /// News id from the query string; 0 when it is missing or not a number.
    /// </summary>
    protected int _id;
    protected NewsInfo newsInfo;
    protected NewsCategoryInfo cinfo;
    protected int _ctype;
    protected void Page_Load(object sender, EventArgs e)
    {

        // Remembers the current URL in session for guests; member.aspx.cs reads
        // Session["currentUrl"] into its url field.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
        }
        if (Request["id"] != null)
        {
            Int32.TryParse(Request.QueryString["id"], out _id);
            // Zero covers both an id of 0 and a value TryParse rejects; both go back to the list
            // page.
            if (_id == 0)
            {
                Response.Redirect("info-0-1.html");
                return;
            }

            // Reads at most one row whose newsid matches.
            IList<NewsInfo> list= HostControler.BaseDalControl.GetTopListByCondition2< NewsInfo>("newsview",1,"newsid = '"+_id+"'","");
            
            if (list.Count==0 )
            {
                Response.Redirect("info-0-1.html");
                return;
            }

              newsInfo = list[0];

            this.Title = newsInfo.NewsTitle + "_" +Global.NewsName();  

            // When Keywords is null or empty, Global.GetKeywords derives keywords from the title.
            // newsInfo2 carries only NewsID and Keywords, and the loaded item gets the same
            // keywords so this request shows them.
            if ((newsInfo.Keywords??"") =="")
            {
                NewsInfo newsInfo2 = new NewsInfo();
                newsInfo2.NewsID = newsInfo.NewsID;
                newsInfo2.Keywords = Global.GetKeywords(newsInfo.NewsTitle);
                newsInfo.Keywords  = newsInfo2.Keywords;
                HostControler.BaseDalControl.Update<NewsInfo>(newsInfo2);
            }

            // Counts content pages: decode the HTML, replace the @black@ marker, turn each
            // page-break tag into one separator character, then split. Two break tags give 3
            // segments, and content without one gives 1.
            AspNetPager2.RecordCount = (Server.HtmlDecode(newsInfo.NewsContent).Replace("@black@", Global.BlackWordReplaceText()).Replace("_ueditor_page_break_tag_","î")).Split('î').Length;
            if (!Page.IsPostBack)
            {

                BindFlexPapers();
                // Up to 10 items from the same category with newsflag 0, ordered by orderid and
                // then newest CreateDate; the current item can be among them.
                string sqlComm = string.Format("select top 10 * from newsview where newsflag = 0  and CategoryID = '{0}'    order by orderid,CreateDate desc", newsInfo.CategoryID, _ctype);
                DataTable newsDataTable = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sqlComm));
                Repeater2.DataSource = newsDataTable;
                Repeater2.DataBind();
            }
        }
    }
    
    /// <summary>
    /// Binds one page of top-level comments from UserMessageView into DataList2, newest ID first
    /// and ten per page. The start index comes from AspNetPager1, and the total returned through
    /// ref sets its RecordCount.
    /// </summary>
    protected void BindFlexPapers()
    {
        String sortExpression = "ID DESC";
      
        String searchText = string.Format("where Flag = 0  and RelID = '{0}' and type=16 ", this._id);
       
        AspNetPager1.PageSize = 10;
        
        int recordCount = 0;
        DataTable dataTable = LogicLayer.BLL.Message.GetTableInfo(searchText, "UserMessageView", sortExpression, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordCount);
     

        AspNetPager1.RecordCount = recordCount;

        DataList2.DataSource = dataTable;
        DataList2.DataBind();
    }

   

    /// <summary>
    /// Runs for each comment row: reads the comment id from hdnID_c and binds its Type -16 replies,
    /// oldest first, to that row's DataList3. Rows without both controls are skipped.
    /// </summary>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Repeater DataList3 = e.Item.FindControl("DataList3") as Repeater;
        HiddenField hdnID_c = e.Item.FindControl("hdnID_c") as HiddenField;
        if (DataList3 == null || hdnID_c == null)
        {
            return;
        }

        int relID;
        int.TryParse(hdnID_c.Value, out relID);
        string sqlComm = string.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-16 order by ID", relID);
        DataTable newsDataTable = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sqlComm));
        DataList3.DataSource = newsDataTable;
        DataList3.DataBind();



    }

    /// <summary>
    /// Guests are sent to Login.aspx before any command runs; every command converts
    /// CommandArgument to msgID first.
    /// </summary>
    protected void repList_DataCommand(object source, RepeaterCommandEventArgs e)
    {

        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }

        Repeater DataList3 = e.Item.FindControl("DataList3") as Repeater;
        HiddenField hdnID_c = e.Item.FindControl("hdnID_c") as HiddenField;
        PlaceHolder ph = e.Item.FindControl("ph1") as PlaceHolder;
        HtmlTextArea textareaComment1 = e.Item.FindControl("textareaComment1") as HtmlTextArea;
        Literal LiteralZan = e.Item.FindControl("LiteralZan") as Literal;
        LinkButton LinkButton1 = e.Item.FindControl("LinkButton1") as LinkButton;
        int msgID = System.Convert.ToInt32(e.CommandArgument);
        // Deletes the row with msgID, then rebinds the current comment page.
        if (e.CommandName == "del")
        {
            string sql = string.Format("delete UserMessage  where id = '{0}'", msgID);
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));

            BindFlexPapers();
        }
        else if (e.CommandName == "zan")
        {

            // The like check loads the comment named by hdnID_c, while the update below targets
            // msgID.
            UserMessageInfo userMessageInfo = HostControler.BaseDalControl.GetObjectByPK<UserMessageInfo>(int.Parse(hdnID_c.Value));

            // ZanList holds comma-joined user ids; wrapping both sides in commas makes the match
            // exact, so user 12 is not found in ",112,5,".
            if (("," + userMessageInfo.ZanList + ",").IndexOf("," + Global.LoginUser.ID+",") == -1)
            {
                // Increments zan and appends ",id" to zanlist in one statement; the shown count is
                // the loaded value plus one, not a re-read.
                string sql = string.Format("update UserMessage set zan = zan+1,zanlist = (isnull(zanlist,'') + ',{1}') where id = '{0}' ", msgID,Global.LoginUser.ID);
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
                LiteralZan.Text = (userMessageInfo.Zan + 1).ToString();

            }
            else 
            {

                // A repeat like shows an alert through UpdatePanel1 and changes nothing.
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, GetType(), "alert1", "alert('您已经赞同了此评论！')", true);
                return;

            }
           
        }

        //回复评论
        else if (e.CommandName == "reply")
        {
            // Only toggles the reply box and the link text; nothing is saved.
            if (!ph.Visible)
            {
                LinkButton1.Text = "取消回复";
                ph.Visible = true;
            }
            else 
            {
                LinkButton1.Text = "回复";
                ph.Visible = false;
            }
        }
        //提交评论
        else if (e.CommandName == "ping")
        {
            int relID;
            int.TryParse(hdnID_c.Value, out relID);
            string value = textareaComment1.Value;
            // Cuts the reply to 250 characters, trims it, removes single quotes, then applies
            // Global.GetBlackWordRegex.
            value = value.Length > 250 ? value.Substring(0, 250) : value;
            value = Global.GetBlackWordRegex(value.Trim().Replace("'", ""));
            IList<UserMessageInfo> userMessageInfoList = new List<UserMessageInfo>();
         // Looks for an identical reply by this user to the same comment created between today's
         // date and tomorrow's date; if one exists, nothing is inserted. Message is compared with
         // the HTML-encoded Tools.SqlNoHtml form of the text.
         userMessageInfoList = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage", 1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = -16 and CreateTime Between '{3}' and '{4}'  
                ", relID, Global.LoginUser.ID, Server.HtmlEncode(Tools.SqlNoHtml(value)), DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");
            if (userMessageInfoList.Count == 0)
            {

                UserMessageInfo userMessageInfo = new UserMessageInfo();
                userMessageInfo.UserID = Global.LoginUser.ID;
                userMessageInfo.RelID = int.Parse(hdnID_c.Value);
                userMessageInfo.FromUserID = Global.LoginUser.ID;
                userMessageInfo.CreateTime = DateTime.Now;
                userMessageInfo.Message = value;
                userMessageInfo.Flag = 0;
                userMessageInfo.Type = -16;
                HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessageInfo);
                // After the insert, the box is cleared and this comment's replies are reloaded so
                // the new one shows.
                textareaComment1.Value = "";
                string sqlComm = string.Format("select * from UserMessageView where Flag = 0  and RelID = '{0}' and type=-16 order by ID", relID);
                DataTable newsDataTable = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sqlComm));
                DataList3.DataSource = newsDataTable;
                DataList3.DataBind();
            }
        }

    }


    /// <summary>
    /// Deletes the reply whose id is the command argument, then rebinds the top-level comment page.
    /// </summary>
    protected void repList_ItemCommand2(object source, RepeaterCommandEventArgs e)
    {
        int msgID = System.Convert.ToInt32(e.CommandArgument);
        if (e.CommandName == "del")
        {
            string sql = string.Format("delete UserMessage  where id = '{0}'", msgID);
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));

            BindFlexPapers();
        }
    }


    #region 交页
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
    /// <summary>
    /// AspNetPager2's total is the content page count, yet a change on it only rebinds comments.
    /// </summary>
    protected void AspNetPager2_PageChanged(object sender, EventArgs e)
    {

        BindFlexPapers();
    }
    #endregion

    #region 发表评论
    /// <summary>
    /// Posts a top-level comment. Guests go to Login.aspx, and empty input only rebinds. Other text
    /// gets the same 250-character cut, quote removal and word filter as replies, plus the same-day
    /// duplicate check with Type 16 and RelID _id.
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
       
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        if (textareaComment.Value.Trim() == string.Empty)
        {
            BindFlexPapers();           
            return;
        }
        string value = textareaComment.Value.Trim();
        value = value.Length > 250 ? value.Substring(0, 250) : value;
        value = Global.GetBlackWordRegex(value.Replace("'", ""));
        IList<UserMessageInfo> userMessageInfoList = new List<UserMessageInfo>();
        
        userMessageInfoList = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage", 1, string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = 16 and CreateTime Between '{3}' and '{4}'  
                ", this._id, Global.LoginUser.ID, Server.HtmlEncode(Tools.SqlNoHtml(value)), DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");
        if (userMessageInfoList.Count == 0)
        {

            UserMessageInfo userMessageInfo = new UserMessageInfo();
            userMessageInfo.UserID = Global.LoginUser.ID;
            userMessageInfo.RelID = this._id;
            userMessageInfo.FromUserID = Global.LoginUser.ID;
            userMessageInfo.CreateTime = DateTime.Now;
            userMessageInfo.Message = value;
            userMessageInfo.Flag = 0;
            userMessageInfo.Type = 16;
            HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessageInfo);
            textareaComment.Value = "";
        }

       
        // Rebinds whether or not a row was inserted, so a duplicate leaves the list as it was.
        BindFlexPapers();
    }
    #endregion
}
