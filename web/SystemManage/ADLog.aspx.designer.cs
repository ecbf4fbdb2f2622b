public partial class SystemManage_ADLog
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Label lblAlert;
    protected global::System.Web.UI.WebControls.Repeater rptADLogList;
    protected global::System.Web.UI.WebControls.TextBox txtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtTo;
}
