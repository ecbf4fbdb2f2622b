/*
 * Renders a category listing page for documents. Page_Load reads a category code and integer
 * filters from the query string. On first load, BindCategory walks the category list to build the
 * breadcrumb, the category menus and the session values for title and keywords, and BindFlexPapers
 * then queries and pages the documents with those filters. BindCategory must run before
 * BindFlexPapers, because it sets _cid, hiddenbcount and title2, which the query, the record total
 * and the window title use. Two user ranking lists are kept in Session, so later loads in the same
 * session skip their queries.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using System.Data.SqlClient;

public partial class List : System.Web.UI.Page
{
    /// <summary>
    /// Book count of the current category, which BindCategory copies into Session["bookCount"].
    /// </summary>
    protected int bookCount=0;

    /// <summary>
    /// Category code where each level adds five characters, so "00001" is a top-level code and
    /// "0000100002" is one of its children.
    /// </summary>
    protected string nodecode = string.Empty;

    protected string nav = string.Empty;

    protected string title = string.Empty;

    /// <summary>
    /// Filter selector read by BindFlexPapers; only "2" to "6" add conditions, so the default "-1"
    /// adds none.
    /// </summary>
    protected string bt = "-1";

    /// <summary>
    /// Sort key that BindFlexPapers maps to an SQL order clause.
    /// </summary>
    protected string sortType = "online";

    protected string vt = "list";

    /// <summary>
    /// Total record count for filtered queries, carried between pages in the pager URL.
    /// </summary>
    protected int tc;

    /// <summary>
    /// Extension attribute filters; zero means no condition on that attribute.
    /// </summary>
    protected int e1 = 0, e2 = 0, e3 = 0, e4 = 0;//扩展属性

    /// <summary>
    /// Breadcrumb titles joined by dashes, root first, from which BindFlexPapers builds the window
    /// title.
    /// </summary>
    protected string title2 = string.Empty;

    protected int page = 1;

	/// <summary>
	/// Database ID of the category whose code equals nodecode, set only by BindCategory; zero means
	/// no match or no BindCategory run in this request.
	/// </summary>
	protected int _cid;
    protected void Page_Load(object sender, EventArgs e)
    {       
        // Apostrophes are removed and the value is filtered and HTML-encoded before it reaches SQL
        // or markup; without an id the code "00001" is used.
        if (Request["id"] != null)
        {
            nodecode = Server.HtmlEncode(Tools.SqlNoHtml(Request.QueryString["id"].Replace("'", "")));
        }
        else
        {
            nodecode = "00001";
        }
        // Each numeric parameter is parsed on its own; a missing or unparsable value leaves the
        // field at its default.
        if (Request["tc"] != null)
        {
            try
            {
                tc = int.Parse(Server.HtmlEncode(Request.QueryString["tc"].Trim()));
            }
            catch
            {

            }
        }
        if (Request["e1"] != null)
        {
            try
            {
                e1 = int.Parse(Server.HtmlEncode(Request.QueryString["e1"].Trim()));
            }
            catch
            {

            }
        }
        if (Request["e2"] != null)
        {
            try
            {
                e2 = int.Parse(Server.HtmlEncode(Request.QueryString["e2"].Trim()));
            }
            catch
            {

            }
        }
        if (Request["e3"] != null)
        {
            try
            {
                e3 = int.Parse(Server.HtmlEncode(Request.QueryString["e3"].Trim()));
            }
            catch
            {

            }
        }
        if (Request["e4"] != null)
        {
            try
            {
                e4 = int.Parse(Server.HtmlEncode(Request.QueryString["e4"].Trim()));
            }
            catch
            {

            }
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



        // Categories, documents and rankings are bound only on first load; postbacks go through
        // the pager and button handlers.
        if (!IsPostBack)
        {         
            BindCategory();
            BindFlexPapers();

            //画上升榜
            if (!Global.IsFromPachong() )
            {
                IList<UsersInfo> users = new List<UsersInfo>();
                // Each ranking, the top six by gdocCount and the top six by giveScore, is fetched
                // once per session and reused from Session afterwards.
                if (Session["list_up"] == null)
                {
                    users = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 6, string.Format(" Flag=0 "), " gdocCount desc ");
                    Session["list_up"] = users;
                }
                users = (IList<UsersInfo>)Session["list_up"];
                Repeater1.DataSource = users;
                Repeater1.DataBind();


                //画上传榜
                if (Session["list_upv"] == null)
                {
                    users = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 6, string.Format(" Flag=0 "), " giveScore desc ");
                    Session["list_upv"] = users;
                }
                users = (IList<UsersInfo>)Session["list_upv"];
                Repeater3.DataSource = users;
                Repeater3.DataBind();
            }
        }

        // title2 is reloaded from Session because BindCategory, which stores it, runs only on
        // first load; these lines depend on Session values stored by BindCategory in this or an
        // earlier request.
        Session["currentUrl"] = Request.RawUrl;
        title2 = Session["nav3_"].ToString();
        // The keywords tag lists the child category titles, or the category title with fixed
        // suffixes when there are no children.
        Literalkeywords.Text = string.Format("<meta name=\"keywords\" content=\"{0}\" />", Session["keywords"].ToString() == "" ? Session["title"].ToString() + ",下载,资料,资源" : Session["keywords"].ToString());
        LiteralDescription.Text = string.Format("<meta name=\"description\" content=\"{0}\" />", Global.WebSite_Name() + "，在这里您可以分享和下载" + Session["title"].ToString() + "相关的资料和资源。");
    }

    protected void BindCategory()
    {

        IList<BookCategoryInfo> ls = Global.GetBookCategoryInfo();//类目信息列表
        IList<BookCategoryInfo> ds = new List<BookCategoryInfo>();//display

        // First pass: records the title, book count and ID of the category matching nodecode, and
        // collects top-level categories, whose codes are shorter than ten characters, for
        // Repeater4.
        foreach (BookCategoryInfo info in ls)
        {
            if (info.NodeCode == nodecode)
            {
                title = info.Title;
                hiddenbcount.Value = info.BookCount.ToString();
				_cid = info.ID;
            }

            if (info.NodeCode.Length < 10)
            {
                ds.Add(info);
            }
        }
        Repeater4.DataSource = ds;
        Repeater4.DataBind();

        ds = new List<BookCategoryInfo>();

        // Defaults to the current code; it is changed only when the current category is at Level
        // 1.
        string upnodecode = nodecode;
        string ks = "";
        // Direct children start with nodecode and are exactly five characters longer; for "00001",
        // "0000100002" qualifies but "000010000200003" does not.
        foreach (BookCategoryInfo info in ls)
        {
            if (info.NodeCode.IndexOf(nodecode) == 0 && info.NodeCode.Length - 5 == nodecode.Length)
            {
                ks += string.Format("{0},", info.Title);
            }
        }

        // Each category whose code is a prefix of nodecode becomes a breadcrumb link; the current
        // category is then added as plain text and the loop stops, so only ancestors listed before
        // it are included.
        foreach (BookCategoryInfo info in ls)
        {
            if (nodecode.IndexOf(info.NodeCode) == 0 && info.NodeCode != nodecode)
            {
                nav += string.Format("<a href=\"c-{0}.html\">{1}</a>&nbsp;&gt;&nbsp;", info.NodeCode, Server.HtmlEncode(info.Title));
                title2 += string.Format("{1}-", info.NodeCode, Server.HtmlEncode(info.Title));
            }
            else if (info.NodeCode == nodecode)
            {
                // At Level 1 the menu is built under the parent, found by dropping the last five
                // characters, so "0000100002" gives "00001".
                if (info.Level == 1)
                {
                    upnodecode = nodecode.Substring(0, (info.NodeCode).Length - 5);
                }
                bookCount = info.BookCount;
                nav += string.Format("{1}", info.NodeCode, Server.HtmlEncode(info.Title));
                title2 += string.Format("{1}-", info.NodeCode, Server.HtmlEncode(info.Title));
                break;
            }
        }

        Session["nav_"] = nav;
        Session["nav3_"] = title2.TrimEnd('-');

        Session["title"] = title;
        Session["bookCount"] = bookCount;
        Session["keywords"] = ks.TrimEnd(',');
        #region 联动分类
        // Items exactly one level below upnodecode get ParentID 0. An item is then set to 1 when a
        // later item in the list is its direct child, which marks entries that have children.
        // These writes go to the objects in ls.
        foreach (BookCategoryInfo info in ls)
        {     
            if (info.NodeCode.IndexOf(upnodecode) == 0 && info.NodeCode.Length <= upnodecode.Length + 5 && info.NodeCode != upnodecode)
            {
                info.ParentID = 0;
                ds.Add(info);
            }

            if (ds.Count > 0 && info.NodeCode.Length == ds[ds.Count - 1].NodeCode.Length + 5 && info.NodeCode.IndexOf(ds[ds.Count - 1].NodeCode) == 0 && ds[ds.Count - 1].ParentID == 0)
            {
                ds[ds.Count - 1].ParentID = 1;
            }   

        }
        Repeater2.DataSource = ds;
        Repeater2.DataBind();

        ds = new List<BookCategoryInfo>();
        // Second-level codes under the current top-level branch replace Repeater2's data when any
        // exist; Substring(0,5) needs nodecode to have at least five characters.
        foreach (BookCategoryInfo info in ls)
        {
            if (info.NodeCode.Length == 10 && info.NodeCode.IndexOf(nodecode.Substring(0,5)) == 0)
            {
                ds.Add(info);
            }

        }
        if (ds.Count > 0)
        {
            Repeater2.DataSource = ds;
            Repeater2.DataBind();
        }

        // The third and fourth level menus are bound only when nodecode has a prefix of that
        // length; for example, Repeater5 gets the 15-character codes under its first ten
        // characters.
        if (nodecode.Length >= 10)
        {
            ds = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo info in ls)
            {
                if (info.NodeCode.Length == 15 && info.NodeCode.IndexOf(nodecode.Substring(0, 10)) == 0)
                {
                    ds.Add(info);
                }

            }
            if (ds.Count > 0)
            {
                Repeater5.DataSource = ds;
                Repeater5.DataBind();
            }
        }
        if (nodecode.Length >= 15)
        {
            ds = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo info in ls)
            {
                if (info.NodeCode.Length == 20 && info.NodeCode.IndexOf(nodecode.Substring(0, 15)) == 0)
                {
                    ds.Add(info);
                }

            }
            if (ds.Count > 0)
            {
                Repeater6.DataSource = ds;
                Repeater6.DataBind();
            }
        }
        #endregion
    }

    /// <summary>
    /// Encodes the ID with Encrypt.Encode and URL-encodes the result so it can sit in a link's
    /// query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }   

    protected void BindFlexPapers()
    {        
          // Global.IsFromPachong() picks which of the two pagers is active, and only that pager's
          // record count is set here and below.
          if (!Global.IsFromPachong() )
          {
              AspNetPager1.RecordCount = 0;
          }
          else
          {
              AspNetPager2.RecordCount = 0;
          }

        LabelDuration.Text = string.Empty;


        int recordNum = 0;
        string sortField = "ID Desc";
        // Any other sort key falls back to newest first by ID.
        if (sortType == "online")
        {
            sortField = "ID Desc";
        }
        else if (sortType == "read")
        {
            sortField = "ReadCount Desc";
        }
        else if (sortType == "pu")
        {
            sortField = "Cost  ASC";
        }
        else if (sortType == "pd")
        {
            sortField = "Cost  Desc";
        }
        else if (sortType == "pru")
        {
            sortField = "CostRead  ASC";
        }
        else if (sortType == "prd")
        {
            sortField = "CostRead  Desc";
        }

        int currentUserID = Global.LoginUser.ID;

        string where = " Flag=0 ";

        // bt "3" and "2" select documents with and without a download cost under DownLoadType=0;
        // "4" and "5" do the same for the reading cost, and "6" selects FreePage = 0, all three
        // under IsOnline=0.
        if (bt == "3")
        {
            where += " and Cost > 0 and DownLoadType=0";
        }

        if (bt == "2")
        {
            where += " and Cost = 0 and DownLoadType=0";
        }

        if (bt == "4")
        {
            where += " and CostRead > 0 and IsOnline=0";
        }

        if (bt == "5")
        {
            where += " and CostRead = 0 and IsOnline=0";
        }

        if (bt == "6")
        {
            where += " and FreePage = 0 and IsOnline=0";
        }

        if (e1 != 0)
        {
            where += " and ECID1 = " + e1;
        }
        if (e2 != 0)
        {
            where += " and ECID2 = " + e2;
        }
        if (e3 != 0)
        {
            where += " and ECID3 = " + e3;
        }
        if (e4 != 0)
        {
            where += " and ECID4 = " + e4;
        }


        string dataNodeCode = nodecode;
  
        // When a category ID was found, the filter uses the cpid column for the category's depth
        // instead of the node code. For example, nodecode "0000100002" (length 10) with _cid 37
        // adds " and cpid2 = 37" and passes an empty node code.
        if (_cid != 0)
        {
            where = where + " and cpid" + (nodecode.Length / 5) + " = " + _cid;
            dataNodeCode = "";
        }

        DateTime dtStart = DateTime.Now;
        IList<FlexPaperInfo> ls = null;
        // Without extension filters, the total shown by the pager comes from the category's book
        // count in hiddenbcount whenever that value parses, not from the query.
        if (e1 == 0 && e2 == 0 && e3 == 0 && e4 == 0)
        {
            ls = FlexPaper.GetYueduFlexPapers_List(where, sortField, string.Empty, dataNodeCode, string.Empty, string.Empty, 50, -1, -1, 0, page, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, ref recordNum);
            // Milliseconds is only the millisecond part (0 to 999) of the elapsed TimeSpan.
            LabelDuration.Text = "用时:" + (DateTime.Now - dtStart).Milliseconds.ToString() + "ms";

            int bcount;
            if (int.TryParse(hiddenbcount.Value, out bcount))
            {
                recordNum = bcount;
            }

            AspNetPager1.UrlRewritePattern = "c-%id%.html?page={0}";
        }
        else//有扩展属性
        {
            ls = FlexPaper.GetYueduFlexPapers(where, sortField, string.Empty, dataNodeCode, string.Empty, string.Empty, 50, -1, -1, 0, page, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, ref recordNum);
            LabelDuration.Text = "用时:" + (DateTime.Now - dtStart).Milliseconds.ToString() + "ms";

            // With extension filters, page 1 stores the query's count in tc, and later pages reuse
            // the tc taken from the query string, which is why the pager URL carries tc and e1 to
            // e4.
            if (page == 1)
            {
                tc = recordNum;
            }
            else
            {
                recordNum = tc;
            }

            AspNetPager1.UrlRewritePattern = "c-%id%.html?page={0}&tc=" + tc + "&e1=" + e1 + "&e2=" + e2 + "&e3=" + e3 + "&e4=" + e4+"";
        }
        if (!Global.IsFromPachong() )
        {
            AspNetPager1.RecordCount = recordNum;
        }
        else
        {
            AspNetPager2.RecordCount = recordNum;
        }

        
        rpFlexPaper.DataSource = ls;
        rpFlexPaper.DataBind();

        // Reverses the breadcrumb so the current category comes first, then appends the page
        // label. For example, title2 "A-B-" splits into "A", "B" and "", which builds "-B-A-" plus
        // the label; trimming the dashes gives "B-A-" followed by the label for the page number.
        string[] t = title2.Split('-');
        string upName = ""; int i;
        for (i = t.Length - 1; i >= 0; i--)
        {
            upName += t[i] + "-";
        }

        
        upName += "第" + page + "页";
        upName = upName.TrimEnd('-').TrimStart('-');
        this.Page.Title = upName;

    }

    /// <summary>
    /// Resets the active pager to its first page before rebinding; the query itself uses the page
    /// field read in Page_Load.
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (!Global.IsFromPachong() )
        {
            AspNetPager1.CurrentPageIndex = 1;
        }
        else
        {
            AspNetPager2.CurrentPageIndex = 1;
        }
        BindFlexPapers();
    }

    /// <summary>
    /// Rebinds the document list; the page number it queries comes from the page field.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
}
