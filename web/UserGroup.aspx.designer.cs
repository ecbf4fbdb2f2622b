public partial class UserGroup
{
    protected global::System.Web.UI.WebControls.HiddenField hiddenLevel1;
    protected global::System.Web.UI.WebControls.HiddenField hiddenLevel2;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton0;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton1;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton2;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton3;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton4;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton5;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton6;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton7;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton8;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton9;
    protected global::System.Web.UI.WebControls.LinkButton linkbutton10;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.WebControls.DataList DataList2;
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
