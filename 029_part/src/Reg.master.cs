using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

/// <summary>
/// The master page with head, top and content placeholders; it initialises the site and writes the site-specific CSS.
/// </summary>
public partial class Master_Reg :System.Web.UI.MasterPage
{
    /// <summary>
    /// Init runs before Load, so the site start-up check is done before any page or the CSS lookup
    /// uses it.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, postbacks included.
        LiteralCss.Text = Global.SiteCss(); //Depends on the Site
    }
}
