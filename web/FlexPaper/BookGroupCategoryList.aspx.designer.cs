public partial class FlexPaper_BookGroupCategoryList
{
    protected System.Web.UI.WebControls.TextBox txtFunctionName;
    protected System.Web.UI.WebControls.TextBox TextBoxSequence;
    protected System.Web.UI.WebControls.Repeater rpList;
    protected System.Web.UI.WebControls.Label lblCurrentFunction;
}
