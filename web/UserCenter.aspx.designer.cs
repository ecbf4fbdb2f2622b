public partial class UserCenter
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
}
