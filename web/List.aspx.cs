/*
 * Lists the documents of one category, chosen by the id query value or 00001 by default. The page
 * also shows a breadcrumb, category menus, two user rankings, meta tags and a filtered, sorted and
 * paged document list. Category codes nest by prefix, with each level adding five characters.
 * BindCategory binds the menus and stores breadcrumb, title, keywords and count in Session, which
 * Page_Load and BindFlexPapers read afterwards. Filters, sort key, page number and a cached total
 * tc travel in the query string, and the IsUseHubbleSearch_List app setting chooses between a
 * database query and a search index.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using LogicLayer.Model;
using LogicLayer.BLL;

using HostControler;
using System.Collections;
using Common.Text;
using System.Configuration;
using System.Data.SqlClient;
using Common;
using Common.Web;
using System.Security.Cryptography;
using System.DirectoryServices;

public partial class List : System.Web.UI.Page
{
    protected int bookCount = 0;
    protected string nodecode = string.Empty;
    protected string nav = string.Empty;
    protected string title = string.Empty;
    /// <summary>
    /// Filter selector: values 2 to 6 each add one pair of price or online conditions in
    /// BindFlexPapers, and any other value adds none.
    /// </summary>
    protected string bt = "-1";
    protected string sortType = "online";
    protected string vt = "list";
    protected string title2 = string.Empty;    //标题导航
    /// <summary>
    /// Kept as a string because it is copied straight into pager URLs; it is parsed back into a
    /// number on pages after the first.
    /// </summary>
    protected string tc = "0";//RecordCount缓存
    protected string e1 = "0";//4个扩展属性
    protected string e2 = "0";//4个扩展属性
    protected string e3 = "0";//4个扩展属性
    protected string e4 = "0";//4个扩展属性

    protected int page = 1;//第几页

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // Apostrophes are stripped and the value is HTML-encoded before it is used as the
            // category code.
            nodecode = Server.HtmlEncode(Request.QueryString["id"].Replace("'", ""));
        }
        else
        {
            nodecode = "00001";
        }

        // Request[...] also searches form, cookie and server variables, so a key found there but
        // absent from the query string makes QueryString[...].Trim() throw; the empty catch keeps
        // the default, here and for e1 to e4 and page.
        if (Request["tc"] != null)
        {
            try
            {
                tc = Server.HtmlEncode(Request.QueryString["tc"].Trim());
            }
            catch
            {
            }
        }
        if (Request["e1"] != null)
        {
            try
            {
                e1 = Server.HtmlEncode(Request.QueryString["e1"].Trim());
            }
            catch
            {
            }
        }
        if (Request["e2"] != null)
        {
            try
            {
                e2 = Server.HtmlEncode(Request.QueryString["e2"].Trim());
            }
            catch
            {
            }
        }
        if (Request["e3"] != null)
        {
            try
            {
                e3 = Server.HtmlEncode(Request.QueryString["e3"].Trim());
            }
            catch
            {
            }
        }
        if (Request["e4"] != null)
        {
            try
            {
                e4 = Server.HtmlEncode(Request.QueryString["e4"].Trim());
            }
            catch
            {
            }
        }

        if (Request["page"] != null)
        {
            try
            {
                // An unparsable page number leaves page at 1.
                page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {
            }
        }

        // Missing or empty values fall back to defaults; set values are lowercased, HTML-encoded
        // and stripped of apostrophes.
        bt = Server.HtmlEncode(Request["bt"] == null || Request["bt"] == "" ? "-1" : Request["bt"].ToLower()).Replace("'", "");
        vt = Server.HtmlEncode(Request["vt"] == null || Request["vt"] == "" ? "list" : Request["vt"].ToLower()).Replace("'", "");
        sortType = Server.HtmlEncode(Request["sortType"] == null || Request["sortType"] == "" ? "online" : Request["sortType"].ToLower()).Replace("'", "");
        if (!this.IsPostBack)
        {

            // BindCategory runs first because BindFlexPapers builds the page title from title2
            // and, in the search-index branch, caps the total with Session["bookCount"].
            BindCategory();
            BindFlexPapers();

            if (!Global.IsFromPachong())
            {
                IList<UsersInfo> usersInfo = new List<UsersInfo>();
                // Both rankings are fetched once per session and then reused on every later list
                // page, whatever the category: the top six users by gdocCount for Repeater1 and
                // the top six by giveScore for Repeater3.
                if (Session["list_up"] == null)
                {
                    usersInfo = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo()
                       , "UserView_Paihang"
                       , 6
                       , string.Format(" Flag=0 ")
                       , " gdocCount desc ");
                    Session["list_up"] = usersInfo;

                }
                usersInfo = (IList<UsersInfo>)Session["list_up"];
                Repeater1.DataSource = usersInfo;
                Repeater1.DataBind();


                if (Session["list_upv"] == null)
                {
                    usersInfo = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo()
                       , "UserView_Paihang"
                       , 6
                       , string.Format(" Flag=0 ")
                       , " giveScore desc ");
                    Session["list_upv"] = usersInfo;
                }
                usersInfo = (IList<UsersInfo>)Session["list_upv"];
                Repeater3.DataSource = usersInfo;
                Repeater3.DataBind();
            }

        }
        Session["currentUrl"] = Request.RawUrl;
        // This reads Session values that BindCategory writes. On a postback BindCategory does not
        // run, so it is called again here when the session no longer holds these keys.
        if (Session["nav3_"] == null)
        {
            BindCategory();
        }
        // Replaces title2 with the copy saved by BindCategory, whose trailing dash has been
        // trimmed.
        title2 = Session["nav3_"].ToString();
        // When the category has no direct children, the keywords fall back to its title plus fixed
        // words.
        Literalkeywords.Text = string.Format("<meta name=\"keywords\" content=\"{0}\" />", Session["keywords"].ToString() == "" ? (Session["title"].ToString() + ",下载,资料,资源") : Session["keywords"].ToString());
        LiteralDescription.Text = string.Format("<meta name=\"description\" content=\"{0}\" />", Global.WebSite_Name() + "，在这里您可以分享和下载" + Session["title"].ToString() + "相关的资料和资源。");


    }

    /// <summary>
    /// Walks the category list several times. It finds the current title, binds the top menu and
    /// optionally rolls up counts. It then builds the breadcrumb and keywords, stores them in
    /// Session and binds up to three levels of child menus. A code that starts with another and is
    /// five characters longer is its child, so 0000100002 is a child of 00001.
    /// </summary>
    protected void BindCategory()
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> list2 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in list)
        {
            if (item.NodeCode == this.nodecode)
            {
                this.title = item.Title;
            }
            // Only codes shorter than ten characters reach the top menu, which is the first level
            // under that nesting.
            if (item.NodeCode.Length < 10)
            {
                list2.Add(item);
            }
        }
        this.Repeater4.DataSource = list2;
        this.Repeater4.DataBind();
        IList<BookCategoryInfo> children = new List<BookCategoryInfo>();
        string nc = nodecode;
        if (Global.IsShowCategoryDocCount())
        {
            // Each node's BookCount gains the count of every node whose code starts with its own.
            // With list order 00001 (3), 0000100001 (2), 000010000100001 (1), the first becomes 6
            // and the second 3. The objects returned by Global.GetBookCategoryInfo are changed in
            // place.
            if (System.Configuration.ConfigurationManager.AppSettings["IsUseHubbleSearch_List"] == null || System.Configuration.ConfigurationManager.AppSettings["IsUseHubbleSearch_List"].ToString() == "0")
            {
                foreach (BookCategoryInfo bci1 in list)
                {
                    foreach (BookCategoryInfo bci2 in list)
                    {
                        if (bci2.NodeCode.IndexOf(bci1.NodeCode) == 0 && bci2.NodeCode.Length > bci1.NodeCode.Length)
                        {
                            bci1.BookCount += bci2.BookCount;
                        }
                    }
                }
            }
        }
        string _title = "";
        foreach (BookCategoryInfo item in list)
        {
            // Direct children only: the code starts with nodecode and is exactly five characters
            // longer.
            if (item.NodeCode.IndexOf(nodecode) == 0 && item.NodeCode.Length - 5 == nodecode.Length)
            {
                _title += item.Title+",";
            }  
        }

        foreach (BookCategoryInfo item in list)
        {
            // Ancestors, whose codes prefix nodecode, become links followed by a separator, and
            // the current node ends the breadcrumb as plain text. The loop stops at the current
            // node, so only ancestors listed before it are included.
            if ((nodecode.IndexOf(item.NodeCode) == 0) && (item.NodeCode != nodecode))
            {
                this.nav += $"<a href=\"c-{item.NodeCode}.html\">{Server.HtmlEncode(item.Title)}</a>&nbsp;&gt;&nbsp;";
                title2 += string.Format("{1}-", item.NodeCode, Server.HtmlEncode(item.Title));

            }
            else if (item.NodeCode == nodecode)
            {
                // For a current node at Level 1, nc becomes its parent code so the child menu
                // below lists its siblings; for example, 0000100002 gives 00001.
                if (item.Level == 1)
                {
                    nc = nodecode.Substring(0, item.NodeCode.Length - 5);
                }

                this.bookCount = item.BookCount;
                this.nav += string.Format("{1}", item.NodeCode, Server.HtmlEncode(item.Title));

                title2 += string.Format("{1}-", item.NodeCode, Server.HtmlEncode(item.Title));

                break;
            }
        }

        // Page_Load and BindFlexPapers read these Session keys, including on postbacks.
        Session["nav_"] = nav;
        Session["nav3_"] = title2.TrimEnd('-');
        Session["title"] = title;
        Session["bookCount"] = bookCount;

        Session["keywords"] = _title.TrimEnd(',');
        foreach (BookCategoryInfo bci in list)
        {
            // Collects nodes one level below nc. ParentID is reused as a flag: it is set to 0 when
            // a node is added, then to 1 once a node exactly one level below the last added child
            // appears, marking children that have children of their own.
            if (bci.NodeCode.IndexOf(nc) == 0 && bci.NodeCode.Length <= nc.Length + 5 && bci.NodeCode != nc)
            {
                bci.ParentID = 0;
                children.Add(bci);
            }
            if (children.Count > 0 && bci.NodeCode.Length == (children[children.Count - 1].NodeCode.Length + 5) && bci.NodeCode.IndexOf(children[children.Count - 1].NodeCode) == 0 && children[children.Count - 1].ParentID == 0)
            {
                children[children.Count - 1].ParentID = 1;
            }
        }
        this.Repeater2.DataSource = children;
        this.Repeater2.DataBind();

        children = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo bci in list)
        {
            // When any level-two node exists under the current top-level code, this list replaces
            // the nc list in Repeater2. The length check keeps Substring from throwing on short
            // codes.
            if ((nodecode.Length >= 5) && (bci.NodeCode.Length == 10) && (bci.NodeCode.IndexOf(nodecode.Substring(0, 5)) == 0))
            {
                children.Add(bci);
            }
        }
        if (children.Count > 0)
        {
            this.Repeater2.DataSource = children;
            this.Repeater2.DataBind();
        }

        // The third and fourth menu levels bind only when the current code is deep enough to have
        // the matching prefix.
        if (nodecode.Length >= 10)
        {
            children = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo bci in list)
            {
                if ((bci.NodeCode.Length == 15) && (bci.NodeCode.IndexOf(nodecode.Substring(0, 10)) == 0))
                {
                    children.Add(bci);
                }
            }
            if (children.Count > 0)
            {
                this.Repeater5.DataSource = children;
                this.Repeater5.DataBind();
            }
        }

        if (nodecode.Length >= 15)
        {
            children = new List<BookCategoryInfo>();
            foreach (BookCategoryInfo bci in list)
            {
                if ((bci.NodeCode.Length == 20) && (bci.NodeCode.IndexOf(nodecode.Substring(0, 15)) == 0))
                {
                    children.Add(bci);
                }
            }
            if (children.Count > 0)
            {
                this.Repeater6.DataSource = children;
                this.Repeater6.DataBind();
            }
        }
    }



    protected string EncryptID(string ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str2;
    }

    /// <summary>
    /// Guards the extension filters: only values that int.TryParse accepts are appended to the
    /// WHERE text, so "12" is added and "abc" is skipped.
    /// </summary>
    private static bool IsNumber(string value)
    {
        int number;
        return int.TryParse(value, out number);
    }

    /// <summary>
    /// 根据子类别返回文档
    /// </summary>
    protected void BindFlexPapers()
    {

        // The active pager is AspNetPager2 when Global.IsFromPachong() is true and AspNetPager1
        // otherwise, and the same choice recurs below for page size and totals. Its total and the
        // duration label are cleared before querying.
        if (!Global.IsFromPachong())
        {
            AspNetPager1.RecordCount = 0;
        }
        else
        {
            AspNetPager2.RecordCount = 0;
        }

        LabelDuration.Text = string.Empty;//清空用时

        int recordNum = 0;
        #region 搜索条件
        string order = "ID Desc";
        if (sortType == "online")
        {
            order = "ID Desc";
        }
        else if (sortType == "read")
        {
            order = "ReadCount Desc";
        }
        else if (sortType == "pu")
        {
            order = "Cost  ASC";
        }
        else if (sortType == "pd")
        {
            order = "Cost  Desc";
        }
        else if (sortType == "pru")
        {
            order = "CostRead  ASC";
        }
        else if (sortType == "prd")
        {
            order = "CostRead  Desc";
        }

        int userId = Global.LoginUser.ID;
        string where = " Flag=0 and (Status = 1 or isonline = 1) ";
        if (bt == "3")//有偿
        {
            where += " and Cost > 0 and DownLoadType=0";
        }
        if (bt == "2")//免费
        {
            where += " and Cost = 0 and DownLoadType=0";
        }
        if (bt == "4")//有偿在线
        {
            where += " and CostRead > 0 and IsOnline=0";
        }
        if (bt == "5")//免费在线
        {
            where += " and CostRead = 0 and IsOnline=0";
        }
        if (bt == "6")//高清在线
        {
            where += " and FreePage = 0 and IsOnline=0";
        }

        // Zero means no filter, and a non-numeric value is skipped as well.
        if (e1 != "0" && IsNumber(e1))
        {
            where += " and ECID1 = " + e1;
        }

        if (e2 != "0" && IsNumber(e2))
        {
            where += " and ECID2 = " + e2;
        }

        if (e3 != "0" && IsNumber(e3))
        {
            where += " and ECID3 = " + e3;
        }

        if (e4 != "0" && IsNumber(e4))
        {
            where += " and ECID4 = " + e4;
        }

        #endregion
        // The database path runs when IsUseHubbleSearch_List is absent or "0"; any other value
        // uses the search index.
        if (System.Configuration.ConfigurationManager.AppSettings["IsUseHubbleSearch_List"] == null || System.Configuration.ConfigurationManager.AppSettings["IsUseHubbleSearch_List"].ToString() == "0")
        {
            //开始计时
            DateTime now_time = DateTime.Now;

            IList<FlexPaperInfo> list = LogicLayer.BLL.FlexPaper.GetYueduFlexPapers(where, order
                , string.Empty, nodecode
                , string.Empty, string.Empty
                , 50, -1, -1
                , 0, page, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize
                , out recordNum);
            //计时结束
            LabelDuration.Text = "用时:" + ((int)(DateTime.Now - now_time).TotalMilliseconds).ToString() + "ms";

            // Only page 1 takes the fresh total; later pages reuse tc from the URL, so the pager
            // keeps the first total. A non-numeric tc makes Int32.Parse throw.
            if (page == 1)
            {
                tc = recordNum.ToString();
            }
            else
            {
                recordNum = Int32.Parse(tc);
            }

            if (!Global.IsFromPachong())
            {
                AspNetPager1.RecordCount = recordNum;
            }
            else
            {
                AspNetPager2.RecordCount = recordNum;
            }


            // The pager links keep tc and the extension filters, so later pages reuse the cached
            // total and the same filter. bt and sortType are kept in this pattern as well.
            AspNetPager1.UrlRewritePattern = "c-%id%.html?page={0}&tc=" + tc + "&e1=" + e1 + "&e2=" + e2 + "&e3=" + e3 + "&e4=" + e4 + "&bt=" + bt + "&sortType=" + sortType;

            rpFlexPaper.DataSource = list;
            rpFlexPaper.DataBind();


        }
        else
        {

            string condition = "";

            // On the index search path the filter is rebuilt as a fragment starting with "and",
            // without Flag or the e1 to e4 filters, and the empty condition is passed alongside
            // it.
            int fSize = Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize;

            where = " and (Status = 1 or isonline = 1) ";
            if (bt == "3")//有偿
            {
                where += " and Cost > 0 and DownLoadType=0";
            }
            if (bt == "2")//免费
            {
                where += " and Cost = 0 and DownLoadType=0";
            }
            if (bt == "4")//有偿在线
            {
                where += " and CostRead > 0 and IsOnline=0";
            }
            if (bt == "5")//免费在线
            {
                where += " and CostRead = 0 and IsOnline=0";
            }
            if (bt == "6")//高清在线
            {
                where += " and FreePage = 0 and IsOnline=0";
            }


            long duration = 0;
            IList<FlexPaperInfo> fs = DocIndex.SearchList(condition, where, nodecode, fSize, page, order, ref recordNum, ref duration);

            LabelDuration.Text = "用时:" + duration + "ms";
            // The index total is capped at the category's BookCount saved by BindCategory; for
            // example, 120 hits in a category of 100 show as 100.
            if (recordNum > int.Parse(Session["bookCount"].ToString()))
            {
                recordNum = int.Parse(Session["bookCount"].ToString());
            }
            if (!Global.IsFromPachong())
            {
                AspNetPager1.RecordCount = recordNum;
            }
            else
            {
                AspNetPager2.RecordCount = recordNum;
            }

            rpFlexPaper.DataSource = fs;
            rpFlexPaper.DataBind();
        }

        // Reverses the breadcrumb for the title. For example, title2 "A-B-" splits into A, B and
        // an empty entry, is rebuilt as "-B-A-", and with page 2 trims to "B-A-第2页", putting the
        // current category first.
        string[] array = title2.Split('-');
        string strNew1 = string.Empty;
        for (int i = array.Length - 1; i >= 0; i--)
        {
            strNew1 = strNew1 + array[i] + "-";
        }
        strNew1 = (strNew1 + "第" + page + "页").TrimEnd('-').TrimStart('-');
        this.Page.Title = strNew1;
    }

    //执行搜索
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (!Global.IsFromPachong())
        {
            // A new query starts at the first pager page before rebinding.
            AspNetPager1.CurrentPageIndex = 1;
        }
        else
        {
            AspNetPager2.CurrentPageIndex = 1;
        }
        this.BindFlexPapers();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
}
