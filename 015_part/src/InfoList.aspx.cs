/*
 * Shows a paged list of news items of the message category type, together with the category list
 * and the ten most-read items. On first load, Page_Load binds the categories and puts the selected
 * category's name into hiddenCn. LoadNews then fills Repeater2 for the current page, and a pager
 * page change calls it again. The title is the category name and "_", if one matched, followed by
 * Global.NewsName().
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

public partial class InfoList : System.Web.UI.Page
{
    protected string _userinfo = string.Empty;
    protected int _ctype = (int)Global.NewsCategoryType.Msg;
    protected int page = 1;
    protected string _id = "-1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Hosts whose GetHostBanben() is below 1 get an alert that news is not supported and are
        // sent to index.html.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            Common.Text.Tools.AlertAndRedirect("对不起，您所用系统的版本不支持新闻系统功能，请联系官网www.dratemex.com 升级版本！", "index.html");
            return;
        }
        /*分页开始*/
        if (Request["page"] != null)
        {
            try
            {
                // A page value that does not parse leaves page at 1.
                page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch { }
        }
        if (Request["id"] != null)
        {
            // An id of "0" is handled like a missing one and keeps "-1".
            if (Request["id"] != "0")
            {
                _id = Request["id"].Trim();
            }
        }
        /*分页结束*/

        if (!IsPostBack)
        {
            IList<NewsCategoryInfo> lst = new List<NewsCategoryInfo>();
            lst = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");

            Repeater1.DataSource = lst;
            Repeater1.DataBind();

            foreach (NewsCategoryInfo item in lst)
            {
                // The match compares strings; with no match hiddenCn stays empty and the title has
                // no category prefix.
                if (item.ID.ToString() == _id)
                {
                    hiddenCn.Value = item.Name;
                    break;
                }
            }
            LoadNews();

            //右
            {
                IList<NewsInfo> lstright = new List<NewsInfo>();
                // Right-hand column: ten items of this type with newsflag=0, most-read first.
                lstright = HostControler.BaseDalControl.GetTopListByCondition2<NewsInfo>("NewsView", 10, string.Format(" newsflag=0  and type = '{0}'  ", _ctype), " readcount desc ");

                Repeater3.DataSource = lstright;
                Repeater3.DataBind();
            }
        }

        this.Title = (hiddenCn.Value == "" ? "" : hiddenCn.Value + "_") + Global.NewsName();
    }

    public void LoadNews()
    {
        string cn = "信息";
        string keyword = string.Empty;
        string tag = string.Empty;
        string newsflag = "0";
        int count = 0;

        // The start row is 1-based: page 3 with PageSize 10 starts at row 21. The total comes back
        // through count and sets the pager's RecordCount.
        IList<NewsInfo> lst = News.GetQueryNews(keyword, cn, "orderid,CreateDate desc", _id, _ctype, tag, newsflag, (page - 1) * AspNetPager1.PageSize + 1, AspNetPager1.PageSize, ref count);
        AspNetPager1.RecordCount = count;

        Repeater2.DataSource = lst;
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
