/*
 * Master page that runs Global.Init at init, stores the lowercased request path minus site root
 * and query in session "currentTopUrl", then writes the site CSS on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


public partial class Master_View1 : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        // Keeps the text before the first '?'; a URL without one passes whole.
        string CurrentTopUrl = url.Split('?')[0];
        Session["currentTopUrl"] = CurrentTopUrl;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.LiteralCss.Text = Global.SiteCss();
    }
}
