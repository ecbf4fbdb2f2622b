/*
 * Edits a role's name, taking the role from the "id" query value passed through Encrypt.Decode.
 * The name is loaded once, and on save it is checked for emptiness and for clashes with other
 * roles.
 */
using System;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;


public partial class RoleManage_RoleEdit : System.Web.UI.Page
{
    int rid;
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        // A missing or unparsable value leaves rid at 0, which redirects back to the list.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out rid);
        if (rid==0)
        {
            Tools.AlertAndRedirect("参数错误！", "RoleList.aspx");
            return;
        }
        if (!IsPostBack)
        {
            RoleInfo role = Role.GetRoleById(rid);
            if (role!=null)
            {
                // Decoding turns entities such as &amp; back into plain characters for editing.
                txtRoleName.Text = Server.HtmlDecode(role.RoleName);
            }
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string roleName = txtRoleName.Text.Trim();
        if (string.IsNullOrEmpty(roleName))
        {
            Tools.Alert("请填写角色名！");
            return;
        }

        // Passing rid keeps the role's own current name from counting as a duplicate.
        if (Role.IsExistRoleName(rid, roleName))
        {
            Tools.Alert("角色名已存在！");
            return;
        }
        // Only ID and RoleName are set on the object passed to UpdateRole.
        RoleInfo role = new RoleInfo();
        role.ID = rid;
        role.RoleName = roleName;
        bool result = Role.UpdateRole(role);
        if (result)
            Tools.AlertAndRedirect("编辑角色成功！", "RoleList.aspx");
        else
            Tools.Alert("编辑角色失败，请重试！");
    }
    protected void benCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("RoleList.aspx");
    }
}
