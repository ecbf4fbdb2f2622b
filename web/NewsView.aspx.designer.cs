public partial class NewsView
{
    protected System.Web.UI.WebControls.Repeater Repeater2;
}
