/*
 * Does the same session path tracking and stylesheet literal as the other masters, but derives
 * from PageBase and does not call Global.Init() first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public partial class Master_Index2 : PageBase
{

    protected void Page_Init(object sender, EventArgs e)
    {
        // Replace removes every occurrence of the lowercased root, not only the leading one, and
        // Split('?')[0] then keeps just the path.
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
