/// <summary>
/// Lists book groups for the category chosen in ddlcate and a name filter, paged by AspNetPager1.
/// Users with RoleID 9 pass -1 as the owner and see all groups, while others pass their own ID.
/// Page_Load reads "f" into _flag for GetBookGroupInfo, fills ddlcate on first load and then calls
/// LoadAwards. rpAwards_ItemCommand decodes the id made by EncryptID and handles setting IsTop
/// (RoleID 9 only) and deletion. A delete flags the group, removes its catalogue rows and, when a
/// positive score entry exists, inserts a negating score row and a message.
/// </summary>
public class FlexPaper_BookGroup : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.DropDownList ddlcate;
    protected System.Web.UI.WebControls.Button btnQuery;
    protected System.Web.UI.WebControls.Button btnQuery2;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected int _flag;
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, System.EventArgs e) {
        // A missing or non-integer "f" leaves _flag at 0.
        if ((Request["f"] != null)) {
            try {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch {
            }
        }
        if ((IsPostBack == false)) {
            // The empty list is replaced by the result of GetBookGroupCategory, which is bound
            // with Title as text and ID as value. ddlcate has to be filled before LoadAwards,
            // which parses its SelectedValue.
            System.Collections.Generic.IList<LogicLayer.Model.BookGroupCategoryInfo> cates = new System.Collections.Generic.List<LogicLayer.Model.BookGroupCategoryInfo>();
            cates = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
            Common.ControlOperation.BindControl.BindList(ddlcate, cates, "Title", "ID", true);
            LoadAwards();
        }
    }
    protected void LoadAwards() {
        // The name is HTML-encoded and then passed through SqlNoHtml_Email before it is used as a
        // filter.
        string names = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        System.Collections.Generic.IList<LogicLayer.Model.BookGroupInfo> Lists = new System.Collections.Generic.List<LogicLayer.Model.BookGroupInfo>();
        int recordTotal = 0;
        // This page passes CurrentPageIndex, a page number, where the other pages pass
        // StartRecordIndex. int.Parse throws if the selected category value is not an integer.
        Lists = LogicLayer.BLL.FlexPaper.GetBookGroupInfo(int.Parse(ddlcate.SelectedValue), ((Global.LoginUser.RoleID == 9) ? -1 : Global.LoginUser.ID), _flag, string.Empty, names, string.Empty, " ID Desc ", AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, ref recordTotal);
        AspNetPager1.RecordCount = recordTotal;
        rpAwards.DataSource = Lists;
        rpAwards.DataBind();
    }
    /// <summary>
    /// Rebinds on the current page, while btnQuery_Click first returns to page 1.
    /// </summary>
    protected void btnQuery2_Click(object sender, System.EventArgs e) {
        LoadAwards();
    }
    protected void btnQuery_Click(object sender, System.EventArgs e) {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, System.EventArgs e) {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
        int bid = 0;
        // Reverses EncryptID with UrlDecode and then Decode. Text that does not parse leaves bid
        // at 0, and the handler returns without acting.
        int.TryParse(Common.Text.Encrypt.Decode(System.Web.HttpUtility.UrlDecode((e.CommandArgument + ""))), out bid);
        if ((bid == 0)) {
            return;
        }
        // For RoleID other than 9, "tuijian" and "canceltuijian" do nothing. The model sets only
        // ID and IsTop, to 1 here and to 0 in the next branch.
        if (((e.CommandName == "tuijian") 
                    && (Global.LoginUser.RoleID == 9))) {
            LogicLayer.Model.BookGroupInfo newsmodel = new LogicLayer.Model.BookGroupInfo();
            newsmodel.ID = bid;
            newsmodel.IsTop = 1;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookGroupInfo>(newsmodel);
            if (ret) {
                LoadAwards();
            }
            else {
                Common.Text.Tools.Alert("推荐失败！");
            }
        }
        if (((e.CommandName == "canceltuijian") 
                    && (Global.LoginUser.RoleID == 9))) {
            LogicLayer.Model.BookGroupInfo newsmodel = new LogicLayer.Model.BookGroupInfo();
            newsmodel.ID = bid;
            newsmodel.IsTop = 0;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookGroupInfo>(newsmodel);
            if (ret) {
                LoadAwards();
            }
            else {
                Common.Text.Tools.Alert("取消推荐失败！");
            }
        }
        if ((e.CommandName == "del")) {
            // Loads the group so the check below lets only its owner or a RoleID 9 user delete it.
            LogicLayer.Model.BookGroupInfo newsmodel = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.BookGroupInfo>(bid);
            if (((newsmodel.UserID != Global.LoginUser.ID) 
                        && (Global.LoginUser.RoleID != 9))) {
                return;
            }
            LogicLayer.Model.BookGroupInfo model = new LogicLayer.Model.BookGroupInfo();
            model.ID = bid;
            // The Flag = 1 update comes first, and a failure stops here, so catalogue rows are
            // removed only for a group that was flagged.
            model.Flag = 1;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookGroupInfo>(model);
            if (!ret) {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            // Rows in BookGroupMuluBook are deleted before the BookGroupMulu rows, because this
            // statement finds them through those rows by GroupID.
            string sql = string.Format("delete BookGroupMuluBook where muluid in (select id from BookGroupMulu where GroupID = \'{0}\') ", bid);
            HostControler.SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new System.Text.StringBuilder(sql));
            sql = string.Format("delete BookGroupMulu  where GroupID = \'{0}\' ", bid);
            HostControler.SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new System.Text.StringBuilder(sql));
            // 积分处理
            model = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.BookGroupInfo>(bid);
            if ((model != null)) {
                // Takes the first UserScore row of type 24 with flag 0 for this owner and group.
                System.Collections.Generic.IList<LogicLayer.Model.UserScoreInfo> s = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), 1, string.Format(" UserID=\'{0}\' and RelID=\'{1}\' and type=\'{2}\' and flag = 0", model.UserID, bid, 24), "");
                if (((s.Count > 0) 
                            && (s[0].Score > 0))) {
                    //退还赠送积分
                    string sql1 = @"INSERT INTO [UserScore]([UserID] ,[RelID] ,[Score],[Type],[CreateTime],[Flag] )
                        select {0},{1},{2},{3},getdate(),0";
                    // Inserts a row of type 34 carrying the negated score for the same user and
                    // group: a score of 50 becomes -50.
                    sql = string.Format(sql1, model.UserID, bid, (-s[0].Score), 34);
                    HostControler.SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new System.Text.StringBuilder(sql));
                    //增加提醒
                    sql1 = @"INSERT INTO [Message]([UserID] ,[Subject] ,[Content] ,[OrderID],[CreateTime],[Flag]
                        ,[Type] ,[SysType],[ToUserID],[IsRead],[ToUserIsRead] )
                        select 1,('删除专题退还赠送积分{0}{3}'),
                        ('您的专题【{4}】在{5}被删除，您退还创建此专题时获取的赠送积分{0}{3}。') ,1,getdate(),0,1,2,{1},0,1";
                    // Placeholders in the message: {0} is the score, {1} the owner as ToUserID,
                    // {3} the score name, {4} the group name with quotes doubled, and {5} the
                    // current time.
                    sql = string.Format(sql1, s[0].Score, model.UserID, "", Global.WebSite_ScoreName(), (model.Name + "").Replace("'", "''"), System.DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"));
                    HostControler.SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new System.Text.StringBuilder(sql));
                }
            }
            LoadAwards();
        }
    }
    /// <summary>
    /// Produces the form that rpAwards_ItemCommand reverses with UrlDecode and then Decode.
    /// </summary>
    protected string EncryptID(string ID) {
        string convertstr = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return convertstr;
    }
}
