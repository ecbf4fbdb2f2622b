public partial class GroupList
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager2;
    protected System.Web.UI.WebControls.Label LabelDuration;
    protected System.Web.UI.WebControls.Repeater Repeater1;
    protected System.Web.UI.WebControls.Repeater Repeater2;
    protected System.Web.UI.WebControls.Repeater Repeater3;
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
}
