public partial class FlexPaper_BookFolderSelect
{
    protected System.Web.UI.WebControls.TextBox txtAwardName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.HiddenField HiddenID;
    protected System.Web.UI.WebControls.Repeater rpAwards;
}
