public partial class List
{
    protected global::System.Web.UI.WebControls.Literal Literalkeywords;
    protected global::System.Web.UI.WebControls.Literal LiteralDescription;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater Repeater4;
    protected global::System.Web.UI.WebControls.Repeater Repeater5;
    protected global::System.Web.UI.WebControls.Repeater Repeater6;
    protected global::System.Web.UI.WebControls.Label LabelDuration;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
}
