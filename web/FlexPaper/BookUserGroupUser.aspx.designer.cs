public partial class FlexPaper_BookUserGroupUser
{
    protected System.Web.UI.WebControls.TextBox txtName;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected System.Web.UI.WebControls.Label labelName;
    protected System.Web.UI.WebControls.DropDownList DropDownListPageSize;
}
