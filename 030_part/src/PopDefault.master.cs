/*
 * Popup master page that stores the current root-relative path in Session["currentTopUrl"] on init
 * and, on the first request only, writes an operation log entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Master_PopDefault : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        //URL
        string url = this.Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        url = url.Split('?')[0];
        Session["currentTopUrl"] = url;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks are skipped, so a log entry is written when the page is first requested, not
        // on each button click.
        if (!Page.IsPostBack)
        {
            // Guests are logged with user ID -1; RawUrl keeps the query string.
            string ip = Common.Web.IP.GetIPAddress();
            //记录日志
            LogicLayer.BLL.OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", this.Request.RawUrl, ip);
        }
    }
}
