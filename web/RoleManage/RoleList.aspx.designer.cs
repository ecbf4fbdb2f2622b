public partial class RoleManage_RoleList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpRole;
    protected global::System.Web.UI.WebControls.TextBox txtRoleName;
}
