public partial class UserControl_LeftMenu
{
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
}
