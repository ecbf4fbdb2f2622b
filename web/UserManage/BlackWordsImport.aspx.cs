/*
 * Imports a blacklist word file for the signed-in user and returns the outcome.
 * Users.ImportBlackWords returns a table, or null with a message in _errorReport; a returned table
 * is sent back as an Excel download.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using HostControler;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.ControlOperation;
using Common.DataOperation;

public partial class UserManage_BlackWordsImport : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
       
       
    }

   

    protected void btnUpload_Click(object sender, EventArgs e)
    {
 

        string _errorReport = string.Empty;

        DataTable _p = Users.ImportBlackWords(Global.LoginUser.ID, fileUpload.PostedFile, ref _errorReport);
        // A null table means the import failed, so the error report is shown as an alert instead
        // of exporting.
        if (_p == null)
        {
            Common.Text.Tools.Alert(_errorReport);
            return;
        }

        FileOperation.ExportToExcel(this, "ImportBlackWordsReport", _p, null, null, true);


    }


}
