public partial class UserManage_BookList
{
    protected global::System.Web.UI.WebControls.TextBox txtFlexPaperName;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListStatus;
    protected global::System.Web.UI.WebControls.TextBox txtStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
}
