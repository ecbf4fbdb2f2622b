/*
 * Handles each request to this page. At init it calls Global.Init and stores the lowercased
 * request path, with the root and query removed, under "currentTopUrl". At load it sets LiteralCss
 * from Global.SiteCss.
 */
using System;
using System.Web.Profile;
using System.Resources;

public partial class View_Default : PageBase
{
    /// <summary>
    /// The cast throws if Context.Profile holds some other type.
    /// </summary>
    protected DefaultProfile Profile { get { return (DefaultProfile)base.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return base.Context.ApplicationInstance;} }
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "").Split('?')[0];
        Session["currentTopUrl"]=url;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }
}
