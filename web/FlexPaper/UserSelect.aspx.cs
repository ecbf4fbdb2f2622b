/*
 * Lists users for selection, paged by AspNetPager1 and optionally filtered by a name search.
 * LoadAwards builds a SQL condition from the search box and fetches the current page through
 * LogicLayer.BLL.FlexPaper.GetUsersInfo. It then binds rpAwards, and the query and paging handlers
 * re-run it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Web;

public partial class FlexPaper_UserSelect : System.Web.UI.Page

{ 

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadAwards();
        }

    }

    protected void LoadAwards()
    {
        string sqlCon = Server.HtmlEncode(txtName.Text.Trim());
        string _condition = string.Format(@" flag = 0");
        if (sqlCon != string.Empty)
        {
            // The input is HTML-encoded and single quotes become full-width commas before it goes
            // into the LIKE. For example, "li" yields " flag = 0 and (UserName like '%li%' or Name
            // like '%li%') ".
            _condition += string.Format(@" and (UserName like '%{0}%' or Name like '%{0}%') ", sqlCon.Replace("'", "，"));
        }
        IList<UsersInfo> usersdList = new List<UsersInfo>();
        int _rowCount = 0;
        // Unlike the comment list, this call passes the page number rather than a start record
        // index.
        usersdList = LogicLayer.BLL.FlexPaper.GetUsersInfo(_condition, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out _rowCount);

        AspNetPager1.RecordCount = _rowCount;
        rpAwards.DataSource = usersdList;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    //  翻页
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected string EncryptID(string ID)
    {
        string url = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return url;
    }
}
