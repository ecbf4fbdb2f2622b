public partial class Master_View1
{
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
}
