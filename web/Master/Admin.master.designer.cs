public partial class Master_Admin
{
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
}
