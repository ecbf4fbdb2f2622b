public partial class News_WebClause
{
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
}
