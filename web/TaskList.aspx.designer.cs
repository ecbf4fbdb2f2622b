public partial class TaskList
{
    protected System.Web.UI.WebControls.Repeater Repeater1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenCn;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.Repeater Repeater2;
}
