/*
 * Renders one user's profile page, chosen by an encoded id in the query string. On the first
 * request Page_Load loads the user, raises the read count and caches the record in ViewState. On
 * every request it then recomputes whether the logged-in user holds an active type 10 row toward
 * this profile. BindFlexPapers fills one tab's list, chosen by hiddenLevel1, filtered by
 * hiddenLevel2 and ordered by hiddenLevel3; tab clicks, pager changes and most list commands end
 * by calling it again. Button handlers insert or flag UserMessage rows and patch the cached record
 * so the page shows the change without reloading it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using System.Text;
using LogicLayer;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using Common.Text;
using Wuqi.Webdiyer;

public partial class User : System.Web.UI.Page
{
    /// <summary>
    /// Profile user id decoded from the "id" query value; 0 means missing or unparsable and sends
    /// the visitor away.
    /// </summary>
    protected int _id;
    protected UsersInfo curUser;
    /// <summary>
    /// Total row count returned by the resource query, given to the pager on its first page.
    /// </summary>
    protected int recordNum;

    /// <summary>
    /// True when the login user holds an active (flag 0) type 10 row toward this profile. It is
    /// recomputed at the end of every Page_Load, which runs before postback click handlers, so
    /// guanzhu_click sees the current state.
    /// </summary>
    protected bool isguanzhu;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Guests have the raw URL kept in Session["currentUrl"] before anything else runs, so it
        // is stored even if the page redirects below.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
        }
        // Reverses EncryptID: the value is decoded, then parsed; a failed parse leaves _id at 0.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out _id);
        if (_id == 0)
        {
            Response.Redirect("usercenter.html");
            return;
        }
        
        if (!IsPostBack)
        {
             // Loaded only on the first request; later postbacks take curUser from ViewState
             // further down.
             curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(_id);
            if (curUser == null)
            {
                // Response.Redirect with one argument ends the response, so the null record is not
                // used below.
                Response.Redirect("userlist.aspx");
            }

            //阅读数加1
            UsersInfo userInfo = new UsersInfo();
            // Writes only ReadCount and ID through a fresh object, so the new count is the loaded
            // value plus one; for example, a stored 41 becomes 42.
            userInfo.ReadCount = curUser.ReadCount + 1;
            userInfo.ID = curUser.ID;
            HostControler.BaseDalControl.Update<UsersInfo>(userInfo);
            // Mirrors the increment on the cached copy so the page shows the same count that was
            // written.
            curUser.ReadCount += 1;
            ViewState["GetUserViewInfoByID"] = curUser;

            // Fetches up to six UserDynamicView rows addressed to this user but not produced by
            // the user, grouped by type and newest first within each type.
            string sql = string.Format("select top 6 * from UserDynamicView where touserid = '{0}' and userid <> '{0}' order by type ,CreateTime desc", _id);
            DataTable a = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text,new StringBuilder().Append( sql));
            DataList3.DataSource = a;
            DataList3.DataBind();
            
            // When Global.IsFromPachong() returns true, the tab list and the type 4 row are both
            // skipped, though a "t" value still binds a tab through InitClick.
            if (!Global.IsFromPachong())
            {
                BindFlexPapers();
                if (!Global.LoginUser.IsGuest)
                {
                    // Records the logged-in visitor as a type 4 UserMessage row, with the profile
                    // as UserID and the visitor as FromUserID, on each non-postback load.
                    LogicLayer.Model.UserMessageInfo info = new UserMessageInfo();
                    info.UserID = _id;
                    info.FromUserID = Global.LoginUser.ID;
                    info.Type = 4;
                    info.CreateTime = DateTime.Now;
                    info.Flag = 0;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserMessageInfo>(info);
                }
            }
            // A "t" value chooses the starting tab; InitClick resets the pager to page 1 and binds
            // that tab, even when a list was already bound above.
            if (Request["t"] != null)
            {
                hiddenLevel1.Value = Request["t"].Trim();
                InitClick();
            }
        }

        // Restores the cached profile on postbacks; on the first request this is the same object
        // just stored.
        if (ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (UsersInfo)ViewState["GetUserViewInfoByID"];
        }
        // Defines the client function dis() on every request; it shows a login prompt and
        // navigates to login.aspx.
        ScriptManager.RegisterStartupScript(this.BtnJs, this.GetType(), "alert",
            "<script>function dis(){alert('请先登录!');window.location.href='login.aspx';}</script>", false);
        // Looks for an active type 10 row from the login user to this profile; any matching row
        // sets isguanzhu.
        string aa = string.Format(
            "select * from usermessage where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0",
            curUser.ID,Global.LoginUser.ID);
        DataTable b = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(aa));
        isguanzhu = b.Rows.Count > 0;
        // The page title is the user's name followed by a fixed suffix.
        this.Title = curUser.UserName + "_个人主页";
    }
    
    /// <summary>
    /// Relies on isguanzhu having been set by Page_Load earlier in the same request.
    /// </summary>
    protected void guanzhu_click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        if (isguanzhu)
        {
            Common.Text.Tools.Alert("您已经关注了此用户！");
        }
        else
        {
            // Inserts an active type 10 row from the login user to this profile; the query in
            // Page_Load finds it on the next request.
            LogicLayer.Model.UserMessageInfo info = new UserMessageInfo();
            info.UserID = _id;
            info.FromUserID = Global.LoginUser.ID;
            info.CreateTime = DateTime.Now;
            info.Flag = 0;
            info.Type = 10;
            HostControler.BaseDalControl.Insert<LogicLayer.Model.UserMessageInfo>(info);
            isguanzhu = true;
            // Only the cached copy in ViewState changes, so the displayed count moves without a
            // database write to UserFocus.
            curUser.UserFocus = curUser.UserFocus + 1;
            ViewState["GetUserViewInfoByID"] = curUser;
            Common.Text.Tools.Alert("关注成功！");
            return;
        }
    }
    
    protected void quxiaoguanzhu_click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        // Sets flag to 1 on every active type 10 row from the login user to this profile, so the
        // Page_Load query and the tab 10 and 11 lists stop matching them.
        string a = string.Format("update usermessage set flag = 1 where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0", curUser.ID, Global.LoginUser.ID);
        HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(a));
        isguanzhu = false;
        // The cached count is lowered whether or not the update changed any row.
        curUser.UserFocus = curUser.UserFocus - 1;
        ViewState["GetUserViewInfoByID"] = curUser;
        Common.Text.Tools.Alert("取消关注成功！");
        return;
    }
    /// <summary>
    /// 显示指定项
    /// </summary>
    /// <param name="sindex"></param>
    /// <returns></returns>
    protected bool ShareInfo(string sindex)
    {
        // Null ShareInfo is treated as empty; splitting an empty string yields one empty item, so
        // ShareInfo("") then returns true.
        string[] a = (curUser.ShareInfo ?? "").Split(';');
        bool result = false;
        foreach (var item in a)
        {
            // Matches whole items only: with "1;13", "1" and "13" match but "3" does not.
            if (item == sindex)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // The encoded value is URL-encoded for links; Page_Load and rpAwards_ItemCommand reverse
        // it.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(object ID)
    {
        // Same as the string overload after ToString(); a null ID throws.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString()));
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    protected void BindFlexPapers()
    {
        // hiddenLevel1 picks the tab. 0 shows resources; 1, 3 and 5 show newsview rows of type 0,
        // 2 and 1; 2 shows BookGroup; 4 shows UserMessageView type 3. Tab 10 lists the UserIDs of
        // active type 10 rows whose FromUserID is this profile, and tab 11 the reverse; any other
        // value binds nothing.
        if (hiddenLevel1.Value == "0") //资源
        {
            string orderStr = "ID Desc";

            // A hiddenLevel3 value of "1" sorts every sortable tab by readcount descending; any
            // other value keeps newest-id order.
            if (hiddenLevel3.Value == "1")
            {
                orderStr = "readcount Desc";
            }
            // The condition passed to GetYueduFlexPapers has no leading where, unlike the
            // GetTableInfo conditions in the other tabs.
            string conStr = " flag = 0 and userid = '" + curUser.ID + "' ";
            if (hiddenLevel2.Value != string.Empty)
            {
                int catId = 0;
                IList<BookCategoryInfo> binfoList = Global.GetBookCategoryInfo();
                List<BookCategoryInfo> a = new List<BookCategoryInfo>();

                // Finds the category whose NodeCode equals hiddenLevel2; with no match, catId
                // stays 0 and no category filter is added.
                foreach (BookCategoryInfo item in binfoList)
                {
                    if (item.NodeCode == hiddenLevel2.Value)
                    {
                        catId = item.ID;
                        break;
                    }
                }

                if (catId != 0)
                {
                    // The column is picked by code length divided by five: a 10-character NodeCode
                    // filters on cpid2, a 5-character one on cpid1.
                    conStr += " and cpid" + (hiddenLevel2.Value.Length / 5) + " = " + catId + "";
                }
            }

            // This branch runs only for "0", so only the resource tab can be marked selected here;
            // other tabs get their classes from InitClick.
            linkbuttonZiyuan.CssClass = hiddenLevel1.Value == "0" ? "selected" : "";
            linkbuttoninfo.CssClass = hiddenLevel1.Value == "1" ? "selected" : "";
            linkbuttonZhuanti.CssClass = hiddenLevel1.Value == "2" ? "selected" : "";
            linkbuttonjiaocheng.CssClass = hiddenLevel1.Value == "3" ? "selected" : "";
            linkbuttonLiuyan.CssClass = hiddenLevel1.Value == "4" ? "selected" : "";
            linkbuttontask.CssClass = hiddenLevel1.Value == "5" ? "selected" : "";

            AspNetPager1.PageSize = 10;


            // A hiddenViewType of "0" uses 12 items per page and Repeater7; any other value uses
            // 10 and rpFlexPaper.
            if (hiddenViewType.Value == "0")
            {
                AspNetPager1.PageSize = 12;
            }


            IList<FlexPaperInfo> dataFlexPapers = LogicLayer.BLL.FlexPaper.GetYueduFlexPapers(
                conStr,
                orderStr,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                50,
                -1, -1, 0,
                AspNetPager1.CurrentPageIndex,
                AspNetPager1.PageSize,
                out recordNum
                );

            // The count is taken only on page 1; InitClick resets the pager to page 1 and
            // RecordCount to 0 so a new tab gets a fresh count.
            if (AspNetPager1.CurrentPageIndex == 1)
            {
                AspNetPager1.RecordCount = recordNum;
            }

            if (hiddenViewType.Value == "0")
            {
                Repeater7.DataSource = dataFlexPapers;
                Repeater7.DataBind();
            }
            else
            {
                rpFlexPaper.DataSource = dataFlexPapers;
                rpFlexPaper.DataBind();
            }

            Repeater12.DataSource = Global.GetFirstBookCategoryInfo();
            Repeater12.DataBind();
        }
        else if (hiddenLevel1.Value == "1")
        {
            string orderStr = "newsID Desc";
            if (hiddenLevel3.Value == "1")
            {
                orderStr = "readcount Desc";
            }
            string conStr = string.Format("where newsFlag = 0  and UserID = '{0}' and type = 0 ", curUser.ID);
            if (hiddenLevel2.Value != string.Empty)
            {
                // Single quotes are doubled so the value stays inside the quoted literal.
                conStr += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;

            // Unlike the resource tab, these tabs page by StartRecordIndex and refresh RecordCount
            // on every bind.
            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "Newsview", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            Repeater2.DataSource = a;
            Repeater2.DataBind();

            IList<NewsCategoryInfo> newscategoryinfoList = new List<NewsCategoryInfo>();
            // Fetches all active type 0 news categories in sequence order, shown beside the list.
            newscategoryinfoList = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", 0), " sequence asc ");
            Repeater3.DataSource = newscategoryinfoList;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "2")
        {
            string orderStr = "ID DESC";
            if (hiddenLevel3.Value == "1")
            {
                orderStr = "readcount Desc";
            }

            // Uses _id directly; it equals curUser.ID because curUser was loaded by that id.
            string conStr = string.Format("where Flag = 0  and UserID = '{0}'  ", _id);
            if (hiddenLevel2.Value != string.Empty)
            {
                conStr += " and cid = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }
            AspNetPager1.PageSize = 12;
            int recordNumber = 0;

            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "BookGroup", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            Repeater1.DataSource = a;
            Repeater1.DataBind();

            IList<BookGroupCategoryInfo> bookGroupCategoryInfoList = new List<BookGroupCategoryInfo>();
            // Replaces the Repeater12 source, which the resource tab fills with book categories,
            // with group categories.
            bookGroupCategoryInfoList = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
            Repeater12.DataSource = bookGroupCategoryInfoList;
            Repeater12.DataBind();
        }
        else if (hiddenLevel1.Value == "3")
        {
            string orderStr = "newsID DESC";
            if (hiddenLevel3.Value == "1")
            {
                orderStr = "readcount Desc";
            }

            string conStr = string.Format("where newsFlag = 0  and UserID = '{0}' and type = 2 ", _id);
            if (hiddenLevel2.Value != string.Empty)
            {
                conStr += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;

            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "newsview", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            Repeater4.DataSource = a;
            Repeater4.DataBind();


            IList<NewsCategoryInfo> newscategoryinfoList = new List<NewsCategoryInfo>();
            newscategoryinfoList = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", 2), " sequence asc ");
            Repeater3.DataSource = newscategoryinfoList;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "4")
        {
            string orderStr = "ID DESC";
            // No category filter or readcount sort applies to this tab, so hiddenLevel2 and
            // hiddenLevel3 are ignored.
            string conStr = string.Format("where Flag = 0 and type=3  and UserID = '{0}' ", _id);
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;

            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "UserMessageView", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            DataList2.DataSource = a;
            DataList2.DataBind();
        }
        else if (hiddenLevel1.Value == "5")
        {
            string orderStr = "newsID DESC";
            if (hiddenLevel3.Value == "1")
            {
                orderStr = "readcount Desc";
            }
            string conStr = string.Format("where newsFlag = 0  and UserID = '{0}' and type = 1 ", _id);
            if (hiddenLevel2.Value != string.Empty)
            {
                conStr += " and CategoryID = '" + hiddenLevel2.Value.Replace("'", "''") + "'";
            }
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;

            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "newsview", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            Repeater5.DataSource = a;
            Repeater5.DataBind();

            IList<NewsCategoryInfo> newscategoryinfoList = new List<NewsCategoryInfo>();
            newscategoryinfoList = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", 1), " sequence asc ");
            Repeater3.DataSource = newscategoryinfoList;
            Repeater3.DataBind();
        }
        else if (hiddenLevel1.Value == "10")
        {
            string orderStr = "bookcount DESC";
            // Lists users named as UserID in active type 10 rows whose FromUserID is this profile,
            // highest bookcount first.
            string conStr = string.Format(" where id in ( select distinct userid from usermessage where Flag = 0 and  FromUserID = '{0}' and type = 10 ) ", _id);
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;
            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "UsersInfoView", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            DataList8.DataSource = a;
            DataList8.DataBind();
        }
        else if (hiddenLevel1.Value == "11")
        {
            string orderStr = "bookcount DESC";
            // The reverse of tab 10: lists users whose active type 10 rows point at this profile.
            string conStr = string.Format(" where id in ( select distinct fromuserid from usermessage where Flag = 0 and  UserID = '{0}' and type = 10 ) ", _id);
            AspNetPager1.PageSize = 10;
            int recordNumber = 0;

            DataTable a = LogicLayer.BLL.Message.GetTableInfo(conStr, "UsersInfoView", orderStr, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNumber);
            AspNetPager1.RecordCount = recordNumber;
            DataList9.DataSource = a;
            DataList9.DataBind();
        }
    }
    /// <summary>
    /// CommandArgument is a plain numeric id; a value of 0 or an unparsable one is ignored before
    /// the guest check.
    /// </summary>
    protected void rpAwards_ItemCommand_g(object source, DataListCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(e.CommandArgument + "", out id);
        if (id == 0)
        {
            return;
        }
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        if (e.CommandName == "guanzhu")
        {
            string aa = string.Format(
            "select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ",
            Global.LoginUser.ID);
            DataTable b = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(aa));
            // hiddenGuanzhu holds ids wrapped in ";", for example ";5;9;", so IndexOf(";" + id +
            // ";") matches whole ids only: 9 is found, 19 is not.
            hiddenGuanzhu.Value = ";";
            foreach (DataRow item in b.Rows)
            {
                hiddenGuanzhu.Value += item[0].ToString() + ";";
            }
            if ((hiddenGuanzhu.Value.IndexOf(";" + id.ToString() + ";") == -1))
            {
                LogicLayer.Model.UserMessageInfo info = new UserMessageInfo();
                info.UserID = id;
                info.FromUserID = Global.LoginUser.ID;
                info.CreateTime = DateTime.Now;
                info.Flag = 0;
                info.Type = 10;
                // The insert runs only when no active row exists, so repeated clicks do not
                // duplicate it.
                id = HostControler.BaseDalControl.Insert<LogicLayer.Model.UserMessageInfo>(info);
                hiddenGuanzhu.Value += id.ToString() + ";";
            }
            // The list is rebuilt from the database after the insert, so it reflects stored rows
            // rather than the value appended above.
            aa = string.Format(
            "select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ",
            Global.LoginUser.ID);
            b = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(aa));
            hiddenGuanzhu.Value = ";";
            foreach (DataRow item in b.Rows)
            {
                hiddenGuanzhu.Value += item[0].ToString() + ";";
            }
            BindFlexPapers();
        }
        else if (e.CommandName == "quxiao")//取消关注
        {
            // Flags all active rows from the login user to that id, then removes ";id;" while
            // keeping one delimiter: removing 5 from ";5;9;" gives ";9;".
            string a = string.Format("update usermessage set flag = 1 where userid = '{0}' and type = 10 and fromuserid='{1}' and flag = 0", id, Global.LoginUser.ID);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(a));
            hiddenGuanzhu.Value = hiddenGuanzhu.Value.Replace(";" + id.ToString() + ";", ";");
            BindFlexPapers();
        }
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

    protected void linkbuttonZiyuan0_Click(object sender, EventArgs e)
    {
        InitClick();
    }
    protected void linkbuttonZiyuan_Click(object sender, EventArgs e)
    {
        InitClick();
    }
    /// <summary>
    /// Shared by the tab link handlers; hiddenLevel1 must already hold the chosen tab when this
    /// runs.
    /// </summary>
    private void InitClick()
    {
        linkbuttonZiyuan.CssClass = hiddenLevel1.Value == "0" ? "selected" : "";
        linkbuttoninfo.CssClass = hiddenLevel1.Value == "1" ? "selected" : "";
        linkbuttonZhuanti.CssClass = hiddenLevel1.Value == "2" ? "selected" : "";
        linkbuttonjiaocheng.CssClass = hiddenLevel1.Value == "3" ? "selected" : "";
        linkbuttonLiuyan.CssClass = hiddenLevel1.Value == "4" ? "selected" : "";
        linkbuttontask.CssClass = hiddenLevel1.Value == "5" ? "selected" : "";
        // Tabs 10 and 11 need the login user's current ids in hiddenGuanzhu before binding.
        if (hiddenLevel1.Value == "10" || hiddenLevel1.Value == "11")
        {
            string aa = string.Format(
              "select distinct userid from usermessage  where   type = 10 and fromuserid='{0}' and flag = 0 ",
              Global.LoginUser.ID);
            DataTable b = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(aa));
            hiddenGuanzhu.Value = ";";
            foreach (DataRow item in b.Rows)
            {
                hiddenGuanzhu.Value += item[0].ToString() + ";";
            }
        }
        // Resetting to page 1 with a count of 0 makes the resource tab take a new RecordCount.
        AspNetPager1.CurrentPageIndex = 1;
        AspNetPager1.RecordCount = 0;
        BindFlexPapers();
    }
    protected void rpAwards_ItemCommand(object source, DataListCommandEventArgs e)
    {
        int id = 0;
        // The argument comes from EncryptID, so it is URL-decoded and then decoded; 0 ends the
        // command.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }
        PlaceHolder ph = e.Item.FindControl("PlaceHolder1") as PlaceHolder;
        Literal lit = e.Item.FindControl("litName") as Literal;
        TextBox txt = e.Item.FindControl("txtName") as TextBox;
        Button ol = e.Item.FindControl("lbtnEdit") as Button;
        Button ails = e.Item.FindControl("lbtnOK") as Button;
        Button xiangmu = e.Item.FindControl("lbtnCancel") as Button;
        // A missing control ends the command without output; ph is not part of this check.
        if (lit == null || txt == null || ol == null || ails == null || xiangmu == null)
        {
            return;
        }
        if (e.CommandName == "apply")
        {
            // "apply" only shows the reason form; "cancel" hides it again.
            ph.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            string name = txt.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {

                lit.Text = "<span style='color:red'>请填写申请加入理由！</span><br/>";
                txt.Focus();
                return;
            }
            BookUserGroupUserInfo info = new BookUserGroupUserInfo();
            info.UserGroupID = id;
            info.UserID = Global.LoginUser.ID;

            // The request is stored with Flag -1 and the typed reason as Mark.
            info.Flag = -1;
            info.CreateTime = DateTime.Now;
            info.Mark = name;
            info.ID = id;

            int faultCode = HostControler.BaseDalControl.Insert<LogicLayer.Model.BookUserGroupUserInfo>(info);

            // A positive Insert result counts as success: the group id is appended to
            // hiddenUserGroup2 as "id;" and the list is rebound.
            if (faultCode > 0)
            {
                hiddenUserGroup2.Value += id.ToString() + ";";
                ph.Visible = false;
                BindFlexPapers();
            }
            else
            {
                lit.Text = "<span style='color:red'>系统忙，请稍候再试！</span><br/>";
            }
        }
        else if (e.CommandName == "cancel")
        {
            ph.Visible = false;
        }
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        // Posts a type 3 message on this profile from the login user; guests are redirected and
        // blank text is ignored.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        if (textareaComment.Value.Trim() == string.Empty)
        {
            return;
        }


        IList<UserMessageInfo> messageInfos = new List<UserMessageInfo>();

        string UpdateTableName = "UserMessage";

        int UpdatePageSize = 1;

        // The date bounds are the current day and the next day as yyyy-MM-dd, so the range runs
        // from midnight today to midnight tomorrow.
        string where = @" Flag=0 and UserID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = 3 and CreateTime Between '{3}' and '{4}'  
                ";

        messageInfos = HostControler.BaseDalControl.GetTopListByCondition<UserMessageInfo>(UpdateTableName, UpdatePageSize, string.Format(where, _id, Global.LoginUser.ID, Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(textareaComment.Value.Trim().Replace("'", ""))), DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), "");
        // Inserts only when no matching message from this sender exists for today, so a
        // resubmitted form does not add a second row.
        if (messageInfos.Count ==0)
        {
            LogicLayer.Model.UserMessageInfo info = new UserMessageInfo();
            info.UserID = _id;
            info.FromUserID = Global.LoginUser.ID;
            info.CreateTime = DateTime.Now;
            // The stored text has its single quotes removed.
            info.Message = textareaComment.Value.Trim().Replace("'", "");
            info.Flag = 0;
            info.Type = 3;
            HostControler.BaseDalControl.Insert<LogicLayer.Model.UserMessageInfo>(info);
            BindFlexPapers();
            // Clears the box only on the insert path; a matched message leaves the text in place.
            textareaComment.Value = "";
        }
    }
}
