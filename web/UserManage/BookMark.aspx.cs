/*
 * Lists one user's records in a pageable repeater, filtered by name and date range. Page_Load
 * decodes the userid on every request. On the first request only, it decodes the fid folder and
 * stores it in HiddenFolderID, then loads the list. The query button and the pager both reload
 * through LoadAwards, which reads the folder back from that hidden field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using Common.Web;
using Common.ControlOperation;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class UserManage_BookMark : System.Web.UI.Page
{
    /// <summary>
    /// Stays -1 when fid is absent or doesn't decode to an integer, and that -1 is then stored and
    /// used as the folder filter.
    /// </summary>
    public    int ParentID = -1;
    public    int userid = -1;
    protected UsersInfo user = new UsersInfo();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs on postbacks too, because the field starts at -1 on each request; any decoding
            // exception is swallowed, leaving -1.
            if (Request.QueryString["userid"] != null) int.TryParse(Encrypt.Decode(Request.QueryString["userid"]), out userid);
        }
        catch
        {
        }
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["fid"] != null) int.TryParse(Encrypt.Decode(Request.QueryString["fid"]), out ParentID);
                HiddenFolderID.Value = ParentID.ToString();
            }
            catch
            {
            }
            LoadAwards();
        }
        // Looked up on every request once userid is settled, so with a missing id the lookup uses
        // -1.
        user = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(userid);
    }

    protected void LoadAwards()
    {
        string name = txtName.Text.Trim();
        string startDate = txtStartDate.Text.Trim();
        string endDate = txtEndDate.Text.Trim();
        int RecordCount = 0;
        // The folder comes from HiddenFolderID because ParentID is parsed only on the first
        // request; RecordCount receives the total match count for the pager.
        IList<FlexPaperInfo> userList = FlexPaper.GetDownLoad("", name, string.Empty, startDate, endDate, 1, int.Parse(HiddenFolderID.Value), userid, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out RecordCount);
        AspNetPager1.RecordCount = RecordCount;
        rpAwards.DataSource = userList;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Back to page 1 so a narrower filter doesn't leave the pager past the end of the new
        // results.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }
}
