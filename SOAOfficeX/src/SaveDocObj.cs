/*
 * Receives an office document that the client posts as an XML package and writes it to disk on the
 * server. The constructor reads everything up front from the current HttpContext. It parses the
 * request body, takes the file name, URL and size from the first File1 element, decodes its Base64
 * text into bytes and works out a target folder under the site root from the URL path. SaveToFile
 * then checks the path and the extension filter and writes the bytes. RequestFormField reads
 * values from an optional HTMLFields block, and ReturnOK and ShowPage write reply markers into the
 * response.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.SessionState;

namespace SOAOfficeX
{
	/// <summary>
	/// SaveDocObj 的摘要说明。
	/// </summary>
	public sealed class SaveDocObj
	{
		// requst
		private System.Web.SessionState.HttpSessionState    Session;   // 当前请求的 Session
		private System.Web.HttpServerUtility                PageServer;    // 当前请求的 Server 
		private System.Web.HttpRequest						Request;		// 当前请求的 Request
		private System.Web.HttpResponse						Response;		// 当前请求的 Response

		//////////////////////////////////////////////////////////////////////
		private string		m_FileFilter;
		/// <summary>
		/// 指定可以保存文档的类型，用“|” 符号间隔
		/// 例如 ”doc|xls“ 表示 Word或者Excel文档类型的对象可以保存。
		/// 如果Word或者Excel文档类型之外的类型，保存操作失败，并且提示异常。
		/// 默认为 doc|docx|xls|xlsx|ppt|pptx（控件编辑的文档类型）。
		/// </summary>
		public string FileFilter
		{
			get
			{
				return m_FileFilter;
			}
			set
			{
				m_FileFilter = value;
				// The filter is lower-cased here and the extension in the constructor, so matching
				// ignores case; assigning null throws NullReferenceException at ToLower.
				m_FileFilter = m_FileFilter.ToLower();
			}
		}

		private string		m_FileName;
		/// <summary>
		/// 要保存的文件名
		/// </summary>
		public string FileName
		{
			get
			{
				return m_FileName;
			}
		}

		private string		m_FileExtName;
		/// <summary>
		/// 保存的文件的扩展名
		/// </summary>
		public string FileExtName
		{
			get
			{
				return m_FileExtName;
			}
		}


		private int			m_FileSize;
		/// <summary>
		/// 保存的文件的大小
		/// </summary>
		public int FileSize
		{
			get
			{
				return m_FileSize;
			}
		}


		private byte[]		m_FileContent;
		/// <summary>
		/// byte[] 类型的字节流
		/// </summary>
		public byte[]	 FileContent
		{
			get
			{
				return m_FileContent;
			}
		}

		//////////////////////////////////////////////////////////////////////
		private string		m_SavePath;
		/// <summary>
		/// Stays null when the request has no HTMLFields element, and then every RequestFormField
		/// call throws.
		/// </summary>
		private XmlDocument m_xmlHTMLFields=null;

		//////////////////////////////////////////////////////////////////////
		private string GetSavePath(string FileURL)
		{
			int FirstIndex=0;
			int SecondIndex=0;
			char[] SaveTempPath = FileURL.ToCharArray(0,FileURL.Length);
			int SchemeEnd=FileURL.IndexOf("://");
			for(int i=(SchemeEnd<0 ? 7 : SchemeEnd+3);i<SaveTempPath.Length;i++)
			{
				if(SaveTempPath[i] == '/')
				{
					SaveTempPath[i]='\\';
					if(FirstIndex==0)
					{
						FirstIndex = i;
						SecondIndex = i;
					}
					else
					{
						SecondIndex = i;
					}					
				}
			}

			string Temp=new string(SaveTempPath);

			string SaveStr=GetSiteRoot();	//得到本程序所在的DIR

			// With no slash after the host both indices stay 0 and Substring(1, 0) is empty, so
			// the site root itself is returned; a single slash gives the same result.
			return SaveStr + Temp.Substring(FirstIndex+1,SecondIndex-FirstIndex);

		}

		private string GetSiteRoot()
		{
			string ScriptName=Request.ServerVariables["SCRIPT_NAME"];
			string SaveStr=PageServer.MapPath(Request.ServerVariables["SCRIPT_NAME"]);
			// Cuts the script's virtual path off its mapped physical path but keeps the separator.
			// For SCRIPT_NAME "/app/save.aspx" (14 chars) mapped to "C:\site\app\save.aspx" (21
			// chars), Remove(8, 13) leaves "C:\site\". This relies on the mapped tail being as
			// long as the virtual path.
			return SaveStr.Remove(SaveStr.Length-ScriptName.Length+1,ScriptName.Length-1);
		}

		private static bool IsInsideFolder(string FilePath, string Folder)
		{
			string FullPath = Path.GetFullPath(FilePath);
			string FullFolder = Path.GetFullPath(Folder);
			// Both paths are normalized first, so ".." segments in FilePath are resolved before
			// the case-insensitive prefix comparison.
			return FullPath.StartsWith(FullFolder, StringComparison.OrdinalIgnoreCase);
		}
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// 构造方法
		/// </summary>
		public SaveDocObj()
		{
			Session = HttpContext.Current.Session;
			PageServer = HttpContext.Current.Server;
			Request = HttpContext.Current.Request;
			Response = HttpContext.Current.Response;


			m_FileFilter ="doc|docx|xls|xlsx|ppt|pptx";
			m_FileName="";
			m_FileExtName="";

			m_FileSize=0;
			m_SavePath="";
	
			

			// 读取请求的XML包
			XmlDocument DealForm=new XmlDocument();
			// With the resolver set to null, no external entities or DTDs are fetched while the
			// request body is parsed.
			DealForm.XmlResolver = null;
			DealForm.Load(Request.InputStream);	
		


			// Only the first File1 element anywhere in the package is used; if it or any of the
			// three attributes read below is missing, the constructor throws
			// NullReferenceException.
			XmlNode xmlPackageNode=DealForm.SelectSingleNode("//File1");				
			m_FileName=xmlPackageNode.Attributes.GetNamedItem("FileName").Value;
			m_FileExtName = SOAGlobe.GetExtension(m_FileName);
			m_FileExtName = m_FileExtName.ToLower();
			string m_FileURL=xmlPackageNode.Attributes.GetNamedItem("FileURL").Value;

			m_SavePath=GetSavePath(m_FileURL);			//Path为应该保存的目录信息

			// FileSize is taken from the attribute as sent, and int.Parse throws on non-numeric
			// text; the bytes written come from FileContent.
			m_FileSize=int.Parse(xmlPackageNode.Attributes.GetNamedItem("FileSize").Value);



			//转换为byte[]包
			m_FileContent=Convert.FromBase64String(xmlPackageNode.InnerText);



			///////////////////////////更新表单域
			XmlNode HTMLFieldsNode=DealForm.SelectSingleNode("//HTMLFields");
			if(HTMLFieldsNode!=null)
			{
				m_xmlHTMLFields = new XmlDocument();
				m_xmlHTMLFields.XmlResolver = null;
				// The fragment is wrapped again under a fresh HTMLFields root so that
				// RequestFormField can select HTMLFields/HTMLField from the document root.
				m_xmlHTMLFields.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><HTMLFields>"+HTMLFieldsNode.InnerXml+"</HTMLFields>");
			}
		}		


		/////////////////////////////////////
		/// <summary>
		/// 把客户端传递过来的文档保存到服务器上。文件保存到 HTTP请求对象所指定的服务器对应目录下。
		/// 例如客户端文档对象(Open或者New方法中) 调用 的URL为 ：
		/// http://203.0.113.10/User/Admin/CFileName.doc 
		/// 则 SaveToFile 方法将文档保存到 IIS服务器的 “网站设置目录(IIS中的设置)+/User/Admin/CFileName.doc”
		/// /////////////////////////////////////
		/// </summary>
		public void SaveToFile()
		{
			this.SaveToFile("");
		}

		/// <summary>
		/// 把客户端传递过来的文档保存到服务器上。文件保存到 SaveAsFileName 参数指定的目录下。
		/// </summary>
		/// <param name="SaveAsFileName">为另外存储的全路径名称，</param>
		public void SaveToFile(string SaveAsFileName)
		{
			string InstalledPath="";
			if(SaveAsFileName=="")
			{
				// The default target is the folder derived from FileURL plus the posted FileName,
				// and it must resolve inside the site root; an explicit SaveAsFileName is used as
				// given.
				InstalledPath=m_SavePath+m_FileName;
				if(!IsInsideFolder(InstalledPath, GetSiteRoot()))
				{
					throw new System.Exception("The file path \""+m_FileName+"\" is not within the web site folder");
				}
			}
			else
			{
				InstalledPath=SaveAsFileName;
			}

			if(m_FileFilter!="")
			{
				// An empty filter allows any extension. Leading dots are trimmed from the
				// extension, so ".docx" is looked up as "docx" among the '|'-separated entries.
				if(Array.IndexOf(m_FileFilter.Split('|'), m_FileExtName.TrimStart('.'))==-1)
				{
					throw new System.Exception("The FileType \""+m_FileExtName+"\" is not allowed by SaveDocObj.FileFilter");
				}
			}

			// FileMode.Create truncates and overwrites any existing file at that path.
			System.IO.FileStream Temp = new FileStream(InstalledPath, FileMode.Create);
			Temp.Write(m_FileContent,0,m_FileContent.Length);
			Temp.Close();
		}

		/// <summary>
		/// 返回“上传成功”的信息给客户端
		/// 客户端执行此方法时，可以在客户端显示“上传成功”。
		/// </summary>
		public void ReturnOK()
		{
			// Writes a fixed HTML comment marker into the response body; the marker text is not
			// otherwise signalled to the client.
			Response.Write("<"+"!--"+"SOAOffice_ServerPage_SaveOK_6E93"+"--"+">");
		}

		/// <summary>
		/// 返回让客户端显示当前服务器页面的指令，并指定显示区域的宽度和高度。
		/// </summary>
		/// <param name="Width"></param>
		/// <param name="Height"></param>
		public void ShowPage(int Width,int Height)
		{
			// The size is appended to the marker, so ShowPage(400, 300) writes a comment ending in
			// "_400_300".
			Response.Write("<"+"!--"+"SOAOffice_ServerPage_ShowSelf_8EA6_"+Width.ToString()+"_"+Height.ToString()+"--"+">");
		}



		///////////////////////////////////////////////////////////////
		/// <summary>
		/// 获取客户端 SOAWord 或者 SOAExcel 在回发表单中的 Text输入框输入的信息。
		/// 例如 S001将以客户端文档对象中的标签区放置一个输入框，确定“客户端Text输入框的Name"是 “OrderNo”，
		///		那么在 SaveDocObj对象接收到客户端发送回来的信息（SaveToFile方法）
		///		可以通过下面的方法获取客户端输入框输入的信息
		///		SaveDocObj.RequestFormField("OrderNo");
		///		注意：此方法不能获取到浏览器中其他 标签 中的表单域数据
		///		例如，在 Html页面中的 TextArea, Select,File等也是表单域，请勿使用此方法获得
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public string RequestFormField(string Name)
		{
			string ToReturn="";
			if(m_xmlHTMLFields!=null)
			{
				XmlNodeList myInputFields = m_xmlHTMLFields.SelectNodes("HTMLFields/HTMLField");
				bool bFound=false;
				for(int i=0;i<myInputFields.Count;i++)
				{
					XmlNode CurInputField=myInputFields.Item(i);
					// The requested name is upper-cased and Base64-encoded before comparison, so
					// Name attributes are matched in that encoded form. The first match wins, and
					// its text is decoded back.
					if(SOAGlobe.Base64Encode_UTF8(Name.ToUpper())==CurInputField.Attributes["Name"].InnerText)
					{
						ToReturn=SOAGlobe.Base64Decode_UTF8(CurInputField.InnerText);
						bFound=true;
						break;
					}
				}
				// A missing field and a missing HTMLFields block throw the same exception; an
				// empty string is returned only for a field whose decoded value is empty.
				if(!bFound)
				{
					throw new System.Exception("RequestFormField() 方法失败。原因：Name参数指定的 \""+Name+"\" Form域（Input标签）不存在。");
				}
			}
			else
			{
				throw new System.Exception("RequestFormField() 方法失败。原因：Name参数指定的 \""+Name+"\" Form域（Input标签）不存在。");
			}

			return ToReturn;
		}
	}
}
