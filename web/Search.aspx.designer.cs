public partial class Search
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Label LabelDuration;
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
}
