public partial class User
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenLevel1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenLevel2;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenLevel3;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenGuanzhu;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenViewType;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenUserGroup2;
    protected System.Web.UI.WebControls.Repeater Repeater1;
    protected System.Web.UI.WebControls.Repeater Repeater2;
    protected System.Web.UI.WebControls.Repeater Repeater3;
    protected System.Web.UI.WebControls.Repeater Repeater4;
    protected System.Web.UI.WebControls.Repeater Repeater5;
    protected System.Web.UI.WebControls.Repeater Repeater7;
    protected System.Web.UI.WebControls.Repeater Repeater12;
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
    protected System.Web.UI.WebControls.DataList DataList2;
    protected System.Web.UI.WebControls.DataList DataList3;
    protected System.Web.UI.WebControls.DataList DataList8;
    protected System.Web.UI.WebControls.DataList DataList9;
    protected System.Web.UI.WebControls.LinkButton linkbuttonZiyuan;
    protected System.Web.UI.WebControls.LinkButton linkbuttoninfo;
    protected System.Web.UI.WebControls.LinkButton linkbuttonZhuanti;
    protected System.Web.UI.WebControls.LinkButton linkbuttonjiaocheng;
    protected System.Web.UI.WebControls.LinkButton linkbuttonLiuyan;
    protected System.Web.UI.WebControls.LinkButton linkbuttontask;
    protected System.Web.UI.HtmlControls.HtmlTextArea textareaComment;
    protected System.Web.UI.WebControls.Button BtnJs;
}
