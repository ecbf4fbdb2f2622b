public partial class SystemManage_ADTypeList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.RadioButtonList rblADType;
    protected global::System.Web.UI.WebControls.Repeater RptView;
}
