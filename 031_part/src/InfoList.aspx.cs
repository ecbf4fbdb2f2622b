/*
 * Lists news items of type 信息 for one category a page at a time, next to the category list and the
 * ten most-read items. Page_Load reads the page number and category ID and binds everything on
 * first load through LoadNews. The pager's PageChanged event calls LoadNews again.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Web.UI.WebControls;

public partial class InfoList : System.Web.UI.Page
{
    protected string _userinfo = string.Empty;
    protected int page = 1;
    protected string _id = "-1";
    protected int _ctype;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hosts whose GetHostBanben value is below 1 get an alert and are redirected to index.html
        // before anything is bound.
        if (Hosts.GetHostBanben() < 1)
        {
            Tools.AlertAndRedirect("对不起，您所用系统的版本不支持新闻系统功能，请联系官网www.docsite.example 升级版本！", "index.html");
            return;
        }
        if (Request["page"] != null)
        {
            try
            {
                page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {
            }
        }
        // An id of 0, or one that is not an integer, leaves _id at -1.
        if (Request["id"] != null && Request["id"] != "0")
        {
            int cid;
            if (int.TryParse(Request["id"].Trim(), out cid))
            {
                _id = cid.ToString();
            }
        }
        if (!IsPostBack)
        {
            IList<NewsCategoryInfo> newsCategoryList = new List<NewsCategoryInfo>();
            newsCategoryList = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");
            Repeater1.DataSource = newsCategoryList;
            Repeater1.DataBind();
            // The category whose ID text equals _id gives its name to hiddenCn; with _id at -1 no
            // category matches.
            foreach (NewsCategoryInfo info in newsCategoryList)
            {
                if (info.ID.ToString() == _id)
                {
                    hiddenCn.Value = info.Name;
                    break;
                }
            }
            LoadNews();

            IList<NewsInfo> top10list = new List<NewsInfo>();
            top10list = BaseDalControl.GetTopListByCondition2<NewsInfo>("NewsView", 10, string.Format(" newsflag=0  and type = '{0}'  ", _ctype), " readcount desc ");
            Repeater3.DataSource = top10list;
            Repeater3.DataBind();
        }
        // hiddenCn posts back with the form, so the title keeps the category name on postbacks; an
        // empty name gives just the NewsName text.
        this.Title = (hiddenCn.Value == "" ? "" : hiddenCn.Value + "_") + Global.NewsName();
    }
    public void LoadNews()
    {
        string type = "信息";
        string title = string.Empty;
        string from = string.Empty;
        string isTop = "0";
       
        int totalCount = 0;
        // The start row is 1-based, so page 3 with a PageSize of 20 asks for rows starting at 41;
        // totalCount sets the pager's record count.
        IList<NewsInfo> list = LogicLayer.BLL.News.GetQueryNews(title, type, "orderid,CreateDate desc", _id, _ctype, from, isTop, (page - 1) * AspNetPager1.PageSize + 1, AspNetPager1.PageSize, out totalCount);
        AspNetPager1.RecordCount = totalCount;
        Repeater2.DataSource = list;
        Repeater2.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }
    protected string EncryptID(string ID)
    {
        string encryptID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return encryptID;
    }
}
