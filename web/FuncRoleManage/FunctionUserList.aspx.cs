/*
 * Lists the users of one role, filtered by name and paged. The role ID comes encoded in the query
 * string. BindUsers fetches every match, slices out the current page and updates the pager.
 * Paging, querying and the first load all go through BindUsers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LogicLayer.BLL;
using LogicLayer.Model;
using Common.DataOperation;
using Common.Text;

public partial class FuncRoleManage_FunctionUserList : System.Web.UI.Page
{
    protected int RoleID;
    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["rid"]), out RoleID);

        // A missing or undecodable rid leaves RoleID at 0 and goes back to the role list.
        if (RoleID == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "FunctionRoleList.aspx");
            return;
        }

        if (!IsPostBack)
        {
            RoleInfo role = Role.GetRoleById(RoleID);
            if (role != null)
            {
                lblRoleName.Text = role.RoleName;
            }

            BindUsers();
        }
    }

    protected void BindUsers()
    {
        string name = txtUserName.Text;

        IList<UsersInfo> roleLst = Users.GetUsers(RoleID, name);

        // StartRecordIndex is 1-based, so subtracting 1 gives the zero-based offset. For example,
        // page 3 with size 10 starts at index 20.
        IList<UsersInfo> partLst = ListHelper.GetPartOfList<UsersInfo>(roleLst, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);

        // The full match count lets the pager work out how many pages there are.
        AspNetPager1.RecordCount = roleLst.Count;

        rpRole.DataSource = partLst;
        rpRole.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindUsers();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new filter starts again at page 1, so the current page is never past the end of the
        // new results.
        AspNetPager1.CurrentPageIndex = 1;
        BindUsers();
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("FunctionRoleList.aspx");
    }
}
