public partial class MessageManage_MessageShowList
{
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected global::System.Web.UI.WebControls.Repeater rpMessages;
    protected global::System.Web.UI.WebControls.TextBox txtAuthor;
    protected global::System.Web.UI.WebControls.TextBox txtSubject;
}
