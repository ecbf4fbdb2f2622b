public partial class FlexPaper_UserTypeUser
{
    protected global::System.Web.UI.WebControls.Label labelName;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListPageSize;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
}
