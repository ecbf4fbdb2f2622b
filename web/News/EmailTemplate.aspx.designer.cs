public partial class News_EmailTemplate
{
    protected global::System.Web.UI.WebControls.DropDownList ddlType;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtNewsTitle;
}
