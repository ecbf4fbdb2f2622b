/*
 * Shows and logs the last application error kept in session. When called with errmsg=sqlserver
 * instead, it passes the caller through Global.LegalIPAdd and shows a warning.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.BLL;
using Common.Web;

public partial class Error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["SESSION_KEY_LAST_ERROR"] != null)
        {
            Exception ex = (Exception)Session["SESSION_KEY_LAST_ERROR"];
           Common.Log.WebLogs.Add("ManageError", Global.LoginUser.ID.ToString(), "Web Error", ex.Message, IP.GetIPAddress(), "", Request.RawUrl, "");

            // The inner exception's message is preferred and HTML-encoded before display;
            // ClearError then drops the server's pending error.
            LabelErrorInfo.Text = Server.HtmlEncode((ex.InnerException ?? ex).Message);
            Server.ClearError();
        }
        else
        {
           

            if (Request["errmsg"] != null&&Request["errmsg"] == "sqlserver")
            {
                Global.LegalIPAdd();
                LabelErrorInfo.Text = "请勿恶意攻击系统，再出现一次将被加入黑名单！";
            }
        }

    }
}
