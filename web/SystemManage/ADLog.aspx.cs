/*
 * Shows the click log of one ad slot, named by the id query value, filtered by an optional date
 * range and paged by AspNetPager1, and exports the same log. Page_Load reads the id on every
 * request and fills the list only on first load. Search and page changes both rerun LoadContent,
 * which reads the date boxes afresh each time, and export parses those boxes the same way before
 * handing the page to BL_AD.ExportPoint.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using Common.Text;
using System.Data.SqlClient;
using LogicLayer.Model;

public partial class SystemManage_ADLog : System.Web.UI.Page
{
    /// <summary>
    /// The id query value of the slot whose click log is shown; the value "0" sends the user back
    /// to the slot list.
    /// </summary>
    private string ListID;
    private string FromTime;
    private string ToTime;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on postbacks too, so paging, search and export always use the id in the
        // current URL.
        ListID = ShareUrl.UrlPro("id", Request.Url.ToString());
        lblAlert.Text = "";
        if (ListID == "0")
        {
            // Response.Redirect ends the response by default, so LoadContent is not reached for id
            // 0.
            Response.Redirect("ADList.aspx");
        }

        if (!IsPostBack)
        {
            LoadContent();
        }
    }

    private void LoadContent()
    {
        IList<LogicLayer.Model.EU_ADLogCountInfo> ADLogList = new List<LogicLayer.Model.EU_ADLogCountInfo>();

        string DTF = Convert.ToString(txtFrom.Text.Trim());
        string DTT = Convert.ToString(txtTo.Text.Trim());
        DateTime? FromTime = null;
        // An empty or unparseable date leaves that bound null; typing "abc" in the From box
        // removes the lower limit instead of raising an error.
        if (!string.IsNullOrEmpty(DTF))
        {
            DateTime parsedFrom;
            if (DateTime.TryParse(DTF, out parsedFrom))
            {
                FromTime = parsedFrom;
            }
        }

        DateTime? ToTime = null;
        if (!string.IsNullOrEmpty(DTT))
        {
            DateTime parsedTo;
            if (DateTime.TryParse(DTT, out parsedTo))
            {
                ToTime = parsedTo;
            }
        }
        ADLogList = BL_AD.GetADPointLog(ListID, FromTime, ToTime);
        AspNetPager1.RecordCount = ADLogList.Count;
        // The whole log is fetched and counted, then cut to one page; StartRecordIndex is 1-based,
        // so page 2 of size 20 starts at index 20.
        ADLogList = Common.DataOperation.ListDef.GetPartOfList<LogicLayer.Model.EU_ADLogCountInfo>(ADLogList, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        rptADLogList.DataSource = ADLogList;
        rptADLogList.DataBind();
    }
    /// <summary>
    /// Each page change queries the whole log again and slices out the new page.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadContent();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        LoadContent();
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        string DTF = Convert.ToString(txtFrom.Text.Trim());
        string DTT = Convert.ToString(txtTo.Text.Trim());
        // Export uses whatever the boxes hold now, so it can differ from the list if the dates
        // were edited without searching.
        DateTime? FromTime = null;
        if (!string.IsNullOrEmpty(DTF))
        {
            DateTime parsedFrom;
            if (DateTime.TryParse(DTF, out parsedFrom))
            {
                FromTime = parsedFrom;
            }
        }

        DateTime? ToTime = null;
        if (!string.IsNullOrEmpty(DTT))
        {
            DateTime parsedTo;
            if (DateTime.TryParse(DTT, out parsedTo))
            {
                ToTime = parsedTo;
            }
        }
        // A non-empty return means nothing was exported, and only then is an alert written.
        string retinfo = BL_AD.ExportPoint(this.Page, ListID, FromTime, ToTime);
        if (!string.IsNullOrEmpty(retinfo))
        {
            lblAlert.Text = "<script>alert('没有数据可以导出！');</script>";
        }
    }
}
