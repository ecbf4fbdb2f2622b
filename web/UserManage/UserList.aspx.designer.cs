public partial class EU_UserManage_UserList
{
    protected global::System.Web.UI.WebControls.DropDownList ddlRole;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListUsersLevel;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListIsInstitutions;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater retUserList;
}
