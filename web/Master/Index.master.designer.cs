public partial class Master_Index
{
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
}
