/*
 * Stores the request's root-relative path in session at Init, and fills the stylesheet literal
 * from Global.SiteCss() at Load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Master_Default : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string currentTopUrl = url.Split('?')[0];
        Session["currentTopUrl"] = currentTopUrl;

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    protected Global ApplicationInstance
    {
        get { return ((Global)(Context.ApplicationInstance)); }
    }

}
