public partial class FlexPaper_UsersLevelVisit
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
}
