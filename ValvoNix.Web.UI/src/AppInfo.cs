/*
 * Holds two constant relative folder paths, for stylesheets and for images.
 */
namespace ValvoNix.Web.UI
{
	public class AppInfo
	{
		public const string CSSPath = "Common/XPStyle/";
		public const string MenuImgPath = "Common/Images/";

		public AppInfo()
		{
		}
	}
}
