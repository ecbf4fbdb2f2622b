public partial class FlexPaper_BookShareFolderUserGroup
{
    protected System.Web.UI.WebControls.Label labelName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater rpAwards;
}
