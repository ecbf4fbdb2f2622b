public partial class FlexPaper_BookGroupAdd
{
    protected System.Web.UI.WebControls.FileUpload fulAccessories;
    protected System.Web.UI.WebControls.TextBox TextBoxTag;
    protected System.Web.UI.WebControls.TextBox TextBoxMulu1;
    protected System.Web.UI.WebControls.TextBox TextBoxMulu2;
    protected System.Web.UI.WebControls.TextBox TextBoxMulu3;
    protected System.Web.UI.WebControls.DropDownList ddlflag;
    protected System.Web.UI.WebControls.TextBox TextBoxRealName;
    protected System.Web.UI.WebControls.TextBox TextBoxEmail;
    protected System.Web.UI.WebControls.TextBox TextBoxMobile;
    protected System.Web.UI.WebControls.TextBox TextBoxQQ;
    protected System.Web.UI.WebControls.DropDownList ddlcategory;
    protected System.Web.UI.WebControls.TextBox txtNewsTitle;
    protected System.Web.UI.WebControls.TextBox txtDescription;
}
