/// <summary>
/// Master page that runs Global.Init when the page initializes and saves the current page path in
/// session under "currentTopUrl". It takes that path from the lowercased request URL, with the
/// lowercased site root and any query string removed. On load it writes Global.SiteCss() into
/// LiteralCss.
/// </summary>
public class Master_Default : System.Web.UI.MasterPage
{
    protected System.Web.UI.WebControls.Literal LiteralCss;
    protected System.Web.UI.WebControls.ContentPlaceHolder Head;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected UserControl_Head Head3;
    protected System.Web.UI.WebControls.ContentPlaceHolder Top;
    protected UserControl_AD AD2;
    protected System.Web.UI.WebControls.ContentPlaceHolder Content;
    protected System.Web.UI.WebControls.Label LabelScript;
    protected UserControl_AD AD4;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected UserControl_Foot Foot1;
    protected UserControl_AD AD1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)(this.Context.Profile); }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    protected void Page_Init(object sender, System.EventArgs e)
    {
        Global.Init();
        
        /*获取当前页面链接*/
        string url1 = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        // Split always returns at least one element, so index 0 exists even without a query;
        // "news.aspx?id=5" becomes "news.aspx".
        string url2 = url1.Split('?')[0];
        // Each request through this master overwrites the key, so it holds only the session's
        // latest path.
        Session["currentTopUrl"] = url2;
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The string is assigned to a Literal, which writes it into the page's markup.
        LiteralCss.Text = Global.SiteCss();

    }
}
