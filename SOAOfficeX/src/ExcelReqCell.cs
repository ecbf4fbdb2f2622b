/*
 * Wraps one submitted cell element. Its text holds the Base64 value, which is decoded on each read
 * of Value, and its Row and Col attributes give the cell's position.
 */
using System.Xml;

namespace SOAOfficeX
{
	internal class ExcelReqCell:IExcelReqCell
	{
		private XmlNode m_XMLCellNode;
		private string m_Value;

		public string m_Name;		
		public int m_Row;
		public int m_Col;
		public string Value
		{
			get
			{
				return SOAGlobe.Base64Decode_UTF8(this.m_Value);
			}
		}

		public ExcelReqCell(XmlNode XMLCellNode,string CellName) 
		{
			this.m_Name=CellName;
			this.m_Row=0;
            this.m_Col=0;
			this.m_XMLCellNode=XMLCellNode;	
			this.m_Value=m_XMLCellNode.InnerText;
			// If either attribute is missing or is not an integer, both Row and Col fall back to
			// 0, even when Row alone parsed.
			try
			{
                this.m_Row=int.Parse(this.m_XMLCellNode.Attributes["Row"].InnerText);
                this.m_Col=int.Parse((this.m_XMLCellNode.Attributes["Col"].InnerText));
			}
			catch
			{
				this.m_Row=0;
				this.m_Col=0;
			}
		}
	}
}
