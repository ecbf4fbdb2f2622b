/*
 * Static helpers that turn web-control settings into CSS text: an inline style string led by a
 * width, and a #rrggbb colour.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace ValvoNix.Web.UI.WebControls
{
    internal class EPWebControl
    {
        internal EPWebControl()
		{
		}

        /// <summary>
        /// Each Style entry follows as name:value;, so width 200px plus a color entry of red gives
        /// width:200px;color:red;.
        /// </summary>
        internal static string GetControlStyle(Unit Width, CssStyleCollection Style)
        {
            // The width value is written with its own unit, so 200px gives
            // "width:200px;".
            string strStyle = "width:" + Width.ToString() + ";";

            foreach (string strStyleName in Style.Keys)
            {
                strStyle += strStyleName + ":" + Style[strStyleName] + ";";
            }

            return strStyle;
        }
        #region static string ConvertColorToString(Color pColor)
        /// <summary>
        /// Each channel becomes two lowercase hex digits and alpha is ignored, so red 61, green 77,
        /// blue 129 gives #3d4d81.
        /// </summary>
        internal static string ConvertColorToString(System.Drawing.Color pColor)
        {
            string strColor = "#";
            return strColor += pColor.R.ToString("x2") + pColor.G.ToString("x2") + pColor.B.ToString("x2");
        }
        #endregion
    }
}
