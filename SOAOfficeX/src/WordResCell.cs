/*
 * Represents one table cell in the Word response XML. The constructor appends a Cell element with
 * Row and Col attributes to the given table node, and the Value setter writes the Base64-encoded
 * text into that element.
 */
using System.Xml;

namespace SOAOfficeX
{
	#region 类 WordResCell
	/// <summary>
	/// WordResCell 的摘要说明。
	/// </summary>
	internal class WordResCell: IWordResCell
	{
		private XmlDocument m_xmldoc;
		private XmlNode		m_XMLCellNode;

		private string		m_Value;

		public int m_Row;
		public int m_Col;

		#region IWordResCell 成员

		public string Value
		{
			get
			{
				string vv = SOAGlobe.Base64Decode_UTF8(m_Value);
				
				if(vv=="~E$")
				{
					return "";
				}
				else
				{
					return vv;
				}
			}
			set
			{
				// An empty string is replaced by the marker "~E$" before encoding, and the getter
				// maps that marker back to "". So Value = "" reads back as "" while the element
				// still holds non-empty text.
				if(value == "")
				{
					m_Value = "~E$";
				}
				else
				{
					m_Value = value;
				}
				m_Value = SOAGlobe.Base64Encode_UTF8(m_Value);
				this.m_XMLCellNode.InnerText = m_Value;
			}
		}
		#endregion
	
		public WordResCell(XmlDocument xmldoc,XmlNode XMLTableNode,int iRow,int iCol)
		{
			m_xmldoc = xmldoc;

			m_Value = "";

			m_Row = iRow;
			m_Col = iCol;

			m_XMLCellNode = m_xmldoc.CreateElement("Cell");
			XMLTableNode.AppendChild(m_XMLCellNode);
			m_XMLCellNode.InnerText = "";

			// The element was just created, so the Row and Col attributes are always absent here
			// and are created.
			XmlAttribute RowAttr = m_XMLCellNode.Attributes["Row"];
			if(RowAttr==null)
			{
				RowAttr = m_xmldoc.CreateAttribute("Row");
				m_XMLCellNode.Attributes.Append(RowAttr);
			}
			RowAttr.InnerText = iRow.ToString();


			XmlAttribute ColAttr = m_XMLCellNode.Attributes["Col"];
			if(ColAttr==null)
			{
				ColAttr = m_xmldoc.CreateAttribute("Col");
				m_XMLCellNode.Attributes.Append(ColAttr);
			}
			ColAttr.InnerText = iCol.ToString();
			}
	}
	#endregion
}
