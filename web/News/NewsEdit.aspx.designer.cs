public partial class News_NewsEdit
{
    protected global::System.Web.UI.WebControls.CheckBox chkDel;
    protected global::System.Web.UI.WebControls.DropDownList ddlcategory;
    protected global::System.Web.UI.WebControls.DropDownList ddlType;
    protected global::System.Web.UI.WebControls.Label lblFileUrl;
    protected global::System.Web.UI.WebControls.RadioButtonList rdolstDisplay;
    protected global::System.Web.UI.WebControls.TextBox TextBoxSource;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent1;
    protected global::System.Web.UI.HtmlControls.HtmlInputFile txtFile;
    protected global::System.Web.UI.WebControls.TextBox txtNewsTitle;
    protected global::System.Web.UI.WebControls.TextBox txtOrder;
    protected global::System.Web.UI.WebControls.TextBox txtURL;
}
