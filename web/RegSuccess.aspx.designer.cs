public partial class RegSuccess
{
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
}
