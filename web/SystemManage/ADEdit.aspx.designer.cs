public partial class SystemManage_ADEdit
{
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType;
    protected global::System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected global::System.Web.UI.WebControls.FileUpload FU1;
    protected global::System.Web.UI.WebControls.HiddenField hiddenadtype;
    protected global::System.Web.UI.WebControls.HiddenField HiddenCateList;
    protected global::System.Web.UI.WebControls.HiddenField HiddenType;
    protected global::System.Web.UI.WebControls.HiddenField hidID;
    protected global::System.Web.UI.WebControls.Label lblAdDesc;
    protected global::System.Web.UI.WebControls.Label lblAlert;
    protected global::System.Web.UI.WebControls.Label lblColumn;
    protected global::System.Web.UI.WebControls.Label lblShow;
    protected global::System.Web.UI.WebControls.TextBox TextBoxHeight;
    protected global::System.Web.UI.WebControls.TextBox TextBoxPlayTime;
    protected global::System.Web.UI.WebControls.TextBox TextBoxPlayTime2;
    protected global::System.Web.UI.WebControls.TextBox TextBoxWidth;
    protected global::System.Web.UI.WebControls.TreeView tvMenus;
    protected global::System.Web.UI.WebControls.TextBox txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtImagePath;
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
    protected global::System.Web.UI.WebControls.TextBox txtUrl;
}
