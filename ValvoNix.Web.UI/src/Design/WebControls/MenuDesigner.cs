using System.Collections;
using System.IO;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;

namespace ValvoNix.Web.UI.Design.WebControls
{
	internal class MenuDesigner : ControlDesigner
	{
		public MenuDesigner()
		{
		}

		public override bool AllowResize
		{
			get { return false; }
		}

		public ValvoNix.Web.UI.WebControls.MSMenu DesignMSMenu
		{
			// The cast throws if the designed component is not an MSMenu.
			get { return (ValvoNix.Web.UI.WebControls.MSMenu)this.Component; }
		}

		public override string GetDesignTimeHtml()
		{
			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(stringWriter);
			HtmlGenericControl span = new HtmlGenericControl("Span");
			span.Attributes.Add("Style", "height:26px;background-color:#3F3F3F;border:1px;border-style:solid;border-bottom-color:black;border-right-color:black;border-left-color:lightslategray;border-top-color:lightslategray;color:cornsilk;padding:2px;padding-top:6px;font-family:MS Sans Serif; font-size:12px;width:" + DesignMSMenu.Width.ToString() + ";");
			span.RenderControl(writer);
			return stringWriter.ToString();
		}

		/// <summary>
		/// Removing these keys hides the properties from the designer's property list; the control
		/// itself still has them.
		/// </summary>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			Properties.Remove("BackColor");
			Properties.Remove("BorderWidth");
			Properties.Remove("BorderStyle");
			Properties.Remove("BorderColor");
			Properties.Remove("CssClass");
			Properties.Remove("Font");
			Properties.Remove("ForeColor");
			Properties.Remove("Border");
			Properties.Remove("Font");
			Properties.Remove("ForeColor");
			Properties.Remove("TabIndex");
			Properties.Remove("ToolTip");
			Properties.Remove("Height");
		}
	}
}
