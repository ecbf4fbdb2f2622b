public partial class Reg2
{
    protected System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected System.Web.UI.WebControls.HyperLink linkRefreshVerifierCode;
    protected Dalrizo.WebControls.BmImageVerifier BmImageVerifier1;
    protected System.Web.UI.WebControls.TextBox textBoxVarifierCode;
    protected System.Web.UI.WebControls.DropDownList ddlProvince;
    protected System.Web.UI.WebControls.DropDownList ddlCity;
    protected System.Web.UI.WebControls.TextBox TextBoxEmail;
    protected System.Web.UI.WebControls.TextBox txtEmail;
    protected System.Web.UI.WebControls.TextBox txtPwd;
    protected System.Web.UI.WebControls.TextBox txtConPwd;
    protected System.Web.UI.WebControls.TextBox TextBoxRegCode;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtPhone;
    protected System.Web.UI.WebControls.TextBox TextBoxQQ;
    protected System.Web.UI.WebControls.TextBox TextBoxMark;
    protected System.Web.UI.WebControls.RadioButton RadioButtonSir;
    protected System.Web.UI.WebControls.RadioButton RadioButtonType2;
    protected System.Web.UI.WebControls.CheckBox CheckBoxAgree;
}
