public partial class MessageManage_MessageSend
{
    protected global::System.Web.UI.WebControls.Label LabelUserName;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtSubject;
}
