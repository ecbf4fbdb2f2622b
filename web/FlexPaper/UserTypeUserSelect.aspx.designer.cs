public partial class FlexPaper_UserTypeUserSelect
{
    protected global::System.Web.UI.WebControls.Label labelName;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenSelect;
}
