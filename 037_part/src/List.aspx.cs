/*
 * Renders one document category page: it reads the category code, filters and page number from the
 * query string, then on first load builds the category menus and breadcrumb (BindCategory) and
 * binds a paged, filtered document list (BindFlexPapers). BindCategory must run first, because it
 * sets _cid, title2, the hidden record count and session values that BindFlexPapers and the meta
 * tags read. Two top-6 user rankings are cached in Session so they are queried once per session.
 * Global.IsFromPachong() chooses which pager, AspNetPager1 or AspNetPager2, gets the page size and
 * record count. Postbacks from the pager or query button only rebind the document list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Common.Text;
using LogicLayer;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;

public class List : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
   
    /// <summary>
    /// Category code that grows by 5 characters per level, e.g. "00001" at top and "0000100002" one
    /// level down; it is "00001" when no id is given.
    /// </summary>
    protected string nodecode = string.Empty;
    protected string nav = string.Empty;
    protected string title = string.Empty;
    protected int bookCount = 0;//图书数量
    /// <summary>
    /// Total record count passed between pages in the paging links while any knowledge-point filter
    /// is set; it stays 0 unless the query string supplies it.
    /// </summary>
    protected int tc = 0;
    protected int e1 = 0;//知识点1
    protected int e2 = 0;//知识点2
    protected int e3 = 0;//知识点3
    protected int e4 = 0;//知识点4
    /// <summary>
    /// ID of the category whose NodeCode equals nodecode; it stays 0 when none matches, and then
    /// the cpid filter in BindFlexPapers is skipped.
    /// </summary>
    protected int _cid = 0;
    protected string bt = "-1";//收费类型
    protected string sortType = "online";//排序类型
    protected string vt = "list";//视图
    /// <summary>
    /// Dash-separated category titles from the root down to the current category; BindFlexPapers
    /// reverses them into the browser title.
    /// </summary>
    protected string title2 = string.Empty;
    protected int page = 1;

    protected Literal Literalkeywords;
    protected Literal LiteralDescription;
    protected UserControl_AD AD1;
    protected Repeater Repeater1;
    protected Repeater Repeater3;
    protected HtmlInputHidden hiddenbcount;
    protected Label LabelDuration;
    protected Repeater Repeater4;
    protected Repeater Repeater2;
    protected Repeater Repeater5;
    protected Repeater Repeater6;
    protected Repeater rpFlexPaper;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager2;

    protected void Page_Load(object sender, EventArgs e)
    {
            if (Request["id"] != null)
            {
                // Single quotes are removed before Tools.SqlNoHtml and HTML encoding, because
                // nodecode is later compared against NodeCode values and passed into the list
                // queries.
                nodecode = Server.HtmlEncode(Tools.SqlNoHtml(Request.QueryString["id"].Replace("'", "")));
            }
            else
            {
                nodecode = "00001";
            }
            if (Request["tc"] != null)
            {
                try
                {
                    // A missing or non-numeric value leaves the field at its default (0, or 1 for
                    // page); the empty catch blocks keep a malformed parameter from failing the
                    // request.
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
            if (!IsPostBack)
            {
                BindCategory();
                BindFlexPapers();
                if (!Global.IsFromPachong())
                {
                    IList<UsersInfo> list = new List<UsersInfo>();
                    // Each ranking is loaded only when its Session key is empty, so later requests
                    // in the same session reuse the first result.
                    if (Session["list_up"] == null)
                    {
                        list = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 6, string.Format(" Flag=0 "), " gdocCount desc ");
                        Session["list_up"] = list;
                    }
                    list = (IList<UsersInfo>)Session["list_up"];
                    Repeater1.DataSource = list;
                    Repeater1.DataBind();

                    if (Session["list_upv"] == null)
                    {
                        list = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 6, string.Format(" Flag=0 "), " giveScore desc ");
                        Session["list_upv"] = list;
                    }
                    list = (IList<UsersInfo>)Session["list_upv"];
                    Repeater3.DataSource = list;
                    Repeater3.DataBind();
                }
            }

            Session["currentUrl"] = Request.RawUrl;
            // Page_Load runs before control events, so on postbacks, where BindCategory is
            // skipped, a pager or query handler builds the page title from this session copy.
            title2 = Convert.ToString(Session["nav3_"]);

            // When no child-category keywords were stored, the category title plus fixed terms
            // becomes the keywords meta tag.
            this.Literalkeywords.Text = string.Format(@"<meta name=""keywords"" content=""{0}"" />", (Convert.ToString(Session["keywords"]) == "" ? Convert.ToString(Session["title"]) + ",下载,资料,资源" : Convert.ToString(Session["keywords"])));
            this.LiteralDescription.Text = string.Format(@"<meta name=""description"" content=""{0}"" />", Global.WebSite_Name() + "，在这里您可以分享和下载" + Convert.ToString(Session["title"]) + "相关的资料和资源。");
    }
    protected void BindCategory()
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();

        IList<BookCategoryInfo> list1 = new List<BookCategoryInfo>();

        foreach (BookCategoryInfo bookCategoryInfo in list)
        {
            if (bookCategoryInfo.NodeCode == nodecode)
            {
                title = bookCategoryInfo.Title;
                hiddenbcount.Value = bookCategoryInfo.BookCount.ToString();
                _cid = bookCategoryInfo.ID;
            }
            // Codes shorter than 10 characters are the single-segment top-level categories that
            // feed the top menu.
            if (bookCategoryInfo.NodeCode.Length < 10)
            {
                list1.Add(bookCategoryInfo);
            }
        }
        Repeater4.DataSource = list1;
        Repeater4.DataBind();

        IList<BookCategoryInfo> list3 = new List<BookCategoryInfo>();

        string pnode = nodecode;
        string keywords = "";
        foreach (BookCategoryInfo bookCategoryInfo in list)
        {
            // A direct child starts with nodecode and is exactly 5 characters longer; its title
            // joins the keywords list.
            if (bookCategoryInfo.NodeCode.IndexOf(nodecode) == 0 && bookCategoryInfo.NodeCode.Length - 5 == nodecode.Length)
            {
                keywords += string.Format("{0},", bookCategoryInfo.Title);
            }
        }
        foreach (BookCategoryInfo bookCategoryInfo in list)
        {
            // An ancestor is any category whose code is a prefix of nodecode; it becomes a
            // breadcrumb link, and the matching category ends the trail as plain text.
            if (nodecode.IndexOf(bookCategoryInfo.NodeCode) == 0 && bookCategoryInfo.NodeCode != nodecode)
            {
                nav += string.Format(@"<a href=""c-{0}.html"">{1}</a>&nbsp;&gt;&nbsp;", bookCategoryInfo.NodeCode, Server.HtmlEncode(bookCategoryInfo.Title));
                title2 += string.Format("{1}-", bookCategoryInfo.NodeCode, Server.HtmlEncode(bookCategoryInfo.Title));
            }
            else if (bookCategoryInfo.NodeCode == nodecode)
            {
                if (bookCategoryInfo.Level == 1)
                {
                    // For a Level 1 category the sibling menu is built from its parent, e.g.
                    // "0000100002" gives pnode "00001"; otherwise pnode stays nodecode and its
                    // children are listed.
                    pnode = nodecode.Substring(0, bookCategoryInfo.NodeCode.Length - 5);
                }
                bookCount = bookCategoryInfo.BookCount;
                nav += string.Format(@"{1}", bookCategoryInfo.NodeCode, Server.HtmlEncode(bookCategoryInfo.Title));
                title2 += string.Format("{1}-", bookCategoryInfo.NodeCode, Server.HtmlEncode(bookCategoryInfo.Title));
                // The loop stops at the current category, so only ancestors listed before it in
                // the category list appear in the breadcrumb.
                break;
            }
        }
        Session["nav_"] = nav;
        Session["nav3_"] = title2.TrimEnd('-');
        Session["title"] = title;
        Session["bookCount"] = bookCount;
        Session["keywords"] = keywords.TrimEnd(',');
        foreach (BookCategoryInfo bookCategoryInfo in list)
        {
            // Prefix plus length of at most pnode+5 and not equal to pnode selects exactly the
            // direct children of pnode.
            if (bookCategoryInfo.NodeCode.IndexOf(pnode) == 0 && bookCategoryInfo.NodeCode.Length <= pnode.Length + 5 && bookCategoryInfo.NodeCode != pnode)
            {
                bookCategoryInfo.ParentID = 0;
                list3.Add(bookCategoryInfo);
            }
            // ParentID is reused as a flag: 0 when added, then 1 when the next entry is a direct
            // child of the last added item. This depends on children directly following their
            // parent in list order.
            if (list3.Count > 0 && bookCategoryInfo.NodeCode.Length == list3[list3.Count - 1].NodeCode.Length + 5 && bookCategoryInfo.NodeCode.IndexOf(list3[list3.Count - 1].NodeCode) == 0 && list3[list3.Count - 1].ParentID == 0)
            {
                list3[list3.Count - 1].ParentID = 1;
            }

        }
        Repeater2.DataSource = list3;
        Repeater2.DataBind();
        list1 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo bookCategoryInfo in list)
        {
            // When the top-level ancestor has any second-level categories, they replace the list3
            // binding of Repeater2 just made.
            if (nodecode.Length >= 5 && bookCategoryInfo.NodeCode.Length==10 && bookCategoryInfo.NodeCode.IndexOf(nodecode.Substring(0,5)) == 0)
            {
                list1.Add(bookCategoryInfo);
            }
        }
        if (list1.Count > 0)
        {
            Repeater2.DataSource = list1;
            Repeater2.DataBind();
        }
        // Third-level and fourth-level menus are bound only when nodecode reaches that depth,
        // using the 10- or 15-character prefix of nodecode.
        if (nodecode.Length >= 10)
        {
            list1 = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo bookCategoryInfo in list)
            {
                if (bookCategoryInfo.NodeCode.Length == 15 && bookCategoryInfo.NodeCode.IndexOf(nodecode.Substring(0, 10)) == 0)
                {
                    list1.Add(bookCategoryInfo);
                }
            }
            if (list1.Count > 0)
            {
                Repeater5.DataSource = list1;
                Repeater5.DataBind();
            }
        }
        if (nodecode.Length >= 15)
        {
            list1 = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo bookCategoryInfo in list)
            {
                if (bookCategoryInfo.NodeCode.Length == 20 && bookCategoryInfo.NodeCode.IndexOf(nodecode.Substring(0, 15)) == 0)
                {
                    list1.Add(bookCategoryInfo);
                }
            }
            if (list1.Count > 0)
            {
                Repeater6.DataSource = list1;
                Repeater6.DataBind();
            }
        }

    }

    protected string EncryptID(string ID)
    {
        // The encoded value is URL-encoded so it can sit in a query string.
        string encryStr = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return encryStr;
    }

    protected void BindFlexPapers()
    {
        // Only the pager in use for this request is reset and later given the record count.
        if (!Global.IsFromPachong())
            AspNetPager1.RecordCount = 0;
        else
            AspNetPager2.RecordCount = 0;
        LabelDuration.Text = string.Empty;
        int recordCount = 0;
        string orderBy = "ID Desc";
        // Any sortType value not matched below keeps the newest-first "ID Desc" order.
        if (sortType == "online")
        {
            orderBy = "ID Desc";
        }
        else if (sortType == "read") 
        {
            orderBy = "ReadCount Desc";
        }
        else if (sortType == "pu")
        {
            orderBy = "Cost  ASC";
        }
        else if (sortType == "pd")
        {
            orderBy = "Cost  Desc";
        }
        else if (sortType == "pru")
        {
            orderBy = "CostRead  ASC";
        }
        else if (sortType == "prd")
        {
            orderBy = "CostRead  Desc";
        }
        int userId = Global.LoginUser.ID;
        string condition = " Flag=0 ";
        // Each bt value from "2" to "6" adds one fee or reading condition; any other value adds
        // none.
        if (bt == "3")//付费下载
        {
            condition += @" and Cost > 0 and DownLoadType=0";
        }
        if (bt == "2")//免费下载
        {
            condition += @" and Cost = 0 and DownLoadType=0";
        }
        if (bt == "4")//付费阅读
        {
            condition += @" and CostRead > 0 and IsOnline=0";
        }
        if (bt == "5")//免费阅读
        {
            condition += @" and CostRead = 0 and IsOnline=0";
        }
        if (bt == "6")//在线阅读
        {
            condition += @" and FreePage = 0 and IsOnline=0";
        }
        // Each nonzero knowledge-point id adds an equality filter on its matching ECID column.
        if (e1 != 0)
        {
            condition += @" and ECID1 = " + e1;
        }
        if (e2 != 0)
        {
            condition += @" and ECID2 = " + e2;
        }
        if (e3 != 0)
        {
            condition += @" and ECID3 = " + e3;
        }
        if (e4 != 0)
        {
            condition += @" and ECID4 = " + e4;
        }
        string nd = nodecode;
        if (_cid != 0)
        {
            // The column suffix is the category depth, nodecode.Length / 5, e.g. "0000100002"
            // gives " and cpid2 = " plus _cid. nd is cleared so the node code is not also passed
            // to the query.
            condition += @" and cpid" + (nodecode.Length / 5) + " = " + _cid;
            nd = "";
        }
        DateTime dt1 = DateTime.Now;
        IList<FlexPaperInfo> fpList = null;
        // Without knowledge-point filters, the count stored in the hidden field by BindCategory
        // (the category's BookCount) replaces the returned record count whenever it parses as an
        // integer.
        if (e1 == 0 && e2 == 0 && e3 == 0 && e4 == 0)
        {
            fpList = FlexPaper.GetYueduFlexPapers_List(condition, orderBy, string.Empty, nd, string.Empty, string.Empty, 50, -1, -1, 0, page, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, out recordCount);
            // Milliseconds is only the 0–999 part of the elapsed TimeSpan, so whole seconds are
            // not shown.
            LabelDuration.Text = "用时:" + (DateTime.Now - dt1).Milliseconds.ToString() + "ms";
            int storedCount;
            if (int.TryParse(hiddenbcount.Value, out storedCount))
                recordCount = storedCount;
            AspNetPager1.UrlRewritePattern = @"c-%id%.html?page={0}";
        }
        else
        {
            fpList = FlexPaper.GetYueduFlexPapers(condition, orderBy, string.Empty, nd, string.Empty, string.Empty, 50, -1, -1, 0, page, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, out recordCount);
            LabelDuration.Text = "用时:" + (DateTime.Now - dt1).Milliseconds.ToString() + "ms";
            // The filtered total is taken from the query on page 1 and written into the paging
            // links as tc; later pages report that carried tc instead. For example, 137 results on
            // page 1 make page 3 also show 137.
            if (page == 1)
            {
                tc = recordCount;
            }
            else
            {
                recordCount = tc;
            }
            AspNetPager1.UrlRewritePattern = @"c-%id%.html?page={0}&tc=" + tc + "&e1=" + e1 + "&e2=" + e2 + "&e3=" + e3 + "&e4=" + e4;
            
        }
        if (!Global.IsFromPachong())
            AspNetPager1.RecordCount = recordCount;
        else
            AspNetPager2.RecordCount = recordCount;
        rpFlexPaper.DataSource = fpList;
        rpFlexPaper.DataBind();
        // title2 is reversed so the current category comes first. For example, "A-B-" splits to
        // "A","B","" and gives "-B-A-第1页", which the trim turns into "B-A-第1页".
        string[] st = title2.Split('-');
        string ttitle = "";
        for (int i = st.Length - 1; i >= 0; i--)
        {
            ttitle += st[i] + "-";
        }



        ttitle = ttitle + "第" + page + "页";

        ttitle = ttitle.TrimEnd('-').TrimStart('-');
        this.Page.Title = ttitle;
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The current page index goes back to 1 on the active pager before rebinding; the page
        // field itself still comes from the query string.
        if (!Global.IsFromPachong())
            AspNetPager1.CurrentPageIndex = 1;
        else
            AspNetPager2.CurrentPageIndex = 1;
        BindFlexPapers();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }


    /// <summary>
    /// Typed wrappers over Context.Profile and Context.ApplicationInstance.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected Global ApplicationInstance
    {
        get { return (Global)Context.ApplicationInstance; }
    }
}
