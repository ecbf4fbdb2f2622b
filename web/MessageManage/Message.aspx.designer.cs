public partial class MessageManage_Message
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpMessages;
    protected global::System.Web.UI.WebControls.TextBox txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtEnd;
    protected global::System.Web.UI.WebControls.TextBox txtStart;
    protected global::System.Web.UI.WebControls.TextBox txtSubject;
}
