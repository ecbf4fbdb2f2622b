public partial class MessageManage_MessageDetail
{
    protected global::System.Web.UI.WebControls.Literal litAuthor;
    protected global::System.Web.UI.WebControls.Literal litContent;
    protected global::System.Web.UI.WebControls.Literal litTime;
    protected global::System.Web.UI.WebControls.Literal litTitle;
    protected global::System.Web.UI.WebControls.Literal litTop;
}
