public partial class FlexPaper_BookGroupMuluBookSelect
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected System.Web.UI.WebControls.HiddenField hiddenSelect;
    protected System.Web.UI.WebControls.Label labelName;
    protected System.Web.UI.WebControls.Label labelGroupName;
    protected System.Web.UI.WebControls.TextBox txtName;
}
