/*
 * Master page that runs shared setup during init, then fills a CSS literal on load, and exposes
 * the request's profile and application through typed properties.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;

public class Master_Reg : System.Web.UI.MasterPage
{
    protected Literal LiteralCss;
    protected ContentPlaceHolder Head;
    protected HtmlHead Head1;
    protected ContentPlaceHolder Top;
    protected ContentPlaceHolder Content;
    protected Label LabelScript;
    protected HtmlForm form1;

    protected void Page_Init(object sender, EventArgs e)
    {
        // Init runs before Load in the page lifecycle, so this call always happens before
        // Page_Load reads Global.SiteCss.
        Global.Init();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();       
    }

    protected DefaultProfile Profile
    {
        // The cast throws if the profile is not a DefaultProfile.
        get { return (DefaultProfile)(Context.Profile); }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
