/*
 * Pages through user book comments for moderation, filtered by a flag drop-down and a start and
 * end date. LoadAwards is the one refresh path. It fetches a page from
 * LogicLayer.BLL.FlexPaper.GetUserComment, sets the pager's total and binds rpAwards. Querying,
 * paging, the per-row commands and the bulk buttons each change state first and then call
 * LoadAwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Web;

public partial class FlexPaper_UserMessageList : System.Web.UI.Page
{
    /// <summary>
    /// Set from the "f" request value. A missing or non-numeric value leaves it at 0.
    /// </summary>
    protected int _flag = 0;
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
        // Postbacks do not rebind here; each event handler calls LoadAwards itself.
        if (!IsPostBack)
        {
            LoadAwards();
        }

    }

    protected void LoadAwards()
    {
        string startDate = txtStartDate.Text.Trim();
        string endDate = txtEndDate.Text.Trim();
        
        IList<BookCommentInfo> BookCommentdicList = new List<BookCommentInfo>();
        int _rowCount = 0;
        // The dates go through as trimmed text, and the drop-down value must parse as an int.
        // StartRecordIndex and PageSize pick the slice, and the out count becomes the pager total.
        BookCommentdicList = LogicLayer.BLL.FlexPaper.GetUserComment(-1, int.Parse(DropDownListFlag.SelectedValue), startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _rowCount);

        AspNetPager1.RecordCount = _rowCount;
        rpAwards.DataSource = BookCommentdicList;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Back to page 1, so that a narrower filter never leaves the pager on a page past the new
        // total.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    //  翻页
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {

        // Only data rows carry a row ID, so commands from header or footer items are ignored.
        if (e.Item.ItemType != ListItemType.AlternatingItem
        && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }

        if (e.CommandName == "del")
        {
            // "del" passes an entity holding only the ID and Flag 1 to Delete, while "redeal"
            // below passes Flag 0 to Update.
            BookCommentInfo UserMes = new BookCommentInfo();
            string ID = e.CommandArgument.ToString();
            UserMes.ID = int.Parse(ID);
            UserMes.Flag = 1;
            HostControler.BaseDalControl.Delete<BookCommentInfo>(UserMes);
            LoadAwards();
        }
        else if (e.CommandName == "redeal")
        {
            BookCommentInfo UserMes = new BookCommentInfo();
            string ID = e.CommandArgument.ToString();
            UserMes.ID = int.Parse(ID);
            UserMes.Flag = 0;
            HostControler.BaseDalControl.Update<BookCommentInfo>(UserMes);
            LoadAwards();
        }
    }
    protected string EncryptID(string ID)
    {
        // URL-encodes the encoded ID so it can sit in a query string.
        string url = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return url;
    }

    protected void btnPass_Click(object sender, EventArgs e)
    {
        string selectID = "0";
        DateTime selectTime = DateTime.Now;
        System.Collections.ArrayList arrlist = new System.Collections.ArrayList();


        if (hiddenSelect.Value.Trim() != "")
        {
            // The final character is dropped before splitting on commas. For example, "3,5,"
            // becomes "3,5", and selectID ends as "0,3,5". The leading "0" keeps the list
            // non-empty when nothing is selected.
            string[] arr = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            foreach (string s in arr)
            {
                int i = int.Parse(s);
                if (!arrlist.Contains(i))
                {
                    selectID += string.Format(",{0}", i);
                }
            }
        }
        // Flag 0 is passed here and flag 1 in btnDelete_Click; the ID handling is otherwise the
        // same.
        LogicLayer.BLL.FlexPaper.DealBookComment(selectID, 0);
        hiddenSelect.Value = "";
        LoadAwards();
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string selectID = "0";
        DateTime selectTime = DateTime.Now;
        System.Collections.ArrayList arrlist = new System.Collections.ArrayList();


        if (hiddenSelect.Value.Trim() != "")
        {
            string[] arr = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            foreach (string s in arr)
            {
                int i = int.Parse(s);
                if (!arrlist.Contains(i))
                {
                    selectID += string.Format(",{0}", i);
                }
            }
        }
        LogicLayer.BLL.FlexPaper.DealBookComment(selectID, 1);
        hiddenSelect.Value = "";
        LoadAwards();
    }
}
