public partial class FlexPaper_CategoryList
{
    protected System.Web.UI.WebControls.Label lblCurrentFunction;
    protected System.Web.UI.WebControls.TextBox txtFunctionName;
    protected System.Web.UI.WebControls.TextBox TextBoxSequence;
    protected System.Web.UI.WebControls.Repeater rpList;
}
