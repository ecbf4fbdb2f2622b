public partial class UserControl_Navigation
{
    protected global::System.Web.UI.WebControls.Label lblSysName;
    protected global::System.Web.UI.WebControls.Label lblFuncName;
}
