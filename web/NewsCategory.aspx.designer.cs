public partial class NewsCategory
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.DropDownList ddltype;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.WebControls.TextBox TextBoxSequence;
    protected global::System.Web.UI.WebControls.TextBox txtAwardName;
    protected global::System.Web.UI.WebControls.TextBox txtName;
}
