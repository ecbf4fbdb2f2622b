/*
 * Handler signature taking a sender and MenuItemClickEventArgs.
 */
namespace ValvoNix.Web.UI.WebControls
{
	public delegate void MenuItemClickedEventHandler(object sender, MenuItemClickEventArgs e);
}
