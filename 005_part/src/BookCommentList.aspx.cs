/*
 * Lists user book comments for review, filtered by a flag drop-down and a date range and paged by
 * AspNetPager1. LoadAwards rebuilds the list from the current filter and pager state. Every action
 * reloads it afterwards: query, page change, the per-row del/redeal commands and the bulk
 * pass/delete buttons. The bulk buttons read comma-separated IDs from hiddenSelect and clear that
 * field after use.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Caching;
using LogicLayer.Model;

public partial class FlexPaper_BookCommentList : System.Web.UI.Page
{
    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {  

        // A missing or non-integer "f" value leaves _flag at 0, because the parse failure is
        // swallowed.
        if (Request["f"] != null)
        {
            try { _flag = int.Parse(Request["f"].Trim()); }
            catch { }
        }

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string startDate = txtStartDate.Text.Trim();
        string endDate = txtEndDate.Text.Trim();

        IList<BookCommentInfo> list = new List<BookCommentInfo>();
        int recordCount = 0;

        // The drop-down value must be numeric, or Convert.ToInt32 throws; recordCount comes back
        // through the out parameter for the pager.
        list = LogicLayer.BLL.FlexPaper.GetUserComment(-1, Convert.ToInt32(DropDownListFlag.SelectedValue), startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);     

        AspNetPager1.RecordCount = recordCount;

        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Header, footer and separator rows carry no comment ID, so only data rows are handled.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }

        if (e.CommandName == "del")
        {
            // Only ID and Flag are set on this object; the row's command argument must be a plain
            // integer.
            BookCommentInfo modelInfo = new BookCommentInfo();

            string strID = e.CommandArgument.ToString();            
             modelInfo.ID = int.Parse(strID);
             modelInfo.Flag = 1;
            HostControler.BaseDalControl.Delete<LogicLayer.Model.BookCommentInfo>(modelInfo);
            LoadAwards();
        }
        else if (e.CommandName == "redeal")
        {
            // The redeal command writes Flag 0, while del above uses Flag 1.
            BookCommentInfo modelInfo = new BookCommentInfo();

            string strID = e.CommandArgument.ToString();
            modelInfo.ID = int.Parse(strID);
            modelInfo.Flag = 0;
            HostControler.BaseDalControl.Update<LogicLayer.Model.BookCommentInfo>(modelInfo);
            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnPass_Click(object sender, EventArgs e)
    {
        string ids = "0";

        DateTime currentTime = DateTime.Now;

        ArrayList idlist = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {

            string[] idvalues;
            // The last character of hiddenSelect is cut off before splitting: "3,7," becomes
            // "3,7", then ["3","7"], and ids grows from "0" to "0,3,7".
            idvalues = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int tz;

            foreach (string m in idvalues)
            {

                tz = int.Parse(m);
                if (!idlist.Contains(tz))
                {
                    ids += string.Format(",{0}", tz);
                }


            }
        }

        // The second argument 0 here and 1 in btnDelete_Click match the Flag values the single-row
        // redeal and del commands use.
        LogicLayer.BLL.FlexPaper.DealBookComment(ids, 0);

        hiddenSelect.Value = "";


        LoadAwards();

    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string ids = "0";

        DateTime currentTime = DateTime.Now;

        ArrayList idlist = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {

            string[] idvalues;
            idvalues = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int tz;

            foreach (string m in idvalues)
            {

                tz = int.Parse(m);
                if (!idlist.Contains(tz))
                {
                    ids += string.Format(",{0}", tz);
                }


            }
        }

        // Same ID parsing as btnPass_Click, but the selected comments are processed with 1.
        LogicLayer.BLL.FlexPaper.DealBookComment(ids, 1);

        hiddenSelect.Value = "";


        LoadAwards();

    }
}
