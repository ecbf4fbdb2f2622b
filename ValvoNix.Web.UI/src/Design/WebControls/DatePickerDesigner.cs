/*
 * Supplies design-time behaviour for the date picker. The design surface cannot resize it, and
 * seven inherited style and behaviour properties are removed from its property list.
 */
namespace ValvoNix.Web.UI.Design.WebControls {
	using System.Collections;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.Design;
	using ValvoNix.Web.UI.WebControls;

	internal class DatePickerDesigner : ControlDesigner {
	
		public DatePickerDesigner() : base() {}

		public override bool AllowResize {
			get { return false;	}
		}

		#region protected override void PostFilterProperties(IDictionary Properties) 
		/// <summary>
		/// Removing these keys after the base filtering hides them from the designer's property
		/// grid.
		/// </summary>
		protected override void PostFilterProperties(IDictionary Properties) 
		{
			Properties.Remove("Height");
			Properties.Remove("CssClass");
			Properties.Remove("Font");
			Properties.Remove("TabIndex");
			Properties.Remove("ToolTip");
			Properties.Remove("AccessKey");
			Properties.Remove("EnableViewState");
		}
		#endregion

	}
}
