/*
 * Starts Weibo OAuth sign-in: when GetHostBanben returns at least 1, it stores a fresh random
 * state in session and redirects to the Weibo authorize page with the app id, scope, callback URL
 * and that state.
 */
using System;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

public class api_auth_sinalogin : Page, IRequiresSessionState
{
    protected Global ApplicationInstance
    {
        get
        {
            return (Global) base.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Below 1, no redirect happens and the page renders normally.
        if (HostControler.Hosts.GetHostBanben() >= 1)
        {
            string appId = ConfigurationManager.AppSettings["Login_Weibo_appid"].ToString();
            string callbackUrl = Global.UrlRoot() + "oauth/sinacallback.aspx";
            // A GUID without hyphens, 32 hex characters; api_auth_sinacallback compares the
            // returned state with this session value.
            base.Session["requeststate"] = Guid.NewGuid().ToString().Replace("-", "");
            string scope = "all";
            string url = "https://api.weibo.com/oauth2/authorize?response_type=code&client_id=" + appId + "&scope=" + scope + "&redirect_uri=" + base.Server.UrlEncode(callbackUrl) + "&state=" + base.Session["requeststate"];
            base.Response.Redirect(url);
        }
    }

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) base.Context.Profile;
        }
    }
}
