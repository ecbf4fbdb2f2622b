public partial class GroupDetail
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.Repeater Repeater5;
    protected global::System.Web.UI.WebControls.Repeater Repeater7;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected global::System.Web.UI.WebControls.Label LabelDuration;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
}
