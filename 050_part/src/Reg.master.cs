/// <summary>
/// Master page that runs Global.Init when the page initializes and, on load, writes
/// Global.SiteCss() into LiteralCss. Unlike Master_Default, it saves no page path in session.
/// </summary>
public class Master_Reg : System.Web.UI.MasterPage
{
    protected System.Web.UI.WebControls.Literal LiteralCss;
    protected System.Web.UI.WebControls.ContentPlaceHolder Head;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected UserControl_Head Head3;
    protected System.Web.UI.WebControls.ContentPlaceHolder Top;
    protected UserControl_AD AD4;
    protected System.Web.UI.WebControls.ContentPlaceHolder Content;
    protected System.Web.UI.WebControls.Label LabelScript;
    protected UserControl_AD AD2;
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
        // In the ASP.NET page lifecycle, Page_Init fires before Page_Load, so this call runs
        // before the Global.SiteCss() read below.
        Global.Init();


    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The returned string goes into the page's markup through the Literal.
        LiteralCss.Text = Global.SiteCss();
    }
}
