public partial class BookUserRelList
{
    protected System.Web.UI.WebControls.Repeater Repeater1;
}
