public partial class SystemManage_ADLinkNew
{
    protected global::System.Web.UI.WebControls.Label lblAlert;
    protected global::System.Web.UI.WebControls.Label lblColumn;
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
    protected global::System.Web.UI.WebControls.TextBox txtUrl;
}
