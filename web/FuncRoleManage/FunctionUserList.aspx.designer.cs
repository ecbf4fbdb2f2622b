public partial class FuncRoleManage_FunctionUserList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Label lblRoleName;
    protected global::System.Web.UI.WebControls.Repeater rpRole;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
}
