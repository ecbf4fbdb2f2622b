/*
 * Lists the user levels that a logged-in user may view or apply for. On the first request it
 * binds, ordered by VipLevel, every level with Flag=0 that either allows user applications or is
 * the user's current level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using HostControler;
using Common;

public partial class FlexPaper_UsersLevelVisit : System.Web.UI.Page
{
    /// <summary>
    /// Holds the id request value, and stays 0 when that value is absent or not an integer.
    /// </summary>
    protected int _id;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            int.TryParse(Request["id"], out _id);
        }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        IList<UsersLevelInfo> UserCount = new List<UsersLevelInfo>();
        int Count = 0;
        // Passing Int32.MaxValue as the row limit fetches all matching levels in one call.
        UserCount = BaseDalControl.GetTopListByCondition<UsersLevelInfo>(new UsersLevelInfo(), Int32.MaxValue, string.Format(" Flag=0  and (IsAllowUserApply = 1 or ID = {0}) ", Global.LoginUserLevel().ID), " VipLevel asc ");
        AspNetPager1.RecordCount = Count;
        rpAwards.DataSource = UserCount;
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

    /// <summary>
    /// Encodes the id, then URL-encodes the result so it can be placed in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }
}
