/*
 * Master for list pages. Init calls Global.Init() and then saves the lowercased root-relative
 * path, without its query, in Session["currentTopUrl"]; Load sets the stylesheet literal.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Master_List : PageBase
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    protected Global ApplicationInstance
    {
        get { return ((Global)(Context.ApplicationInstance)); }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();

        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        // Index 0 is the whole string when there is no '?'.
        string currentTopUrl = url.Split('?')[0];
        Session["currentTopUrl"] = currentTopUrl;

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }
}
