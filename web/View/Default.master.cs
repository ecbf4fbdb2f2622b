/*
 * Runs the same steps as the site master page: Global.Init(), then the root-relative path into
 * Session["currentTopUrl"], then Global.SiteCss() into LiteralCss. This class derives from
 * PageBase, not MasterPage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class View_Default : PageBase
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string rootPath = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(),"");
        // Split always returns at least one element, so a URL without '?' is kept whole.
        string urlCurrent = rootPath.Split('?')[0];
        Session["currentTopUrl"] = urlCurrent;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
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
