/*
 * Renders one user's profile page, picked by an encoded id in the query string, and handles
 * follow, unfollow, join-request and comment actions on it. Page_Load decodes the id. On the first
 * request it loads the profile, raises its read count, caches it in ViewState and binds recent
 * activity; postbacks restore the profile from ViewState instead. BindFlexPapers is the single
 * binding routine: it reads the tab from hiddenLevel1, fills that tab's list and pager, and
 * several handlers call it again after they change state. Follow state is kept in usermessage rows
 * of type 10, where flag 0 means active and flag 1 means cancelled.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Common.Text;
using System.Text;
using System.Collections.Generic;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler; 
 
using Common;
 
public partial class User : System.Web.UI.Page
{

    /// <summary>
    /// Profile owner's id decoded from the query string; it stays 0 when decoding or parsing fails,
    /// and that sends the request back to usercenter.html.
    /// </summary>
    protected int _id;
    /// <summary>
    /// Loaded from the business layer on the first request and restored from ViewState on
    /// postbacks, so counters changed on this page carry across postbacks only through that
    /// ViewState copy.
    /// </summary>
    protected UsersInfo curUser;
    /// <summary>
    /// Total row count filled by reference from GetYueduFlexPapers for the resources tab.
    /// </summary>
    protected int recordNum; 

    /// <summary>
    /// True when the logged-in visitor has an active type-10 row aimed at this profile. It is
    /// recomputed at the end of every Page_Load, which runs before the click handlers that read it.
    /// </summary>
    protected bool isguanzhu;
    protected void Page_Load(object sender, EventArgs e)
    {
        // For guests, the requested URL is stored in session under currentUrl before anything else
        // runs.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
        }
        // TryParse leaves _id at 0 when the decoded text is not an integer, so a malformed id ends
        // in the redirect below.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
        if (_id == 0)
        {
            // Response.Redirect with a single argument ends the response, so execution does not
            // reach the code after it.
            Response.Redirect("usercenter.html");
            return;
        }
        if (!IsPostBack)
        {
            curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(_id);
            // A missing user is redirected to the list, which ends the response, so nothing below
            // runs with a null profile.
            if (curUser == null)
            {
                Response.Redirect("userlist.aspx");
            }
            // The read count is written through a new UsersInfo that carries only ID and the
            // incremented ReadCount, not the whole loaded view object.
            UsersInfo user = new UsersInfo();
            user.ReadCount = curUser.ReadCount + 1;
            user.ID = curUser.ID;
            HostControler.BaseDalControl.Update<UsersInfo>(user);

            // The loaded copy is incremented as well so the page shows the new value: a stored
            // count of 41 is saved as 42 and rendered as 42.
            curUser.ReadCount +=1;
            // Cached so that postbacks rebuild curUser without another database read and without
            // counting another read.
            this.ViewState["GetUserViewInfoByID"] = curUser;

            // Gets up to six activity rows aimed at this user and leaves out rows the user
            // produced. Rows are grouped by type, and each type is ordered newest first.
            var sql00 = string.Format("select top 6 * from UserDynamicView where touserid = '{0}' and userid <> '{0}' order by type ,CreateTime desc", _id); //查询列表语句
            var dt00 = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql00)); //定义查询数据源

            DataList3.DataSource = dt00;
            DataList3.DataBind();
            
            // Requests that Global.IsFromPachong flags skip both the list binding and the visit
            // record.
            if (!Global.IsFromPachong())
            { 
                BindFlexPapers();
                // Each first (non-postback) load by a logged-in visitor inserts a visit row with
                // flag 0.
                if (!Global.LoginUser.IsGuest)
                {
                    //添加访客记录 
                    UserMessageInfo userMessage = new UserMessageInfo();
                    userMessage.UserID = _id;
                    userMessage.FromUserID = Global.LoginUser.ID;
                    userMessage.Type = MessageType.访问;
                    userMessage.CreateTime = System.DateTime.Now;
                    userMessage.Flag = 0;
                    HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessage);
                }
            }
            // A t parameter preselects a tab. InitClick resets the pager and binds again, so that
            // tab is bound even when the IsFromPachong check skipped the first binding.
            if (Request["t"] != null)
            {
                this.hiddenLevel1.Value = Request["t"].Trim();
                InitClick();
            }
        }
        // On postbacks this is the only place curUser is set, and the code below assumes it is
        // non-null.
        if (this.ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (UsersInfo)this.ViewState["GetUserViewInfoByID"];
        }
        // Registers a client function dis() that tells guests to log in and sends them to
        // login.aspx. It is registered on every request, postbacks included.
        ScriptManager.RegisterStartupScript(BtnJs, this.GetType(), "alert", "<script>function dis(){alert('请先登录!');window.location.href='login.aspx';}</script>", false);
        
        // The follow status is read fresh on every request after curUser is available, so the
        // handlers below see the current state.
        var sql0 = string.Format("select * from usermessage where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0", curUser.ID, Global.LoginUser.ID); //查询列表语句
        var dt0 = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql0)); //定义查询数据源
        isguanzhu = dt0.Rows.Count > 0;

        this.Title = curUser.UserName + "_个人主页";

    }
    /// <summary>
    /// Follows the profile owner, using the isguanzhu value computed in Page_Load to reject a
    /// second follow. On success only the cached UserFocus in ViewState is incremented, so the
    /// rendered follower count changes without reloading the profile.
    /// </summary>
    protected void guanzhu_click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }
        if (isguanzhu)
        {
            Tools.Alert("您已经关注了此用户！");
            return;
        }
      

        UserMessageInfo userMessage = new UserMessageInfo();
        userMessage.UserID = _id;
        userMessage.FromUserID = Global.LoginUser.ID;
        userMessage.CreateTime = System.DateTime.Now;
        userMessage.Flag = 0;
        userMessage.Type = MessageType.关注;
        int id = HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessage);

        // Set so the rest of this request renders the followed state; the next request recomputes
        // it from the database.
        isguanzhu = true;
        curUser.UserFocus = curUser.UserFocus +1;
        this.ViewState["GetUserViewInfoByID"] = curUser;

        Tools.Alert("关注成功！");
    }
    /// <summary>
    /// Unfollows by setting flag 1 on every active type-10 row from the visitor to this user, which
    /// the Page_Load query then counts as not following. It then lowers the cached follower count
    /// in ViewState.
    /// </summary>
    protected void quxiaoguanzhu_click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }
        var sql = string.Format("update usermessage set flag = 1 where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0",curUser.ID, Global.LoginUser.ID); //查询列表语句
        HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));

        isguanzhu = false;
        curUser.UserFocus = curUser.UserFocus - 1;
        this.ViewState["GetUserViewInfoByID"] = curUser;

        Tools.Alert("取消关注成功！");
    }
  
    protected bool ShareInfo(string sindex)
    {
        // Checks whether sindex is a whole entry of the semicolon-separated ShareInfo, and a null
        // ShareInfo is treated as empty. Entries are compared exactly, so with 1;3;5 the value 3
        // matches and 13 does not.
        string info = curUser.ShareInfo ?? "";
        string[] arry = info.Split(';');
        bool flag = false;
        foreach (var sr in arry)
        {
            if (sr == sindex)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }
    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // Applies Encrypt.Encode and then URL-encodes the result so it can sit in a query string.
        // Page_Load reverses the first step by calling Encrypt.Decode on the query value, which
        // arrives already URL-decoded.
        string id = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return id;

    }
    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(object ID)
    {
        // Behaves like the string overload after ToString, so a null argument throws
        // NullReferenceException before any encoding.
        string id = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString()));
        return id;

    }
    /// <summary>
    /// 页面填充
    /// </summary>
    protected void BindFlexPapers()
    {
        // Dispatches on hiddenLevel1: 0 resources, 1 articles, 2 topics, 3 tutorials, 4 messages,
        // 5 activities, 10 users this profile follows, 11 users who follow it; any other value
        // binds nothing. In most tabs a hiddenLevel3 of 1 switches to readcount order, and a
        // non-empty hiddenLevel2 adds a category filter with single quotes doubled.
        if(hiddenLevel1.Value == "0")  //原创资源
        {
            string orderBy = "ID Desc";
            if (hiddenLevel3.Value == "1")
            {
                orderBy = "readcount Desc";
            }
            // Unlike the GetTableInfo conditions below, this one is written without a leading
            // where keyword.
            string Condition = " flag = 0 and userid = '" + curUser.ID + "' ";
            if (hiddenLevel2.Value != "")
            {
                Condition += " and NodeCode like '" + hiddenLevel2.Value.Replace("'", "''") + "%'";
            }

            linkbuttonZiyuan.CssClass = (hiddenLevel1.Value == "0" ? "selected" : "");
            linkbuttoninfo.CssClass = (hiddenLevel1.Value == "1" ? "selected" : "");
            linkbuttonZhuanti.CssClass = (hiddenLevel1.Value == "2" ? "selected" : "");
            linkbuttonjiaocheng.CssClass = (hiddenLevel1.Value == "3" ? "selected" : "");
            linkbuttonLiuyan.CssClass = (hiddenLevel1.Value == "4" ? "selected" : "");
            linkbuttontask.CssClass = (hiddenLevel1.Value == "5" ? "selected" : "");
            // Grid view (hiddenViewType 0) shows 12 items per page and list view shows 10; the
            // same flag chooses between Repeater7 and rpFlexPaper below.
            AspNetPager1.PageSize = 10;
            if (hiddenViewType.Value == "0")
            {
                AspNetPager1.PageSize = 12;
            }
            
            IList<FlexPaperInfo> fps = LogicLayer.BLL.FlexPaper.GetYueduFlexPapers(Condition, orderBy, "", "", "", "", 50, -1, -1, 0, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, ref recordNum);
            // The total is taken only on page 1, and later pages keep the pager's earlier count.
            // For that reason InitClick resets to page 1 with RecordCount 0 before binding.
            if (AspNetPager1.CurrentPageIndex == 1)
            {
                AspNetPager1.RecordCount = recordNum;
            }
            if (hiddenViewType.Value == "0")
            {
                Repeater7.DataSource = fps;
                Repeater7.DataBind();
            }
            else
            {
                rpFlexPaper.DataSource = fps;
                rpFlexPaper.DataBind();
            }
            Repeater12.DataSource = Global.GetFirstBookCategoryInfo();
            Repeater12.DataBind();
        }
        else if (hiddenLevel1.Value == "1") //阅读文章
        {
            string order = "newsID Desc";
            if(hiddenLevel3.Value =="1")
            {
                order = "readcount Desc";
            }

            // GetTableInfo conditions carry their own where keyword. This tab filters on
            // curUser.ID, while the other GetTableInfo tabs use _id.
            string Condition = string.Format(@"where newsFlag = 0  and UserID = '{0}' and type = 0 ", curUser.ID);
            if (hiddenLevel2.Value != "")
            {
                Condition += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }
            // Each GetTableInfo tab sets its own page size, reads the total into a local recordnum
            // on every page, and passes the pager's StartRecordIndex as the first row.
            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "Newsview", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            Repeater2.DataSource = news;
               Repeater2.DataBind();

               IList<NewsCategoryInfo> list = new List<NewsCategoryInfo>();
            // With int.MaxValue as the limit, every active category of the article type is
            // returned in sequence order.
            list = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", (int)TypeOfNews.文章), " sequence asc ");

            Repeater3.DataSource = list;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "2") //阅读专题
        {
            string order = "ID DESC";
            if (hiddenLevel3.Value == "1")
            {
                order = "readcount Desc";
            }
            string Condition = string.Format("where Flag = 0  and UserID = '{0}'  ", _id);
            if (hiddenLevel2.Value != "")
            {
                Condition += " and cid = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }

            // Topics use 12 items per page. The filter categories come from GetBookGroupCategory
            // and go into Repeater12, the same repeater the resources tab fills.
            AspNetPager1.PageSize = 12;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "BookGroup", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum; 
            Repeater1.DataSource = news;
            Repeater1.DataBind();

            IList<BookGroupCategoryInfo> fbookGroupCategoryList = new List<BookGroupCategoryInfo>();
            fbookGroupCategoryList = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
            Repeater12.DataSource = fbookGroupCategoryList;
            Repeater12.DataBind();
        }
        else if (hiddenLevel1.Value == "3") //阅读教程
        {
            string order = "newsID DESC";
            if (hiddenLevel3.Value == "1")
            {
                order = "readcount Desc";
            }
            string Condition = string.Format("where newsFlag = 0  and UserID = '{0}' and type = 2 ",_id);
            if (hiddenLevel2.Value != "")
            {
                Condition += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }

            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "newsview", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            Repeater4.DataSource = news;
            Repeater4.DataBind();

            IList<NewsCategoryInfo> list = new List<NewsCategoryInfo>();
            // Same pattern as the article tab, but the categories are of the tutorial type and the
            // news rows have type 2.
            list = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", (int)TypeOfNews.教程), " sequence asc ");

            Repeater3.DataSource = list;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "4") //阅读留言
        {
            string order = "ID DESC";
             
            // Messages left on this profile (type 3) are shown newest first; hiddenLevel2 and
            // hiddenLevel3 are ignored in this tab.
            string Condition = string.Format("where Flag = 0 and type=3  and UserID = '{0}' ",  _id);

            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "UserMessageView", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            DataList2.DataSource = news;
            DataList2.DataBind();

        }
        else if (hiddenLevel1.Value == "5") //阅读活动
        {
            string order = "newsID DESC";
            if (hiddenLevel3.Value == "1")
            {
                order = "readcount Desc";
            }
            string Condition = string.Format("where newsFlag = 0  and UserID = '{0}' and type = 1 ", _id);
            if (hiddenLevel2.Value != "")
            {
                Condition += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }

            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "newsview", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            Repeater5.DataSource = news;
            Repeater5.DataBind();

            IList<NewsCategoryInfo> list = new List<NewsCategoryInfo>();
            // Same pattern as the article tab, with activity-type categories and news rows of type
            // 1.
            list = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", (int)TypeOfNews.活动), " sequence asc ");

            Repeater3.DataSource = list;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "10") //关注
        {
            string order = "bookcount DESC";
           
            // Users this profile follows: the targets of active type-10 rows sent by _id, ranked
            // by bookcount.
            string Condition = string.Format(" where id in ( select distinct userid from usermessage where Flag = 0 and  FromUserID = '{0}' and type = 10 ) ", _id);
 
            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "UsersInfoView", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            DataList8.DataSource = news;
            DataList8.DataBind();
        }
        else if (hiddenLevel1.Value == "11") //关注
        {
            string order = "bookcount DESC";

            // Followers: the senders of active type-10 rows aimed at _id, ranked the same way.
            string Condition = string.Format(" where id in ( select distinct fromuserid from usermessage where Flag = 0 and  UserID = '{0}' and type = 10 ) ", _id);

            AspNetPager1.PageSize = 10;
            int recordnum = 0;
            DataTable news = LogicLayer.BLL.Message.GetTableInfo(Condition, "UsersInfoView", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordnum);
            AspNetPager1.RecordCount = recordnum;
            DataList9.DataSource = news;
            DataList9.DataBind();
        }

    }
 
    /// <summary>
    /// Handles follow and unfollow buttons inside the user lists. Unlike rpAwards_ItemCommand, the
    /// argument is parsed as a plain integer, and a zero or unparsable value is ignored before the
    /// guest check.
    /// </summary>
    protected void rpAwards_ItemCommand_g(object source, DataListCommandEventArgs e)
    {
        int userGroupID = 0;
        int.TryParse(e.CommandArgument + "", out userGroupID);
        if (userGroupID == 0)
        {
            return;
        }
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }

        if (e.CommandName == "guanzhu")//关注用户
        {

            var sql = string.Format("select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ", Global.LoginUser.ID); //查询列表语句
            var dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql)); //定义查询数据源
            // hiddenGuanzhu holds the logged-in user's followed ids in the form ;5;12; with a
            // delimiter on both sides of every id.
            hiddenGuanzhu.Value =";";
            foreach(DataRow dr in dt.Rows)
            {
                hiddenGuanzhu.Value +=dr[0].ToString() +";";
            }

            // Searching for ;id; stops one id from matching inside another: in ;5;12; the id 12 is
            // found but 1 and 2 are not, so no duplicate follow row is inserted.
            if (hiddenGuanzhu.Value.IndexOf(";" + userGroupID.ToString() + ";") ==-1)
            {
                UserMessageInfo userMessage = new UserMessageInfo();
                userMessage.UserID = userGroupID;
                userMessage.FromUserID = Global.LoginUser.ID;
                userMessage.CreateTime = System.DateTime.Now;
                userMessage.Flag = 0;
                userMessage.Type = MessageType.关注;
                // userGroupID is overwritten with the value Insert returns, and that value is
                // appended next. The list is rebuilt from the database right after, so the
                // appended entry is replaced.
                userGroupID = HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessage);

                hiddenGuanzhu.Value += userGroupID.ToString() + ";";
            }
            // Rebuilt from the stored rows so the hidden list matches the database before the
            // lists are rebound.
            sql = string.Format("select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ", Global.LoginUser.ID); //查询列表语句
            dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql)); //定义查询数据源
            hiddenGuanzhu.Value =";";
            foreach(DataRow dr in dt.Rows)
            {
                hiddenGuanzhu.Value +=dr[0].ToString() +";";
            }
            BindFlexPapers();
        }
        else if (e.CommandName == "quxiao")
        {
            // Sets flag 1 on the active rows. Replacing ;id; with ; keeps the delimiter format, so
            // removing 5 from ;5;12; leaves ;12;.
            var sql = string.Format("update usermessage set flag = 1 where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0",userGroupID,Global.LoginUser.ID); //查询列表语句
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));

            hiddenGuanzhu.Value = hiddenGuanzhu.Value.Replace(";"+ userGroupID.ToString()+";" ,";" );
            BindFlexPapers();
        }

    }

    /// <summary>
    /// Paging rebinds the current tab; the hiddenLevel fields carry the tab and its filters across
    /// the postback.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
    
    /// <summary>
    /// Both tab link buttons read the selected tab from hiddenLevel1 as it was posted back.
    /// </summary>
    protected void linkbuttonZiyuan0_Click(object sender, EventArgs e)
    {
        InitClick();
    }

    protected void linkbuttonZiyuan_Click(object sender, EventArgs e)
    {
        InitClick();
    }
    /// <summary>
    /// Marks the selected tab and, for the two follow tabs, refreshes hiddenGuanzhu with the
    /// logged-in user's followed ids. It then resets the pager to page 1 with a zero count before
    /// binding, so the page-1 branch of tab 0 stores a fresh total.
    /// </summary>
    private void InitClick()
    {
        linkbuttonZiyuan.CssClass = (hiddenLevel1.Value == "0" ? "selected" : "");
        linkbuttoninfo.CssClass = (hiddenLevel1.Value == "1" ? "selected" : "");
        linkbuttonZhuanti.CssClass = (hiddenLevel1.Value == "2" ? "selected" : "");
        linkbuttonjiaocheng.CssClass = (hiddenLevel1.Value == "3" ? "selected" : "");
        linkbuttonLiuyan.CssClass = (hiddenLevel1.Value == "4" ? "selected" : "");
        linkbuttontask.CssClass = (hiddenLevel1.Value == "5" ? "selected" : "");
        if (hiddenLevel1.Value == "10" || hiddenLevel1.Value == "11") //关注
        {
            var sql = string.Format("select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ", Global.LoginUser.ID); //查询列表语句
            var dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql)); //定义查询数据源
            hiddenGuanzhu.Value = ";";
            foreach (DataRow dr in dt.Rows)
            {
                hiddenGuanzhu.Value += dr[0].ToString() + ";";
            }
        }
        AspNetPager1.CurrentPageIndex = 1;
        AspNetPager1.RecordCount = 0;
        BindFlexPapers();
    }
    /// <summary>
    /// Drives an inline join-request form in a list item: apply shows it, ok saves a request and
    /// cancel hides it. The argument is URL-decoded and passed through Encrypt.Decode before it is
    /// parsed.
    /// </summary>
    protected void rpAwards_ItemCommand(object source, DataListCommandEventArgs e)
    {

        int userGroupID = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out userGroupID);
        if (userGroupID == 0)
        {
            return;
        }
       

        PlaceHolder phName = e.Item.FindControl("PlaceHolder1") as PlaceHolder;
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        Button lbtnEdit = e.Item.FindControl("lbtnEdit") as Button;
        Button lbtnOK = e.Item.FindControl("lbtnOK") as Button;
        Button lbtnCancel = e.Item.FindControl("lbtnCancel") as Button;
        // If any template control is missing, the command ends without output; PlaceHolder1 is not
        // part of this check.
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
        {
            return;
        }
        if (e.CommandName == "apply")
        {
            phName.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            string applyReason = txtName.Text.Trim();
            // A reason that is empty or only whitespace shows an inline error and focuses the box
            // instead of saving.
            if (string.IsNullOrEmpty(applyReason))
            {
                litName.Text = "<span style='color:red'>请填写申请加入理由！</span><br/>";
                txtName.Focus();
                return;
            }

            BookUserGroupUserInfo bookUserGroupUser = new BookUserGroupUserInfo();
            bookUserGroupUser.UserGroupID = userGroupID;
            bookUserGroupUser.UserID = Global.LoginUser.ID;
            // New requests start in the ApplyState.等待验证 state; ID is set to the group id as well
            // as UserGroupID.
            bookUserGroupUser.Flag = (int)ApplyState.等待验证;
            bookUserGroupUser.CreateTime = System.DateTime.Now;
            bookUserGroupUser.Mark = applyReason;
            bookUserGroupUser.ID = userGroupID;
            int id = HostControler.BaseDalControl.Insert<BookUserGroupUserInfo>(bookUserGroupUser);
          
            // A positive id from Insert counts as success. The group id is then appended to
            // hiddenUserGroup2 in the form id; and the lists are rebound.
            if (id > 0)
            {

                hiddenUserGroup2.Value += userGroupID.ToString()+";";
                phName.Visible = false;
                BindFlexPapers();
            }
            else
            {
                litName.Text = "<span style='color:red'>系统忙，请稍候再试！</span><br/>";
            }

        }
        else if (e.CommandName == "cancel")
        {
            phName.Visible = false;
        }
    }
    /// <summary>
    /// Posts a comment on this profile for a logged-in user; blank input is ignored.
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }

        if (textareaComment.Value.Trim() == string.Empty)
        {
            return;
        }
        IList<UserMessageInfo> lst = new List<UserMessageInfo>();
        string fromTable = "UserMessage";
        int topCount = 1;
        // Duplicate guard: it looks for an active type-3 row from the same author to the same
        // profile, with the same text, created between today's date and tomorrow's. Posting
        // identical text twice on one day therefore stores it once.
        string where = @" Flag=0 and UserID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = 3 and CreateTime Between '{3}' and '{4}'  
                ";
        lst = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>(fromTable
                , topCount
                , String.Format(where, this._id, Global.LoginUser.ID
                , Server.HtmlEncode(textareaComment.Value.Trim().Replace("'", ""))
                , System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");
        // The message is saved only when no such row exists, with single quotes stripped; the
        // lists are then rebound and the box is cleared. A duplicate leaves its text in the box.
        if (lst.Count == 0)
        {
            UserMessageInfo userMessage = new UserMessageInfo();
            userMessage.UserID = _id;
            userMessage.FromUserID = Global.LoginUser.ID;
            userMessage.CreateTime = System.DateTime.Now;
            userMessage.Message = textareaComment.Value.Trim().Replace("'", "");
            userMessage.Flag = 0;
            userMessage.Type = MessageType.评价;
            HostControler.BaseDalControl.Insert<UserMessageInfo>(userMessage);

            BindFlexPapers();
            textareaComment.Value = "";
        }
    }
    
}
