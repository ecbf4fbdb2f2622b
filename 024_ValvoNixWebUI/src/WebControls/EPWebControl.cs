/*
 * Static helpers that turn a color into a hex string, and a width plus a style collection into one
 * inline CSS style string.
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
			// Alpha is dropped and each channel becomes two lowercase hex digits, so (255,128,0)
			// gives "#ff8000".
			return color + pColor.R.ToString("x2") + pColor.G.ToString("x2") + pColor.B.ToString("x2");
		}

		internal static string GetControlStyle(Unit Width, CssStyleCollection Style)
		{
			// Width is written with its unit, so 200px becomes
			// "width:200px;".
			string style = "width:" + Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
			// Each style entry is appended as key:value;, so a "color"="red" entry after a 200px
			// width gives "width:200px;color:red;".
			foreach (string key in Style.Keys)
				style = style + key + ":" + Style[key] + ";";
			return style;
		}
	}
}
