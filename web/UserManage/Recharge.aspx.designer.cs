public partial class Recharge
{
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
}
