public partial class SearchByHubble
{
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddensorttype;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenSortAsc;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenType;
    protected System.Web.UI.WebControls.RadioButtonList radionbuttonlist;
    protected System.Web.UI.WebControls.DropDownList DropDownListSearchType;
    protected System.Web.UI.WebControls.DropDownList DropDownListSort;
    protected System.Web.UI.WebControls.Label LabelDuration;
    protected System.Web.UI.WebControls.Repeater rpFlexPaper;
}
