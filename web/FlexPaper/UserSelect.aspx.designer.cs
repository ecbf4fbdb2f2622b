public partial class FlexPaper_UserSelect
{
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
}
