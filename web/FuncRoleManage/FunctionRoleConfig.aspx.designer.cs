public partial class FuncRoleManage_FunctionRoleConfig
{
    protected global::System.Web.UI.WebControls.DataList dlstConfig;
    protected global::System.Web.UI.WebControls.Literal litRoleName;
    protected global::System.Web.UI.WebControls.HiddenField loadFuncIds;
}
