/*
 * Shows one category of documents: the category id from the query string drives a breadcrumb
 * trail, a list of sibling or child categories and a paged document list. On first load,
 * BindCategory builds nav and title from the full category list, and BindFlexPapers fetches the
 * current page. Paging, the query button and the delete command re-fetch only the documents.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using Common.Text;
using Common.Web;
using Wuqi.Webdiyer;


public partial class FlexPaper_List : System.Web.UI.Page
{
    protected string nodecode = string.Empty;
    protected string nav = string.Empty;
    protected string title = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no id, nodecode stays empty, so the breadcrumb stays empty and every category with
        // a non-empty code is listed.
        if (Request["id"] != null)
        {
            nodecode = Request.QueryString["id"];
        }
        if (!IsPostBack)
        {
            BindCategory();
            BindFlexPapers();
        }
    }
    protected void BindCategory()
    {
        IList<BookCategoryInfo> books = FlexPaper.GetBookCategory(-1, false);
        System.Collections.ArrayList findedItems = new System.Collections.ArrayList();
        string nodecode2 = nodecode;
        foreach (BookCategoryInfo item in books)
        {
            // Categories whose code is a prefix of the current code count as ancestors and are
            // added to the trail in list order. Only those before the matching item are added,
            // because the loop stops there.
            if (nodecode.IndexOf(item.NodeCode) == 0 && item.NodeCode != nodecode)
            {
                nav += string.Format("<a href=\"List.aspx?id={0}\">{1}</a>&nbsp;&gt;&nbsp;", item.NodeCode, Server.HtmlEncode(item.Title));
                continue;
            }
            else if (item.NodeCode == nodecode)
            {
                if (item.Level == 1)
                {
                    // A level-1 match drops the last five characters, so the list below shows the
                    // parent's children. For example, "0001000020" becomes "00010".
                    nodecode2 = nodecode.Substring(0, item.NodeCode.Length - 5);

                }
                title = Server.HtmlEncode(item.Title);
                bookCount = item.BookCount;
                nav += string.Format("<a href=\"List.aspx?id={0}\">{1}</a>", item.NodeCode, Server.HtmlEncode(item.Title));
                break;
            }
        }
        // These values are saved to view state along with the page's other bound data.
        this.ViewState["nav_"] = nav;
        this.ViewState["title"] = title;
        this.ViewState["bookCount"] = bookCount;

        foreach (BookCategoryInfo item in books)
        {
            // The prefix match picks every descendant of nodecode2 at any depth, excluding the
            // node itself.
            if (item.NodeCode.IndexOf(nodecode2) == 0 && item.NodeCode != nodecode2)
            {
                findedItems.Add(item);
                continue;
            }
        }

        Repeater1.DataSource = findedItems;
        Repeater1.DataBind();
    }
    protected string EncryptID(string ID)
    {
        // The encoded ID is URL-encoded so it can be placed safely in a query string.
        string encryString = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return encryString;
    }
    protected void BindFlexPapers()
    {
        int RecordCount = 0;
        // Only the category, the pager's page index and its size vary here; the total count
        // returned sets the pager's page count.
        IList<FlexPaperInfo> FlexPapers = FlexPaper.GetFlexPapers(string.Empty, this.nodecode, string.Empty, string.Empty, 1, -1, -1, 0, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out RecordCount);


        this.AspNetPager1.RecordCount = RecordCount;
        rpFlexPaper.DataSource = FlexPapers;
        rpFlexPaper.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The pager is reset to the first page so the new query doesn't open on an old page
        // number.
        this.AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
    protected void rpFlexPaper_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Commands from headers, footers and separators are ignored.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }
        string commandName = e.CommandName;
        string commandArgument = string.Concat(e.CommandArgument);
        int bookID = 0;
        // A non-numeric argument leaves bookID at 0.
        int.TryParse(commandArgument, out bookID);

        if (commandName == "del")
        {
            bool yes = LogicLayer.BLL.FlexPaper.DelFlexPaper(bookID);
            if (yes)
            {
                Tools.Alert("删除成功！");
                // The list is rebound so the deleted row disappears.
                BindFlexPapers();
                return;
            }
            else
            {
                Tools.Alert("删除失败！");
            }
        }


    }
    protected int bookCount = 0;
}
