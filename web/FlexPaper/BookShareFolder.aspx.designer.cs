public partial class FlexPaper_BookShareFolder
{
    protected System.Web.UI.WebControls.TextBox txtAwardName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtScore;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonListOpenType;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
