public partial class Master_Default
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
}
