public partial class FuncRoleManage_FunctionUserConfig
{
    protected global::System.Web.UI.WebControls.DataList dlstConfig;
    protected global::System.Web.UI.WebControls.Literal litRoleName;
    protected global::System.Web.UI.WebControls.Literal litUserName;
    protected global::System.Web.UI.WebControls.HiddenField loadFuncIds;
}
