public partial class FlexPaper_CategoryTree
{
    protected System.Web.UI.WebControls.TreeView tvMenus;
}
