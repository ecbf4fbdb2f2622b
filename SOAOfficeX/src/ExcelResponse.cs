/*
 * Builds the reply for an Excel request inside the current HTTP request. The constructor reads the
 * request objects from HttpContext.Current and starts an empty ExcelResponse document. OpenSheet
 * hands out one sheet object per name, and FillData turns the finished document into an encoded
 * string.
 */
using System;
using System.Collections;
using System.Xml;

namespace SOAOfficeX
{
    /// <summary>
    /// Collects the whole reply for an Excel workbook in one XmlDocument, one Sheet element per
    /// opened sheet. FillData serializes and encodes it; ExcelRequest reads the same layout back.
    /// </summary>
    public sealed class ExcelResponse
	{
		#region	private field
		private System.Web.SessionState.HttpSessionState Session ; 
		private System.Web.HttpServerUtility PageServer ; 
		private System.Web.HttpRequest Request; 
		private System.Web.HttpResponse Response; 

        private System.Xml.XmlDocument m_xmldoc; 
        private ArrayList m_Sheets;
        #endregion

		#region	construction function
		public ExcelResponse()
		{
            // HttpContext.Current is null outside a request, so constructing this object there
            // throws a NullReferenceException.
            this.Session = System.Web.HttpContext.Current.Session;
            this.PageServer = System.Web.HttpContext.Current.Server;
            this.Request = System.Web.HttpContext.Current.Request;
            this.Response = System.Web.HttpContext.Current.Response;

            this.m_xmldoc=new XmlDocument();
            System.Text.StringBuilder strBuild=new System.Text.StringBuilder();
            strBuild.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            strBuild.Append("<ExcelResponse>");
            strBuild.Append("</ExcelResponse>");
            this.m_xmldoc.LoadXml(strBuild.ToString());
            this.m_Sheets=new ArrayList();
		}
        #endregion

        #region internal function
        internal string FillData()
		{
            // InnerXml covers the whole document, so the result includes the XML declaration as
            // well as every sheet added to it.
            string para=this.m_xmldoc.InnerXml;
			if(para!="")
			{
				para=SOAGlobe.HiddenFieldEncode(para);
			}
            return para;
        }
        #endregion

        #region add response objects
        /// <summary>
        /// 打开指定名称的工作表。ExcelResSheet.Name 返回解码后的名称，所以缓冲区按原名称比较。
        /// </summary>
        public IExcelResSheet OpenSheet(string SheetName)
        {
            if(this.m_Sheets.Count>0)
            {
                IExcelResSheet resSheet;
                // Scans from the most recently opened sheet backwards, comparing with ==, which is
                // case-sensitive, so "Sheet1" and "sheet1" give two separate sheets.
                for(int i=this.m_Sheets.Count-1;i>=0;i--)
                {
                    resSheet=(IExcelResSheet)this.m_Sheets[i];
                    if(resSheet.Name==SheetName)
                    {//此工作表已经打开，直接返回缓冲区的对象
                        return resSheet;
                    }				
                }
            }
            // The new sheet shares m_xmldoc, and caching it in m_Sheets makes a later call with
            // the same name return this object.
            ExcelResSheet sheet=new ExcelResSheet(this.m_xmldoc,SOAGlobe.Base64Encode_UTF8(SheetName));
            this.m_Sheets.Add(sheet);
            return sheet;
        }
        #endregion
	}
}
