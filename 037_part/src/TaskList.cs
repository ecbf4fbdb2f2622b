/*
 * Lists task entries of type _ctype in pages, beside a list of their categories. Page_Load stops
 * with an alert and redirect when GetHostBanben is below 1, then reads the page number and
 * category id from the request. On first load it binds the categories, copies the selected
 * category's name into hiddenCn and calls LoadNews; pager events call LoadNews again. The title is
 * prefixed with the category name whenever hiddenCn holds one.
 */
using System;
using System.Data;


public class TaskList : System.Web.UI.Page {
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenCn;
    protected System.Web.UI.WebControls.Repeater Repeater1;
    protected System.Web.UI.WebControls.Repeater Repeater2;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected UserControl_AD AD2;

    protected void Page_Load(object sender, EventArgs e) {
        if(HostControler.Hosts.GetHostBanben() < 1) {
            Common.Text.Tools.AlertAndRedirect("对不起，您所用系统的版本不支持任务求助功能，请联系官网www.vendor-site.example 升级版本！", "index.html");
            return;
        }
        if(Request["page"] != null) {
            try {
                // A non-numeric page value is ignored, leaving page at 1.
                page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch {
            }
        }
        // An id of "0" is treated like a missing one, so _id stays "-1".
        if(Request["id"] != null && Request["id"] != "0") {
            _id = Request["id"].Trim();
        }
        try {
            // A non-numeric id leaves _cid at -1, which adds no category filter in LoadNews.
            _cid = int.Parse(_id);
        }
        catch {
        }
        if(!IsPostBack) {
            System.Collections.Generic.IList<LogicLayer.Model.NewsCategoryInfo> catlist = new System.Collections.Generic.List<LogicLayer.Model.NewsCategoryInfo>();
            catlist = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.NewsCategoryInfo>(new LogicLayer.Model.NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");
            Repeater1.DataSource = catlist;
            Repeater1.DataBind();

            foreach(LogicLayer.Model.NewsCategoryInfo cat in catlist) {
                if(cat.ID.ToString() == _id) {
                    hiddenCn.Value = cat.Name;
                    break;
                }
            }
            LoadNews();
        }
        Title = (hiddenCn.Value == "" ? "" : (hiddenCn.Value + "_")) + "任务求助";
    }

    public void LoadNews() {
        string orderby = "CreateDate desc";

        string condition = "where type = '" + _ctype + "'";
        // _cid picks the filter: -3 selects entries with msgcount 0, -2 selects status 1, and a
        // positive value selects that CategoryID. Any other value lists every entry of the type.
        if(_cid == -3) {
            condition += string.Format("and  msgcount = 0 ");
        }
        if(_cid == -2) {
            condition += string.Format("and  status = 1");
        }
        if(_cid > 0) {
            condition += string.Format("and CategoryID ='{0}' ", _cid);
        }

        int rcount = 0;
        // Reads one page of PageSize rows starting at the pager's StartRecordIndex. The total row
        // count comes back through rcount so the pager can compute its page count.
        System.Data.DataTable dt = LogicLayer.BLL.Message.GetTableInfo(condition, "NewsView", orderby, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out rcount);
        AspNetPager1.RecordCount = rcount;
        Repeater2.DataSource = dt;
        Repeater2.DataBind();
    }
    #region 分页
    protected void AspNetPager1_PageChanged(object sender, EventArgs e) {
        LoadNews();
    }
    #endregion

    /// <summary>
    /// Produces the encrypted, URL-encoded form of an id for use in links.
    /// </summary>
    protected string EncryptID(string ID) {
        string encryptid = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return encryptid;
    }

    protected string _userinfo = string.Empty;
    protected int page = 1;
    protected string _id = "-1";
    protected int _cid = -1;
    protected int _ctype = 1;
}
