public partial class UserManage_RegCodeImport
{
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
}
