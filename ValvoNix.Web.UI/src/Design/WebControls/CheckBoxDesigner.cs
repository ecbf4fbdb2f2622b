/*
 * Supplies design-time behaviour for the ValvoNix CheckBox. The designer host draws the control
 * from a fixed HTML fragment that mirrors its Checked and Text values, refuses resizing, and
 * strips a set of inherited WebControl style and behaviour properties from the property list it
 * shows.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace ValvoNix.Web.UI.Design.WebControls
{
	public class CheckBoxDesigner : ControlDesigner
	{
		#region 设计器构造函数
    
		public CheckBoxDesigner() 
		{
		}
		#endregion

		#region 设计器中的环境要求
    
		public override bool AllowResize 
		{
			get 
			{
				return false;
			}
		}
		#endregion

		#region 编程设计中的一些方法
		/// <summary>
		/// 只返回在前台编写的部分
		/// </summary>
		public override string GetDesignTimeHtml () 
		{
			ValvoNix.Web.UI.WebControls.CheckBox checkbox = 
				(ValvoNix.Web.UI.WebControls.CheckBox)this.Component;

			// Both branches build the same anchor-wrapped input and text span, using the
			// CheckBox_Root and CheckBox_Text classes that the runtime Render also emits; only the
			// checked attribute differs.
			if (checkbox.Checked)
			{
				return "<A Class=\"CheckBox_Root\"><input type=\"checkbox\" Style=\"height:16px\" checked=\"checked\"/><Span Class=\"CheckBox_Text\">"+checkbox.Text+"</Span></A>";
			}
			return "<A Class=\"CheckBox_Root\"><input type=\"checkbox\" Style=\"height:16px\"/><Span Class=\"CheckBox_Text\">"+checkbox.Text+"</Span></A>";

		}
		/// <summary>
		/// Runs after the base designer has gathered the properties. Removing keys here hides them
		/// from the designer's property list.
		/// </summary>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			//Hide properties:
			Properties.Remove("AccessKey");
			Properties.Remove("BorderColor");
			Properties.Remove("BorderStyle");
			Properties.Remove("CssClass");
			Properties.Remove("Height");
			Properties.Remove("Width");
			Properties.Remove("BackColor");
			Properties.Remove("BorderWidth");
			Properties.Remove("Font");
			Properties.Remove("ForeColor");
			Properties.Remove("TabIndex");
			Properties.Remove("ToolTip");
			Properties.Remove("Enabled");
			Properties.Remove("EnableViewState");
		}
		#endregion
	}
}
