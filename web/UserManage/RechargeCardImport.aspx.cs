using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserManage_RechargeCardImport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string userpassID = string.Empty;
        // Returns a report table of the import, which is sent back to the user as an Excel
        // download; when the import fails, userpassID holds the reason, which is shown.
        System.Data.DataTable dt = LogicLayer.BLL.Users.ImportRechargeCard(Global.LoginUser.ID, fileUpload.PostedFile, ref userpassID);
        if (dt == null)
        {
            Common.Text.Tools.Alert(userpassID);
            return;
        }
        Common.DataOperation.FileOperation.ExportToExcel(this, "ImportRechargeCardReport", dt);
    }
}
