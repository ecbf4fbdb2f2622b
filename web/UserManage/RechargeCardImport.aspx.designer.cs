public partial class UserManage_RechargeCardImport
{
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
}
