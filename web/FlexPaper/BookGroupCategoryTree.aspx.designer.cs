public partial class FlexPaper_BookGroupCategoryTree
{
    protected System.Web.UI.WebControls.TreeView tvMenus;
}
