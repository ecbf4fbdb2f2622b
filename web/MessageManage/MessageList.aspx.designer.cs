public partial class MessageManage_MessageList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.DropDownList ddlcategory;
    protected global::System.Web.UI.WebControls.DropDownList ddlDisplay;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater rpMessages;
    protected global::System.Web.UI.WebControls.TextBox txtEnd;
    protected global::System.Web.UI.WebControls.TextBox txtStart;
    protected global::System.Web.UI.WebControls.TextBox txtSubject;
}
