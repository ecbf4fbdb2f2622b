public partial class FlexPaper_BookDownLoad
{
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected System.Web.UI.WebControls.TextBox txtAwardName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.HiddenField HiddenFolderID;
    protected System.Web.UI.WebControls.Repeater rpBookFolder;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.CheckBox CheckBoxIsShowValid;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
}
