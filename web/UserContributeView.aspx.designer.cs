public partial class UserContributeView
{
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.DataList DataList2;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea textareaComment;
}
