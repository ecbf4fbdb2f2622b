public partial class Master_PopDefault
{
    protected System.Web.UI.WebControls.ContentPlaceHolder Head;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.ContentPlaceHolder Content;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
