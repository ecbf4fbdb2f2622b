public partial class SystemManage_ADDataEdit
{
    protected global::System.Web.UI.WebControls.HiddenField hidID;
    protected global::System.Web.UI.WebControls.Label lblAlert;
    protected global::System.Web.UI.WebControls.Label lblColumn;
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
    protected global::System.Web.UI.WebControls.TextBox txtUrl;
}
