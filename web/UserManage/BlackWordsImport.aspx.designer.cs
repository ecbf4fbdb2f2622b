public partial class UserManage_BlackWordsImport
{
    protected System.Web.UI.WebControls.FileUpload fileUpload;
}
