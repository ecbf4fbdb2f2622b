/*
 * Builds the response XML for one worksheet. The constructor appends a Sheet element under the
 * document root, and every later setting or opened object works beneath that element. Cells, fast
 * tables and data ranges are cached in three lists, so opening the same name or position again
 * returns the existing object instead of constructing another. FormMode and AllUsedRangeNeedSubmit
 * mirror their values into Sheet attributes, while UseRangeFormat and EndRangeFormat append marker
 * elements in call order.
 */
using System;
using System.Collections;
using System.Xml;

namespace SOAOfficeX
{
	internal class ExcelResSheet : IExcelResSheet
	{
		/// <summary>
		/// This is the document passed in by the caller. Every node here is created from it so that
		/// it can be appended into that document's tree.
		/// </summary>
		private System.Xml.XmlDocument m_xmldoc; 
		private ArrayList m_Cells;
		private ArrayList m_FastTables;
		private ArrayList m_DataRanges;
		private XmlNode m_XMLSheetNode;
		/// <summary>
		/// Stored as passed. The Name property Base64-decodes it and returns it unchanged if it is
		/// not valid Base64.
		/// </summary>
		private string m_Name;
		private bool m_FormMode;
		private bool m_AllUsedRangeNeedSubmit;
		public string Name
		{
			get
			{
				return SOAGlobe.Base64Decode_UTF8(this.m_Name);
			}
		}
		/// <summary>
		/// 用于获取和设置当前工作表是否处于表格填数模式。
		/// </summary>
		public bool FormMode
		{
			get
			{
				return this.m_FormMode;
			}
			set
			{
				this.m_FormMode = value;
				// Reuses an existing attribute, so repeated sets update one attribute rather than
				// adding another.
				XmlAttribute xmlatt=this.m_XMLSheetNode.Attributes["FormMode"];
				if(xmlatt==null)
				{
					xmlatt=this.m_xmldoc.CreateAttribute("FormMode");
					this.m_XMLSheetNode.Attributes.Append(xmlatt);
				}
				if(this.m_FormMode)
				{
					xmlatt.InnerText="true";
				}
				else
				{
					xmlatt.InnerText="false";
				}
			}
		}
		public bool AllUsedRangeNeedSubmit
		{
			get
			{
				return this.m_AllUsedRangeNeedSubmit;
			}
			set
			{
				this.m_AllUsedRangeNeedSubmit = value;

				// Same reuse-or-create step as FormMode, on its own attribute.
				XmlAttribute xmlatt=this.m_XMLSheetNode.Attributes["AllUsedRangeNeedSubmit"];
				if(xmlatt==null)
				{
					xmlatt=this.m_xmldoc.CreateAttribute("AllUsedRangeNeedSubmit");
					this.m_XMLSheetNode.Attributes.Append(xmlatt);
				}
				if(this.m_AllUsedRangeNeedSubmit)
				{
					xmlatt.InnerText="true";
				}
				else
				{
					xmlatt.InnerText="false";
				}
			}
		}

		/// <summary>
		/// Requires xmldoc to already have a root element. The Sheet node is appended there at
		/// once, so the sheet appears in the output even if nothing is opened on it.
		/// </summary>
		public ExcelResSheet(XmlDocument xmldoc,string EnSheetName)
		{
			this.m_xmldoc=xmldoc;
			this.m_Name=EnSheetName;
			this.m_FormMode=false;
			this.m_AllUsedRangeNeedSubmit=false;
			this.m_XMLSheetNode=m_xmldoc.CreateElement("Sheet");
			XmlNode node   = m_xmldoc.DocumentElement;
			node.AppendChild(this.m_XMLSheetNode); 
			XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("Name");
			xmlatt.InnerText=EnSheetName;
			this.m_XMLSheetNode.Attributes.Append(xmlatt);
			

			this.m_Cells=new ArrayList();
			this.m_FastTables=new ArrayList();
			this.m_DataRanges=new ArrayList();
		}


		/// <summary>
		/// 用于打开指定名称的单元格，用于交互。
		/// </summary>
		/// <param name="CellName">单元格名称，如 "A1"。</param>
		/// <returns>返回被打开的IExcelResCell类型的接口。</returns>
		public IExcelResCell OpenCell(string CellName)
		{
			//首先在缓冲区中查看是否存在当前请求的单元格
			if(this.m_Cells.Count>0)
			{
				ExcelResCell resCell;
				// Scans newest-first and matches the exact CellName string, so "A1" and "a1"
				// produce two separate objects.
				for(int i=this.m_Cells.Count-1;i>=0;i--)
				{
					resCell=(ExcelResCell)this.m_Cells[i];
					if(resCell.m_Name==CellName)
					{//此单元格已经打开，直接返回缓冲区的对象
						return resCell;
					}				
				}
			}
			//缓冲区中没有包含当前请求的单元格，创建新的返回对象
			ExcelResCell cell;
			cell=new ExcelResCell(this.m_xmldoc,this.m_XMLSheetNode,CellName);
			this.m_Cells.Add(cell);
			return cell;
		}
		public IExcelResCell OpenCellXY(int Row,int Col)
		{
			//首先在缓冲区中查看是否存在当前请求的单元格
			if(this.m_Cells.Count>0)
			{
				ExcelResCell resCell;
				for(int i=this.m_Cells.Count-1;i>=0;i--)
				{
					resCell=(ExcelResCell)this.m_Cells[i];
					// Matches on the stored row and column rather than on the name.
					if(resCell.m_Row==Row && resCell.m_Col==Col)
					{//此单元格已经打开，直接返回缓冲区的对象
						return resCell;
					}				
				}
			}
			//缓冲区中没有包含当前请求的单元格，创建新的返回对象
			ExcelResCell cell;
			// A cell opened by position is built with the literal name "null" and then given its
			// position through Set_Row and Set_Col.
			cell=new ExcelResCell(this.m_xmldoc,this.m_XMLSheetNode,"null");
			cell.Set_Row(Row);
			cell.Set_Col(Col);
			this.m_Cells.Add(cell);
			return cell;
		}
		/// <summary>
		/// 设定交互单元格所在区域。
		/// </summary>
		/// <param name="RangeName">一个合法的单元格区域，如"A5:C20"等等。</param>
		public void UseRangeFormat(string RangeName)
		{
			// Validation happens before any XML is written, so a malformed range leaves the sheet
			// unchanged and throws.
			ExcelRect rc=new ExcelRect(RangeName);
			if(!rc.IsValid())
			{
				throw new Exception("UseRangeFormat() 方法失败。原因：RangeName参数指定的 \""+RangeName+"\" 格式错误。说明：RangeName 应该是形如 \"A2:E3\" 的单元格区域。");
			}
			//在XML文档中添加一个节点
			XmlNode xmlNode=this.m_xmldoc.CreateElement("FormatRange");
			this.m_XMLSheetNode.AppendChild(xmlNode);
			XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("Name");
			xmlatt.InnerText=RangeName;
			xmlNode.Attributes.Append(xmlatt);
		}

		/// <summary>
		/// 取消使用UseRangeFormat宣布的可编辑区域。
		/// </summary>
		public void EndRangeFormat()
		{
			//在XML文档中添加一个节点
			XmlNode xmlNode=this.m_xmldoc.CreateElement("FormatRangeEnd");
			// Only a marker element is appended. Nothing here checks that a UseRangeFormat call
			// came first.
			this.m_XMLSheetNode.AppendChild(xmlNode);


		}
		public IExcelResFastTable OpenFastTable(string FormatRange)
		{
			//首先在缓冲区中查看是否存在当前请求的表格
			if(this.m_FastTables.Count>0)
			{
				IExcelResFastTable excelResFastTable;
				for(int i=this.m_FastTables.Count-1;i>=0;i--)
				{
					excelResFastTable=(IExcelResFastTable)this.m_FastTables[i];
					// Fast tables are matched by the exact FormatRange string.
					if(excelResFastTable.FormatRange==FormatRange)
					{//此表格已经打开，直接返回缓冲区的对象
						return excelResFastTable;
					}				
				}
			}
			//缓冲区中没有包含当前请求的表格，创建新的返回对象
			ExcelResFastTable fastTable=new ExcelResFastTable(this.m_xmldoc,this.m_XMLSheetNode,FormatRange);
			this.m_FastTables.Add(fastTable);
			return fastTable;
		}
		public IExcelResDataRange OpenDataRange(string RangeName)
		{
			//首先在缓冲区中查看是否存在当前请求的区域
			if(this.m_DataRanges.Count>0)
			{
				IExcelResDataRange resDataRange;
				for(int i=this.m_DataRanges.Count-1;i>=0;i--)
				{
					resDataRange=(IExcelResDataRange)this.m_DataRanges[i];
					// Compares the RangeName reported by each cached object with the argument,
					// exactly.
					if(resDataRange.RangeName==RangeName)
					{//此区域已经打开，直接返回缓冲区的对象
						return resDataRange;
					}				
				}
			}
			//缓冲区中没有包含当前请求的区域，创建新的返回对象
			ExcelResDataRange dataRange=new ExcelResDataRange(this.m_xmldoc,this.m_XMLSheetNode,RangeName);
			this.m_DataRanges.Add(dataRange);
			return dataRange;
		}
	}
}
