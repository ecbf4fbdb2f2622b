public partial class MessageManage_MessageReply
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpMsgReplys;
    protected global::System.Web.UI.WebControls.TextBox textboxcontent;
    protected global::System.Web.UI.WebControls.TextBox txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtEnd;
    protected global::System.Web.UI.WebControls.TextBox txtStart;
}
