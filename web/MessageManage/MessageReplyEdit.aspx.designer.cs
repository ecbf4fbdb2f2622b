public partial class MessageManage_MessageReplyEdit
{
    protected global::System.Web.UI.WebControls.Literal litAuthor;
    protected global::System.Web.UI.WebControls.Literal litTime;
    protected global::System.Web.UI.WebControls.RadioButtonList rlstIsTop;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
}
