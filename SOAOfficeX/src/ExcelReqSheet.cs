/*
 * Wraps one submitted worksheet's XML node and hands out cell and data-range wrappers for reading
 * values back. Each Open method first searches its cache list from the newest entry back. It then
 * scans the sheet node's direct children for a matching Cell or DataRange element, wraps it,
 * caches it and returns it, and throws when nothing matches. CellExists takes the same path, so a
 * successful check also caches a wrapper. The lists start empty in the constructor and only grow.
 */
using System;
using System.Xml;
using System.Collections;

namespace SOAOfficeX
{
	#region 类 ExcelReqSheet
	/// <summary>
	/// ExcelReqSheet 的摘要说明。
	/// </summary>
	internal class ExcelReqSheet: IExcelReqSheet
	{
		/// <summary>
		/// Cell wrappers already handed out by OpenCell, OpenCellXY or CellExists; they are
		/// searched before the XML is scanned again.
		/// </summary>
		private ArrayList						m_Cells;
		private ArrayList						m_DataRanges;
		private XmlNode							m_XMLSheetNode;
		private string							m_Name;

		#region IExcelReqSheet 成员

		public string Name
		{
			get
			{
				// The stored name stays encoded and is passed through SOAGlobe.Base64Decode_UTF8
				// on every read rather than once in the constructor.
				return SOAGlobe.Base64Decode_UTF8(m_Name);
			}
		}

		public IExcelReqCell OpenCell(string CellName)
		{
			// Any colon marks a range such as "A1:B2", and a range must be opened through
			// OpenDataRange instead.
			if(CellName.IndexOf(":")>=0)
			{
				throw new System.Exception("OpenCell() 方法失败。原因：CellName参数指定的 \""+CellName+"\" 是包含若干单元格的区域。说明：SOAOfficeX.ExcelRequest 对象中的 Cell 只能代表单个单元格提交数据。");
			}

			// Matching is by exact, case-sensitive string comparison, so "a1" does not find a cell
			// cached as "A1".
			for(int i=m_Cells.Count-1;i>=0;i--)
			{
				ExcelReqCell f=(ExcelReqCell)m_Cells[i];
				if(f.m_Name==CellName)
				{
					return f;
				}
			}

			bool	cells_exists = false;
			XmlNode	target_cell = null;
			for(int i=0;i<m_XMLSheetNode.ChildNodes.Count;i++)
			{
				target_cell = m_XMLSheetNode.ChildNodes[i];
				// Only direct children named Cell reach the Name check, so text and other nodes
				// are skipped; a Cell element without a Name attribute throws
				// NullReferenceException here.
				if(target_cell.Name=="Cell" && target_cell.Attributes["Name"].InnerText==CellName)
				{
					cells_exists = true;
					break;
				}
			}
			// When nothing matches, target_cell still holds the last child, so the flag, not the
			// variable, decides the outcome.
			if(cells_exists)
			{
				ExcelReqCell c = new ExcelReqCell(target_cell,CellName);
				m_Cells.Add(c);
				return c;
			}
			throw new System.Exception("OpenCell() 方法失败。原因：CellName参数指定的 \""+CellName+"\" 单元格不存在。说明：SOAOfficeX.ExcelRequest 对象中仅包含在 SOAOfficeX.ExcelResponse 对象中赋值 NeedSubmit=true 并且当前工作表中实际存在的单元格。");
		}

		public IExcelReqCell OpenCellXY(int Row, int Col)
		{
			for(int i=m_Cells.Count-1;i>=0;i--)
			{
				ExcelReqCell f=(ExcelReqCell)m_Cells[i];
				if(f.m_Row==Row && f.m_Col==Col)
				{
					return f;
				}
			}

			bool	cells_exists = false;
			XmlNode	target_cell = null;
			for(int i=0;i<m_XMLSheetNode.ChildNodes.Count;i++)
			{
				target_cell = m_XMLSheetNode.ChildNodes[i];
				// Row and Col are compared as text against the integers' ToString form, so an
				// attribute written as "05" does not match Row 5.
				if(target_cell.Name=="Cell" && target_cell.Attributes["Row"].InnerText==Row.ToString() && target_cell.Attributes["Col"].InnerText==Col.ToString())
				{
					cells_exists = true;
					break;
				}
			}
			if(cells_exists)
			{
				// The wrapper gets the literal name "null" because it was found by position, not
				// by name.
				ExcelReqCell c = new ExcelReqCell(target_cell,"null");
				m_Cells.Add(c);
				return c;
			}
			throw new System.Exception("OpenCellXY() 方法失败。原因：参数 Row="+Row.ToString()+",Col="+Col.ToString()+" 指定的单元格不存在。 说明：SOAOfficeX.ExcelRequest 对象中仅包含在 SOAOfficeX.ExcelResponse 对象中赋值 NeedSubmit=true 并且当前工作表中实际存在的单元格。");
		}

		public bool CellExists(int Row, int Col)
		{
			// A successful XML match creates and caches a wrapper as a side effect, as OpenCellXY
			// does; false is returned only after both the cache and the XML miss.
			for(int i=m_Cells.Count-1;i>=0;i--)
			{
				ExcelReqCell f=(ExcelReqCell)m_Cells[i];
				if(f.m_Row==Row && f.m_Col==Col)
				{
					return true;
				}
			}

			bool	cells_exists = false;
			XmlNode	target_cell = null;
			for(int i=0;i<m_XMLSheetNode.ChildNodes.Count;i++)
			{
				target_cell = m_XMLSheetNode.ChildNodes[i];
				if(target_cell.Name=="Cell" && target_cell.Attributes["Row"].InnerText==Row.ToString() && target_cell.Attributes["Col"].InnerText==Col.ToString())
				{
					cells_exists = true;
					break;
				}
			}
			if(cells_exists)
			{
				ExcelReqCell c = new ExcelReqCell(target_cell,"null");
				m_Cells.Add(c);
				return true;
			}

			return false;
		}

		public IExcelReqDataRange OpenDataRange(string RangeName)
		{
			// The format is checked by ExcelRect before any lookup, so a malformed name throws
			// even if a DataRange with that exact RangeName attribute exists.
			ExcelRect r = new ExcelRect(RangeName);
			if(!r.IsValid())
			{
				throw new System.Exception("OpenDataRange() 方法失败。原因：RangeName参数指定的 \""+RangeName+"\" 格式错误。说明：RangeName 应该是形如 \"A2:E3\" 的单元格区域。");
			}

			for(int i=m_DataRanges.Count-1;i>=0;i--)
			{
				ExcelReqDataRange f=(ExcelReqDataRange)m_DataRanges[i];
				if(f.m_Name==RangeName)
				{
					return f;
				}
			}

			bool	datarange_exists = false;
			XmlNode	target_datarange = null;
			for(int i=0;i<m_XMLSheetNode.ChildNodes.Count;i++)
			{
				target_datarange = m_XMLSheetNode.ChildNodes[i];
				if(target_datarange.Name=="DataRange" && target_datarange.Attributes["RangeName"].InnerText==RangeName)
				{
					datarange_exists = true;
					break;
				}
			}
			if(datarange_exists)
			{
				ExcelReqDataRange d = new ExcelReqDataRange(target_datarange,RangeName);
				m_DataRanges.Add(d);
				return d;
			}
			throw new System.Exception("OpenDataRange() 方法失败。原因：RangeName参数指定的 \""+RangeName+"\" 单元格区域不存在。说明：SOAOfficeX.ExcelRequest 对象中仅包含在 SOAOfficeX.ExcelResponse 对象中赋值 NeedSubmit=true 的单元格区域。");
		}

		#endregion
	
		public ExcelReqSheet(XmlNode XMLSheetNode,string EnSheetName)
		{
			m_Name = EnSheetName;
			m_XMLSheetNode = XMLSheetNode;
			
			m_Cells		= new ArrayList();
			m_DataRanges= new ArrayList();
		}
	}
	#endregion
}
