public partial class FlexPaper_UserMessageList
{
    protected global::System.Web.UI.WebControls.TextBox txtStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenSelect;
}
