public partial class Order
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenHot;
    protected global::System.Web.UI.WebControls.HiddenField HiddenNew;
    protected global::System.Web.UI.WebControls.Label LabelDuration;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
