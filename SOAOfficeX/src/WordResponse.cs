/*
 * Builds the XML reply for a Word document. The constructor creates an empty WordResponse root,
 * which then collects window flags as root attributes and data-region, table and fast-table
 * elements added through the Define and Open methods. Opened objects are cached in three lists, so
 * repeated opens return the same instance. FillData serializes the whole document and passes it
 * through HiddenFieldEncode, so anything that should be in the result must be set before it is
 * called.
 */
using System;
using System.Collections;
using System.Xml;

namespace SOAOfficeX
{
    public sealed   class WordResponse
	{
		#region	private field
		private System.Web.SessionState.HttpSessionState Session ; 
		private System.Web.HttpServerUtility PageServer ; 
		private System.Web.HttpRequest Request; 
		private System.Web.HttpResponse Response; 

        /// <summary>
        /// A single document for the whole reply. Data regions, tables and fast tables are all
        /// given this document.
        /// </summary>
        private System.Xml.XmlDocument m_xmldoc; 
        /// <summary>
        /// Cache for OpenDataRegion, keyed by the encoded region name.
        /// </summary>
        private ArrayList m_DataRegions;
        private ArrayList m_Tables;
        private ArrayList m_FastTables;
        #endregion


		public bool DisableWindowDoubleClick
		{
			get
			{
                return this.m_DisableWindowDoubleClick;
			}
			set
			{
                // A fresh attribute is appended on each set. XmlAttributeCollection.Append
                // replaces any attribute with the same name, so only the last value remains.
                XmlNode xmlNode   = m_xmldoc.DocumentElement;
                XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("DisableWindowDoubleClick");
                if (value) {
                    xmlatt.InnerText = "true";
                }else{
                    xmlatt.InnerText = "false";
                }
                xmlNode.Attributes.Append(xmlatt); 
                this.m_DisableWindowDoubleClick=value;
            }
        }

		public bool DisableWindowRightClick
		{
			get
			{
                return this.m_DisableWindowRightClick;
			}
			set 
			{
                // Same create-and-append pattern as DisableWindowDoubleClick.
                XmlNode xmlNode   = m_xmldoc.DocumentElement;
                XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("DisableWindowRightClick");
                if (value) {
                    xmlatt.InnerText = "true";
                }else{
                    xmlatt.InnerText = "false";
                }
                xmlNode.Attributes.Append(xmlatt); 
                this.m_DisableWindowRightClick=value;
            }
        }

		public bool DisableWindowSelection
		{
			get 
			{
                return this.m_DisableWindowSelection;
			}
			set 
			{
                // Same create-and-append pattern as DisableWindowDoubleClick.
                XmlNode xmlNode   = m_xmldoc.DocumentElement;
                XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("DisableWindowSelection");
                if (value) {
                    xmlatt.InnerText = "true";
                }else{
                    xmlatt.InnerText = "false";
                }
                xmlNode.Attributes.Append(xmlatt); 
                this.m_DisableWindowSelection=value;
            }
        }

		private bool m_DisableWindowDoubleClick;
		private bool m_DisableWindowRightClick;
		private bool m_DisableWindowSelection;
		private bool m_FormMode;
		public bool FormMode
		{
			get
			{
				return this.m_FormMode;
			}
			set
			{
				this.m_FormMode = value;
				XmlNode xmlNode=this.m_xmldoc.DocumentElement;
				// Unlike the Disable setters, FormMode looks up the existing attribute and reuses
				// it.
				XmlAttribute xmlatt=xmlNode.Attributes["FormMode"];
				if(xmlatt==null)
				{
					xmlatt=this.m_xmldoc.CreateAttribute("FormMode");
					xmlNode.Attributes.Append(xmlatt);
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
		#region	construction function
		public WordResponse()
		{
            // Must run during an ASP.NET request. HttpContext.Current is null outside one, and
            // these lines then throw NullReferenceException.
            this.Session = System.Web.HttpContext.Current.Session;
            this.PageServer = System.Web.HttpContext.Current.Server;
            this.Request = System.Web.HttpContext.Current.Request;
            this.Response = System.Web.HttpContext.Current.Response;

            this.m_DisableWindowDoubleClick=false;
            this.m_DisableWindowRightClick=false;
            this.m_DisableWindowSelection=false;
			this.m_FormMode=false;
            // The root starts empty. The Disable and FormMode flags appear as attributes only
            // after their setters run.
            this.m_xmldoc=new XmlDocument();
            System.Text.StringBuilder strBuild=new System.Text.StringBuilder();
            strBuild.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            strBuild.Append("<WordResponse>");
            strBuild.Append("</WordResponse>");
            this.m_xmldoc.LoadXml(strBuild.ToString());
            this.m_DataRegions=new ArrayList();
            this.m_Tables=new ArrayList();
            this.m_FastTables=new ArrayList();
		}
        #endregion

        #region internal function

        internal string FillData()
		{
            // InnerXml includes the XML declaration loaded in the constructor. It is a snapshot,
            // so anything added after FillData returns is not in the returned string.
            string para=this.m_xmldoc.InnerXml;
			if(para!="")
			{
				// Uses HiddenFieldEncode, so the result is Base64 of the default-code-page bytes
				// with alternate bytes shifted.
				para=SOAGlobe.HiddenFieldEncode(para);
			}
            return para;
        }
        #endregion

        #region add response objects
        public void DefineDataRegion(string Name,string Caption)
        {
            // The "SOA_" prefix is added before encoding. OpenDataRegion builds its key the same
            // way, so the same Name always yields the same encoded value.
            string entName=SOAGlobe.Base64Encode_UTF8("SOA_"+Name); 
            // The caption is stored as UTF-8 Base64 without any prefix.
            string entCaption=SOAGlobe.Base64Encode_UTF8(Caption);
            XmlNode tmpNode=m_xmldoc.CreateElement("DefineDataRegion");
            XmlNode node   = m_xmldoc.DocumentElement;


            node.AppendChild(tmpNode);           
            XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("Name");
            xmlatt.InnerText=entName;
            tmpNode.Attributes.Append(xmlatt);
            
            xmlatt=this.m_xmldoc.CreateAttribute("Caption");
            xmlatt.InnerText=entCaption;
            tmpNode.Attributes.Append(xmlatt);
        }
        public IWordResDataRegion OpenDataRegion(string DataRegionName)
        {
            // Cached regions are compared by Name against this encoded key, not against the plain
            // DataRegionName.
            string key=SOAGlobe.Base64Encode_UTF8("SOA_"+DataRegionName);

            if(this.m_DataRegions.Count>0)
            {
                IWordResDataRegion wordResDataRegion;
                for(int i=this.m_DataRegions.Count-1;i>=0;i--)
                {
                    wordResDataRegion=(IWordResDataRegion)this.m_DataRegions[i];
                    if(wordResDataRegion.Name==key)
                    {//此DataRegion已经打开，直接返回缓冲区的对象
                        return wordResDataRegion;
                    }				
                }
            }
            // The region receives the encoded key, not the plain name.
            WordResDataRegion dataRegion=new WordResDataRegion(this.m_xmldoc,key);
            this.m_DataRegions.Add(dataRegion);
            return dataRegion;
        }

        public IWordResTable OpenTable(int Index)
        {
            if(this.m_Tables.Count>0)
            {
                IWordResTable wordTable;
                for(int i=this.m_Tables.Count-1;i>=0;i--)
                {
                    wordTable=(IWordResTable)this.m_Tables[i];
                    // Tables are matched by Index alone.
                    if(wordTable.Index==Index)
                    {//此Table已经打开，直接返回缓冲区的对象
                        return wordTable;
                    }				
                }
            }
            WordResTable resTable=new WordResTable(this.m_xmldoc,Index);
            this.m_Tables.Add(resTable);
            return resTable;
        }
        public IWordResFastTable OpenFastTable(int Index,string FormatRange)
        {
            if(this.m_FastTables.Count>0)
            {
                IWordResFastTable wordFastTable;
                for(int i=this.m_FastTables.Count-1;i>=0;i--)
                {
                    wordFastTable=(IWordResFastTable)this.m_FastTables[i];
                    // Matched by Index only. A later call with the same Index but another
                    // FormatRange returns the first table, and the new FormatRange is ignored.
                    if(wordFastTable.Index==Index)
                    {//此Table已经打开，直接返回缓冲区的对象
                        return wordFastTable;
                    }				
                }
            }
            // The constructor throws for a malformed FormatRange before the table is cached.
            WordResFastTable resTable=new WordResFastTable(this.m_xmldoc,Index,FormatRange);
            this.m_FastTables.Add(resTable);
            return resTable;
        }
        #endregion
	}
}
