/*
 * Handles both directions of a spreadsheet exchange. ExcelResFastTable gathers cell texts for a
 * rectangular range into tab-separated, CRLF-terminated rows, and on Render stores them
 * Base64-encoded in a FastTable element under a sheet node; callers must push exactly one value
 * per column before each NextRow. ExcelRequest reads the XML body posted with the current HTTP
 * request and decodes its ExcelResponse payload into a second document. From that document it
 * opens sheet wrappers, which are cached per instance, and reads posted form fields; it also
 * writes marker comments into the response.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Collections;

namespace SOAOfficeX
{
	internal class ExcelResFastTable : IExcelResFastTable
	{
		XmlDocument m_xmldoc;
		XmlNode m_XMLTableNode;
		string m_FormatRange;
		System.Text.StringBuilder m_CellValues;
		/// <summary>
		/// Total cells pushed across all rows, used to compute RowsCount; m_PushedColCount counts
		/// only the current row.
		/// </summary>
		int m_PushedCount;
		int m_PushedColCount;
		int m_ColCount;
		/// <summary>
		/// True until the first cell of a row is pushed, so a tab separates cells but never
		/// precedes the first one.
		/// </summary>
		bool m_bStartOfRow;

		public string FormatRange 
		{
			get
			{
				return m_FormatRange;
			}
		}

		public ExcelResFastTable(XmlDocument xmldoc, XmlNode XMLSheetNode, string FormatRange)
		{
			m_xmldoc = xmldoc;
			m_CellValues = new System.Text.StringBuilder();
			m_PushedCount = 0;
			m_PushedColCount = 0;

			m_FormatRange = FormatRange;

			ExcelRect rectRange = new ExcelRect(FormatRange);
			if(rectRange.IsValid())
			{
				// Column count from the range width, e.g. "A2:C5" gives 3 - 1 + 1 = 3 values per
				// row.
				m_ColCount = rectRange.right - rectRange.left + 1;
			}
			else
			{
				throw new System.Exception("OpenFastTable() 方法失败。"
					+"原因：FormatRange参数指定的 \""+FormatRange+"\" 格式错误。"
					+"说明：FormatRange 应该是形如 \"A2:E3\" 的单元格区域。");
			}

			m_XMLTableNode = m_xmldoc.CreateElement("FastTable");
			XMLSheetNode.AppendChild(m_XMLTableNode);

			XmlAttribute xmlAttr;
			xmlAttr=m_xmldoc.CreateAttribute("FormatRange");
			xmlAttr.InnerText=FormatRange;
			m_XMLTableNode.Attributes.Append(xmlAttr);

			m_XMLTableNode.InnerText = "";

			m_bStartOfRow = true;
		}

		public void PushCellText(string value)
		{
			// Pushing "a" then "b" builds "a\tb" for the row so far.
			if(m_bStartOfRow)
				m_bStartOfRow = false;
			else
				m_CellValues.Append((char)9);

			m_CellValues.Append(value);
			m_PushedCount ++;
			m_PushedColCount ++;
		}

		public void NextRow()
		{
			// A row may end only once all its columns are filled; with 3 columns, two pushes
			// followed by NextRow throw.
			if(m_PushedColCount == m_ColCount)
			{
				m_CellValues.Append("\r\n");
				m_bStartOfRow = true;
				m_PushedColCount = 0;
			}
			else
			{
				throw new System.Exception("NextRow() 方法失败。"
					+"原因：在同一数据行上，PushCellText()方法调用的次数"
					+"应与OpenFastTable的参数FormatRange(\""+FormatRange+"\")包含的列数一致。");
			}
		}

		public void Render()
		{
			// Closes a last row that is full but not yet ended; right after NextRow the count is
			// 0, so nothing is appended and nothing is thrown.
			if(m_PushedColCount == m_ColCount)
			{
				m_CellValues.Append("\r\n");
				m_bStartOfRow = true;
				m_PushedColCount = 0;
			}
			else
			{
				if(m_PushedColCount > 0)
					throw new System.Exception("Render() 方法失败。原因：一组PushCellText()方法调用之后，"
						+"需要调用NextRow()方法结束当前数据行。");
			}

			if(m_PushedCount > 0)
			{
				XmlAttribute xmlAttr;
				xmlAttr=m_xmldoc.CreateAttribute("RowsCount");
				// Integer division is exact because the checks above allow only complete rows: 6
				// pushes with 3 columns gives RowsCount 2.
				xmlAttr.InnerText = (m_PushedCount/m_ColCount).ToString();
				m_XMLTableNode.Attributes.Append(xmlAttr);

				m_XMLTableNode.InnerText = SOAGlobe.Base64Encode_UTF8(m_CellValues.ToString());
			}
			else
			{
				throw new System.Exception("Render() 方法失败。原因：未调用PushCellText()方法，当前表格对象没有任何要填充的数据。");
			}
		}
	}

	/*
	 * SOAOfficeX.ExcelRequest 是由服务器端动态页面创建并
	 * 且管理的对象。
	 */
	public sealed class ExcelRequest
	{
		HttpSessionState Session;
		HttpServerUtility PageServer;
		HttpRequest Request;
		HttpResponse Response;

		XmlDocument m_xmldoc;
		ArrayList m_Sheets;

		public ExcelRequest()
		{
			// Captures the objects of the current HTTP request, so the instance must be built
			// while a request is being served.
			Session = HttpContext.Current.Session;
			PageServer = HttpContext.Current.Server;
			Request = HttpContext.Current.Request;
			Response = HttpContext.Current.Response;

			XmlDocument xmldoc = new XmlDocument();
			// With no resolver, loading does not fetch external resources such as DTDs.
			xmldoc.XmlResolver = null;
			xmldoc.Load(Request.InputStream);
			string sExcelResponse = xmldoc.SelectSingleNode("//"+"ExcelResponse").InnerText;
			// The posted element carries the real payload as encoded text, which is decoded and
			// then parsed as its own XML document.
			sExcelResponse = SOAGlobe.HiddenFieldDecode(sExcelResponse);
			m_xmldoc = new XmlDocument();
			m_xmldoc.XmlResolver = null;
			m_xmldoc.LoadXml(sExcelResponse);
			m_Sheets = new ArrayList();
		}



		/*
		 * OpenSheet(string SheetName)
		 * SheetName	要打开的Excel工作表名称
		 */
		public IExcelReqSheet OpenSheet(string SheetName)
		{
			// Sheet names are stored Base64-encoded in the payload, so the XML search below
			// compares encoded forms.
			string strSheetName = SOAGlobe.Base64Encode_UTF8(SheetName);

			//首先在本对象引用的Book对象中查找该名字的工作表
			if(m_Sheets.Count > 0)
			{
				// Searches the cache newest first, so repeated calls for the same name return the
				// already opened wrapper.
				for(int i = m_Sheets.Count-1; i >= 0; i--)
				{
					IExcelReqSheet oSheet = (IExcelReqSheet)m_Sheets[i];
					if(oSheet.Name == SheetName)
						return oSheet;
				}
			}


			XmlNode book;
			XmlNode node;
			bool bFound = false;
			node = null;
			book = m_xmldoc.DocumentElement;
			for(int i=0;i<book.ChildNodes.Count;i++)
			{
				node = book.ChildNodes[i];
				if(node.Name == "Sheet" && node.Attributes["Name"].InnerText == strSheetName)
				{
					bFound = true;
					break;
				}
			}

			if(bFound)
			{
				// The wrapper is cached so later calls skip the XML scan.
				ExcelReqSheet sheet = new ExcelReqSheet(node, strSheetName);
				m_Sheets.Add(sheet);
				return sheet;
			}
			else
			{
				throw new System.Exception("OpenSheet() 方法失败。"
					+"原因：SheetName参数指定的 \""+SheetName+"\" 工作表不存在。"
					+"说明：SOAOfficeX.ExcelRequest 对象中仅包含"
					+"在 SOAOfficeX.ExcelResponse 对象中打开"
					+"并且当前Excel实际存在的工作表。");
			}
		}

		/*
		 * 调用该方法表示响应成功
		 */
		public void ReturnOK()
		{
			// Writes a fixed marker comment into the response body to signal a successful save.
			Response.Write("<!--SOAOffice_ServerPage_SaveOK_6E93-->");
		}

		public void ShowPage(int Width, int Height)
		{
			// ShowPage(400, 300) writes the marker ending in "_400_300-->".
			Response.Write("<!--SOAOffice_ServerPage_ShowSelf_8EA6_"+Width+"_"+Height+"-->");
		}

		public string RequestFormField(string Name)
		{
			string strValue="";

			// Throws both when the payload has no HTMLFields element and when no field matches.
			XmlNode node = m_xmldoc.SelectSingleNode("//HTMLFields");
			if(node!=null)
			{
				XmlNodeList fields = node.SelectNodes("HTMLField");
				bool bFound = false;
				for(int i=0;i<fields.Count;i++)
				{
					XmlNode node2 = (XmlNode)fields.Item(i);
					// The requested name is upper-cased before encoding, so "title" and "TITLE"
					// look up the same stored field; the matched value is Base64-decoded.
					if(SOAGlobe.Base64Encode_UTF8(Name.ToUpper()) == node2.Attributes["Name"].InnerText)
					{
						strValue = SOAGlobe.Base64Decode_UTF8(node2.InnerText);
						bFound = true;
						break;
					}
				}

				if(!bFound)
					throw new System.Exception("RequestFormField() 方法失败。"
						+"原因：Name参数指定的 \""+Name+"\" Form域（Input标签）"
						+"不存在。");
			}
			else
			{
				throw new System.Exception("RequestFormField() 方法失败。"
					+"原因：Name参数指定的 \""+Name+"\" Form域（Input标签）"
					+"不存在。");
			}


			return strValue;
		}

	}
}
