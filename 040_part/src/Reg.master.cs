/*
 * Master page that runs Global.Init in Page_Init, then writes Global.SiteCss into LiteralCss in
 * Page_Load, and never sets Session["currentTopUrl"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Master_Reg : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        // The cast throws InvalidCastException if Context.Profile is not a DefaultProfile.
        get { return (System.Web.Profile.DefaultProfile) Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
}
