public partial class UserManage_Withdrawals
{
    protected global::System.Web.UI.WebControls.DropDownList DropDownListBankList;
    protected global::System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected global::Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected global::System.Web.UI.WebControls.TextBox txtScore;
    protected global::System.Web.UI.WebControls.TextBox TextBoxPwd;
    protected global::System.Web.UI.WebControls.TextBox txtBankCard;
    protected global::System.Web.UI.WebControls.TextBox txtBankCardUserName;
    protected global::System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected global::System.Web.UI.WebControls.TextBox txtBankCardMobile;
}
