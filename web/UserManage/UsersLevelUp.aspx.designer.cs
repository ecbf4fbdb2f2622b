public partial class UserManage_UsersLevelUp
{
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenLevelID;
}
