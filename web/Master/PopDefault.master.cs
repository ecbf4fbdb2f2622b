/*
 * Pop-up master page code: during init it stores the current root-relative path, without the query
 * string, in Session["currentTopUrl"]. On a page's first load, but not on postbacks, it writes an
 * operation log entry with the user ID, the full request URL and the client IP.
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
        string rootPath = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string urlCurrent = rootPath.Split('?')[0];
        Session["currentTopUrl"] = urlCurrent;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!Page.IsPostBack)
        {
            string userIP = Common.Web.IP.GetIPAddress();
            // A guest user is logged with user ID -1 instead of an account ID.
            LogicLayer.BLL.OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", Request.Url.ToString(), userIP);
        }
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile) Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
}
