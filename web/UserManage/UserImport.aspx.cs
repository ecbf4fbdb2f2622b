/*
 * Imports users from an uploaded file on behalf of the logged-in user and sends the outcome back
 * to the browser as an Excel report named ImportReport.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using System.Web.Profile;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using HostControler;
using Common;

public partial class UserManage_UserImport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // ImportUsers returns null on failure and fills msg with the reason, which is shown as
            // an alert. Otherwise the returned table becomes the report.
            DataTable dt = LogicLayer.BLL.Users.ImportUsers(Global.LoginUser.ID, fileUpload.PostedFile, ref msg);
            if (dt == null)
            {
                Common.Text.Tools.Alert(msg);
                return;
            }
            Common.DataOperation.FileOperation.ExportToExcel(this, "ImportReport", dt, null, null, true);
        }
}
