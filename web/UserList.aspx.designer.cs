public partial class UserList
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.DataList Repeater3;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
}
