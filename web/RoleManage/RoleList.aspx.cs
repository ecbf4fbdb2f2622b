/*
 * Lists roles filtered by name with AspNetPager1 paging and deletes a role through the repeater's
 * "del" command. EncryptID builds the encoded IDs that the page's links pass on, e.g. as the "id"
 * value RoleEdit decodes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.DataOperation;
using Common.Text;


public partial class RoleManage_RoleList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
            BindRoles();
    }
    protected void BindRoles()
    {
        string roleName = txtRoleName.Text;
        IList<RoleInfo> roles = Role.GetRoles(roleName);
        // Same paging as FunctionRoleList: the 1-based start record minus 1 gives the list index.
        IList<RoleInfo> partRoles = ListHelper.GetPartOfList<RoleInfo>(roles, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        AspNetPager1.RecordCount = roles.Count;
        rpRole.DataSource = partRoles;
        rpRole.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        BindRoles();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindRoles();
    }

    protected void rpRole_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
    {
        // Only data rows carry a role ID, so commands from other item types are ignored.
        if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.AlternatingItem && e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Item)
            return;
        string cmdName = e.CommandName;
        // string.Concat turns a null argument into "", and TryParse then leaves rid at 0.
        string roleId = string.Concat(e.CommandArgument);
        int rid = 0;
        int.TryParse(roleId,out rid);

        if (cmdName == "del")
        {
            bool result = Role.DelRole(rid);
            if (result)
            {
                Tools.Alert("删除角色成功！");
                // The list is rebound only after a successful delete.
                BindRoles();
            }
            else
                Tools.Alert("删除角色失败！");
        }
    }
    /// <summary>
    /// Runs Encrypt.Encode and then URL-encodes the result, so it can be used in a query string;
    /// ASP.NET URL-decodes it again before Encrypt.Decode reads it.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string decodeID = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return decodeID;
    }
}
