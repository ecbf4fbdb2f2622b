public partial class FlexPaper_BookGroupMuluBook
{
    protected System.Web.UI.WebControls.Label labelName;
    protected System.Web.UI.WebControls.Label labelGroupName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater rpAwards;
}
