/// <summary>
/// Lists book and news comments for moderation: a filtered, paged grid in rpAwards, driven by
/// AspNetPager1. Page_Load sets _flag from the query value f on every request, and on first load
/// restores the page size from Session and calls LoadAwards. Each query button, page change, row
/// command and bulk button ends by calling LoadAwards again, so the grid always reflects the
/// text-box filters and the pager's current position. _flag picks the source query: 8 by default,
/// while 6 and 16 switch to news-based unions. Row and bulk actions change the flag of messages and
/// then reload.
/// </summary>
public class FlexPaper_BookCommentList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.DropDownList DropDownListPageSize;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.TextBox TextBox1;
    protected System.Web.UI.WebControls.TextBox TextBox2;
    protected System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected System.Web.UI.WebControls.Button btnQuery;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenSelect;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenhaveSelected;
    protected System.Web.UI.WebControls.Button ButtonPass;
    protected System.Web.UI.WebControls.Button Button2;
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
        // A missing or non-numeric f leaves _flag at its initial 8, because the parse exception is
        // swallowed.
        if ((Request["f"] != null)) {
            try {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch {
            }
        }
        // Runs only on the first request; on postback the controls keep their state, and whichever
        // event handler fires does the reload.
        if ((IsPostBack == false)) {
            if ((Session["PageSize"] != null)) {
                try {
                    // FindByValue returns null when the stored size is not among the items, and
                    // the resulting exception is swallowed, so the list keeps its markup default.
                    DropDownListPageSize.Items.FindByValue(Session["PageSize"].ToString()).Selected = true;
                }
                catch {
                }
            }
            else {
                try {
                    DropDownListPageSize.Items.FindByValue("20").Selected = true;
                }
                catch {
                }
            }
            // The pager needs its size before LoadAwards runs, because StartRecordIndex and
            // PageSize are passed straight into the query.
            AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
            this.LoadAwards();
        }
    }
    /// <summary>
    /// Saves the chosen size in Session so later first loads reuse it, and returns to page 1
    /// because the old index may be past the new last page.
    /// </summary>
    protected void btnQuery1_Click(object sender, System.EventArgs e) {
        AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
        Session["PageSize"] = DropDownListPageSize.SelectedValue;
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void LoadAwards() {
        string sTime = this.txtStartDate.Text.Trim();
        string eTime = this.txtEndDate.Text.Trim();
        string message = this.TextBox1.Text.Trim();
        string username = this.TextBox2.Text.Trim();
        // An end date of day D becomes "D 23:59:59", so the strict < test further down admits rows
        // created up to that second. DateTime.Parse throws on text it cannot read, and nothing
        // here catches it.
        if ((eTime != "")) {
            eTime = System.DateTime.Parse(eTime).ToString("yyyy-MM-dd 23:59:59");
        }
        string sort = "id desc";
        // Only flag 0 rows are listed. The del command sets flag 1, which drops a row from this
        // list, and redeal sets it back to 0.
        string where = "where flag = 0 ";
        if ((sTime != string.Empty)) {
            where = (where + (" and CreateTime >= \'" + (System.DateTime.Parse(sTime).ToString("yyyy-MM-dd HH:mm:ss") + "\'")));
        }
        if ((eTime != string.Empty)) {
            where = (where + (" and CreateTime < \'" + (eTime + "\'")));
        }
        // Single quotes are doubled so the typed text stays inside the quoted LIKE pattern.
        if ((message != string.Empty)) {
            where = (where + (" and message like \'%" + (message.Replace("'", "''") + "%\'")));
        }
        if ((username != string.Empty)) {
            where = (where + (" and username like \'%" + (username.Replace("'", "''") + "%\'")));
        }
        // Default source: type 8 messages whose relid is the book id, unioned with type -8
        // messages whose relid points to another message that carries the book id. Each row gains
        // pid, the book title and, through a left join, the poster's username, which is null when
        // no user matches.
        string tableName2 = @"(select u.*,b.title,e.username from (select *,relid as pid from  UserMessage where type =8 union select u.*,m.relid as pid from  (select *  from  UserMessage where type = -8) as u inner join UserMessage as m on m.id = u.relid) as u inner join book as b on u.pid = b.id left outer join users as e on e.id = u.userid) as a";
        // Flags 6 and 16 use the same shape with types 6/-1 and 16/-16 against news, and alias
        // newstitle as title so the repeater sees the same columns.
        if ((_flag == 6)) {
            tableName2 = @"(select u.*,b.newstitle as title,e.username from (select *,relid as pid from  UserMessage where type =6 union select u.*,m.relid as pid from  (select *  from  UserMessage where type = -1) as u inner join Usermessage as m on u.relid = m.id) as u inner join news as b on u.pid = b.newsid left outer join users as e on e.id = u.userid) as a";
        }
        if ((_flag == 16)) {
            tableName2 = @"(select u.*,b.newstitle as title,e.username from (select *,relid as pid from  UserMessage where type =16 union select u.*,m.relid as pid from  (select *  from  UserMessage where type = -16) as u inner join Usermessage as m on u.relid = m.id) as u inner join news as b on u.pid = b.newsid left outer join users as e on e.id = u.userid) as a";
        }
        int recordTotal2 = 0;
        // recordTotal2 comes back by ref as the total match count, which the pager uses to work
        // out its page count.
        System.Data.DataTable awards = LogicLayer.BLL.Message.GetTableInfo(where, tableName2, sort, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordTotal2);
        AspNetPager1.RecordCount = recordTotal2;
        rpAwards.DataSource = awards;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, System.EventArgs e) {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, System.EventArgs e) {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
        // Commands from header, footer or separator items are ignored.
        if (((e.Item.ItemType != System.Web.UI.WebControls.ListItemType.AlternatingItem) 
                    && (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Item))) {
            return;
        }
        if ((e.CommandName == "del")) {
            // The model carries only ID and Flag = 1 into the generic Delete, and the list is then
            // reloaded.
            LogicLayer.Model.UserMessageInfo model2 = new LogicLayer.Model.UserMessageInfo();
            string id = e.CommandArgument.ToString();
            // int.Parse throws if the command argument is not numeric.
            model2.ID = int.Parse(id);
            model2.Flag = 1;
            HostControler.BaseDalControl.Delete<LogicLayer.Model.UserMessageInfo>(model2);
            LoadAwards();
        }
        if ((e.CommandName == "redeal")) {
            LogicLayer.Model.UserMessageInfo model2 = new LogicLayer.Model.UserMessageInfo();
            string id = e.CommandArgument.ToString();
            model2.ID = int.Parse(id);
            model2.Flag = 0;
            HostControler.BaseDalControl.Update<LogicLayer.Model.UserMessageInfo>(model2);
            LoadAwards();
        }
    }
    protected string EncryptID(string ID) {
        return System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    /// <summary>
    /// Drops the last character of hiddenSelect as a trailing comma and prefixes "0". For example,
    /// "5,9," becomes "5,9" and then ids "0,5,9". With nothing selected, ids stays "0". This
    /// handler passes 0 and btnDelete_Click passes 1.
    /// </summary>
    protected void btnPass_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((hiddenSelect.Value.Trim() != "")) {
            string shis = hiddenSelect.Value.Trim().Substring(0, (hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        LogicLayer.BLL.FlexPaper.DealBookComment(ids, 0);
        // Clearing the field keeps the same selection from being applied again on the next
        // postback.
        hiddenSelect.Value = "";
        LoadAwards();
    }
    protected void btnDelete_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((hiddenSelect.Value.Trim() != "")) {
            string shis = hiddenSelect.Value.Trim().Substring(0, (hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        LogicLayer.BLL.FlexPaper.DealBookComment(ids, 1);
        hiddenSelect.Value = "";
        LoadAwards();
    }
    /// <summary>
    /// Page_Load overwrites this from f before any event handler runs, on postbacks too.
    /// </summary>
    protected int _flag = 8;
}
