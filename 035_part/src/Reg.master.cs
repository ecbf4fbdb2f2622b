/*
 * Calls Global.Init at init and writes Global.SiteCss into LiteralCss at load. Unlike the other
 * pages, it stores no current URL in session.
 */
using System;
using System.Resources;
using System.Web.Profile;

public partial class Master_Reg : System.Web.UI.MasterPage
{
    /// <summary>
    /// The cast throws when Context.Profile is not a DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile { get { return (DefaultProfile)base.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return base.Context.ApplicationInstance;} }
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }
}
