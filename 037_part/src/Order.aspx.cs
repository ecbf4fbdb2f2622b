/*
 * Lists the logged-in user's flex papers with status 1 a page at a time in a repeater with a
 * pager. Page_Load reads the t, page and tc query values, sets the title from hidden fields and
 * binds on first load; the query button and pager events rebind. The total the pager shows is not
 * taken from the search call: page 1 reads it from an application-wide cached value, and later
 * pages get it back from the tc value that the pager's URLs carry. The repeater's del command
 * deletes a record and then rebinds.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections;
using System.Data;
public partial class Order : System.Web.UI.Page
{
    /// <summary>
    /// Only "hot" and "new" change the page title; any other value leaves the title as set in
    /// markup.
    /// </summary>
    protected string _type = "new";
    protected int _filetype = -1;
    protected int page = 1;

    protected string tc = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["t"] != null)
        {
            _type = Request["t"].Trim();
        }
        if (Request["page"] != null)
        {
            // page must be an integer or int.Parse throws; it sets the start record of the query.
            page = int.Parse(Request.QueryString["page"].Trim());
            
        }
        if (Request["tc"] != null)
        {
            try
            {
                // tc is the total record count passed on from page 1 through the pager URL;
                // BindFlexPapers parses it as an integer on later pages.
                tc = Server.HtmlEncode(Request.QueryString["tc"].Trim());
            }
            catch { }
        }
         if (_type == "hot")
        {
            this.Title = HiddenHot.Value;
        }
        else if (_type == "new")
        {
            this.Title = HiddenNew.Value;
        }
        if (!IsPostBack)
        {
            BindFlexPapers();
        }
    }

    protected void BindFlexPapers()
    {
        int status = 1;
        LabelDuration.Text = string.Empty;
        DateTime start = DateTime.Now;  
        int totalCount = 0;
        

        // The start index is 1-based: with PageSize 10 and page 3 it is 10*2+1 = 21. The
        // totalCount returned by this call is replaced below.
        IList<FlexPaperInfo> flexpaper = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers(Global.LoginUser.ID, status, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 50, _filetype, -1, -1, 0, AspNetPager1.PageSize * (page - 1) + 1, AspNetPager1.PageSize, out totalCount);


        if(page == 1)
        {
            //将记录数专门保存到项目的公共变量中
            int intTc = 0;
            // Kept when the lookup query fails; its first comma-separated part, 0, then becomes
            // the count.
            string app_max_id = "0,1";

            if (System.Web.HttpContext.Current.Application["book_app_maxid"] == null)
            {
                try
                {
                    app_max_id = HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder().Append(@"select RegionName from region where RegionID = 1")).ToString();
                }
                catch
                {
                    
                }
                // Lock and UnLock wrap the write because the Application entry is shared by all
                // requests; every later page-1 request reuses this value.
                HttpContext.Current.Application.Lock();
                HttpContext.Current.Application["book_app_maxid"] = app_max_id;
                HttpContext.Current.Application.UnLock();
            }
            else
            {
                app_max_id = System.Web.HttpContext.Current.Application["book_app_maxid"].ToString();
                // A cached empty value triggers another lookup; if that also fails, the empty
                // string is stored again.
                if (app_max_id == "")
                {
                    try
                    {
                        app_max_id = HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder().Append(@"select RegionName from region where RegionID = 1")).ToString();
                    }
                    catch
                    {
                        
                    }
                    HttpContext.Current.Application.Lock();
                    HttpContext.Current.Application["book_app_maxid"] = app_max_id;
                    HttpContext.Current.Application.UnLock();
                }
            }

            // Only the part before the first comma is the count, e.g. "1234,5" gives 1234.
            intTc = int.Parse(app_max_id.Split(',')[0]);

            tc = intTc.ToString();
            totalCount = int.Parse(tc);
        }
        else
        {
            totalCount = int.Parse(tc);
        }
        AspNetPager1.RecordCount = totalCount;
        // Later pages get tc in their URLs, so they reuse this count without reading the cache.
        AspNetPager1.UrlRewritePattern = "order.aspx?page={0}&tc=" + tc;
        rpFlexPaper.DataSource = flexpaper;
        rpFlexPaper.DataBind();
        LabelDuration.Text = "用时:" + (DateTime.Now - start).Milliseconds.ToString() + "ms";
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        this.BindFlexPapers();
    }
    /// <summary>
    /// 再次请求分页控件触发
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
    protected void rpFlexPaper_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
    {
        #region 列表事件
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            string CmdName = e.CommandName;
            string CmdValue = Convert.ToString(e.CommandArgument);
            int id = 0;
            // A non-numeric argument leaves id at 0.
            int.TryParse(CmdValue, out id);
            switch (CmdName)
            {
                case "del":
                    bool resbool = LogicLayer.BLL.FlexPaper.DelFlexPaper(id);
                    if (resbool)
                    {
                        Common.Text.Tools.Alert("删除成功！");
                        BindFlexPapers();
                    }
                    else
                    {
                        Common.Text.Tools.Alert("删除失败！");
                    }
                    break;
                
                default:
                    break;
            }
        }
        #endregion
    }
    protected string EncryptID(string ID)
    {
        // The encoded ID is URL-encoded so it can be placed in a link's query string.
        string newID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return newID;
    }
}
