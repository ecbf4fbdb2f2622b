/*
 * Imports registration codes from an uploaded file for the logged-in user. On success it downloads
 * the returned result table as an Excel file. On failure it shows the error message instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;

using Common.Text;
using Wuqi.Webdiyer;

public partial class UserManage_RegCodeImport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string errMsg = string.Empty;

        DataTable dt = LogicLayer.BLL.Users.ImportRegCode(
            Global.LoginUser.ID,
            fileUpload.PostedFile, ref errMsg);
        // A null table signals failure, and errMsg then holds the reason.
        if (dt == null)
        {
            Tools.Alert(errMsg);
            return;
        }
        Common.DataOperation.FileOperation.ExportToExcel(this, "ImportRegCodeReport", dt);
    }
}
