/*
 * Buffers text for a Word table cell by cell. On Render it writes the text into a FastTable
 * element as Base64 UTF-8 of tab-separated cells and CRLF-terminated rows. The column count comes
 * from the width of FormatRange. PushCellText adds cells, and NextRow must follow exactly that
 * many pushes. Render closes any complete last row, then stores the text together with a RowsCount
 * attribute.
 */
using System;
using System.Xml;

namespace SOAOfficeX
{
	internal class WordResFastTable : IWordResFastTable
	{
		private System.Xml.XmlDocument m_xmldoc;
        private XmlNode m_XMLTableNode;
        private System.Text.StringBuilder m_CellValues;
        /// <summary>
        /// Total cells pushed across all rows. Render divides it by m_ColCount to get RowsCount.
        /// </summary>
        private int m_PushedCount;
        /// <summary>
        /// Cells pushed on the current row, reset to 0 at each row end.
        /// </summary>
        private int m_PushedColCount;
        private int m_ColCount;
        private int m_Index;

        private string m_FormatRange;
		/// <summary>
		/// True before the first cell of a row, so no tab is written ahead of that cell.
		/// </summary>
		private bool m_bStartOfRow;
		public int Index
		{
			get
			{
                return this.m_Index;
			}
        }
		public string FormatRange
		{
			get
			{
                return this.m_FormatRange;
			}
        }


        public WordResFastTable(System.Xml.XmlDocument xmldoc,int iTableIndex,string FormatRange)
        {
            this.m_xmldoc=xmldoc;
            this.m_CellValues=new System.Text.StringBuilder();
            this.m_PushedCount=0;
            this.m_PushedColCount=0;

            this.m_FormatRange=FormatRange;
            this.m_Index=iTableIndex;

            ExcelRect rect=new ExcelRect(FormatRange);
            if(rect.IsValid())
            {
                // The range width in columns. A range three columns wide gives 3, and every row
                // must then receive exactly 3 pushes.
                this.m_ColCount=rect.right-rect.left+1;
            }
            else
            {
                // Throws before any XML is created, so a malformed range adds nothing to the
                // document.
                throw new Exception("OpenFastTable() 方法失败。原因：FormatRange参数指定的 \""+FormatRange+"\" 格式错误。说明：FormatRange 应该是形如 \"A2:E3\" 的单元格区域。");
            }
            // The element is attached to the root at once with empty text, so it exists in the
            // output even if Render is never called.
            this.m_XMLTableNode=m_xmldoc.CreateElement("FastTable");
            XmlNode node   = m_xmldoc.DocumentElement;
            node.AppendChild(this.m_XMLTableNode);           
            XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("Index");
            xmlatt.InnerText=iTableIndex.ToString();
            this.m_XMLTableNode.Attributes.Append(xmlatt);

            xmlatt=this.m_xmldoc.CreateAttribute("FormatRange");
            xmlatt.InnerText=FormatRange;
            this.m_XMLTableNode.Attributes.Append(xmlatt);
            this.m_XMLTableNode.InnerText="";
            this.m_bStartOfRow=true;
        }

        public void PushCellText(string value) 
        {
            if(this.m_bStartOfRow)
            {
                this.m_bStartOfRow=false;
            }
            else
            {
                this.m_CellValues.Append('\t');
            }
            this.m_CellValues.Append(value);
            this.m_PushedCount++;
            this.m_PushedColCount++;
        }

        public void NextRow() 
        {
            // Exactly m_ColCount pushes are required. Fewer or more throw and leave the row open.
            if(this.m_PushedColCount==this.m_ColCount)
            {
                this.m_CellValues.Append("\r\n");
                this.m_bStartOfRow=true;
                this.m_PushedColCount=0;
            }
            else
            {
                throw new Exception("NextRow() 方法失败。原因：在同一数据行上，PushCellText()方法调用的次数应与OpenFastTable的参数FormatRange(\""+FormatRange+"\")包含的列数一致。");
            }
        }
        public void Render() 
        {
            // Render may end the last row itself. If NextRow already ended it, the count is 0 and
            // neither branch runs.
            if(this.m_PushedColCount==this.m_ColCount)
            {
                this.m_CellValues.Append("\r\n");
                this.m_bStartOfRow=true;
                this.m_PushedColCount=0;
            }
            else if(this.m_PushedColCount>0)
            {
                throw new Exception("Render() 方法失败。原因：一组PushCellText()方法调用之后，需要调用NextRow()方法结束当前数据行。");
            }
            if(this.m_PushedCount>0)
            {
                XmlAttribute xmlatt=this.m_xmldoc.CreateAttribute("RowsCount");
                // For example, 6 pushes with 3 columns give RowsCount 2.
                xmlatt.InnerText=(this.m_PushedCount/this.m_ColCount).ToString();
                this.m_XMLTableNode.Attributes.Append(xmlatt);
                this.m_XMLTableNode.InnerText=SOAGlobe.Base64Encode_UTF8(this.m_CellValues.ToString());
            }
            else
            {
                throw new Exception("Render() 方法失败。原因：未调用PushCellText()方法，当前表格对象没有任何要填充的数据。");            
            }
        }

    }
}
