public partial class LoginAuth
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenUserID;
    protected global::System.Web.UI.WebControls.TextBox txtUserName2;
    protected global::System.Web.UI.WebControls.TextBox txtUserName21;
    protected global::System.Web.UI.WebControls.TextBox TextBoxEmail;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.TextBox txtPassword2;
    protected global::System.Web.UI.WebControls.TextBox TextBoxRegCode;
    protected global::System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected global::Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected global::System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
    protected global::System.Web.UI.WebControls.CheckBox autologin;
    protected global::System.Web.UI.WebControls.Button btnLogin;
}
