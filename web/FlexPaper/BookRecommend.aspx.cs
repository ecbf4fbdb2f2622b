/*
 * An ASP.NET Web Forms page that shows book recommendations in a paged Repeater. The list can be
 * filtered by category, name and date range, and entries can be deleted one at a time or in bulk.
 * Every search, page change and deletion goes through BindFlexPapers. It reads the filter controls
 * and the pager's current index and size, calls FlexPaper.GetBookRecommend, and passes the
 * returned total back to the pager. The chosen page size is kept in Session so later first loads
 * reuse it, and each deletion removes the "BookRecommendView_index" Application entry before
 * rebinding.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.BLL;
using Wuqi.Webdiyer;
using LogicLayer.Model;
using System.Collections.Generic;
public class FlexPaper_BookRecommend : System.Web.UI.Page
{
    protected DropDownList DropDownListPageSize;
    protected TextBox txtStartDate;
    protected TextBox txtEndDate;
    protected TextBox txtFlexPaperName;
    protected DropDownList DropDownListCategory;
    protected Button btnQuery;
    protected Repeater rpFlexPaper;
    protected AspNetPager AspNetPager1;
    protected HtmlInputHidden hiddenSelect;
    protected HtmlInputHidden hiddenhaveSelected;
    protected Button Button2;
    /// <summary>
    /// Set from the "f" query value on every request, postbacks included; it stays 0 when that
    /// value is absent or not an integer, and is passed unchanged to the query.
    /// </summary>
    protected int _flag;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }

        }
        if (!IsPostBack)
        {
            // FindByValue returns null when the stored size is not one of the options; the empty
            // catch then keeps the list's default selection.
            if (Session["PageSize"] != null)
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue(Session["PageSize"].ToString()).Selected = true;
                }
                catch { }
            }
            else
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue("20").Selected = true;
                }
                catch { }
            }
            AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
            // This runs before the category list is filled, so the first query sees an empty list
            // and an empty category value.
            BindFlexPapers();

            string CategoryListDoc_PDF = System.Configuration.ConfigurationManager.AppSettings["WebSite_Index_CategoryListDoc"].ToString().Trim();
            string[] arrayCategories;
            // Only entries with exactly three '|' parts are used, with the first part as text and
            // the second as value: "A|1|x" adds text A with value 1.
            foreach (string aCategory in CategoryListDoc_PDF.Split(';'))
            {
                arrayCategories = aCategory.Split('|');
                if (arrayCategories.Length == 3)
                {
                    DropDownListCategory.Items.Add(new ListItem(arrayCategories[0], arrayCategories[1]));
                }
            }

            // The placeholder's empty value means no category filter.
            DropDownListCategory.Items.Insert(0, new ListItem("--请选择--", ""));
        }
    }


    protected void btnQuery1_Click(object sender, EventArgs e)
    {
        AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
        Session["PageSize"] = DropDownListPageSize.SelectedValue;
        // Going back to page 1 keeps the pager from pointing past the last page once the size
        // changes.
        AspNetPager1.CurrentPageIndex = 1;

        BindFlexPapers();

    }
    protected void BindFlexPapers()
    {
        // The name is cleaned by Tools.SqlNoHtml_Email, HTML-encoded, then cleaned again.
        string paperName = Tools.SqlNoHtml_Email(Server.HtmlEncode(Tools.SqlNoHtml_Email(txtFlexPaperName.Text.Trim())));
        string StartDate = txtStartDate.Text.Trim();
        string EndDate = txtEndDate.Text.Trim();
        int recordCount = 0;
        IList<BookRecommendViewInfo> listFlexPapers = FlexPaper.GetBookRecommend(_flag, DropDownListCategory.SelectedValue, paperName, StartDate, EndDate, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out recordCount);
        AspNetPager1.RecordCount = recordCount;
        rpFlexPaper.DataSource = listFlexPapers;
        rpFlexPaper.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();

    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
    protected void rpFlexPaper_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Commands from header, footer or separator rows are ignored.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }
        string cmd = e.CommandName;
        // string.Concat turns a null argument into "", so TryParse leaves ID at 0.
        string[] arrayParam = string.Concat(e.CommandArgument).Split(';');
        int ID = 0;
        int.TryParse(arrayParam[0], out ID);
        if (cmd == "del")
        {
            bool isOk = FlexPaper.DelBookRecommend(ID.ToString());
            if (isOk)
            {
                Application.Remove("BookRecommendView_index");
                BindFlexPapers();
            }
            else
            {
                Tools.Alert("移除失败！");
            }
        }

    }
    protected string EncryptID(string ID)
    {
        string id = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return id;
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // The leading "0" keeps the ID list non-empty when nothing is selected.
        string strIDs = "0";
        ArrayList arr = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {
            // The hidden value is expected to end in one trailing comma, which Substring drops:
            // "3,7," yields 3 and 7, so strIDs becomes "0,3,7".
            foreach (string strID in hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(','))
            {

                int ID = int.Parse(strID);
                if (!arr.Contains(ID))
                {
                    strIDs += string.Format(",{0}", ID);
                }
            }
        }
        // Delete errors are swallowed; the selection is cleared and the list rebound either way.
        try
        {
            FlexPaper.DelBookRecommend(strIDs);
        }
        catch { }

        hiddenSelect.Value = "";
        Application.Remove("BookRecommendView_index");
        BindFlexPapers();
    }
}
