/*
 * Static helpers for building inline markup. One turns a Color into a "#rrggbb" string, and the
 * other makes a style string from a width plus the entries of a CssStyleCollection.
 */
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ValvoNix.Web.UI.WebControls
{
	public class EPWebControl
	{
		internal EPWebControl()
		{
		}

		internal static string ConvertColorToString(Color pColor)
		{
			string color = "#";
			// Alpha is dropped. For example, Color.FromArgb(255, 128, 0) gives "#ff8000".
			return color + pColor.R.ToString("x2") + pColor.G.ToString("x2") + pColor.B.ToString("x2");
		}

		internal static string GetControlStyle(Unit Width, CssStyleCollection Style)
		{
			// Only Width.Value is used, so the unit is lost: 50% and 50px both give "width:50;",
			// and each style entry is then appended as "key:value;".
			string style = "width:" + Width.Value + ";";
			foreach (string key in Style.Keys)
				style = style + key + ":" + Style[key] + ";";
			return style;
		}
	}
}
