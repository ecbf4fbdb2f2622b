public partial class UserManage_ChangeEmail
{
    protected global::System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected global::Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected global::System.Web.UI.WebControls.TextBox txtNewPwd;
    protected global::System.Web.UI.WebControls.TextBox txtCfmPwd;
    protected global::System.Web.UI.WebControls.TextBox txtOldPwd;
    protected global::System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected global::System.Web.UI.WebControls.Literal LiteralEmail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
}
