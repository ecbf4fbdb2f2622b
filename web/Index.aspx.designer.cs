public partial class Index
{
    protected global::System.Web.UI.WebControls.Repeater RepeaterDoc;
    protected global::System.Web.UI.WebControls.DataList DataList1;
}
