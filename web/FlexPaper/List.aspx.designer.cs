public partial class FlexPaper_List
{
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater Repeater1;
}
