public partial class RoleManage_RoleEdit
{
    protected global::System.Web.UI.WebControls.TextBox txtRoleName;
}
