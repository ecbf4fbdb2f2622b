public partial class NewsManage_NewsView
{
    protected global::System.Web.UI.WebControls.Literal litNewsContent;
    protected global::System.Web.UI.WebControls.Literal litNewsFile;
    protected global::System.Web.UI.WebControls.Literal litNewsTitle;
}
