/*
 * Parses a submitted rectangular block of cell values and answers lookups by absolute sheet row
 * and column. The node text is Base64 UTF-8 of tab-separated columns and CRLF-separated rows. The
 * constructor takes the column count from the first line and flattens every row into one row-major
 * array. GetCellValueXY maps a position inside the named range onto that array.
 */
using System;
using System.Xml;

namespace SOAOfficeX
{
	internal class ExcelReqDataRange : IExcelReqDataRange
	{
		private XmlNode m_XMLDataRangeNode;
		private string[] m_Values;
		private ExcelRect m_rc;
		private int m_RowCount;
		private int m_ColCount;

		public string m_Name;
		public int RowCount
		{
			get
			{
				return this.m_RowCount;
			}
		}
		public int ColCount
		{
			get
			{
				return this.m_ColCount;
			}
		}

		public ExcelReqDataRange(XmlNode XMLDataRangeNode,string RangeName) 
		{
			this.m_Name=RangeName;
			this.m_rc=new ExcelRect(RangeName);
			this.m_RowCount=0;
			this.m_ColCount=0;
			this.m_XMLDataRangeNode=XMLDataRangeNode;
			string str=SOAGlobe.Base64Decode_UTF8(this.m_XMLDataRangeNode.InnerText);
			int iPos=str.IndexOf("\r\n");
			// Without a CRLF the whole text is the first line.
			if(iPos<0)
			{
				iPos=str.Length;
			}
			if(iPos>0)
			{
				string firstLine=str.Substring(0,iPos);
				string[] strValues=firstLine.Split('\t');
				this.m_ColCount=strValues.Length;
			}
			// Turning row breaks into tabs lets one index formula serve every row. For example,
			// a<TAB>b<CRLF>c<TAB>d gives four values and 2 columns, so RowCount is 4/2 = 2. A
			// trailing CRLF adds one empty value that the integer division drops.
			str=str.Replace("\r\n","\t");
			this.m_Values=str.Split('\t');
			this.m_RowCount=m_Values.Length/this.m_ColCount;

		}

		public string GetCellValueXY(int Row,int Col)
		{
			string retVal="";
			if(Row>=this.m_rc.top && Col>=this.m_rc.left
				&& Row<=this.m_rc.bottom && Col<=this.m_rc.right)
			{
				// Offsets are 1-based within the range. With top 5 and left 2, Row 6 and Col 3
				// give indRow 2 and indCol 2, which is array index (2-1)*ColCount+1.
				int indRow=Row-this.m_rc.top+1;
				int indCol=Col-this.m_rc.left+1;
				if(indRow<=this.m_RowCount && indCol<=this.m_ColCount)
				{
					retVal=this.m_Values[(indRow-1)*this.m_ColCount+indCol-1];
				}
				else
				{
					// This case is a position inside the declared range but beyond the rows or
					// columns actually submitted.
					throw new Exception("GetCellValueXY() 方法失败。原因：当前指定的 Row = "+Row.ToString()+"，Col = "+Col.ToString()+" 的单元格超出了用户的输入区域。");
				}
			}
			else
			{
				throw new Exception("GetCellValueXY() 方法失败。原因：当前指定的DataRange区域中并不包含 Row = "+Row.ToString()+"，Col = "+Col.ToString()+" 的单元格。");
			}
			return retVal;
		}
	}
}
