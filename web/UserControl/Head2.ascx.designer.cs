public partial class UserControl_Head2
{
    protected global::System.Web.UI.WebControls.Literal LiteralF;
    protected global::System.Web.UI.WebControls.Literal LiteralM;
}
