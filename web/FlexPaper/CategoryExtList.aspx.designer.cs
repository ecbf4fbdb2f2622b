public partial class FlexPaper_CategoryExtList
{
    protected System.Web.UI.WebControls.TextBox txtFunctionName;
    protected System.Web.UI.WebControls.Repeater rpList;
    protected System.Web.UI.WebControls.Label lblCurrentFunction;
    protected System.Web.UI.WebControls.TextBox TextBoxSequence;
}
