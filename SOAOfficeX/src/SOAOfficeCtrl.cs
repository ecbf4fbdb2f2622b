/*
 * Configures an embedded Office document control from the server side. A page sets appearance,
 * server and save options through properties and may call Assign with a Word or Excel response
 * object. It then calls WebOpen or WebCreateNew, which builds an XML document from every setting
 * that differs from its constructor default, adds the open or create command, and registers the
 * encoded XML as a hidden form field on the current page. Only the first WebOpen or WebCreateNew
 * call on an instance produces output; later calls return at once.
 */
using System;
using System.Text;
using System.Drawing;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;


namespace SOAOfficeX
{
	/// <summary>
	/// BeforeOutPut writes the numeric value of any style other than BorderFlat.
	/// </summary>
	public enum soaBorderStyle 
	{
		BorderFlat		= 0,
		Border3D		= 1,
		BorderSunken	= 2,
		BorderRaised	= 3,
		BorderNone		= 4
	}

	/// <summary>
	/// BeforeOutPut writes these styles with other numbers: VistaGreen as 1, VistaBlue as 2 and
	/// Silver as 3; UserCustom writes nothing.
	/// </summary>
	public enum soaMainStyle 
	{
		VistaGreen		= 0,
		VistaBlue		= 1,
		Silver			= 2,
		UserCustom		= 3
	}

	public enum soaMenubarStyle 
	{
		Standard		= 0,
		Ribbon			= 1
	}

	/// <summary>
	/// The numbers run across all three document families, and WebOpen renumbers each family from
	/// 0.
	/// </summary>
	public enum soaWorkMode 
	{
		// Word Document Control Mode:
		docUseRevision		= 0,
		docAdmin			= 1,
		docNoRevision		= 2,
		docReadOnly			= 3,
		docHandDrawOnly		= 4,
		// Excel Spreadsheet Control Mode:
		xlsEditing			= 5,
		xlsReadOnly			= 6,
		xlsDefineDataTable	= 7,
		// PowerPoint Presentation Control Mode:
		pptEditing			= 8,
		pptReadOnly			= 9
	}

	/*
	 * SOAOfficeX.SOAOfficeCtrl 是由服务器端动态页面创建并且管理的对象。
	 */
	public sealed class SOAOfficeCtrl
	{
		HttpSessionState Session;
		HttpServerUtility PageServer;
		HttpRequest Request;
		HttpResponse Response;

		soaBorderStyle m_BorderStyle;
		/// <summary>
		/// Color fields hold OLE values, and -1 means unset: BeforeOutPut writes a color only when
		/// its value is 0 or more.
		/// </summary>
		int m_BorderColor;
		soaMainStyle m_MainStyle;
		bool m_Titlebar;
		int m_TitlebarColor;
		int m_TitlebarTextColor;
		bool m_Menubar;
		soaMenubarStyle m_MenubarStyle;
		int m_MenubarColor;
		int m_MenubarTextColor;
		bool m_Toolbars;
		bool m_CanCopy;
		string m_Caption;
		string m_FileTitle;
		string m_ServerAddr;
		string m_ServerPort;
		string m_ServerURL;
		string m_SaveDocURL;
		string m_SaveHtmlURL;
		string m_SaveDataURL;
		/// <summary>
		/// Set only through SetAllowPrintCopies, and written only when positive.
		/// </summary>
		int m_AllowPrintCopies;
		/// <summary>
		/// Set by FinalOutPut; once true, WebOpen and WebCreateNew do nothing.
		/// </summary>
		bool m_bOutPut;
		/// <summary>
		/// Holds the result of FillData from Assign; m_DataSourceType ("Excel" or "Word") picks the
		/// hidden field it goes into.
		/// </summary>
		string m_DataSource;
		string m_DataSourceType;
		int m_SaveDocMaxSize;
		bool m_EncryptDocument;
		string m_HTTPBasic_UserName;
		string m_HTTPBasic_Password;
		int m_TimeSlice;





		public soaBorderStyle BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
			set
			{
				m_BorderStyle = value;
			}
		}


		public Color BorderColor
		{
			get
			{
				return ColorTranslator.FromOle(m_BorderColor);
			}
			set
			{
				m_BorderColor = ColorTranslator.ToOle(value);
			}
		}

		public soaMainStyle MainStyle
		{
			get
			{
				return m_MainStyle;
			}
			set
			{
				m_MainStyle = value;
			}
		}

		public bool Titlebar
		{
			get
			{
				return m_Titlebar;
			}
			set
			{
				m_Titlebar = value;
			}
		}

		public Color TitlebarColor
		{
			get
			{
				return ColorTranslator.FromOle(m_TitlebarColor);
			}
			set
			{
				m_TitlebarColor = ColorTranslator.ToOle(value);
			}
		}

		public Color TitlebarTextColor
		{
			get
			{
				return ColorTranslator.FromOle(m_TitlebarTextColor);
			}
			set
			{
				m_TitlebarTextColor = ColorTranslator.ToOle(value);
			}
		}

		public bool Menubar
		{
			get
			{
				return m_Menubar;
			}
			set
			{
				m_Menubar = value;
			}
		}

		public soaMenubarStyle MenubarStyle
		{
			get
			{
				return m_MenubarStyle;
			}
			set
			{
				m_MenubarStyle = value;
			}
		}

		public Color MenubarColor
		{
			get
			{
				return ColorTranslator.FromOle(m_MenubarColor);
			}
			set
			{
				m_MenubarColor = ColorTranslator.ToOle(value);
			}
		}

		public Color MenubarTextColor
		{
			get
			{
				return ColorTranslator.FromOle(m_MenubarTextColor);
			}
			set
			{
				m_MenubarTextColor = ColorTranslator.ToOle(value);
			}
		}

		public bool Toolbars
		{
			get
			{
				return m_Toolbars;
			}
			set
			{
				m_Toolbars = value;
			}
		}

		public bool CanCopy
		{
			get
			{
				return m_CanCopy;
			}
			set
			{
				m_CanCopy = value;
			}
		}

		public string Caption
		{
			get
			{
				return m_Caption;
			}
			set
			{
				m_Caption = value;
			}
		}

		public string FileTitle
		{
			get
			{
				return m_FileTitle;
			}
			set
			{
				m_FileTitle = value;
			}
		}

		public string Server
		{
			get
			{
				return m_ServerAddr;
			}
			set
			{
				m_ServerAddr = value;
			}
		}

		public string ServerPort
		{
			get
			{
				return m_ServerPort;
			}
			set
			{
				m_ServerPort = value;
			}
		}

		public string ServerURL
		{
			get
			{
				return m_ServerURL;
			}
			set
			{
				m_ServerURL = value;
			}
		}

		public string SaveDocURL
		{
			get
			{
				return m_SaveDocURL;
			}
			set
			{
				m_SaveDocURL = value;
			}
		}

		public string SaveHtmlURL
		{
			get
			{
				return m_SaveHtmlURL;
			}
			set
			{
				m_SaveHtmlURL = value;
			}
		}

		public string SaveDataURL
		{
			get
			{
				return m_SaveDataURL;
			}
			set
			{
				m_SaveDataURL = value;
			}
		}

		public int SaveDocMaxSize
		{
			get
			{
				return m_SaveDocMaxSize;
			}
			set
			{
				m_SaveDocMaxSize = value;
			}
		}

		public bool EncryptDocument
		{
			get
			{
				return m_EncryptDocument;
			}
			set
			{
				m_EncryptDocument = value;
			}
		}

		public string HTTPBasic_UserName
		{
			get
			{
				return m_HTTPBasic_UserName;
			}
			set
			{
				m_HTTPBasic_UserName = value;
			}
		}

		public string HTTPBasic_Password
		{
			get
			{
				return m_HTTPBasic_Password;
			}
			set
			{
				m_HTTPBasic_Password = value;
			}
		}

		public int TimeSlice
		{
			get
			{
				return m_TimeSlice;
			}
			set
			{
				m_TimeSlice = value;
			}
		}

		/// <summary>
		/// The defaults match the skip conditions in BeforeOutPut, so a fresh instance emits no
		/// settings elements, only cookies if the request has any.
		/// </summary>
		public SOAOfficeCtrl()
		{
			Session = HttpContext.Current.Session;
			PageServer = HttpContext.Current.Server;
			Request = HttpContext.Current.Request;
			Response = HttpContext.Current.Response;

			m_BorderStyle = soaBorderStyle.BorderFlat;
			m_BorderColor = -1;
			m_MainStyle = soaMainStyle.UserCustom;
			m_Titlebar = true;
			m_TitlebarColor = -1;
			m_TitlebarTextColor = -1;
			m_Menubar = true;
			m_MenubarStyle = soaMenubarStyle.Standard;
			m_MenubarColor = -1;
			m_MenubarTextColor = -1;
			m_Toolbars = true;
			m_CanCopy = true;
			m_Caption = "";
			m_FileTitle = "";
			m_ServerAddr = "";
			m_ServerPort = "";
			m_ServerURL = "";
			m_SaveDocURL = "";
			m_SaveHtmlURL = "";
			m_SaveDataURL = "";
			m_AllowPrintCopies = 0;
			m_bOutPut = false;
			m_DataSource = "";
			m_SaveDocMaxSize = 0;
			m_EncryptDocument = false;
			m_HTTPBasic_UserName = "";
			m_HTTPBasic_Password = "";
			m_TimeSlice = 0;
			m_DataSourceType = "";
		}


		/// <summary>
		/// Replaces any content of xmldoc with an empty root and appends one child element for each
		/// setting that differs from its default.
		/// </summary>
		private void BeforeOutPut(XmlDocument xmldoc)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			sb.Append("<SOAOfficeCtrl>");
			sb.Append("</SOAOfficeCtrl>");
			xmldoc.LoadXml(sb.ToString());

			XmlNode root = xmldoc.DocumentElement;

			if(m_BorderStyle!=soaBorderStyle.BorderFlat)
			{
				XmlNode node = xmldoc.CreateElement("BorderStyle");
				node.InnerText = ((int)m_BorderStyle).ToString();
				root.AppendChild(node);
			}
			if(m_BorderColor>=0)
			{
				XmlNode node = xmldoc.CreateElement("BorderColor");
				node.InnerText = m_BorderColor.ToString();
				root.AppendChild(node);
			}
			if(m_MainStyle!=soaMainStyle.UserCustom)
			{
				// The starting "2" is always overwritten by one of the three named cases, because
				// UserCustom never reaches this block.
				string strMainStyle = "2";
				switch(m_MainStyle)
				{
					case soaMainStyle.VistaGreen:
						strMainStyle = "1";
						break;
					case soaMainStyle.VistaBlue:
						strMainStyle = "2";
						break;
					case soaMainStyle.Silver:
						strMainStyle = "3";
						break;
				}

				XmlNode node = xmldoc.CreateElement("MainStyle");
				node.InnerText = strMainStyle;
				root.AppendChild(node);
			}
			if(m_Titlebar!=true)
			{
				XmlNode node = xmldoc.CreateElement("Titlebar");
				node.InnerText = "0";
				root.AppendChild(node);
			}
			if(m_TitlebarColor>=0)
			{
				XmlNode node = xmldoc.CreateElement("TitlebarColor");
				node.InnerText = m_TitlebarColor.ToString();
				root.AppendChild(node);
			}
			if(m_TitlebarTextColor>=0)
			{
				XmlNode node = xmldoc.CreateElement("TitlebarTextColor");
				node.InnerText = m_TitlebarTextColor.ToString();
				root.AppendChild(node);
			}
			if(m_Menubar!=true)
			{
				XmlNode node = xmldoc.CreateElement("Menubar");
				node.InnerText = "0";
				root.AppendChild(node);
			}
			if(m_MenubarStyle!=soaMenubarStyle.Standard)
			{
				XmlNode node = xmldoc.CreateElement("MenubarStyle");
				node.InnerText = ((int)m_MenubarStyle).ToString();
				root.AppendChild(node);
			}
			if(m_MenubarColor>=0)
			{
				XmlNode node = xmldoc.CreateElement("MenubarColor");
				node.InnerText = m_MenubarColor.ToString();
				root.AppendChild(node);
			}
			if(m_MenubarTextColor>=0)
			{
				XmlNode node = xmldoc.CreateElement("MenubarTextColor");
				node.InnerText = m_MenubarTextColor.ToString();
				root.AppendChild(node);
			}
			if(m_Toolbars!=true)
			{
				XmlNode node = xmldoc.CreateElement("Toolbars");
				node.InnerText = "0";
				root.AppendChild(node);
			}
			if(m_CanCopy!=true)
			{
				XmlNode node = xmldoc.CreateElement("CanCopy");
				node.InnerText = "0";
				root.AppendChild(node);
			}
			if(m_Caption!="")
			{
				XmlNode node = xmldoc.CreateElement("Caption");
				// Free-text values are Base64-encoded, while server and URL settings are written
				// as given.
				node.InnerText = SOAGlobe.Base64Encode_UTF8(m_Caption);
				root.AppendChild(node);
			}
			if(m_FileTitle!="")
			{
				XmlNode node = xmldoc.CreateElement("FileTitle");
				node.InnerText = SOAGlobe.Base64Encode_UTF8(m_FileTitle);
				root.AppendChild(node);
			}
			if(m_ServerAddr!="")
			{
				XmlNode node = xmldoc.CreateElement("Server");
				node.InnerText = m_ServerAddr;
				root.AppendChild(node);
			}
			if(m_ServerPort!="")
			{
				XmlNode node = xmldoc.CreateElement("ServerPort");
				node.InnerText = m_ServerPort;
				root.AppendChild(node);
			}
			if(m_ServerURL!="")
			{
				XmlNode node = xmldoc.CreateElement("ServerURL");
				node.InnerText = m_ServerURL;
				root.AppendChild(node);
			}
			if(m_SaveDocURL!="")
			{
				XmlNode node = xmldoc.CreateElement("SaveDocURL");
				node.InnerText = m_SaveDocURL;
				root.AppendChild(node);
			}
			if(m_SaveHtmlURL!="")
			{
				XmlNode node = xmldoc.CreateElement("SaveHtmlURL");
				node.InnerText = m_SaveHtmlURL;
				root.AppendChild(node);
			}
			if(m_SaveDataURL!="")
			{
				XmlNode node = xmldoc.CreateElement("SaveDataURL");
				node.InnerText = m_SaveDataURL;
				root.AppendChild(node);
			}
			// Request cookies are joined as "name=value;" pairs, so cookies a=1 and b=2 give
			// "a=1;b=2;"; the element is left out when the request has none.
			string strCookies = "";
			int n;
			for(n=0;n<Request.Cookies.Count;n++)
			{
				strCookies += Request.Cookies[n].Name + "=";
				strCookies += Request.Cookies[n].Value + ";";
			}
			if(strCookies!="")
			{
				XmlNode node = xmldoc.CreateElement("CookiesHttpOnly");
				node.InnerText = strCookies;
				root.AppendChild(node);
			}
			if(m_AllowPrintCopies>0)
			{
				XmlNode node = xmldoc.CreateElement("AllowPrintCopies");
				node.InnerText = m_AllowPrintCopies.ToString();
				root.AppendChild(node);
			}
			if(m_SaveDocMaxSize>0)
			{
				XmlNode node = xmldoc.CreateElement("SaveDocMaxSize");
				node.InnerText = m_SaveDocMaxSize.ToString();
				root.AppendChild(node);
			}
			if(m_EncryptDocument)
			{
				XmlNode node = xmldoc.CreateElement("EncryptDocument");
				node.InnerText = "1";
				root.AppendChild(node);
			}
			if(m_HTTPBasic_UserName!="")
			{
				XmlNode node = xmldoc.CreateElement("HTTPBasic_UserName");
				node.InnerText = SOAGlobe.Base64Encode_UTF8(m_HTTPBasic_UserName);
				root.AppendChild(node);
			}
			if(m_HTTPBasic_Password!="")
			{
				XmlNode node = xmldoc.CreateElement("HTTPBasic_Password");
				node.InnerText = m_HTTPBasic_Password;
				root.AppendChild(node);
			}
			if(m_TimeSlice>0)
			{
				XmlNode node = xmldoc.CreateElement("TimeSlice");
				node.InnerText = m_TimeSlice.ToString();
				root.AppendChild(node);
			}
		}

		/// <summary>
		/// Registers the finished XML, and any assigned data, as hidden fields of the handling
		/// Page; the current handler must be a Page, or the cast throws.
		/// </summary>
		private void FinalOutPut(XmlDocument xmldoc)
		{
			string s = xmldoc.InnerXml;
			if(s!="")
			{
				Page page = (Page)HttpContext.Current.Handler;
				if(m_DataSource!="")
				{
					try
					{
						// An unrecognised data type registers nothing for the data.
						if(m_DataSourceType=="Excel")
							page.ClientScript.RegisterHiddenField("__VIEWSTATEFXLS", m_DataSource);
						else if(m_DataSourceType=="Word")
							page.ClientScript.RegisterHiddenField("__VIEWSTATEFDOC", m_DataSource);
					}
					catch
					{
						// If the ClientScript call throws, the same hidden input is emitted
						// through the older registration method with an attribute-encoded value.
						if(m_DataSourceType=="Excel")
							page.RegisterClientScriptBlock("__VIEWSTATEFXLS", "<input type=\"hidden\" name=\"__VIEWSTATEFXLS\" value=\""+HttpUtility.HtmlAttributeEncode(m_DataSource)+"\" />");
						else if(m_DataSourceType=="Word")
							page.RegisterClientScriptBlock("__VIEWSTATEFDOC", "<input type=\"hidden\" name=\"__VIEWSTATEFDOC\" value=\""+HttpUtility.HtmlAttributeEncode(m_DataSource)+"\" />");
					}
				}

				try
				{
					// The control settings always go into the "__VIEWSTATEFCTRL" field after
					// HiddenFieldEncode.
					page.ClientScript.RegisterHiddenField("__VIEWSTATEFCTRL", SOAGlobe.HiddenFieldEncode(s));
				}
				catch
				{
					page.RegisterClientScriptBlock("__VIEWSTATEFCTRL", "<input type=\"hidden\" name=\"__VIEWSTATEFCTRL\" value=\""+HttpUtility.HtmlAttributeEncode(SOAGlobe.HiddenFieldEncode(s))+"\" />");
				}

				m_bOutPut = true;
			}
		}


		public void SetAllowPrintCopies(int AllowPrintCopies)
		{
			// Zero or negative values are ignored, so once a positive limit is set this method
			// cannot clear it.
			if(AllowPrintCopies > 0)
				m_AllowPrintCopies = AllowPrintCopies;
		}

		/// <summary>
		/// Matches on the exact full type name, so other types, including subclasses, throw.
		/// Because the data is read only when output is built, Assign must be called before WebOpen
		/// or WebCreateNew.
		/// </summary>
		public void Assign(Object SourceObj)
		{
			if(SourceObj.GetType().FullName == "SOAOfficeX.ExcelResponse")
			{
				m_DataSource = ((ExcelResponse)SourceObj).FillData();
				m_DataSourceType = "Excel";
			}
			else if(SourceObj.GetType().FullName == "SOAOfficeX.WordResponse")
			{
				m_DataSource = ((WordResponse)SourceObj).FillData();
				m_DataSourceType = "Word";
			}
			else
				throw new Exception("The \""+SourceObj.GetType().FullName+"\" type is not supported.");
		}

		public void WebOpen(string Document, soaWorkMode WorkMode, string UserName, string ProgID)
		{
			if(m_bOutPut)
				return;

			XmlDocument xmldoc = new XmlDocument();
			BeforeOutPut(xmldoc);
			XmlNode root = xmldoc.DocumentElement;

			XmlNode node = xmldoc.CreateElement("WebOpen");

			XmlAttribute attrib;

			attrib = xmldoc.CreateAttribute("FileName");
			attrib.InnerText = Document;
			node.Attributes.Append(attrib);

			int sWorkMode=0;
			// Each family restarts at 0: xlsReadOnly (6) becomes 1 and pptEditing (8) becomes 0; a
			// value outside the enum stays 0.
			switch(WorkMode)
			{
				case soaWorkMode.docUseRevision:
					sWorkMode = 0;
					break;
				case soaWorkMode.docAdmin:
					sWorkMode = 1;
					break;
				case soaWorkMode.docNoRevision:
					sWorkMode = 2;
					break;
				case soaWorkMode.docReadOnly:
					sWorkMode = 3;
					break;
				case soaWorkMode.docHandDrawOnly:
					sWorkMode = 4;
					break;
				case soaWorkMode.xlsEditing:
					sWorkMode = 0;
					break;
				case soaWorkMode.xlsReadOnly:
					sWorkMode = 1;
					break; 
				case soaWorkMode.xlsDefineDataTable:
					sWorkMode = 2;
					break;
				case soaWorkMode.pptEditing:
					sWorkMode = 0;
					break;
				case soaWorkMode.pptReadOnly:
					sWorkMode = 1;
					break;
			}
			attrib = xmldoc.CreateAttribute("WorkMode");
			attrib.InnerText = sWorkMode.ToString();
			node.Attributes.Append(attrib);

			attrib = xmldoc.CreateAttribute("UserName");
			// The user name is Base64-encoded, while the file name and ProgID are written as
			// given.
			attrib.InnerText = SOAGlobe.Base64Encode_UTF8(UserName);
			node.Attributes.Append(attrib);

			attrib = xmldoc.CreateAttribute("ProgID");
			attrib.InnerText = ProgID;
			node.Attributes.Append(attrib);


			root.AppendChild(node);

			FinalOutPut(xmldoc);
		}

		/// <summary>
		/// Works like WebOpen but sends a WebCreateNew command, which has no WorkMode attribute.
		/// </summary>
		public void WebCreateNew(string Document, string UserName, string ProgID)
		{
			if(m_bOutPut)
				return;

			XmlDocument xmldoc = new XmlDocument();
			BeforeOutPut(xmldoc);
			XmlNode root = xmldoc.DocumentElement;

			XmlNode node = xmldoc.CreateElement("WebCreateNew");

			XmlAttribute attrib;

			attrib = xmldoc.CreateAttribute("FileName");
			attrib.InnerText = Document;
			node.Attributes.Append(attrib);

			attrib = xmldoc.CreateAttribute("UserName");
			attrib.InnerText = SOAGlobe.Base64Encode_UTF8(UserName);
			node.Attributes.Append(attrib);

			attrib = xmldoc.CreateAttribute("ProgID");
			attrib.InnerText = ProgID;
			node.Attributes.Append(attrib);

			root.AppendChild(node);

			FinalOutPut(xmldoc);
		}

		/// <summary>
		/// Returns true only when the Referer header exactly equals the fixed string in the code; a
		/// missing header gives false.
		/// </summary>
		public static bool IsRequestFromCtrl()
		{
			if(HttpContext.Current.Request.ServerVariables["HTTP_REFERER"] == "http://www.76388021-4F2B-4163-B93F-787620FAD523.com/")
				return true;
			return false;
		}

	}


}
