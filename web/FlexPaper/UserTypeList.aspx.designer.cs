public partial class FlexPaper_UserTypeList
{
    protected global::System.Web.UI.WebControls.Repeater rpList;
    protected global::System.Web.UI.WebControls.TextBox txtFunctionName;
    protected global::System.Web.UI.WebControls.TextBox TextBoxSequence;
    protected global::System.Web.UI.WebControls.TextBox TextBoxUrl;
}
