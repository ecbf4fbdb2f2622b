public partial class MMLogs_MLogsList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.DropDownList ddlActionType;
    protected global::System.Web.UI.WebControls.Repeater retUserList;
    protected global::System.Web.UI.WebControls.TextBox txtEndTime;
    protected global::System.Web.UI.WebControls.TextBox txtStartTime;
}
