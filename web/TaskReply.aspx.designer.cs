public partial class TaskReply
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater DataList2;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea textareaComment;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
}
