public partial class FuncRoleManage_FunctionList
{
    protected global::System.Web.UI.WebControls.CheckBox chkIsDisplay;
    protected global::System.Web.UI.WebControls.FileUpload fuUpload;
    protected global::System.Web.UI.WebControls.HiddenField hdnExpand;
    protected global::System.Web.UI.WebControls.Label lblCurrentFunction;
    protected global::System.Web.UI.WebControls.Repeater rpList;
    protected global::System.Web.UI.WebControls.TextBox txtDescription;
    protected global::System.Web.UI.WebControls.TextBox txtFunctionName;
    protected global::System.Web.UI.WebControls.TextBox txtOrder;
    protected global::System.Web.UI.WebControls.TextBox txtURL;
}
