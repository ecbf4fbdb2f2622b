public partial class Friend
{
    protected System.Web.UI.WebControls.Repeater rpFlexPaper2;
}
