public partial class Admin_LoginIn
{
    protected System.Web.UI.WebControls.TextBox txtUserName;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected System.Web.UI.WebControls.CheckBox autologin;
}
