/*
 * Lists one page of papers from a search for the logged-in user, binds them to a repeater with a
 * pager, and shows how long the bind took. The query string values t, page and tc choose the
 * title, the page number and a record count carried between pages. On the first page the count is
 * read instead from an application-wide cached value, which is filled from a database query when
 * it is absent or empty. The pager's URL pattern writes tc back into each link, so later pages
 * reuse that count. Item commands delete a paper and then rebind the list.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using Common.Text;
using System.Text;
using LogicLayer.DAL;
using LogicLayer.Model;
using LogicLayer.BLL;
using Wuqi.Webdiyer;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Order : System.Web.UI.Page
{
    /// <summary>
    /// Set from "t". Only "hot" and "new" change the title, using the hidden fields; any other
    /// value leaves the title as it is.
    /// </summary>
    protected string _type = "new";
    protected int _filetype = -1;

    /// <summary>
    /// A 1-based page number, taken from the query string; BindFlexPapers derives the first record
    /// index from it.
    /// </summary>
    protected int page = 1;
    /// <summary>
    /// The total record count, carried between pages as text; it defaults to "0".
    /// </summary>
    protected string tc = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["t"] != null)
        {
            _type = Request["t"].Trim();
        }
        if (Request["page"] != null)
        {
            // If page is present but is not an integer, Int32.Parse throws.
            page = Int32.Parse(Request.QueryString["page"].Trim());
        }
        if (Request["tc"] != null)
        {
            try
            {
                // Any exception here is swallowed, which leaves tc at "0". A purely numeric value
                // passes through HtmlEncode unchanged.
                tc = Server.HtmlEncode(Request.QueryString["tc"].Trim());
            }
            catch
            {
            }
        }



        if (_type == "hot")
        {
            this.Title = HiddenHot.Value;
        }
        else if (_type == "new")
        {
            this.Title = HiddenNew.Value;
        }

        // Only the first GET binds here; postbacks rebind through btnQuery_Click or the pager
        // event.
        if (!IsPostBack)
        {
            BindFlexPapers();
        }

    }

    protected void BindFlexPapers()
    {
        int _cityid = 1;
        LabelDuration.Text = string.Empty;
        DateTime dt = DateTime.Now;

        int recordCount = 0;
        // The first record index is 1-based: with PageSize 20 and page 3 it is 20 * 2 + 1 = 41.
        // The recordCount returned by this call is overwritten below.
        var list = FlexPaper.GetSearchFlexPapers(Global.LoginUser.ID, _cityid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,50, _filetype, -1, -1, 0, AspNetPager1.PageSize * (page - 1) + 1, AspNetPager1.PageSize, out recordCount);
        if (page == 1)
        {
            int count = 0;
            string _routepageindex = "0,1";
            // Application state is shared by all sessions, so the value is filled once and then
            // reused until it becomes empty.
            if (System.Web.HttpContext.Current.Application["book_app_maxid"] == null)
            {
                // 如果为空，将Global.asax中的值设为新值
                try
                {
                    // If the query throws, _routepageindex keeps "0,1", which yields a count of 0.
                    _routepageindex = HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select RegionName from region where RegionID = 1")).ToString();
                }
                catch
                {
                }
                // Lock and UnLock stop concurrent requests from interleaving their writes to the
                // shared entry.
                System.Web.HttpContext.Current.Application.Lock();
                System.Web.HttpContext.Current.Application["book_app_maxid"] = _routepageindex;
                System.Web.HttpContext.Current.Application.UnLock();
            }
            else
            {
                // 如果有值，得到这个值
                _routepageindex = System.Web.HttpContext.Current.Application["book_app_maxid"].ToString();
                if (_routepageindex == "")
                {
                    // 如果这个值为空，将Global.asax中的值设为新值
                    try
                    {
                        _routepageindex = HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select RegionName from region where RegionID = 1")).ToString();
                    }
                    catch
                    {
                    }
                    System.Web.HttpContext.Current.Application.Lock();
                    System.Web.HttpContext.Current.Application["book_app_maxid"] = _routepageindex;
                    System.Web.HttpContext.Current.Application.UnLock();
                }
            }
            // Only the text before the first comma is used as the count, so "0,1" gives 0. A
            // non-numeric value makes Int32.Parse throw.
            count = Int32.Parse(_routepageindex.Split(',')[0]);
            tc = count.ToString();
            recordCount = Int32.Parse(tc);
        }
        else
        {
            // Pages after the first use the tc value from the URL, which the pattern below wrote
            // into every pager link.
            recordCount = Int32.Parse(tc);
        }
        AspNetPager1.RecordCount =recordCount;
        // The pager replaces {0} with the page number, so the link for page 2 reads
        // order.aspx?page=2&tc= followed by the same count.
        AspNetPager1.UrlRewritePattern = "order.aspx?page={0}&tc=" + tc;

        rpFlexPaper.DataSource = list;
        rpFlexPaper.DataBind();

        // The elapsed time since dt, rounded to whole milliseconds.
        LabelDuration.Text = "用时:" + (DateTime.Now - dt).TotalMilliseconds.ToString("0") + "ms";
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // This resets the pager's own index, but the rows that get bound still follow the page
        // field read from the query string.
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

    protected void rpFlexPaper_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Header, footer and separator rows carry no paper, so only item rows are handled.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }

        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument + "";
        int id = 0;
        // A missing or non-numeric argument leaves id at 0.
        int.TryParse(commandArgument, out id);

        if (commandName == "del")
        {
            bool result = FlexPaper.DelFlexPaper(id);
            if (result)
            {
                Tools.Alert("删除成功！");
                // The list is rebound only after a successful delete, so the removed row
                // disappears; when the delete fails, the list stays as it was.
                BindFlexPapers();
            }
            else
            {
                Tools.Alert("删除失败！");
            }
        }

    }

    protected string EncryptID(string ID)
    {
        // The encoded id is URL-encoded so it can be placed in a link's query string.
        string _ID = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return _ID;
    }

}
