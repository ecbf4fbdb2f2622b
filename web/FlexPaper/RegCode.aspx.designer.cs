public partial class FlexPaper_RegCode
{
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox TextBoxUserName;
    protected global::System.Web.UI.WebControls.TextBox TextBoxBeginUseDate;
    protected global::System.Web.UI.WebControls.TextBox TextBoxEndUseDate;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.WebControls.TextBox txtCardNo2;
}
