public partial class SystemManage_ADList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected global::System.Web.UI.WebControls.HiddenField hiddenNodeCode;
    protected global::System.Web.UI.WebControls.Label lblAlert;
    protected global::System.Web.UI.WebControls.Label lblColumn;
    protected global::System.Web.UI.WebControls.ListBox ListBoxLevel21;
    protected global::System.Web.UI.WebControls.ListBox ListBoxLevel22;
    protected global::System.Web.UI.WebControls.ListBox ListBoxLevel23;
    protected global::System.Web.UI.WebControls.ListBox ListBoxLevel24;
    protected global::System.Web.UI.WebControls.Repeater rptADList;
    protected global::System.Web.UI.WebControls.TextBox txtAdName;
    protected global::System.Web.UI.WebControls.TextBox txtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtTo;
}
