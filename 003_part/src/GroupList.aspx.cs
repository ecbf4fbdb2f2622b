/*
 * Renders a paged list of book groups for the category named by the id query value, along with a
 * category menu and, unless Global.IsFromPachong() is true, two top-10 user rankings. Page_Load
 * reads the query values and sets the page size from vt. On the first load it calls BindCategory
 * before BindFlexPapers, because BindFlexPapers builds the browser title from the title field that
 * BindCategory sets. Title is read back from ViewState on every request, so postbacks from the
 * query button or pager reuse the title stored on the first load. Either AspNetPager1 or
 * AspNetPager2 is used, chosen by Global.IsFromPachong().
 */
using Common;
using Common.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
public partial class GroupList : Page
{

    /// <summary>
    /// Holds the matching category's book count, or the sum over all categories when no id is
    /// given.
    /// </summary>
    protected int bookCount = 0;
    protected string nodecode = string.Empty;

    protected string nav = string.Empty;

    protected string title = string.Empty;
    /// <summary>
    /// The bt, sortType and vt defaults below are used when the query value is missing or empty.
    /// </summary>
    protected string bt = "-1";
    protected string sortType = "online";
    protected string vt = "list";
    protected string title2 = string.Empty;
    /// <summary>
    /// One-based page number; it stays 1 when the page value does not parse.
    /// </summary>
    protected int page = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            nodecode = Server.HtmlEncode(Request.QueryString["id"]);
        }
        if (Request["page"] != null)
        {
            try
            {
                // A non-numeric page value throws here, and the empty catch leaves page at its
                // default.
                page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch { }
        }
        bt = Server.HtmlEncode((Request["bt"] == null || Request["bt"] == "") ? "-1" : Request["bt"].ToLower());
        vt = Server.HtmlEncode((Request["vt"] == null || Request["vt"] == "") ? "list" : Request["vt"].ToLower());
        sortType = Server.HtmlEncode((Request["sortType"] == null || Request["sortType"] == "") ? "online" : Request["sortType"].ToLower());
        // The list view shows 10 rows per page and every other vt value shows 12.
        if (vt == "list")
        {
            AspNetPager1.PageSize = 10;
        }
        else
        {
            AspNetPager1.PageSize = 12;
        }
        if (!IsPostBack)
        {
            BindCategory();
            BindFlexPapers();

            if (!Global.IsFromPachong())
            {
                IList<UsersInfo> userList = new List<UsersInfo>();

                // The first ranking orders users with Flag=0 by gdocCount and the second orders
                // them by giveScore, taking 10 rows each.
                userList = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 "),
               " gdocCount desc ");
                Repeater1.DataSource = userList;
                Repeater1.DataBind();


                userList = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 "),
               " giveScore desc ");
                Repeater3.DataSource = userList;
                Repeater3.DataBind();
            }

        }
        // Title comes from ViewState rather than the field, so postbacks that skip BindCategory
        // still get the value stored on the first load.
        title = this.ViewState["title"].ToString();
    }
    protected void BindCategory()
    {
        //获得所有的
        IList<BookGroupCategoryInfo> infoList = new List<BookGroupCategoryInfo>();
        infoList = FlexPaper.GetBookGroupCategory(-1, false);

        foreach (var info in infoList)
        {

            // For a selected id, only the matching node sets title and count; with an empty id,
            // every node adds its BookCount, so counts of 5, 7 and 2 give 14 under the title 全部.
            if (info.NodeCode == nodecode)
            {
                this.title = info.Title;

                this.bookCount = info.BookCount;

            }

            if (nodecode == string.Empty)
            {
                this.title = "全部";
                this.bookCount += info.BookCount;

            }

        }
        // These values are stored so that later postbacks can read them back without reloading the
        // categories.
        this.ViewState["bookCount"] = bookCount;
        this.ViewState["title"] = title;


        Repeater2.DataSource = infoList;
        Repeater2.DataBind();
    }


    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

    protected void BindFlexPapers()
    {


        if (!Global.IsFromPachong())
        {
            // The active pager's count is cleared before the query and then set from the count
            // that the query returns.
            AspNetPager1.RecordCount = 0;

        }
        else
        {
            AspNetPager2.RecordCount = 0;

        }

        LabelDuration.Text = string.Empty;

        int recordCount = 0;
        string Order = "ID Desc";

        DateTime d = System.DateTime.Now;

        IList<BookGroupInfo> infoList = new List<BookGroupInfo>();
        // The start row is one-based: (page - 1) * pageSize + 1, so page 3 in list view starts at
        // row 21 and takes 10 rows; recordCount is filled through ref.
        infoList = FlexPaper.GetBookGroupInfo(-1, -1, 0, nodecode, "", string.Empty, Order, (page - 1) * (Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize) + 1, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, ref recordCount);


        // Milliseconds is the millisecond component of the elapsed TimeSpan, in the range 0 to
        // 999.
        LabelDuration.Text = "用时:" + (System.DateTime.Now - d).Milliseconds.ToString() + "ms";

        if (!Global.IsFromPachong())
        {
            AspNetPager1.RecordCount = recordCount;

        }
        else
        {
            AspNetPager2.RecordCount = recordCount;

        }

        rpFlexPaper.DataSource = infoList;
        rpFlexPaper.DataBind();

        // The dash-separated parts of the title are reversed, so a title of "A-B" on page 2
        // becomes "B-A-第2页". An empty title gives "-第1页", and the trims turn it into "第1页".
        string[] arr = title.Split(new char[] { '-' });

        string res = "";

        for (int i = arr.Length - 1; i >= 0; i--)
        {

            res += arr[i] + "-";
        }

        res = (res + "第" + page + "页").TrimEnd(new char[] { '-' }).TrimStart(new char[] { '-' });

        this.Page.Title = res + "-精彩专题";
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (!Global.IsFromPachong())
        {
            // Resets the active pager to its first page and then rebinds; BindFlexPapers itself
            // takes its range from the page field.
            AspNetPager1.CurrentPageIndex = 1;

        }
        else
        {
            AspNetPager2.CurrentPageIndex = 1;

        }


        BindFlexPapers();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
}
