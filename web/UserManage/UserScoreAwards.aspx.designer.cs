public partial class UserManage_UserScoreAwards
{
    protected global::System.Web.UI.WebControls.TextBox txtStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListStatus;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenownerid1;
    protected global::System.Web.UI.WebControls.TextBox txtScore;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListOpenType;
    protected global::System.Web.UI.WebControls.TextBox TextBoxReason;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenName;
}
