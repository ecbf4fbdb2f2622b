public partial class UserContribute
{
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected global::System.Web.UI.WebControls.HiddenField hiddenLevel1;
    protected global::System.Web.UI.WebControls.FileUpload fulAccessories;
    protected global::System.Web.UI.WebControls.TextBox TextBoxName;
    protected global::System.Web.UI.WebControls.RadioButton radiobutton1;
    protected global::System.Web.UI.WebControls.TextBox TextBoxMobile;
    protected global::System.Web.UI.WebControls.TextBox TextBoxEmail;
    protected global::System.Web.UI.WebControls.TextBox TextBoxQQ;
    protected global::System.Web.UI.WebControls.TextBox TextBoxMark;
}
