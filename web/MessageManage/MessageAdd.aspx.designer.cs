public partial class MessageManage_MessageAdd
{
    protected global::System.Web.UI.WebControls.DropDownList ddlcategory;
    protected global::System.Web.UI.WebControls.DropDownList ddlType;
    protected global::System.Web.UI.WebControls.RadioButtonList rdolstDisplay;
    protected global::System.Web.UI.WebControls.TextBox TextBoxScore;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent1;
    protected global::System.Web.UI.WebControls.TextBox txtNewsTitle;
    protected global::System.Web.UI.WebControls.TextBox txtOrder;
    protected global::System.Web.UI.WebControls.TextBox txtURL;
}
