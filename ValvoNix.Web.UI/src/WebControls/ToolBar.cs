using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace ValvoNix.Web.UI.WebControls
{
	/// <summary>
	/// Base of the menu bars: holds the items, builds the drop-down groups and the shortcut list,
	/// and raises MenuItemClick when an item posts back with its ID.
	/// </summary>
	[ParseChildren(true, "Items")]
	[Designer(typeof(ValvoNix.Web.UI.Design.WebControls.ToolBarDesigner))]
	public abstract class ToolBar : WebControl, IPostBackEventHandler
	{
		private MenuItemCollection _items;
		private string _imagePath = AppInfo.MenuImgPath;

		/// <summary>
		/// Shortcut entries collected while the menu is built: [key,alt,ctrl,shift,'script'],
		/// </summary>
		internal StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Number of the group being built; group IDs are ClientID + "_Group_" + this number.
		/// </summary>
		protected int MenuGroupCounter;

		/// <summary>
		/// Number of the next item cell; item IDs are ClientID + "_Item_" + this number.
		/// </summary>
		protected int MenuItemCounter;

		public event MenuItemClickedEventHandler MenuItemClick;

		protected ToolBar()
		{
			_items = new MenuItemCollection(this);
		}

		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		public MenuItemCollection Items
		{
			get { return _items; }
		}

		public string ImagePath
		{
			get { return _imagePath; }
			set { _imagePath = value; }
		}

		/// <summary>
		/// Links a top item to this toolbar and passes the toolbar down its subtree.
		/// </summary>
		internal void SetMenuItemToolBar(MenuItem pMenuItem)
		{
			if (pMenuItem.pToolBar == null)
			{
				pMenuItem.pToolBar = this;
				foreach (MenuItem obj in pMenuItem.SubItems)
				{
					pMenuItem.SetMenuItemToolBar(obj);
				}
			}
		}

		protected internal abstract void CreateKeyShortScript(HtmlTextWriter pOutPut);

		protected internal abstract void CreateMenu();

		protected internal abstract void LoadControlConfig(XmlNode ConfigNode);

		/// <summary>
		/// Fills a group cell with one entry: icon, label and, for an item with children, the arrow
		/// and its own group. A leaf posts back with its ID, or goes to its Url.
		/// </summary>
		protected void BuildSubMenuHtml(TableCell cell, MenuItem item, string groupID)
		{
			string itemID = this.ClientID + "_Item_" + MenuItemCounter;
			MenuItemCounter++;
			string cssClass = item.Disable ? "DisabledMenuItem" : "MenuItem";
			string cssClassOver = item.Disable ? "DisabledMenuItemOver" : "MenuItemOver";
			string click = item.Url != string.Empty ? item.Url : this.Page.GetPostBackClientEvent(this, item.ID);

			StringBuilder html = new StringBuilder();
			html.Append("<Table ID=\"" + itemID + "\" Class=\"" + cssClass + "\" Width=\"100%\" CellPadding=\"0\" CellSpacing=\"0\" Border=\"0\"");
			if (item.ToolTip != string.Empty)
				html.Append(" Title=\"" + item.ToolTip + "\"");
			if (!item.Disable)
			{
				html.Append(" OnMouseOver=\"if (document.readyState == 'complete') m_updateCell('over', '" + itemID + "', '" + cssClassOver + "');");
				if (item.HasItems)
					html.Append("m_itemMsOver('" + itemID + "','" + this.ClientID + "_Group_" + (MenuGroupCounter + 1) + "','rightdown',0,0,50,null);");
				html.Append("\"");
				html.Append(" OnMouseOut=\"if (document.readyState == 'complete') m_updateCell('out', '" + itemID + "', '" + cssClass + "');\"");
				if (!item.HasItems)
					html.Append(" OnClick=\"" + click + "\"");
			}
			html.Append("><Tr><Td Width=\"20\">");
			if (item.LeftIcon != string.Empty)
				html.Append("<Img Src=\"" + ImagePath + item.LeftIcon + "\" Border=\"0\">");
			html.Append("</Td><Td NoWrap>" + item.Label + "</Td><Td Align=\"Right\" NoWrap>");
			if (item.HasItems)
				html.Append("<Img Src=\"" + ImagePath + "arrow.gif\" Border=\"0\">");
			else if (item.KeyboardShortCut != string.Empty)
				html.Append(item.KeyboardShortCut);
			html.Append("</Td></Tr></Table>");
			cell.Text = html.ToString();

			if (!item.HasItems)
				item.SetKeyboardShortCut(click.Replace("'", "\\'"));
			else if (!item.Disable)
				BuildGroupMenuHtml(item, groupID, itemID);
		}

		/// <summary>
		/// Builds the hidden group of an item's children under the next group number.
		/// </summary>
		protected void BuildGroupMenuHtml(MenuItem item, string parentGroupID, string parentItemID)
		{
			MenuGroupCounter++;
			string groupID = this.ClientID + "_Group_" + MenuGroupCounter;
			Table table = new Table();
			this.Controls.Add(table);
			table.Attributes.Add("Border", "0");
			table.CellPadding = 0;
			table.CellSpacing = 1;
			table.CssClass = "MenuGroup";
			table.Style.Add("position", "absolute");
			table.Style.Add("visibility", "hidden");
			table.Style.Add("z-index", "999");
			table.Attributes.Add("ID", groupID);
			table.Attributes.Add("OnMouseOut", "if (document.readyState == 'complete') m_groupMsOut('" + groupID + "', '" + parentGroupID + "', '" + parentItemID + "', 0);");

			foreach (MenuItem subItem in item.SubItems)
			{
				if (!subItem.Visable)
					continue;
				TableRow row = new TableRow();
				TableCell cell = new TableCell();
				cell.VerticalAlign = VerticalAlign.Middle;
				if (subItem.Label == "-")
					cell.Text = "<Img Src=\"" + ImagePath + "gray.gif\" Border=\"0\" Class=\"MenuBreak\" Height=\"1\" Width=\"100%\">";
				else
					BuildSubMenuHtml(cell, subItem, groupID);
				row.Cells.Add(cell);
				table.Rows.Add(row);
			}
		}

		/// <summary>
		/// Finds an item by ID anywhere in the tree.
		/// </summary>
		private MenuItem FindItem(MenuItemCollection items, string id)
		{
			foreach (MenuItem item in items)
			{
				if (item.ID == id)
					return item;
				MenuItem found = FindItem(item.SubItems, id);
				if (found != null)
					return found;
			}
			return null;
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			MenuItem item = FindItem(Items, eventArgument);
			if (item != null && MenuItemClick != null)
				MenuItemClick(this, new MenuItemClickEventArgs(item));
		}
	}
}
