public partial class RoleManage_RoleAdd
{
    protected global::System.Web.UI.WebControls.TextBox txtRoleName;
}
