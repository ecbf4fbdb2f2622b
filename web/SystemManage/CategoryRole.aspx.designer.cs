public partial class SystemManage_CategoryRole
{
    protected System.Web.UI.WebControls.HiddenField HiddenCateList;
    protected System.Web.UI.WebControls.TreeView tvMenus;
    protected System.Web.UI.WebControls.DropDownList DropDownListType1;
}
