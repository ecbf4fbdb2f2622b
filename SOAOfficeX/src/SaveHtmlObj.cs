/*
 * Receives an HTML document that the client posts as an XML package and writes it under a server
 * folder, optionally inside a subfolder the client names. The constructor reads the package once
 * from the current HttpContext. It takes FileName, HtmlFolder, FileURL and FileSize from the first
 * File1 element and decodes its Base64 text into bytes. SaveToFile checks the extension filter and
 * creates the subfolder when one is named. It then checks that the folder and the final file path
 * resolve inside a base folder and writes the bytes; ReturnOK writes the reply marker.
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
	/// SaveHtmlObj 的摘要说明。
	/// </summary>
	public sealed class SaveHtmlObj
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
		/// 例如 ”htm|html“ 表示 内嵌Html文档类型的对象可以保存。
		/// 如果内嵌Html文档类型之外的类型，保存操作失败，并且提示异常。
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
				// The filter starts empty here, so any extension is let through until one is set.
				m_FileFilter = m_FileFilter.ToLower();
			}
		}


		private string		m_FileName;
		private string		m_FileExtName;

		private string		m_HtmlFolder;
		private int			m_FileSize;
		private byte[]		m_FileContent;

		//////////////////////////////////////////////////////////////////////
		private string		m_SavePath;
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

			// The result is the site root plus the URL's directory part with backslashes, for
			// example "C:\site\" + "User\Admin\" for a URL ending in "/User/Admin/CFileName.htm".
			return SaveStr + Temp.Substring(FirstIndex+1,SecondIndex-FirstIndex);

		}

		private string GetSiteRoot()
		{
			string ScriptName=Request.ServerVariables["SCRIPT_NAME"];
			string SaveStr=PageServer.MapPath(Request.ServerVariables["SCRIPT_NAME"]);
			// Assumes the mapped physical path ends in as many characters as SCRIPT_NAME has; the
			// first character of that tail, a separator, is kept.
			return SaveStr.Remove(SaveStr.Length-ScriptName.Length+1,ScriptName.Length-1);
		}

		private static bool IsInsideFolder(string FilePath, string Folder)
		{
			string FullPath = Path.GetFullPath(FilePath);
			string FullFolder = Path.GetFullPath(Folder);
			return FullPath.StartsWith(FullFolder, StringComparison.OrdinalIgnoreCase);
		}
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// 构造方法
		/// </summary>
		public SaveHtmlObj()
		{
			Session = HttpContext.Current.Session;
			PageServer = HttpContext.Current.Server;
			Request = HttpContext.Current.Request;
			Response = HttpContext.Current.Response;


			m_FileFilter ="";
			m_FileName="";
			m_FileExtName="";
			m_HtmlFolder="";
			m_FileSize=0;
			m_SavePath="";
	
			

			// 读取请求的XML包
			XmlDocument DealForm=new XmlDocument();
			DealForm.XmlResolver = null;
			DealForm.Load(Request.InputStream);	


		


			XmlNode xmlPackageNode=DealForm.SelectSingleNode("//File1");				
			m_FileName=xmlPackageNode.Attributes.GetNamedItem("FileName").Value;
			// HtmlFolder is read like the other attributes, so the package must carry it even when
			// empty, or GetNamedItem returns null and .Value throws.
			m_HtmlFolder=xmlPackageNode.Attributes.GetNamedItem("HtmlFolder").Value;				

			m_FileExtName = SOAGlobe.GetExtension(m_FileName);
			m_FileExtName = m_FileExtName.ToLower();


			string m_FileURL=xmlPackageNode.Attributes.GetNamedItem("FileURL").Value;

			m_SavePath=GetSavePath(m_FileURL);			//Path为应该保存的目录信息

			m_FileSize=int.Parse(xmlPackageNode.Attributes.GetNamedItem("FileSize").Value);



			//转换为byte[]包
			m_FileContent=Convert.FromBase64String(xmlPackageNode.InnerText);
		}		


		/////////////////////////////////////
		/// <summary>
		/// 把客户端传递过来的Html文档保存到服务器上。文件保存到 HTTP请求对象所指定的服务器对应目录下。
		/// 例如客户端Html文档对象(Open或者New方法中) 调用 的URL为 ：
		/// http://203.0.113.10/User/Admin/CFileName.htm 
		/// 则 SaveToFile 方法将文档保存到 IIS服务器的 “网站设置目录(IIS中的设置)+/User/Admin/CFileName.htm”
		/// </summary>
		public void SaveToFile()
		{
			this.SaveToFile("");
		}
		/// <summary>
		/// 把客户端传递过来的Html文档保存到服务器上。文件保存到 SaveAsFileName 参数指定的目录下。
		/// </summary>
		/// <param name="SaveAsFilePath">为另外存储的全路径名称，</param>
		public void SaveToFile(string SaveAsFilePath)
		{
			string InstalledPath="";
			string BaseFolder;
			if(SaveAsFilePath=="")
			{
				// Without an explicit path the target is the URL-derived folder, and everything
				// must stay under the site root. An explicit path serves as both target and base
				// and is joined directly to the folder and file name, so it needs a trailing
				// separator.
				InstalledPath=m_SavePath;
				BaseFolder=GetSiteRoot();
			}
			else
			{
				InstalledPath=SaveAsFilePath;
				BaseFolder=SaveAsFilePath;
			}

			if(m_FileFilter!="")
			{
				if(Array.IndexOf(m_FileFilter.Split('|'), m_FileExtName.TrimStart('.'))==-1)
				{
					throw new System.Exception("The FileType \""+m_FileExtName+"\" is not allowed by SaveHtmlObj.FileFilter");
				}
			}


			///////////////自动创建子目录
			string CreateAutoSaveFolder;
			if(!m_HtmlFolder.Equals("") )
			{
				CreateAutoSaveFolder = InstalledPath + m_HtmlFolder;					//注意创建目录时调整相对目录和别称
				// The subfolder is checked before it is created, so a name like "..\.." that
				// climbs out of the base folder throws without touching the disk.
				if(!IsInsideFolder(CreateAutoSaveFolder, BaseFolder))
				{
					throw new System.Exception("The folder \""+m_HtmlFolder+"\" is not within the save folder");
				}
				if(!Directory.Exists(CreateAutoSaveFolder))
				{
					Directory.CreateDirectory(CreateAutoSaveFolder);
				}
				// The separator is added to the field itself, so it stays on m_HtmlFolder for any
				// later SaveToFile call on the same object.
				m_HtmlFolder += "\\";
			}

			// For save path "C:\site\User\", HtmlFolder "img" and FileName "a.htm" this gives
			// "C:\site\User\img\a.htm"; with no HtmlFolder it is "C:\site\User\a.htm".
			string abc = InstalledPath + m_HtmlFolder+m_FileName;
			if(!IsInsideFolder(abc, BaseFolder))
			{
				throw new System.Exception("The file path \""+m_FileName+"\" is not within the save folder");
			}
			// FileMode.Create overwrites any existing file at the same path.
			System.IO.FileStream Temp = new FileStream(abc, FileMode.Create);
			Temp.Write(m_FileContent,0,m_FileContent.Length);
			Temp.Close();

		}
		/// <summary>
		/// 返回“上传成功”的信息给客户端
		/// 客户端执行此方法时，可以在客户端显示“上传成功”。
		/// </summary>
		public void ReturnOK()
		{
			Response.Write("<"+"!--"+"SOAOffice_ServerPage_SaveOK_6E93"+"--"+">");
		}
	}
}
