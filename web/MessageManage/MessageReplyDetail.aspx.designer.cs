public partial class MessageManage_MessageReplyDetail
{
    protected global::System.Web.UI.WebControls.Literal litAuthor;
    protected global::System.Web.UI.WebControls.Literal litContent;
    protected global::System.Web.UI.WebControls.Literal litTime;
    protected global::System.Web.UI.WebControls.Literal litTop;
}
