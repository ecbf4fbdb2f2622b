/*
 * Wraps a MenuItem given at construction and exposes it read-only.
 */
namespace ValvoNix.Web.UI.WebControls
{
	public sealed class MenuItemClickEventArgs
	{
		private MenuItem menuItem;

		public MenuItemClickEventArgs(MenuItem value)
		{
			menuItem = value;
		}

		public MenuItem EventItem
		{
			get { return menuItem; }
		}
	}
}
