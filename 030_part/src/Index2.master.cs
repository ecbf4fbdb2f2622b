/*
 * Derives from PageBase and, unlike Common, never calls Global.Init itself; Page_Init stores the
 * lowercased root-relative path in Session["currentTopUrl"], and Page_Load sets the CSS literal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// 首页，双边栏
/// </summary>
public partial class Master_Index2 : PageBase
{

    protected void Page_Init(object sender, EventArgs e)
    {
        //URL
        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        // With no '?' present, Split returns the whole string as element 0.
        url = url.Split('?')[0];
        Session["currentTopUrl"] = url;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        LiteralCss.Text = Global.SiteCss();
    }
}
