/// <summary>
/// Manages rows of the BookKeyWords table through a filtered, sortable, paged list in rpFlexPaper.
/// Per-row and bulk commands change a row's Flag, Type or Sequence, or delete it. Page_Load reads f
/// into _flag, which narrows the list (1 filters type=1, 2 filters flag=2) and also picks the value
/// that btnDelete2_Click sends. Every handler finishes by calling BindFlexPapers, which rebuilds
/// the WHERE clause from the text boxes and reads the pager's start index and size. The page size
/// lives in Session["PageSize"], so it carries over between first loads.
/// </summary>
public class FlexPaper_BookKeyWords : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.DropDownList DropDownListSort;
    protected System.Web.UI.WebControls.DropDownList DropDownListPageSize;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.TextBox txtFlexPaperName;
    protected System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected System.Web.UI.WebControls.Button btnQuery;
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Button Button3;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenSelect;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenhaveSelected;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.Button Button4;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.WebControls.Button Button5;
    /// <summary>
    /// Left at 0 when f is absent or unparsable, which lists every row under "where 1=1".
    /// </summary>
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
        if ((Request["f"] != null)) {
            try {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch {
            }
        }
        // First load only: the page size is restored from Session, or falls back to 20 when
        // nothing is stored, before the first bind.
        if ((IsPostBack == false)) {
            if ((Session["PageSize"] != null)) {
                try {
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
            AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
            BindFlexPapers();
        }
    }
    /// <summary>
    /// Stores the new page size and goes back to page 1 so the current index cannot point past the
    /// last page.
    /// </summary>
    protected void btnQuery1_Click(object sender, System.EventArgs e) {
        AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
        Session["PageSize"] = DropDownListPageSize.SelectedValue;
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }
    /// <summary>
    /// Rebinds without resetting CurrentPageIndex, so the pager stays on its current page.
    /// </summary>
    protected void category_SelectedChanged(object sender, System.EventArgs e) {
        this.BindFlexPapers();
    }
    protected void BindFlexPapers() {
        // The name goes through SqlNoHtml_Email here, and through ToSqlValueString again when it
        // is put into the LIKE pattern.
        string name = Common.Text.Tools.SqlNoHtml_Email(this.txtFlexPaperName.Text.Trim());
        string sTime = this.txtStartDate.Text.Trim();
        string eTime = this.txtEndDate.Text.Trim();
        // "1=1" lets each filter be appended with " and ...". Flags 1 and 2 replace this base with
        // their own condition.
        string where = string.Format("where 1=1");
        if ((this._flag == 1)) {
            where = string.Format("where type=1");
        }
        if ((this._flag == 2)) {
            where = string.Format("where flag=2");
        }
        if (!string.IsNullOrEmpty(name)) {
            where = (where + (" and Name like \'%" + (HostControler.SQLPlus.ToSqlValueString(name) + "%\'")));
        }
        if (!string.IsNullOrEmpty(sTime)) {
            where = (where + (" and CreateTime>=\'" + (System.DateTime.Parse(sTime).ToString("yyyy-MM-dd HH:mm:ss") + "\'")));
        }
        // The end bound is the next midnight, exclusive: an end date of day D gives CreateTime <
        // D+1, so all of day D is included.
        if (!string.IsNullOrEmpty(eTime)) {
            where = (where + (" and CreateTime<\'" + (System.DateTime.Parse(eTime).AddDays(1).ToString("yyyy-MM-dd") + "\'")));
        }
        // The sort expression is the selected value of DropDownListSort, passed through unchanged.
        string Sort = this.DropDownListSort.SelectedValue;
        int recordTotal = 0;
        System.Data.DataTable flexpaper = LogicLayer.BLL.Message.GetTableInfo(where, "BookKeyWords", Sort, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordTotal);
        AspNetPager1.RecordCount = recordTotal;
        rpFlexPaper.DataSource = flexpaper;
        rpFlexPaper.DataBind();
    }
    protected void btnQuery_Click(object sender, System.EventArgs e) {
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }
    protected void AspNetPager1_PageChanged(object sender, System.EventArgs e) {
        BindFlexPapers();
    }
    protected void rpFlexPaper_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
        if (((e.Item.ItemType != System.Web.UI.WebControls.ListItemType.AlternatingItem) 
                    && (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Item))) {
            return;
        }
        string commandName = e.CommandName;
        string commandArgument = (e.CommandArgument + "");
        // Only the first ';'-separated part of the argument is used. TryParse leaves id at 0 when
        // that part is not numeric.
        string[] ids = commandArgument.Split(';');
        int id = 0;
        int.TryParse(ids[0], out id);
        if ((commandName == "del")) {
            // Deletes one row through the same DelBookKeyWords method that the bulk delete calls
            // with a comma list. The list reloads only on success; on failure an alert is shown.
            bool ret = LogicLayer.BLL.FlexPaper.DelBookKeyWords(id.ToString());
            if (ret) {
                this.BindFlexPapers();
            }
            else {
                Common.Text.Tools.Alert("删除失败！");
            }
        }
        if ((commandName == "pass")) {
            LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
            model.ID = id;
            // pass sets Flag 2, the value the f=2 list filters on, and cal2 below sets it back to
            // 0. Each model carries only ID and the one changed field.
            model.Flag = 2;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookKeyWordsInfo>(model);
            if (ret) {
                this.BindFlexPapers();
            }
            else {
                Common.Text.Tools.Alert("操作失败！");
            }
        }
        if ((commandName == "cal")) {
            LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
            model.ID = id;
            // cal sets Type 0 and pass1 sets Type 1, the value the f=1 list filters on.
            model.Type = 0;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookKeyWordsInfo>(model);
            if (ret) {
                this.BindFlexPapers();
            }
            else {
                Common.Text.Tools.Alert("操作失败！");
            }
        }
        if ((commandName == "cal2")) {
            LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
            model.ID = id;
            model.Flag = 0;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookKeyWordsInfo>(model);
            if (ret) {
                this.BindFlexPapers();
            }
            else {
                Common.Text.Tools.Alert("操作失败！");
            }
        }
        // The else below belongs to this if, so the "set" test runs for every command except
        // pass1.
        if ((commandName == "pass1")) {
            LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
            model.ID = id;
            model.Type = 1;
            bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookKeyWordsInfo>(model);
            if (ret) {
                this.BindFlexPapers();
            }
            else {
                Common.Text.Tools.Alert("操作失败！");
            }
        }
        else {
            if ((e.CommandName == "set")) {
                // Reads this row's txtOrder. Empty or non-integer input shows an alert, moves
                // focus to the box and returns without saving.
                System.Web.UI.WebControls.TextBox txtOrder = (e.Item.FindControl("txtOrder") as System.Web.UI.WebControls.TextBox);
                string tempinfoN = txtOrder.Text.Trim();
                if (string.IsNullOrEmpty(tempinfoN)) {
                    Common.Text.Tools.Alert("请填写序号!");
                    txtOrder.Focus();
                    return;
                }
                if (!Common.Text.Check.IsInteger(tempinfoN)) {
                    Common.Text.Tools.Alert("序号格式不正确!");
                    txtOrder.Focus();
                    return;
                }
                LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
                model.ID = id;
                // int.Parse can still throw here for integer text outside the Int32 range, if
                // IsInteger accepts such text.
                model.Sequence = int.Parse(tempinfoN);
                bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.BookKeyWordsInfo>(model);
                if (ret) {
                    this.BindFlexPapers();
                }
                else {
                    Common.Text.Tools.Alert("操作失败！");
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Saves the order box of every row in one Updates call, each model carrying only ID and
    /// Sequence. The id from HiddenField1 must parse or the loop throws, while an unparsable order
    /// falls back to 1.
    /// </summary>
    protected void btnSubmit_Click(object sender, System.EventArgs e) {
        System.Collections.Generic.IList<LogicLayer.Model.BookKeyWordsInfo> models = new System.Collections.Generic.List<LogicLayer.Model.BookKeyWordsInfo>();
        foreach (System.Web.UI.WebControls.RepeaterItem item in this.rpFlexPaper.Items) {
            System.Web.UI.WebControls.TextBox txtOrder = (item.FindControl("txtOrder") as System.Web.UI.WebControls.TextBox);
            System.Web.UI.WebControls.HiddenField hid = (item.FindControl("HiddenField1") as System.Web.UI.WebControls.HiddenField);
            int id = int.Parse(hid.Value.Trim());
            int order = 1;
            try {
                order = int.Parse(txtOrder.Text.Trim());
            }
            catch {
            }
            LogicLayer.Model.BookKeyWordsInfo model = new LogicLayer.Model.BookKeyWordsInfo();
            model.ID = id;
            model.Sequence = order;
            models.Add(model);
        }
        HostControler.BaseDalControl.Updates<LogicLayer.Model.BookKeyWordsInfo>(models);
        BindFlexPapers();
    }
    /// <summary>
    /// URL-encodes the output of Encrypt.Encode so it can be placed in a query string.
    /// </summary>
    protected string EncryptID(string ID) {
        string convertstr = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return convertstr;
    }
    /// <summary>
    /// Builds the "0,id,id" list the same way as the other bulk buttons: the last character is
    /// dropped and "0" is prefixed, e.g. "3,7," gives "0,3,7". It then sends -1 when _flag is 1,
    /// otherwise -2. Exceptions from PassBookKeyWords are swallowed, so the list simply reloads. A
    /// non-numeric entry still throws at the parse before the try.
    /// </summary>
    protected void btnDelete2_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((this.hiddenSelect.Value.Trim() != "")) {
            string shis = this.hiddenSelect.Value.Trim().Substring(0, (this.hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        try {
            LogicLayer.BLL.FlexPaper.PassBookKeyWords(ids, ((this._flag == 1) ? -1 : -2));
        }
        catch {
        }
        // Clearing the selection keeps it from being applied again on the next postback.
        hiddenSelect.Value = "";
        BindFlexPapers();
    }
    /// <summary>
    /// Deletes all selected ids in one DelBookKeyWords call. The leading "0" keeps the list
    /// non-empty when nothing is checked, and errors from the call are swallowed.
    /// </summary>
    protected void btnDelete_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((this.hiddenSelect.Value.Trim() != "")) {
            string shis = this.hiddenSelect.Value.Trim().Substring(0, (this.hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        try {
            LogicLayer.BLL.FlexPaper.DelBookKeyWords(ids);
        }
        catch {
        }
        hiddenSelect.Value = "";
        BindFlexPapers();
    }
    /// <summary>
    /// Sends value 2 for the selected ids, the same Flag value the per-row pass command sets.
    /// </summary>
    protected void btnPass_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((this.hiddenSelect.Value.Trim() != "")) {
            string shis = this.hiddenSelect.Value.Trim().Substring(0, (this.hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        try {
            LogicLayer.BLL.FlexPaper.PassBookKeyWords(ids, 2);
        }
        catch {
        }
        hiddenSelect.Value = "";
        BindFlexPapers();
    }
    /// <summary>
    /// Sends value 1 for the selected ids. Apart from that value and the handler name, the code
    /// matches btnPass_Click.
    /// </summary>
    protected void btnPass2_Click(object sender, System.EventArgs e) {
        string ids = "0";
        System.DateTime dt = System.DateTime.Now;
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        if ((this.hiddenSelect.Value.Trim() != "")) {
            string shis = this.hiddenSelect.Value.Trim().Substring(0, (this.hiddenSelect.Value.Trim().Length - 1));
            foreach (string s in shis.Split(',')) {
                int is_ = int.Parse(s);
                if ((al.Contains(is_) == false)) {
                    ids = (ids + string.Format(",{0}", is_.ToString()));
                }
            }
        }
        try {
            LogicLayer.BLL.FlexPaper.PassBookKeyWords(ids, 1);
        }
        catch {
        }
        hiddenSelect.Value = "";
        BindFlexPapers();
    }
}
