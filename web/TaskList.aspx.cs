/*
 * Lists help-request tasks with paging, optionally filtered by a category id from the query
 * string. The first load binds categories of type 1 to Repeater1, stores the selected category's
 * name in hiddenCn, then calls LoadNews. Page changes call LoadNews again. _cid drives the filter,
 * with negative values selecting special lists.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Data;
using System.Web.UI.WebControls;

public partial class TaskList : System.Web.UI.Page
{
    protected string _userinfo = string.Empty;
    protected int page = 1;
    protected string _id = "-1";
    protected int _cid = -1;
    protected int _ctype = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hosts with a version number below 1 are sent to index.html.
        if (Hosts.GetHostBanben() < 1)
        {
            Tools.AlertAndRedirect("对不起，您所用系统的版本不支持任务求助功能，请联系官网www.docsite.example 升级版本！", "index.html");
            return;
        }
        if (Request["page"] != null)
        {
            try
            {
                // A non-numeric page value is ignored, and page stays 1.
                page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {
            }
        }
        // An id of "0" is treated like a missing one, so _id stays "-1".
        if (Request["id"] != null && Request["id"] != "0")
        {
            _id = Request["id"].Trim();
        }
        try
        {
            // A non-numeric id leaves _cid at -1, which adds no filter in LoadNews.
            _cid = int.Parse(_id);
        }
        catch
        { 
        }
        if (!IsPostBack)
        {
            IList<NewsCategoryInfo> newsCategoryList = new List<NewsCategoryInfo>();
            newsCategoryList = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ",_ctype), " sequence asc ");
            Repeater1.DataSource = newsCategoryList;
            Repeater1.DataBind();
            // The category whose ID matches _id as a string names the page. hiddenCn keeps its
            // value across postbacks, so the title still works when this block is skipped.
            foreach (NewsCategoryInfo info in newsCategoryList)
            {
                if (info.ID.ToString() == _id)
                {
                    hiddenCn.Value = info.Name;
                    break;
                }
            }
            LoadNews();
        }
        // A category named "Q" gives the title "Q_任务求助"; with no category, the title is just
        // "任务求助".
        this.Title = (hiddenCn.Value == "" ? "" : hiddenCn.Value + "_") + "任务求助";
    }
    public void LoadNews()
    {
        string orderType = "CreateDate desc";
        // For _cid 5 the condition becomes "where type = '1'and CategoryID ='5' ".
        string searchtxt = "where type = '" + _ctype + "'";

        // -3 selects tasks with msgcount 0, -2 selects status 1, and positive values select a
        // category.
        if (_cid == -3)
        {
            searchtxt += string.Format("and  msgcount = 0 ");
        }
        if (_cid == -2)
        {
            searchtxt += string.Format("and  status = 1");
        }
        if (_cid > 0)
        {
            searchtxt += string.Format("and CategoryID ='{0}' ", _cid);
        }

        int totalCount = 0;
        // Fetches one page starting at StartRecordIndex; totalCount comes back by ref so that the
        // pager can compute the page count.
        DataTable list = LogicLayer.BLL.Message.GetTableInfo(searchtxt, "NewsView", orderType, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref totalCount);
        AspNetPager1.RecordCount = totalCount;
        Repeater2.DataSource = list;
        Repeater2.DataBind();
    }

    /// <summary>
    /// The pager has already moved its index, so LoadNews fetches the new page.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }
    /// <summary>
    /// URL-encodes the output of Common.Text.Encrypt.Encode so that the value can be placed in a
    /// query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string encryptID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return encryptID;
    }
}
