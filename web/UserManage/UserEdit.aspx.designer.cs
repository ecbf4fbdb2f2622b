public partial class UserManage_UserEdit
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCompany;
    protected global::System.Web.UI.WebControls.DropDownList ddlRole;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListUsersLevel;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected global::System.Web.UI.WebControls.DropDownList ddlProvince;
    protected global::System.Web.UI.WebControls.DropDownList ddlCity;
    protected global::System.Web.UI.WebControls.TextBox txtUsername;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtMobile;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.WebControls.TextBox txtAddress;
    protected global::System.Web.UI.WebControls.TextBox txtPhone;
    protected global::System.Web.UI.WebControls.TextBox txtPostcode;
    protected global::System.Web.UI.WebControls.TextBox TextBoxMark;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListIsInstitutions;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoGender;
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
}
