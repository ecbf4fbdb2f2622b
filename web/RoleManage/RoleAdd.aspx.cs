/*
 * Creates a role after checking that the trimmed name is non-empty and not already taken, then
 * returns to RoleList.aspx.
 */
using System;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;

public partial class RoleManage_RoleAdd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string roleName = txtRoleName.Text.Trim();
        if (string.IsNullOrEmpty(roleName))
        {
            Tools.Alert("请填写角色名！");
            return;
        }

        // ID 0 is passed because a new role has no ID of its own to exclude from the name check.
        if (Role.IsExistRoleName(0, roleName))
        {
            Tools.Alert("角色名已存在！");
            return;
        }
        RoleInfo role = new RoleInfo();
        role.RoleName = roleName;
        role.Flag = 0;
        int result = Role.AddRole(role);
        // A non-zero result counts as success.
        if (result != 0)
            Tools.AlertAndRedirect("新增角色成功！", "RoleList.aspx");
        else
            Tools.Alert("新增角色失败，请重试！");
    }
    protected void benCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("RoleList.aspx");
    }
}
