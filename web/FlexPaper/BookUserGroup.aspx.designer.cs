public partial class FlexPaper_BookUserGroup
{
    protected System.Web.UI.WebControls.TextBox txtAwardName;
    protected System.Web.UI.WebControls.FileUpload fulAccessories;
    protected System.Web.UI.WebControls.TextBox txtScore;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected System.Web.UI.WebControls.Repeater Repeater1;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
