public partial class MessageManage_MessageShow
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.FormView fvMsg;
    protected global::System.Web.UI.WebControls.HiddenField hfReply;
    protected global::System.Web.UI.WebControls.Repeater rpReplys;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
}
