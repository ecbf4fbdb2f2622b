public partial class RegEmail
{
    protected System.Web.UI.WebControls.Label labelmsg;
    protected System.Web.UI.WebControls.TextBox TextBoxEmail;
    protected Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
}
