public partial class UserControl_ClientNav
{
    protected global::System.Web.UI.WebControls.Literal litNav;
}
