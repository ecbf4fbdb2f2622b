/*
 * Builds the response-side XML for one worksheet data range. The constructor checks the range text
 * and appends an empty DataRange element with a RangeName attribute to the given sheet node.
 * NeedSubmit later records the submit flag on that same element, using the kept XmlDocument to
 * create the attribute.
 */
using System;
using System.Xml;

namespace SOAOfficeX
{
	#region 类 ExcelResDataRange
	/// <summary>
	/// ExcelResDataRange 的摘要说明。
	/// </summary>
	internal class ExcelResDataRange: IExcelResDataRange
	{
		private XmlDocument m_xmldoc;
		private XmlNode		m_XMLDataRangeNode;
		private string		m_RangeName;
		private bool		m_NeedSubmit;

		#region IExcelResDataRange 成员
		public string RangeName
		{
			get
			{
				return m_RangeName;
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
				this.m_NeedSubmit = value;
				// The NeedSubmit attribute is absent until the property is first set; it is
				// created once and then overwritten with "true" or "false".
				XmlAttribute NeedSubmitAttr = this.m_XMLDataRangeNode.Attributes["NeedSubmit"];
				if(NeedSubmitAttr==null)
				{
					NeedSubmitAttr = this.m_xmldoc.CreateAttribute("NeedSubmit");
					this.m_XMLDataRangeNode.Attributes.Append(NeedSubmitAttr);
				}

				if(m_NeedSubmit)
					NeedSubmitAttr.InnerText = "true";
				else
					NeedSubmitAttr.InnerText = "false";

			}
		}

		#endregion


		public ExcelResDataRange(XmlDocument xmldoc,XmlNode XMLSheetNode,string RangeName)
		{
			
			m_xmldoc = xmldoc;
			m_RangeName = RangeName;
			m_NeedSubmit = false;

			// The check runs before any node is created, so an invalid name such as "A2E3" throws
			// and leaves the sheet node unchanged.
			ExcelRect r = new ExcelRect(RangeName);
			if(!r.IsValid())
			{
				throw new System.Exception("OpenDataRange() 方法失败。原因：RangeName参数指定的 \""+RangeName+"\" 格式错误。说明：RangeName 应该是形如 \"A2:E3\" 的单元格区域。");
			}

			m_XMLDataRangeNode = m_xmldoc.CreateElement("DataRange");
			XMLSheetNode.AppendChild(m_XMLDataRangeNode);
			

			XmlAttribute RangeNameAttr = m_xmldoc.CreateAttribute("RangeName");
			RangeNameAttr.InnerText = RangeName;
			m_XMLDataRangeNode.Attributes.Append(RangeNameAttr);
			m_XMLDataRangeNode.InnerText = "";

		}
	}
	#endregion
}
