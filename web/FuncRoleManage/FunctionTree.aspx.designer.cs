public partial class FuncRoleManage_FunctionTree
{
    protected global::System.Web.UI.WebControls.TreeView tvMenus;
    protected global::System.Web.UI.WebControls.TextBox txtRootName;
}
