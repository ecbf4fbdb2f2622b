public partial class Master_Common
{
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::UserControl_Head Head3;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Top;
    protected global::UserControl_AD AD2;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;
    protected global::System.Web.UI.WebControls.Label LabelScript;
    protected global::UserControl_AD AD4;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::UserControl_Foot Foot1;
    protected global::UserControl_AD AD1;
}
