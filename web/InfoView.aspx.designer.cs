public partial class InfoView
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager2;
    protected System.Web.UI.WebControls.Repeater Repeater2;
    protected System.Web.UI.WebControls.Repeater DataList2;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlTextArea textareaComment;
}
