/*
 * Master page code: on init it calls Global.Init() and stores the current request path in
 * Session["currentTopUrl"], relative to the site root and without the query string. On load it
 * writes Global.SiteCss() into LiteralCss.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;

public partial class Master_Default : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string rootPath = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string urlCurrent = rootPath.Split('?')[0];
        Session["currentTopUrl"] = urlCurrent;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
}
