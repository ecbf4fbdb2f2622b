public partial class book_1
{
    protected global::System.Web.UI.WebControls.Literal Literalnav;
    protected global::System.Web.UI.WebControls.TreeView tvMenus;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected global::UserControl_AD AD1;
    protected global::UserControl_AD AD2;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenTotal;
    protected global::System.Web.UI.WebControls.Literal LiteralComment;
}
