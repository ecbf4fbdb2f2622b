public partial class UserManage_UserImport
{
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
}
