/*
 * Records the request path in session at init, lowercased, with Global.UrlRoot and the query
 * removed. At load it sets LiteralCss from Global.SiteCss. This class never calls Global.Init
 * itself.
 */
using System;
using System.Resources;
using System.Web.Profile;

public partial class Master_Index2 : PageBase
{
    protected DefaultProfile Profile { get { return (DefaultProfile)base.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return base.Context.ApplicationInstance;} }    
    protected void Page_Init(object sender, EventArgs e)
    {
        // With no query string, Split('?')[0] returns the whole lowercased path, so "about.aspx"
        // after the root is stored unchanged.
        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "").Split('?')[0];
        Session["currentTopUrl"] = url; 
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }
}
