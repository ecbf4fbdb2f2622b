/*
 * Shows a paged list of task/help items drawn from NewsView. It filters by category, or by a
 * negative code for a special filter. Page_Load reads "page" and "id" and turns id into _cid. On
 * first load it binds the categories, sets hiddenCn to the matching name and calls LoadNews; a
 * pager page change calls it again. The title is the category name and "_", if one matched,
 * followed by "任务求助".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class TaskList : System.Web.UI.Page
{
    protected string _userinfo = string.Empty;
    protected int _ctype = (int)Global.NewsCategoryType.Task;
    protected int page = 1;
    protected string _id = "-1";
    protected int _cid = -1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Hosts whose GetHostBanben() is below 1 get an alert that the task feature is not
        // supported and are sent to index.html.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            Common.Text.Tools.AlertAndRedirect("对不起，您所用系统的版本不支持任务求助功能，请联系官网www.dratemex.com 升级版本！", "index.html");
            return;
        }

        /*分页开始*/
        if (Request["page"] != null)
        {
            try
            {
                page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch { }
        }
        if (Request["id"] != null)
        {
            if (Request["id"] != "0")
            {
                _id = Request["id"].Trim();
            }
        }
        try
        {
            // When id does not parse as an integer, _cid keeps -1; the default "-1" also parses to
            // -1, so neither case adds a filter.
            _cid = int.Parse(_id);
        }
        catch { }

        /*分页结束*/

        if (!IsPostBack)
        {
            IList<NewsCategoryInfo> lst = new List<NewsCategoryInfo>();
            lst = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");

            Repeater1.DataSource = lst;
            Repeater1.DataBind();

            foreach (NewsCategoryInfo item in lst)
            {
                if (item.ID.ToString() == _id)
                {
                    hiddenCn.Value = item.Name;
                    break;
                }
            }
            LoadNews();
        }

        this.Title = (hiddenCn.Value == "" ? "" : hiddenCn.Value + "_") + "任务求助";
    }

    public void LoadNews()
    {
        string orderby = "CreateDate desc";
        // Filters by _cid: -3 adds msgcount = 0, -2 adds status = 1, and a positive value adds
        // CategoryID. E.g. id=5 appends "and CategoryID ='5' " to the type clause.
        string where = "where type = '" + _ctype + "'";
        if (_cid == -3)
        {
            where += string.Format("and  msgcount = 0 ");
        }
        if (_cid == -2)
        {
            where += string.Format("and  status = 1");
        }
        if (_cid > 0)
        {
            where += string.Format("and CategoryID ='{0}' ", _cid);
        }
        int count = 0;

        // Paging here takes the pager's StartRecordIndex; the total comes back through count and
        // sets RecordCount.
        System.Data.DataTable dt = LogicLayer.BLL.Message.GetTableInfo(where, "NewsView", orderby, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref count);

        AspNetPager1.RecordCount = count;

        Repeater2.DataSource = dt;
        Repeater2.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }

    protected string EncryptID(string ID)
    {
        string readerID = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return readerID;
    }
}
