/*
 * Represents one named data region in the Word response XML. The constructor appends a DataRegion
 * element to the document root, with the already-encoded name as its Name attribute. Value and
 * NeedSubmit later write the encoded text and the submit flag onto that element, and the getters
 * read back from the fields.
 */
using System.Xml;

namespace SOAOfficeX
{
	#region 类 WordResDataRegion
	/// <summary>
	/// WordResDataRegion 的摘要说明。
	/// </summary>
	internal class WordResDataRegion: IWordResDataRegion
	{
		private XmlDocument m_xmldoc;
		private XmlNode		m_XMLDataRegionNode;
		private string		m_Name;
		private string		m_Value;
		private bool		m_NeedSubmit;

		#region IWordResDataRegion 成员

		public string Name
		{
			get
			{
				string name = SOAGlobe.Base64Decode_UTF8(this.m_Name);
				// The decoded name carries a four-character prefix that is stripped here; a
				// decoded name shorter than four characters makes Remove throw
				// ArgumentOutOfRangeException.
				return name.Remove(0,4);
			}
		}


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
				// As with table cells, "" is stored as the encoded marker "~E$" and read back as
				// "", so an empty value still produces element text.
				if(value == "")
				{
					m_Value = "~E$";
				}
				else
				{
					m_Value = value;
				}
				m_Value = SOAGlobe.Base64Encode_UTF8(m_Value);
				this.m_XMLDataRegionNode.InnerText = m_Value;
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
				// The NeedSubmit attribute is created only on first assignment; until then the
				// element has no such attribute and the getter returns false.
				XmlAttribute NeedSubmitAttr = this.m_XMLDataRegionNode.Attributes["NeedSubmit"];
				if(NeedSubmitAttr==null)
				{
					NeedSubmitAttr = this.m_xmldoc.CreateAttribute("NeedSubmit");
					this.m_XMLDataRegionNode.Attributes.Append(NeedSubmitAttr);
				}

				if(m_NeedSubmit)
					NeedSubmitAttr.InnerText = "true";
				else
					NeedSubmitAttr.InnerText = "false";

			}
		}

		#endregion
	
		public WordResDataRegion(XmlDocument xmldoc,string EnDataRegionName)
		{
			m_xmldoc = xmldoc;
			m_Name = EnDataRegionName;
			m_Value = "";
			m_NeedSubmit = false;
			m_XMLDataRegionNode = m_xmldoc.CreateElement("DataRegion");
			XmlNode XMLRootNode = m_xmldoc.DocumentElement;
			XMLRootNode.AppendChild(m_XMLDataRegionNode);

			XmlAttribute NameAttr = m_xmldoc.CreateAttribute("Name");
			NameAttr.InnerText = EnDataRegionName;
			m_XMLDataRegionNode.Attributes.Append(NameAttr);
		}
	}
	#endregion
}
