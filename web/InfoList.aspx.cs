/*
 * Shows a paged list of news items of one category, together with the category list and the ten
 * most-read items. Page_Load first requires GetHostBanben() of at least 1, then reads page and
 * category id from the query string. On the first request it binds categories, keeps the matching
 * category name in a hidden field and loads the list. The title uses that hidden field on every
 * request.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LogicLayer.Model;
using Wuqi.Webdiyer;

public partial class InfoList : System.Web.UI.Page
{
    #region Models
    protected string _userinfo = string.Empty;
    protected int page = 1;
    /// <summary>
    /// "-1" stands for no chosen category; a missing id or "0" keeps this value.
    /// </summary>
    protected string _id = "-1";
    #endregion
    #region Profile and ApplicationInstance Properties

    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        // Stops with an alert and a redirect to the home page when the host's edition number is
        // below 1.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            Common.Text.Tools.AlertAndRedirect("对不起，您所用系统的版本不支持新闻系统功能，请联系官网www.vendor.example 升级版本！", "index.html");
            return;
        }
        if (Request["page"] != null)
        {
            try
            {
                // A value that fails to parse keeps page at 1.
                page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {

            }
        }
        if (Request["id"] != null && Request["id"] != "0")
        {
            _id = Request["id"].Trim();
        }
        if (!IsPostBack)
        {
            IList<NewsCategoryInfo> items = new List<NewsCategoryInfo>();
            
                items = HostControler.BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), Int32.MaxValue, string.Format(" Flag=0  and type = '{0}'  ", _ctype), " sequence asc ");
            
            Repeater1.DataSource = items;
            Repeater1.DataBind();
            foreach (NewsCategoryInfo model in items)
            {
                // Category ids are compared as text with _id, so the name is found only when the
                // query value matches exactly after trimming.
                if (model.ID.ToString() == _id)
                {
                    hiddenCn.Value = model.Name;
                    break;
                }
            }
            LoadNews();

            {
                IList<NewsInfo> items2 = new List<NewsInfo>();
                items2 = HostControler.BaseDalControl.GetTopListByCondition2<NewsInfo>("NewsView", 10, string.Format(" newsflag=0  and type = '{0}'  ",_ctype), " readcount desc ");
                Repeater3.DataSource = items2;
                Repeater3.DataBind();
            }
        }
        // Outside the first-request block, so on a postback the prefix comes from the hidden
        // field's posted value.
        Title =(hiddenCn.Value== ""?"":hiddenCn.Value+"_" )+ Global.NewsName();
    }

    /// <summary>
    /// Filters both the categories and the news queries by type.
    /// </summary>
    protected int _ctype;
    public void LoadNews()
    {
        string typexx = "信息";

        string strWhere = string.Empty;
        string ordertype = string.Empty;
        string hot = "0";
        int records = 0;
        // The start row is (page - 1) * PageSize + 1, and records returns the total for the pager.
        IList<NewsInfo> item = LogicLayer.BLL.News.GetQueryNews(strWhere, typexx, "orderid,CreateDate desc", _id, _ctype, ordertype, hot, (page - 1) * AspNetPager1.PageSize + 1, AspNetPager1.PageSize, out records);
        AspNetPager1.RecordCount = records;
        Repeater2.DataSource = item;
        Repeater2.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }

    protected string EncryptID(string ID)
    {
        string str = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str;
    }

}
