public partial class FlexPaper_IPBarred
{
    protected System.Web.UI.WebControls.TextBox txtAwardName;
    protected System.Web.UI.WebControls.TextBox txtScore;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater rpAwards;
}
