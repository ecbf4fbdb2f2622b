/*
 * A menu control built on ToolBar that renders either a visible top menu bar or a hidden,
 * absolutely positioned context menu, depending on IsContextMenu. Render picks the builder, which
 * adds a table to Controls; Render then writes those child controls inside a wrapping div,
 * followed by the context-menu script and the access-key script. Element ids come from ClientID
 * with the base class's group and item counters, and the client-side handlers call script
 * functions such as m_updateCell and m_groupMsOut by those ids. Enabled leaf items post back to
 * the server, passing the item's ID as the argument.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace ValvoNix.Web.UI.WebControls
{
	[ParseChildren(true, "Items")]
	[Description("ValvoNix WebControl MSMenu")]
	[ToolboxData("<{0}:MSMenu runat=server></{0}:MSMenu>")]
	[DesignTimeVisible(true)]
	[DefaultEvent("MenuItemClick")]
	[Designer(typeof(ValvoNix.Web.UI.Design.WebControls.MenuDesigner))]
	public sealed class MSMenu : ToolBar
	{
		/// <summary>
		/// An empty value means the menu becomes the page's main context menu rather than one bound
		/// to a single control.
		/// </summary>
		private string _contextControlID = string.Empty;
		private bool isContextMenu = false;

		public MSMenu()
		{
		}

		public string ContextControlID
		{
			get { return _contextControlID; }
			set { _contextControlID = value; }
		}

		public bool IsContextMenu
		{
			get { return isContextMenu; }
			set { isContextMenu = value; }
		}

		// Builds the hidden group table used when the menu works as a context menu.
		private void AddAttribute()
		{
			if (!this.Visible)
				return;

			// The group id pairs ClientID with the current MenuGroupCounter, so the mouse-out
			// handler below can tell this group apart from other groups on the page.
			string groupID = this.ClientID + "_Group_" + MenuGroupCounter;
			Table table = new Table();
			this.Controls.Add(table);
			table.Attributes.Add("Border", "0");
			table.Width = Width;
			table.CellPadding = 0;
			table.CellSpacing = 1;
			table.CssClass = "MenuGroup";
			table.Style.Add("z-index", "999");
			table.Attributes.Add("ID", groupID);
			table.Attributes.Add("OnMouseOut", "if (document.readyState == 'complete') m_groupMsOut('" + groupID + "', null, null, 0);");

			// The table is added to Controls before this opening literal, so only controls added
			// between the two literals fall inside the SubRoot div that RenderContent later hands
			// to m_moveSubgroups.
			Literal subRootStart = new Literal();
			subRootStart.Text = "<Div ID=\"" + this.UniqueID + "_SubRoot\">";
			this.Controls.Add(subRootStart);

			for (int i = 0; i < Items.Count; i++)
			{
				if (!Items[i].Visable)
					continue;

				TableRow row = new TableRow();
				TableCell cell = new TableCell();
				cell.VerticalAlign = VerticalAlign.Middle;
				// A label of exactly "-" is drawn as a separator: a 1px-high gray image stretched
				// to the full width.
				if (Items[i].Label == "-")
					cell.Text = "<Img Src=\"" + ImagePath + "gray.gif\" Border=\"0\" Class=\"MenuBreak\" Height=\"1\" Width=\"100%\">";
				else
					BuildSubMenuHtml(cell, Items[i], groupID);
				row.Cells.Add(cell);
				table.Rows.Add(row);
				row.Dispose();
				cell.Dispose();
			}

			Literal subRootEnd = new Literal();
			subRootEnd.Text = "</Div>";
			this.Controls.Add(subRootEnd);
		}

		protected internal override void CreateKeyShortScript(HtmlTextWriter pOutPut)
		{
			// Nothing is written when no access keys were gathered.
			if (sb.Length <= 0)
				return;

			// The trailing comma is trimmed so the collected entries form a valid array literal
			// for concat.
			char[] trimChars = new char[] { ',' };
			pOutPut.Write("<Script Language=\"JavaScript\">");
			pOutPut.Write("m_accessKeys = m_accessKeys.concat([" + sb.ToString().TrimEnd(trimChars) + "]);");
			pOutPut.Write("</Script>");
			// The check on the key means the listener is registered once per page, even when
			// several menus render.
			if (!this.Page.ClientScript.IsStartupScriptRegistered("m_registerOnKeyDownListener"))
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "m_registerOnKeyDownListener", "<Script Language=\"JavaScript\"> m_registerOnKeyDownListener(); </Script>");
		}

		// Builds the visible top bar with one cell per item.
		protected internal override void CreateMenu()
		{
			if (!this.Visible)
				return;

			// MenuGroupCounter is read but not advanced here, so the submenu id used below is this
			// value plus one.
			string groupID = this.ClientID + "_Group_" + MenuGroupCounter;
			Table table = new Table();
			this.Controls.Add(table);
			table.Attributes.Add("Border", "0");
			table.Width = Width;
			table.Height = Unit.Parse("26");
			table.CellPadding = 0;
			table.CellSpacing = 1;
			table.CssClass = "TopGroup";
			table.Attributes.Add("Style", EPWebControl.GetControlStyle(Width, Style));
			table.Attributes.Add("ID", groupID);
			table.Attributes.Add("OnMouseOut", "if(document.readyState == 'complete') m_groupMsOut('" + groupID + "',null, null, 0);");

			TableRow row = new TableRow();
			table.Rows.Add(row);

			for (int i = 0; i < Items.Count; i++)
			{
				if (!Items[i].Visable)
					continue;

				MenuItem item = Items[i];
				// MenuItemCounter advances for each visible item, so item ids stay unique across
				// the whole bar.
				string itemID = this.ClientID + "_Item_" + MenuItemCounter;
				string cssClass = "TopMenuItem";
				string cssClassOver = "TopMenuItemOver";
				if (item.Disable)
				{
					cssClass = "DisabledTopMenuItem";
					cssClassOver = "DisabledTopMenuItemOver";
				}

				TableCell cell = new TableCell();
				cell.Wrap = false;
				cell.Text = Items[i].Label;
				cell.CssClass = cssClass;
				cell.VerticalAlign = VerticalAlign.Middle;
				cell.Attributes.Add("ID", itemID);
				row.Cells.Add(cell);
				MenuItemCounter++;

				// Enabled items with children open the group with id counter+1 below-left on
				// click; enabled leaves post back; disabled items get only the disabled CSS
				// classes and no handlers.
				if (item.HasItems && !item.Disable)
				{
					cell.Attributes.Add("OnMouseOut", "if (document.readyState == 'complete') m_updateCell('out', '" + itemID + "', '" + cssClass
						+ "', null, null, null, null, null, null, 'TopMenuItemSelected');if(document.readyState == 'complete') m_itemMsOut('"
						+ itemID + "','" + groupID + "', '" + this.ClientID + "_Group_" + (MenuGroupCounter + 1) + "', 0, null);");
					cell.Attributes.Add("OnMouseOver", "if(document.readyState=='complete') m_updateCell('over', '" + itemID + "', '" + cssClassOver + "');");
					cell.Attributes.Add("OnClick", "if (document.readyState == 'complete') m_updateCell('over', '" + itemID + "','TopMenuItemSelected'); m_itemMsOver('"
						+ itemID + "','" + this.ClientID + "_Group_" + (MenuGroupCounter + 1) + "','belowleft',0,0,50,null);");
					BuildGroupMenuHtml(item, groupID, itemID);
				}
				else if (!item.Disable)
				{
					// The postback argument is the item's ID, which is how the server side can
					// find out which item was clicked.
					cell.Attributes.Add("OnClick", this.Page.GetPostBackClientEvent(this, item.ID));
					cell.Attributes.Add("OnMouseOut", "if (document.readyState == 'complete') m_updateCell('out', '" + itemID + "', '" + cssClass
						+ "', null, null, null, null, null, null,'" + cssClassOver + "')");
					cell.Attributes.Add("OnMouseOver", "if (document.readyState == 'complete') m_updateCell('over', '" + itemID + "', '" + cssClassOver + "');");
				}
				cell.Dispose();
			}

			// A trailing 100% cell is added only when Width is non-zero, so the item cells stay at
			// their natural size and the filler takes up the rest of the bar.
			if (Width.Value.ToString() != "0")
			{
				TableCell fillCell = new TableCell();
				fillCell.VerticalAlign = VerticalAlign.Middle;
				fillCell.Attributes.Add("Title", "ValvoNix WebControls Menu FreeVersion 1.1.0910");
				fillCell.Attributes.Add("Width", "100%");
				row.Cells.Add(fillCell);
			}
			row.Dispose();
			table.Dispose();
		}

		protected internal override void LoadControlConfig(XmlNode ConfigNode)
		{
			// Unknown attribute names are ignored; bool.Parse throws on values other than true or
			// false in any letter case, and Unit.Parse expects forms such as "150px".
			for (int i = 0; i < ConfigNode.Attributes.Count; i++)
			{
				XmlAttribute attribute = ConfigNode.Attributes[i];
				switch (attribute.Name)
				{
					case "IsContextMenu":
						IsContextMenu = bool.Parse(attribute.Value);
						break;
					case "ContextContorlID":
						ContextControlID = attribute.Value;
						break;
					case "ImagePath":
						ImagePath = attribute.Value;
						break;
					case "EnableViewState":
						base.EnableViewState = bool.Parse(attribute.Value);
						break;
					case "Width":
						base.Width = Unit.Parse(attribute.Value);
						break;
				}
			}
		}

		protected override void Render(HtmlTextWriter pOutPut)
		{
			if (IsContextMenu)
			{
				// The context menu stays hidden and absolutely positioned until client script
				// shows it.
				pOutPut.Write("<Div id=\"" + this.UniqueID + "\" Style=\"position:absolute;visibility:hidden;z-index:111;\">");
				AddAttribute();
			}
			else
			{
				pOutPut.Write("<Div id=\"" + this.UniqueID + "\">");
				CreateMenu();
			}

			// The children that CreateMenu or AddAttribute just added are written here, inside the
			// wrapping div.
			for (int i = 0; i < base.Controls.Count; i++)
				base.Controls[i].RenderControl(pOutPut);

			pOutPut.Write("</Div>");
			RenderContent(pOutPut);
			CreateKeyShortScript(pOutPut);
		}

		private void RenderContent(HtmlTextWriter pOutPut)
		{
			if (!IsContextMenu)
				return;

			pOutPut.Write("<Script Language=\"JavaScript\">");
			// With a ContextControlID, the menu id and the control id go into parallel arrays at
			// the same m_contextMenuCount index.
			if (ContextControlID == string.Empty)
			{
				pOutPut.Write("m_mainContextMenu = document.all['" + this.UniqueID + "'];");
			}
			else
			{
				pOutPut.Write("m_mainContextMenus[m_contextMenuCount] = '" + this.UniqueID + "';");
				pOutPut.Write("m_contextControls[m_contextMenuCount] = '" + ContextControlID + "';");
				pOutPut.Write("m_contextMenuCount++;");
			}
			// The existing body onload handler is saved so the new one can run m_moveSubgroups and
			// then call it.
			pOutPut.Write("m_oldBodyOnLoad[m_menucount] = document.body.onload;");
			// The slot number is joined into the Function source at the moment the script runs, so
			// with m_menucount at 2 the handler reads m_oldBodyOnLoad[2] even after the counter
			// moves on.
			pOutPut.Write("document.body.onload = new Function(\"m_moveSubgroups('" + this.UniqueID + "_SubRoot');return ((m_oldBodyOnLoad[\"+m_menucount+\"] != null) ? m_oldBodyOnLoad[\"+m_menucount+\"]() : true);\");");
			pOutPut.Write("m_menucount++");
			pOutPut.Write("</Script>");
		}
	}
}
