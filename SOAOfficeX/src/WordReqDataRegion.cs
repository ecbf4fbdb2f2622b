/*
 * Holds two small wrappers over the Word XML package. WordReqDataRegion reads a submitted
 * DataRegion node, copying its encoded text once at construction and decoding it on each Value
 * read. WordResTable builds a Table element with an Index attribute under the document root and
 * hands out cell wrappers, reusing one per row and column pair.
 */
using System;
using System.Xml;

namespace SOAOfficeX
{
	#region 类 WordReqDataRegion
	/// <summary>
	/// WordReqDataRegion 的摘要说明。
	/// </summary>
	internal class WordReqDataRegion: IWordReqDataRegion
	{
		private XmlNode		m_XMLDataRegionNode;
		private string		m_Value;

		#region IWordReqDataRegion 成员

		public string Value
		{
			get
			{
				return SOAGlobe.Base64Decode_UTF8(m_Value);
			}
		}

		#endregion

		public string m_Name;
		public WordReqDataRegion(XmlNode XMLDataRegionNode,string DataRegionName)
		{
			m_Name = DataRegionName;
			m_XMLDataRegionNode = XMLDataRegionNode;

			// The text is captured here, so Value shows the node as it was when the wrapper was
			// made and not any later change.
			m_Value = m_XMLDataRegionNode.InnerText;
		}

	}
	#endregion

	#region 类 WordResTable
	/// <summary>
	/// WordResTable 的摘要说明。
	/// </summary>
	internal class WordResTable: IWordResTable
	{
		private XmlDocument m_xmldoc;
		private System.Collections.ArrayList	m_Cells;

		private XmlNode		m_XMLTableNode;

		private int m_Index;


		#region IWordResTable 成员

		public int Index
		{
			get
			{
				return m_Index;
			}
		}

		public IWordResCell OpenCell(int Row, int Col)
		{
			// Cached cells are searched first, so a second OpenCell(2, 3) returns the same wrapper
			// and does not append a second Cell element.
			for(int i=m_Cells.Count-1;i>=0;i--)
			{
				WordResCell r=(WordResCell)m_Cells[i];
				if(r.m_Row==Row && r.m_Col==Col)
				{
					return  r;
				}
			}

			WordResCell c= new WordResCell(m_xmldoc,m_XMLTableNode,Row,Col);
			m_Cells.Add(c);
			return c;
		}


		public void AutoIncFromRow(int Row)
		{
			// Each call appends another AutoIncFromRow element; an earlier one is never removed.
			XmlNode AutoIncFromRowNode = m_xmldoc.CreateElement("AutoIncFromRow");
			AutoIncFromRowNode.InnerText = Row.ToString();

			m_XMLTableNode.AppendChild(AutoIncFromRowNode);
		}

		#endregion
	
	
		public WordResTable(XmlDocument xmldoc,int iTableIndex)
		{
			m_xmldoc = xmldoc;
			m_Index = iTableIndex;

			// Tables are appended to the document root in creation order, not sorted by index.
			m_XMLTableNode = m_xmldoc.CreateElement("Table");
			XmlNode XMLRootNode = m_xmldoc.DocumentElement;
			XMLRootNode.AppendChild(m_XMLTableNode);

			XmlAttribute TableIndexAttr = m_xmldoc.CreateAttribute("Index");
			TableIndexAttr.InnerText = iTableIndex.ToString();
			m_XMLTableNode.Attributes.Append(TableIndexAttr);


			m_Cells		= new System.Collections.ArrayList();
		}
	}
	#endregion
}
