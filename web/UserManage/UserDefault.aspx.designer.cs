public partial class UserManage_UserDefault
{
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
}
