/*
 * Renders one page of book groups filtered by the category node code from the query string, along
 * with a category list and, when Global.IsFromPachong() is false, two top-10 user rankings.
 * Page_Load copies query values into fields and sets the page size from vt. On first load it calls
 * BindCategory before BindFlexPapers, because BindCategory sets title and BindFlexPapers splits
 * title into the browser title. BindCategory saves title in ViewState, and Page_Load reads it back
 * on every request. The same IsFromPachong check decides whether AspNetPager1 or AspNetPager2
 * holds paging state.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;
using Wuqi.Webdiyer;
using Common.Text;
using System.Web.UI.HtmlControls;

public partial class GroupList : System.Web.UI.Page
{
    #region 定义变量
    /// <summary>
    /// Category node code taken from the id query value and HTML-encoded; when empty, there is no
    /// filter and BindCategory totals every category.
    /// </summary>
    protected string nodecode = string.Empty;
    protected string nav = string.Empty;
    protected string title = string.Empty;
    protected string bt = "-1";
    protected string sortType = "online";
    protected string vt = "list";
    protected int bookCount;
    protected string title2 = string.Empty;
    /// <summary>
    /// One-based page number; stays 1 when the page value is missing or fails to parse, since the
    /// parse exception is swallowed.
    /// </summary>
    protected int page = 1;
    #endregion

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
                this.page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch { }
        }

      
        // Missing or empty bt, vt and sortType fall back to "-1", "list" and "online"; values are
        // lower-cased first, so the vt == "list" check below ignores case.
        bt = Server.HtmlEncode((Request["bt"] == null || Request["bt"] == "") ? "-1" : Request["bt"].ToLower());

        vt = Server.HtmlEncode((Request["vt"] == null || Request["vt"] == "") ? "list" : Request["vt"].ToLower());

        sortType = Server.HtmlEncode((Request["sortType"] == null || Request["sortType"] == "") ? "online" : Request["sortType"].ToLower());

        // The list view shows 10 rows per page and any other vt shows 12; only AspNetPager1 is
        // sized here.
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
            // The rankings take the top 10 rows of UserView_Paihang with Flag=0, first by
            // gdocCount and then by giveScore, each bound to its own repeater.
            if (!Global.IsFromPachong())
            {
                IList<UsersInfo> userInfoList = new List<UsersInfo>();
                userInfoList = HostControler.BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 "),	" gdocCount desc ");

                Repeater1.DataSource = userInfoList;
                Repeater1.DataBind();


                userInfoList = HostControler.BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 "), " giveScore desc ");

                Repeater3.DataSource = userInfoList;
                Repeater3.DataBind();
            }
           


          
         
           
        }

        // On postbacks BindCategory does not run, so the title comes back from the ViewState entry
        // saved on first load.
        title  = this.ViewState["title"].ToString();

    
    }


    /// <summary>
    /// Binds every category to Repeater2 and derives title and bookCount: a category whose NodeCode
    /// equals nodecode supplies both, while an empty nodecode sets a fixed title and sums the
    /// counts, so categories with 3, 5 and 7 books give bookCount 15.
    /// </summary>
    protected void BindCategory()
    {
        IList<BookGroupCategoryInfo> cList = new List<BookGroupCategoryInfo>();
        cList = FlexPaper.GetBookGroupCategory(-1, false);
        foreach (BookGroupCategoryInfo item in cList)
        {

            if (item.NodeCode == this.nodecode )
            {
                this.title = item.Title;
                this.bookCount = item.BookCount;
            }
            if (this.nodecode == string.Empty)
            {
                this.title = "全部";
                bookCount += item.BookCount;
            }
            
        }

        // Stored in ViewState so postbacks keep these values without reloading categories.
        this.ViewState["bookCount"] = bookCount;
        this.ViewState["title"] = title;


        Repeater2.DataSource = cList;
        Repeater2.DataBind();
    }

    /// <summary>
    /// Runs the ID through Common.Text.Encrypt.Encode and URL-encodes the result so it fits in a
    /// query string.
    /// </summary>
    protected string  EncryptID(string ID)
    {
       string p = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
       return p;
    }

    #region 绘制课件表格
    /// <summary>
    /// Clears the active pager's count and the timing label, fetches one page of book groups while
    /// timing the call, then sets the pager total, binds rpFlexPaper and builds the browser title.
    /// </summary>
    protected void BindFlexPapers()
    {
        if (!Global.IsFromPachong())
        {
            AspNetPager1.RecordCount = 0;
        }
        else
        {
            this.AspNetPager2.RecordCount = 0; 
        }
        this.LabelDuration.Text = string.Empty;

        int recordCount;
     
        string sortExpression = "ID Desc";
        DateTime beginTime = new DateTime();
        beginTime = DateTime.Now;
        // The start row is one-based: page 3 with PageSize 10 starts at (3-1)*10+1 = 21 and takes
        // 10 rows. The offset comes from the page field parsed from the query string, not from a
        // pager's CurrentPageIndex.
        IList<BookGroupInfo> bookGroupInfoList = FlexPaper.GetBookGroupInfo(-1, -1,  0, this.nodecode, "", String.Empty, sortExpression, (page-1)*(Global.IsFromPachong() ? this.AspNetPager2.PageSize : this.AspNetPager1.PageSize)+1, Global.IsFromPachong() ? this.AspNetPager2.PageSize : this.AspNetPager1.PageSize, out recordCount);
               
        LabelDuration.Text = "用时:" + ((int)DateTime.Now.Subtract(beginTime).TotalMilliseconds).ToString() + "ms";
               
         if (!Global.IsFromPachong())
         {
             
               AspNetPager1.RecordCount = recordCount;
          
         }
         else
         {
             
             this.AspNetPager2.RecordCount = recordCount;
         
         }

         rpFlexPaper.DataSource = bookGroupInfoList;
         rpFlexPaper.DataBind();



         // Reverses the hyphen-separated title parts and appends the page number: title "A-B" on
         // page 2 becomes "B-A-第2页", and hyphens left at either end are trimmed.
         string[] titlearr = title.Split('-');
         string titleresult = "";
         for (int i = titlearr.Length - 1; i >= 0; i--)
         {
             titleresult += titlearr[i] + "-";
         }
         titleresult = titleresult + "第" + page + "页";
         titleresult = titleresult.TrimEnd('-').TrimStart('-');
         this.Page.Title = titleresult + "-精彩专题";
    }
    #endregion

    #region 搜索按钮
    /// <summary>
    /// Resets the active pager to page 1 before rebinding.
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (!Global.IsFromPachong())
        {
            AspNetPager1.CurrentPageIndex = 1;
        }
        else
        {
            this.AspNetPager2.CurrentPageIndex = 1;
        }
        BindFlexPapers();
    }
    #endregion

    #region 翻页
    //绘制列表课件表格
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Rebinds the grid; the rows fetched still depend on the page field.
        BindFlexPapers();
    }


    #endregion


}
