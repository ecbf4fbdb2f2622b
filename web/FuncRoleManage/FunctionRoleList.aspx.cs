/*
 * Lists roles whose name matches txtRoleName, one AspNetPager1 page at a time, by fetching all
 * matches and cutting out the current page.
 */
using System;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.ControlOperation;
using Common.DataOperation;

public partial class FuncRoleManage_FunctionRoleList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
            LoadRoles();
    }

    protected void LoadRoles()
    {
        string roleName = txtRoleName.Text;
        IList<RoleInfo> roles = Role.GetRoles(roleName);
        // StartRecordIndex counts from 1, so subtracting 1 gives a list index: page 2 with size 10
        // gives 11 - 1 = 10.
        IList<RoleInfo> partRoles = ListHelper.GetPartOfList<RoleInfo>(roles, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        AspNetPager1.RecordCount = roles.Count;
        rpRole.DataSource = partRoles;
        rpRole.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new filter restarts at page 1 so the start index stays inside the smaller result.
        AspNetPager1.CurrentPageIndex = 1;
        LoadRoles();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadRoles();
    }
}
