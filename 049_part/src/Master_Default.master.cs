/*
 * Master page that runs Global.Init at init, saves the request's lowercased path, without site
 * root or query string, in session, and writes the site CSS on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


public partial class Master_Default : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        // Lowercasing both sides makes the root removal ignore case.
        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string CurrentTopUrl = url.Split('?')[0];
        Session["currentTopUrl"] = CurrentTopUrl;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.LiteralCss.Text = Global.SiteCss();
    }
}
