public partial class FlexPaper_BookDirectoryList
{
    protected System.Web.UI.WebControls.Label lblCurrentFunction;
    protected System.Web.UI.WebControls.TextBox txtFunctionName;
    protected System.Web.UI.WebControls.TextBox TextBoxPageNo;
    protected System.Web.UI.WebControls.Repeater rpList;
}
