public partial class InfoList
{
    protected global::System.Web.UI.WebControls.HiddenField hiddenCn;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
