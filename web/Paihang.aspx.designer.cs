public partial class Paihang
{
    protected global::System.Web.UI.WebControls.Repeater Repeater8;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.Repeater Repeater4;
    protected global::System.Web.UI.WebControls.Repeater Repeater6;
    protected global::System.Web.UI.WebControls.Repeater Repeater5;
    protected global::System.Web.UI.WebControls.Repeater Repeater7;
    protected global::System.Web.UI.WebControls.Repeater Repeater9;
    protected global::System.Web.UI.WebControls.Repeater Repeater10;
    protected global::System.Web.UI.WebControls.Repeater Repeater11;
    protected global::System.Web.UI.WebControls.Repeater Repeater12;
    protected global::System.Web.UI.WebControls.Repeater Repeater13;
    protected global::System.Web.UI.WebControls.Repeater Repeater14;
}
