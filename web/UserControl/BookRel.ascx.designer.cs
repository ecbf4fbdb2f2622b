public partial class UserControl_BookRel
{
    protected global::System.Web.UI.WebControls.Literal LiteralContent;
}
