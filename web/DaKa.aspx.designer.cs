public partial class DaKa
{
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.Label LabelTotal;
}
