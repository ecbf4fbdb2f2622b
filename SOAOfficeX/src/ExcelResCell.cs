/*
 * Builds one Cell element inside a sheet node of an outgoing XML document. The constructor checks
 * the cell name and appends the element with its Name attribute. Each setter then mirrors its
 * value into that element: Value becomes Base64 element text, and the other settings become
 * attributes that are created on first use and overwritten afterwards. The XML therefore always
 * holds each setting's latest value.
 */
using System;
using System.Xml;
using System.Drawing;

namespace SOAOfficeX
{
	internal class ExcelResCell : IExcelResCell
	{
		XmlDocument m_xmldoc;
		XmlNode m_XMLCellNode;

		string m_Value;
		bool m_NeedSubmit;
		int m_BackColor;
		int m_ForeColor;

		public string m_Name;
		public int m_Row;
		public int m_Col;


		/// <summary>
		/// An empty string is stored as the marker "~E$" before encoding, and the getter turns the
		/// marker back into "". A cell explicitly set to "" therefore still carries text, while a
		/// cell never assigned keeps empty text.
		/// </summary>
		public string Value
		{
			get
			{
				string s = SOAGlobe.Base64Decode_UTF8(m_Value);
				if(s == "~E$")
					s = "";
				return s;
			}
			set
			{
				if(value == "")
					m_Value = "~E$";
				else
					m_Value = value;
				m_Value = SOAGlobe.Base64Encode_UTF8(m_Value);

				m_XMLCellNode.InnerText = m_Value;
			}
		}

		public bool NeedSubmit
		{
			get
			{
				return m_NeedSubmit;
			}
			set
			{
				// The attribute is added only when NeedSubmit is first set, and it is written as
				// "true" or "false".
				m_NeedSubmit = value;

				XmlAttribute xmlattr;
				xmlattr = m_XMLCellNode.Attributes["NeedSubmit"];
				if(xmlattr==null)
				{
					xmlattr=m_xmldoc.CreateAttribute("NeedSubmit");
					m_XMLCellNode.Attributes.Append(xmlattr);
				}
				if(m_NeedSubmit)
					xmlattr.InnerText="true";
				else
					xmlattr.InnerText="false";
			}
		}

		public Color BackColor 
		{
			get
			{
				return ColorTranslator.FromOle(m_BackColor);
			}
			set
			{
				// Colors are kept as OLE integers and written to the XML as decimal strings.
				m_BackColor = ColorTranslator.ToOle(value);

				XmlAttribute xmlattr;
				xmlattr=m_XMLCellNode.Attributes["BackColor"];
				if(xmlattr==null)
				{
					xmlattr=m_xmldoc.CreateAttribute("BackColor");
					m_XMLCellNode.Attributes.Append(xmlattr);
				}
				xmlattr.InnerText=m_BackColor.ToString();
			}
		}

		public Color ForeColor 
		{
			get
			{
				return ColorTranslator.FromOle(m_ForeColor);
			}
			set
			{
				m_ForeColor = ColorTranslator.ToOle(value);

				XmlAttribute xmlattr;
				xmlattr=m_XMLCellNode.Attributes["ForeColor"];
				if(xmlattr==null)
				{
					xmlattr=m_xmldoc.CreateAttribute("ForeColor");
					m_XMLCellNode.Attributes.Append(xmlattr);
				}
				xmlattr.InnerText=m_ForeColor.ToString();
			}
		}

		public ExcelResCell(XmlDocument xmldoc, XmlNode XMLSheetNode, string CellName)
		{
			m_xmldoc = xmldoc;
			m_Name = CellName;
			m_Value = "";
			m_Row = 0;
			m_Col = 0;
			m_BackColor = 0;
			m_ForeColor = 0;
			m_NeedSubmit = false;


			// Empty text and the literal "null" skip validation; any other name must parse, so
			// "A2" passes while "2A" throws.
			if(CellName != "" && CellName != "null" && !ExcelRect.CellNameIsValid(CellName))
			{
				throw new System.Exception("OpenCell() 方法失败。"
					+"原因：CellName参数指定的 \""+CellName+"\" 格式错误。"
					+"说明：CellName 应该是形如 \"A2\" 的单元格名称。");
			}

			m_XMLCellNode = m_xmldoc.CreateElement("Cell");
			XMLSheetNode.AppendChild(m_XMLCellNode);

			XmlAttribute xmlAttr;
			xmlAttr=m_xmldoc.CreateAttribute("Name");
			xmlAttr.InnerText=CellName;
			m_XMLCellNode.Attributes.Append(xmlAttr);

			m_XMLCellNode.InnerText = "";
		}

		/// <summary>
		/// Keeps m_Row and the Row attribute in step; Set_Col does the same for the column.
		/// </summary>
		public void Set_Row(int Value)
		{
			m_Row = Value;

			XmlAttribute xmlattr;
			xmlattr=m_XMLCellNode.Attributes["Row"];
			if(xmlattr==null)
			{
				xmlattr=m_xmldoc.CreateAttribute("Row");
				m_XMLCellNode.Attributes.Append(xmlattr);
			}
			xmlattr.InnerText=Value.ToString();
		}

		public void Set_Col(int Value)
		{
			m_Col = Value;

			XmlAttribute xmlattr;
			xmlattr=m_XMLCellNode.Attributes["Col"];
			if(xmlattr==null)
			{
				xmlattr=m_xmldoc.CreateAttribute("Col");
				m_XMLCellNode.Attributes.Append(xmlattr);
			}
			xmlattr.InnerText=Value.ToString();
		}


	}
}
