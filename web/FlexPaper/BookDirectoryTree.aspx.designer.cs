public partial class FlexPaper_BookDirectoryTree
{
    protected System.Web.UI.WebControls.TreeView tvMenus;
}
