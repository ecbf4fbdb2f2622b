/*
 * Turns tabular data into downloadable or saved files, saves uploaded files under generated or
 * caller-given names, sends existing files or strings to the browser, and reads, writes, deletes
 * and imports files. Data can be DataTable rows or list items read by property name, and it
 * becomes an HTML table, quoted tab-separated text or SpreadsheetML. Every export fills in missing
 * field names from the data and defaults the column titles to those names before a private builder
 * emits one header row and one row per record. The result then goes either to the current HTTP
 * response or to disk through WriteToFile. Response paths call Response.End, so page processing
 * stops once the body is written. The private output helpers share outputSetting, which sets the
 * headers before any body is written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Web.UI.WebControls;
using System.Web;
using System.Drawing;
using System.Web.UI;


namespace Common.DataOperation
{
    /// <summary>
    /// 与文件相关的操作
    /// </summary>
    public class FileOperation
    {
        #region 导出到Excel（多种方式）
        #region Excel导出---方式1
        /// <summary>
        /// 导出Excel---DateTable
        /// </summary>
        /// <param name="fileName">导出文件名，不带后缀名（.xls）</param>
        /// <param name="data">DataTable类型数据集合</param>
        /// <param name="columnNames">列标题数组</param>
        /// <param name="fieldNames">实体列名称数组</param>
        public static bool ExportToExcel(System.Web.UI.Page page, string fileName, DataTable data, string[] columnNames, string[] fieldNames, bool haveOrderNum)
        {
            // A null or empty table yields false, and the response is left untouched.
            if (data == null || data.Rows.Count == 0)
            {
                return false;
            }
            if (fieldNames == null || fieldNames.Length == 0)
            {
                // With no field names given, every column of the table is exported in the order
                // Text.Tools.GetColumnNames returns them.
                fieldNames = Text.Tools.GetColumnNames(data);
            }
            if (columnNames == null || columnNames.Length == 0)
            {
                columnNames = fieldNames;
            }

            // Titles come from columnNames and cells from fieldNames, so the two arrays must line
            // up one to one for each title to sit over its own column.
            string str=getTableFromDataTable(data, columnNames, fieldNames, haveOrderNum);

            // Clear discards anything already buffered, so the download holds only the generated
            // table.
            page.Response.Clear();
            page.Response.Buffer = true;
            page.Response.Charset = "GB2312";
            // A timestamp suffix is added, so "orders" becomes "orders_yyMMdd_hhmm.xls". Because
            // hh is the 12-hour clock, 15:07 and 03:07 both give "0307".
            page.Response.AppendHeader("Content-Disposition", "attachment;filename=" + fileName + DateTime.Now.ToString("_yyMMdd_hhmm") + ".xls");
            // GB2312 is used both as the header charset and as the body encoding, matching the
            // meta tag that getTableFromDataTable writes into the body.
            page.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            // The body is HTML rather than a binary workbook; the Excel content type and the .xls
            // name make the spreadsheet program open it.
            page.Response.ContentType = "application/ms-excel";//设置输出文件类型为xls文件。 
            page.EnableViewState = false;
            page.Response.Write(str);
            // End stops the request here, so no page markup is appended after the table.
            page.Response.End();
            return true;

        }
        /// <summary>
        /// 导出Excel---DateTable，列标题即列名，带序号
        /// </summary>
        public static bool ExportToExcel(System.Web.UI.Page page, string fileName, DataTable data)
        {
            // Convenience form: fields are all table columns, titles equal the column names, and a
            // 序号 numbering column is included.
            return ExportToExcel(page, fileName, data, null, null, true);
        }
        /// <summary>
        /// Builds an HTML table string: a meta tag declaring gb2312, one bold non-wrapping header
        /// row, then one row per DataRow. It writes the row-number cell first when haveOrderNum is
        /// set, then one cell per entry of fieldNames.
        /// </summary>
        private static string getTableFromDataTable(DataTable data, string[] columnNames, string[] fieldNames, bool haveOrderNum)
        {
            StringBuilder str= new StringBuilder();
            str.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">");
            str.AppendLine("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\">");
            str.AppendLine("<tr style=\"font-weight: bold; white-space: nowrap;\">");

            // The optional first column titled 序号 carries 1-based row numbers, so it adds one
            // column beyond columnNames.
            if (haveOrderNum)
            {
                str.AppendLine("<td>序号</td>");
            }
            for (int i = 0; i < columnNames.Length; i++)
            {
                str.AppendLine("<td>" + columnNames[i] + "</td>");
            }
            str.AppendLine("</tr>");

            string propertyValue = "";

            for (int j = 0; j < data.Rows.Count; j++)
            {
                str.Append("<tr>");
                if (haveOrderNum)
                {
                    // j + 1 makes the first data row show 1, not 0.
                    str.AppendLine("<td>" + (j + 1) + "</td>");
                }

                for (int i = 0; i < fieldNames.Length; i++)
                {
                    // The value is looked up by column name, and a name absent from the table
                    // throws. Appending "" turns DBNull into an empty cell.
                    propertyValue = data.Rows[j][fieldNames[i]] + "";
                    str.Append("<td>" + propertyValue + "</td>");
                }
                str.AppendLine("</tr>");
            }
            str.AppendLine("</table>");
            return str.ToString();
        }
        /// <summary>
        /// 导出Excel---DateTable
        /// </summary>
        /// <param name="filePath">导出文件路径，带后缀名（.xls）</param>
        /// <param name="data">DataTable类型数据集合</param>
        /// <param name="columnNames">列标题数组</param>
        /// <param name="fieldNames">实体列名称数组</param>
        public static bool ExportToExcel(string filePath, DataTable data, string[] columnNames, string[] fieldNames, bool haveOrderNum)
        {
            // Applies the same validation and defaults as the page overload, but writes the same
            // HTML text to filePath instead of the response.
            if (data == null || data.Rows.Count == 0)
            {
                return false;
            }
            if (fieldNames == null || fieldNames.Length == 0)
            {
                fieldNames = Text.Tools.GetColumnNames(data);
            }
            if (columnNames == null || columnNames.Length == 0)
            {
                columnNames = fieldNames;
            }

            string str = getTableFromDataTable(data, columnNames, fieldNames, haveOrderNum);

            // WriteToFile truncates an existing file first and rethrows write errors, so the false
            // path of this method comes only from empty data.
            bool resultBool=WriteToFile(str, filePath, Encoding.GetEncoding("GB2312"));//设置输出文件类型为xls文件。 

            return resultBool;
        }

        #endregion
        #region Excel导出---方式2
        /// <summary>
        /// 导出Excel(针对无法直接反射的情况)
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="fileName">导出文件名，不带后缀名（.xls）</param>
        /// <param name="list">集合类型集合</param>
        /// <param name="columnNames">列标题数组</param>
        /// <param name="fieldNames">实体列名称数组</param>
        public static bool ExportToExcel<T>(System.Web.UI.Page page,string fileName, IList<T> list, string[] columnNames, string[] fieldNames, Dictionary<string, IList<Object>> maps, bool haveOrderNum)
        {
            // A null or empty list yields false, with nothing sent.
            if (list == null || list.Count == 0)
            {
                return false;
            }
            if (fieldNames == null || fieldNames.Length == 0)
            {
                // Without explicit field names, every property name of T is used, in the order
                // Text.Tools.GetPropertyNames returns them.
                fieldNames = Text.Tools.GetPropertyNames<T>();
            }
            if (columnNames == null || columnNames.Length == 0)
            {
                columnNames = fieldNames;
            }

            // maps supplies values for field names that are not properties of the item type; see
            // getTableFromList for the lookup rules.
            string str = getTableFromList(list, columnNames, fieldNames, maps, haveOrderNum);

            page.Response.Clear();
            page.Response.Buffer = true;
            page.Response.Charset = "GB2312";
            page.Response.AppendHeader("Content-Disposition", "attachment;filename=" + fileName + DateTime.Now.ToString("_yyMMdd_hhmm") + ".xls");
            page.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            page.Response.ContentType = "application/ms-excel";//设置输出文件类型为xls文件。 
            page.EnableViewState = false;
            page.Response.Write(str);
            page.Response.End();
            return true;
        }
        /// <summary>
        /// Builds the same HTML table layout as getTableFromDataTable, but from objects. A field
        /// that is a property of the item's type shows its value only when a companion bool
        /// property named field + "_View_Status" is true; otherwise the cell is blank. A field that
        /// is not a property is taken from maps by name and by row position.
        /// </summary>
        private static string getTableFromList<T>(IList<T> list, string[] columnNames, string[] fieldNames, Dictionary<string, IList<Object>> maps, bool haveOrderNum)
        {
            StringBuilder str = new StringBuilder();
            str.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">");
            str.AppendLine("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\">");
            str.AppendLine("<tr style=\"font-weight: bold; white-space: nowrap;\">");

            if (haveOrderNum)
            {
                str.AppendLine("<td>序号</td>");
            }
            for (int i = 0; i < columnNames.Length; i++)
            {
                str.AppendLine("<td>" + columnNames[i] + "</td>");
            }
            str.AppendLine("</tr>");

            string propertyValue = "";
            string view_status_FieldName = string.Empty;
            bool showBool = false;
            // The type is read once from the first element and reused for every row, so every item
            // must expose the same properties as the first one.
            Type type = list[0].GetType();

            for (int j = 0; j < list.Count; j++)
            {
                str.Append("<tr>");
                if (haveOrderNum)
                {
                    str.AppendLine("<td>" + (j + 1) + "</td>");
                }
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    if (type.GetProperty(fieldNames[i]) != null)
                    {
                        view_status_FieldName = fieldNames[i] + "_View_Status";
                        // For field "Price" this reads "Price_View_Status" and converts it with
                        // Convert.ToBoolean. A missing companion property makes GetProperty return
                        // null, and the GetValue call then throws.
                        showBool = Convert.ToBoolean(type.GetProperty(view_status_FieldName).GetValue(list[j], null));
                        if (showBool)
                        {
                            propertyValue = Text.Tools.GetPropertyValue<T>(list[j], fieldNames[i]) + "";
                        }
                        else
                        {
                            propertyValue = "";
                        }
                    }
                    else
                    {
                        // maps is indexed first by field name, then by row index j. Each listed
                        // field therefore needs a key in maps whose list has at least list.Count
                        // entries in the same order as list.
                        propertyValue = maps[fieldNames[i]][j] + "";
                    }
                    str.Append("<td>" + propertyValue + "</td>");
                }
                str.AppendLine("</tr>");
            }
            str.AppendLine("</table>");
            return str.ToString();
        }
        #endregion
        #region CSV格式文件导出
        /// <summary>
        /// 导出CSV格式文件
        /// </summary>
        public static void ExportToCSV<T>(System.Web.UI.Page page, string fileName, IList<T> list, string[] columnNames, string[] fieldNames)
        {
            // An empty list returns silently, so the caller cannot tell that nothing was sent.
            if (list == null || list.Count == 0)
            {
                return;
            }
            if (fieldNames == null || fieldNames.Length == 0)
            {
                fieldNames = Text.Tools.GetPropertyNames<T>();
            }
            if (columnNames == null || columnNames.Length == 0)
            {
                columnNames = fieldNames;
            }

            string str = getStringFromList(list, columnNames, fieldNames);

            // These two bytes go out raw before the text, ahead of the body that ContentEncoding
            // below encodes as Encoding.Unicode.
            byte[] myByte ={ 0xFF, 0xFE };

            page.Response.Clear();
            page.Response.Charset = "utf-16";
            page.Response.Buffer = true;
            page.EnableViewState = false;
            page.Response.ContentEncoding = System.Text.Encoding.Unicode;
            page.Response.ContentType = "text/csv";
            page.Response.AppendHeader("Content-Disposition", "attachment;filename=" + fileName + DateTime.Now.ToString("_yyMMdd_hhmm") + ".csv");
            // BinaryWrite bypasses ContentEncoding while Write uses it. The order matters: the raw
            // bytes must precede the encoded text.
            page.Response.BinaryWrite(myByte);
            page.Response.Write(str);
            page.Response.Flush();
            page.Response.End();
        }
        /// <summary>
        /// Every cell, including the last in a row, is wrapped in double quotes with inner quotes
        /// doubled, then followed by a tab. For example, He said "hi" becomes "He said ""hi"""
        /// followed by a tab. Rows end with "\n".
        /// </summary>
        private static string getStringFromList<T>(IList<T> list, string[] columnNames, string[] fieldNames)
        {
            StringBuilder str = new StringBuilder();
            #region 列标题
            foreach (var item in columnNames)
            {
                str.Append("\"").Append(item.Replace("\"", "\"\"")).Append("\"").Append("\t");
            }
            str.Append("\n");
            #endregion

            #region 数据填充
            string propertyValue = "";

            foreach (var entity in list)
            {
                foreach (var fieldName in fieldNames)
                {
                    // Unlike the HTML list export, values here are read by property name only,
                    // with no _View_Status check and no maps fallback. A null value becomes an
                    // empty quoted cell.
                    propertyValue = Text.Tools.GetPropertyValue<T>(entity, fieldName) + "";
                    str.Append("\"").Append(propertyValue.Replace("\"", "\"\"")).Append("\"").Append("\t");
                }
                str.Append("\n");
            }
            #endregion
            // A final extra "\n" leaves a blank line after the last record.
            str.Append("\n");
            return str.ToString();
        }
        #endregion
        #region XML格式文件导出
        /// <summary>
        /// 导出Excel的 Xml 文档的方法
        /// </summary>
        public static void ExportXML<T>(IList<T> list, string[] columnNames)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            if (columnNames == null || columnNames.Length == 0)
            {
                // Here columnNames serve both as header text and as the property names read from
                // each item, so titles cannot differ from property names.
                columnNames = Text.Tools.GetPropertyNames<T>();
            }
            string str = getXMLStrFromList(list, columnNames);//生成xml语句

            // Path.GetRandomFileName already returns a bare name such as "x1y2z3ab.cde", so the
            // download is named <yyyyMMddhhmmss>x1y2z3ab.cde.xml. The random part keeps two
            // downloads in the same second from sharing a name.
            string fileName = string.Format("attachment;filename={0}", DateTime.Now.ToString("yyyyMMddhhmmss") + Path.GetFileName(Path.GetRandomFileName()) + ".xml");

            HttpContext.Current.Response.ClearHeaders();
            // HeaderEncoding is set as well, so the Content-disposition header is encoded in
            // gb2312 like the body.
            HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
            HttpContext.Current.Response.HeaderEncoding = System.Text.Encoding.GetEncoding("gb2312");
            HttpContext.Current.Response.AppendHeader("Content-disposition", fileName);
            HttpContext.Current.Response.Write(str);
            HttpContext.Current.Response.End();
        }
        /// <summary>
        /// Emits a SpreadsheetML workbook with a default style and a text-format style s21, plus
        /// one worksheet named "Data". Header cells use s21 and are tagged with the _FilterDatabase
        /// named range. Every data cell is typed String, so numbers arrive as text.
        /// </summary>
        private static string getXMLStrFromList<T>(IList<T> list, string[] columnNames)
        {
            StringBuilder str = new StringBuilder();

            str.Append("<?xml version=\"1.0\"?>");
            str.Append("<?mso-application progid=\"Excel.Sheet\"?>");
            str.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\"");
            str.Append(" xmlns:o=\"urn:schemas-microsoft-com:office:office\"");
            str.Append(" xmlns:x=\"urn:schemas-microsoft-com:office:excel\"");
            str.Append(" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"");
            str.Append(" xmlns:html=\"http://www.w3.org/TR/REC-html40\">");
            str.Append("<Styles><Style ss:ID=\"DefaultStyle\" ss:Name=\"Normal\"><Alignment ss:Vertical=\"Center\"/><Borders/><Font ss:FontName=\"宋体\" x:CharSet=\"134\" ss:Size=\"12\"/><Interior/><NumberFormat/><Protection/></Style>");
            str.Append("<Style ss:ID=\"s21\"><NumberFormat ss:Format=\"@\"/></Style></Styles><Worksheet ss:Name=\"Data\"><Names><NamedRange ss:Name=\"_FilterDatabase\"  ss:Hidden=\"1\"/></Names><Table>");
            str.Append("<Row>");
            #region 列标题
            string item = "";
            for (int i = 0; i < columnNames.Length; i++)
            {
                item = columnNames[i];
                str.Append("<Cell ss:StyleID=\"s21\"><Data ss:Type=\"String\">");
                str.Append(item);
                str.Append("</Data><NamedCell ss:Name=\"_FilterDatabase\"/></Cell>");
            }
            str.Append("</Row>");
            #endregion

            #region 数据填充
            foreach (var entity in list)
            {
                str.Append("<Row>");
                foreach (var fieldName in columnNames)
                {
                    item = fieldName;
                    str.Append("<Cell><Data ss:Type=\"String\">");
                    // HtmlEncode escapes <, > and & in each value, so arbitrary text does not
                    // break the XML structure.
                    str.Append(HttpUtility.HtmlEncode((Text.Tools.GetPropertyValue<T>(entity, item) + "").Replace("\"", "\"\"")));
                    str.Append("</Data></Cell>");
                }
                str.Append("</Row>");
            }
            #endregion
            str.Append("</Table>");
            // The filter covers the header row only, from column 1 to the column count; five
            // columns give R1C1:R1C5.
            str.Append("<AutoFilter x:Range=\"R1C1:R1C" + columnNames.Length + "\" xmlns=\"urn:schemas-microsoft-com:office:excel\"></AutoFilter>");
            str.Append("<Sorting xmlns=\"urn:schemas-microsoft-com:office:excel\"><Sort>Sort</Sort></Sorting></Worksheet></Workbook>");
            return str.ToString();
        }
        #endregion
        #endregion

        #region 文件上传
        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="fileObj">文件域控件实例</param>
        /// <param name="lblMessage">显示文本Label控件实例</param>
        /// <param name="fileExt">可上传文件扩展名，如："gif|jpg|...."</param>
        /// <param name="serverPath">上传的文件保存到服务器上的路径，如：Server.MapPath("图片名称.jpg")</param>
        public static string UploadFile(System.Web.UI.WebControls.FileUpload fileObj, System.Web.UI.WebControls.Label lblMessage, string[] fileExt, string serverPath)
        {
            // Returns only the generated file name, without the directory, on success, and "" on
            // every failure. Failure text goes into lblMessage as a script alert, apart from an
            // empty file name, which sets no message.
            string serverFile = "";
            lblMessage.Text = "";
            //文件域内容赋予变量
            string OriFileName = fileObj.FileName.Trim();
            //判断文件域是否为空
            if (OriFileName == "")
            {
                return "";
            }

            //判断文件大小
            int filesize = fileObj.PostedFile.ContentLength;
            // The limit is 10,000,000 bytes; a file of exactly that size is still accepted.
            if (filesize > 10000000)
            {
                lblMessage.Text = "<script>alert('对不起，您上传的文件超过5M，请重新选择文件！');</script>";
                return serverFile;
            }

            //判断文件格式
            bool extConfirm = false;
            // strAllowExt collects the allowed list for the error text. Because the loop breaks on
            // the first match, the list is complete exactly when no match was found, which is the
            // only time it is shown.
            string strAllowExt = "(";
            // The extension keeps its dot and is lower-cased, while allowed entries are given
            // without a dot. For example, "Photo.JPG" gives ".jpg", which matches "jpg"; a name
            // with no dot gives "" and matches nothing.
            string ExtName = OriFileName.LastIndexOf('.') >= 0 ? OriFileName.Substring(OriFileName.LastIndexOf('.')) : "";//获得文件扩展名

            ExtName = ExtName.ToLower();
            for (int i = 0; i < fileExt.Length; i++)
            {
                strAllowExt = strAllowExt + fileExt[i] + ",";
                if (ExtName == "." + fileExt[i].ToLower())
                {
                    extConfirm = true;
                    break;
                }
            }
            if (!extConfirm)
            {
                strAllowExt = strAllowExt.TrimEnd(',');
                strAllowExt += ")";

                lblMessage.Text = "<script>alert('对不起，您上传的文件格式不正确\\n，只能上传" + strAllowExt + "的文件，请重新选择文件！');</script>";
                return "";
            }

            //生成新的文件名
            string fileName = Guid.NewGuid().ToString(); ;
            // The stored name is a new GUID plus the original extension, so the client's file name
            // never reaches the disk and uploads never overwrite each other.
            fileName += ExtName;

            if (!Directory.Exists(serverPath))
            {
                Directory.CreateDirectory(serverPath);
            }
            // serverPath is concatenated directly, so it must end with a directory separator or
            // the GUID name is glued onto the last folder name.
            serverFile = serverPath + fileName;
            //把文件保存到服务器上
            fileObj.PostedFile.SaveAs(serverFile);
            // The existence check confirms that SaveAs really produced the file before its name is
            // returned.
            if (!File.Exists(serverFile))
            {
                lblMessage.Text = "<script>alert('文件保存失败！');</script>";
                return "";
            }

            return fileName;
        }


        /// <summary>
        /// 文件上传
        /// </summary>
        public static bool UploadFile(HttpPostedFile upFile, string[] allowExts, int allowSize, string uploadPath, ref string output)
        {
            // Reports through the return value plus output, which holds either an error message
            // or, on success, the generated file name alone.
            if (upFile == null || string.IsNullOrEmpty(upFile.FileName))
            {
                output = "未上传文件！";
                return false;
            }
            // Only null is rejected here; an empty uploadPath passes and yields a path relative to
            // the process's current directory.
            if (uploadPath == null)
            {
                output = "未提供上传路径！";
                return false;
            }
            //获取需要上传的文件名及扩展名
            string fileName = upFile.FileName;
            // In this overload the extension keeps its dot and is compared with allowExts
            // case-insensitively as given, so entries must include the dot, such as ".jpg".
            string ext = fileName.LastIndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')) : "";
            //判断文件格式时候正确
            if (allowExts != null)
            {
                // A null allowExts skips the type check entirely, while an empty array rejects
                // every upload.
                if (allowExts.Length == 0)
                {
                    output = "未提供允许上传的文件类型！";
                    return false;
                }
                bool isValid = false;
                for (int i = 0; i < allowExts.Length; i++)
                {
                    if (ext.ToLower() == allowExts[i].ToLower())
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid)
                {
                    output = "上传的文件格式不正确！";
                    return false;
                }
            }
            //判断文件大小是否合法
            if (upFile.ContentLength > allowSize)
            {
                output = "文件大小超过限制！";
                return false;
            }
            //重新生成一个文件名
            fileName = string.Format("{0}{1}", Guid.NewGuid(), ext);
            if (!Directory.Exists(uploadPath))
            {
                Directory.CreateDirectory(uploadPath);
            }
            //上传到服务器上
            string serverFile = uploadPath + fileName;
            // uploadPath is concatenated directly, so it must end with a separator.
            upFile.SaveAs(serverFile);

            //存入新的文件名

            if (!File.Exists(serverFile))
            {
                output = "文件保存失败！";
                return false;
            }
            // output carries only the new name, so callers must prefix uploadPath themselves to
            // locate the file.
            output = fileName;
            return true;
        }


        /// <summary>
        /// 文件上传
        /// </summary>
        public static bool UploadFile(HttpPostedFile upFile, string[] allowExts, int allowSize, string uploadPath, string newfileName, ref string output)
        {
            // Follows the same checks as the GUID overload, but stores the file as newfileName
            // plus the original extension and replaces any file already at that path.
            if (upFile == null || string.IsNullOrEmpty(upFile.FileName))
            {
                output = "未上传文件！";
                return false;
            }
            if (uploadPath == null)
            {
                output = "未提供上传路径！";
                return false;
            }
            //获取需要上传的文件名及扩展名
            string fileName = upFile.FileName;
            string ext = fileName.LastIndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')) : "";
            //判断文件格式时候正确
            if (allowExts != null)
            {
                if (allowExts.Length == 0)
                {
                    output = "未提供允许上传的文件类型！";
                    return false;
                }
                bool isValid = false;
                for (int i = 0; i < allowExts.Length; i++)
                {
                    if (ext.ToLower() == allowExts[i].ToLower())
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid)
                {
                    output = "上传的文件格式不正确！";
                    return false;
                }
            }
            //判断文件大小是否合法
            if (upFile.ContentLength > allowSize)
            {
                output = "文件大小超过限制！";
                return false;
            }
            //重新生成一个文件名
            fileName = string.Format("{0}{1}", newfileName, ext);
            if (!Directory.Exists(uploadPath))
            {
                Directory.CreateDirectory(uploadPath);
            }
            //上传到服务器上
            string serverFile = uploadPath + fileName;
            // Any existing file with the target name is deleted before saving, so a repeated
            // upload under the same name replaces the earlier one.
            if (File.Exists(serverFile)) File.Delete(serverFile);
            upFile.SaveAs(serverFile);

            //存入新的文件名

            if (!File.Exists(serverFile))
            {
                output = "文件保存失败！";
                return false;
            }
            output = fileName;
            return true;
        }


        /// <summary>
        /// 文件上传
        /// </summary>
        public static bool UploadFileAjax(Brettle.Web.NeatUpload.InputFile upFile, string[] allowExts, int allowSize, string uploadPath, ref string output)
        {
            // Uses the NeatUpload control's HasFile in place of the file-name check; the remaining
            // rules match the GUID-naming HttpPostedFile overload.
            if (!upFile.HasFile)
            {
                output = "未上传文件！";
                return false;
            }
            if (uploadPath == null)
            {
                output = "未提供上传路径！";
                return false;
            }
            //获取需要上传的文件名及扩展名
            string fileName = upFile.FileName;
            string ext = fileName.LastIndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')) : "";
            //判断文件格式时候正确
            if (allowExts != null)
            {
                if (allowExts.Length == 0)
                {
                    output = "未提供允许上传的文件类型！";
                    return false;
                }
                bool isValid = false;
                for (int i = 0; i < allowExts.Length; i++)
                {
                    if (ext.ToLower() == allowExts[i].ToLower())
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid)
                {
                    output = "上传的文件格式不正确！";
                    return false;
                }
            }
            //判断文件大小是否合法
            if (upFile.ContentLength > allowSize)
            {
                output = "文件大小超过限制！";
                return false;
            }
            //重新生成一个文件名
            fileName = string.Format("{0}{1}", Guid.NewGuid(), ext);
            if (!Directory.Exists(uploadPath))
            {
                Directory.CreateDirectory(uploadPath);
            }
            //上传到服务器上
            string serverFile = uploadPath + fileName;
            // MoveTo with Overwrite moves the control's received file into place instead of
            // copying it from the request.
            upFile.MoveTo(serverFile, Brettle.Web.NeatUpload.MoveToOptions.Overwrite);

            //存入新的文件名

            if (!File.Exists(serverFile))
            {
                output = "文件保存失败！";
                return false;
            }
            output = fileName;
            return true;
        }
        #endregion
        #region 文件输出
        /// <summary>
        /// Applies each setting only when it is supplied, leaving the response's existing values
        /// otherwise. Content-Disposition is always added.
        /// </summary>
        private static void outputSetting(HttpResponse res, bool? isBuffer, Encoding encoding, string charset, string type, string length, string fileName)
        {
            if (isBuffer != null)
            {
                res.Buffer = isBuffer.Value;
            }
            if (encoding != null)
            {
                res.ContentEncoding = encoding;
            }
            if (!string.IsNullOrEmpty(charset))
            {
                res.Charset = charset;
            }
            if (!string.IsNullOrEmpty(type))
            {
                res.ContentType = type;
            }
            if (!string.IsNullOrEmpty(length))
            {
                // Content-Length is added only when the caller passes it as text; otherwise the
                // framework decides how the length is sent.
                res.AppendHeader("Content-Length", length);
            }
            // The file name is URL-encoded as UTF-8, so non-ASCII names are percent-encoded and
            // spaces become "+".
            res.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8));
        }
        private static void outputFileFromString(bool? isBuffer, Encoding encoding, string charset,
            string type, string length, string fileName, string content)
        {
            // Each output helper runs the same sequence: clear the buffer, set the headers, write
            // the body, and end. The headers must be set before the body is written.
            HttpContext.Current.Response.Clear();
            outputSetting(HttpContext.Current.Response, isBuffer, encoding, charset, type, length, fileName);
            HttpContext.Current.Response.Write(content);
            HttpContext.Current.Response.End();
        }
        private static void outputFileFromBinary(bool? isBuffer, Encoding encoding, string charset,
            string type, string length, string fileName, byte[] content)
        {

            HttpContext.Current.Response.Clear();
            outputSetting(HttpContext.Current.Response, isBuffer, encoding, charset, type, length, fileName);
            HttpContext.Current.Response.BinaryWrite(content);
            // Flush pushes the buffered bytes to the client before End stops the request.
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.End();
        }
        private static void outputFileFromFile(bool? isBuffer, Encoding encoding, string charset,
             string type, string length, string fileName, string inputFileName)
        {
            HttpContext.Current.Response.Clear();
            outputSetting(HttpContext.Current.Response, isBuffer, encoding, charset, type, length, fileName);
            // WriteFile sends the file from disk instead of loading it into a byte array here.
            HttpContext.Current.Response.WriteFile(inputFileName);
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// 直接输出文件
        /// </summary>
        public static void OutputFileFromLocal(string filePath, string fileName)
        {
            // Reads the whole file into one byte array and sends it as application/octet-stream
            // under fileName. FileMode.Open throws if filePath does not exist.
            FileStream fs = new FileStream(filePath, FileMode.Open);
            byte[] buffer = new byte[(int)fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            outputFileFromBinary(null, null, "", "application/octet-stream", "", fileName, buffer);
        }

        /// <summary>
        /// 直接输出文件
        /// </summary>
        public static void OutputFileFromUrl(string url, string fileName)
        {
            // url is used as a file-system path: FileInfo supplies the length for Content-Length
            // and the full path for WriteFile.
            FileInfo fi = new FileInfo(url);
            outputFileFromFile(null, null, "", "application/octet-stream", fi.Length.ToString(), fileName, fi.FullName);
        }
        //直接输出文件
        public static void OutputFileFromStr(string content, string contentType, string fileName)
        {
            // Sends the string as a UTF-8 download with the caller's content type.
            outputFileFromString(null, System.Text.Encoding.UTF8, "UTF-8", contentType, "", fileName, content);
        }

        // 导出 Xml 文档的方法
        public static void OutputXmlDoc(string content)
        {
            // The download name is always "XmlDoc", with no extension. Encoding and charset are
            // left at the response defaults.
            outputFileFromString(null, null, null, "text/xml", null, "XmlDoc", content);
        }

        // 导出 Excel 文档的方法
        public static void OutputExcelDoc(string fileName, string content)
        {
            // Uses the same buffered GB2312 Excel headers as the page ExportToExcel overloads, but
            // with fileName used exactly as given.
            outputFileFromString(true, Encoding.GetEncoding("GB2312"), "GB2312", "application/ms-excel", null, fileName, content);
        }
        #endregion
        #region 文件删除
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath">要删除的文件路径和名字</param>
        /// <returns>0：成功    1：路径为空    2：文件不存在    3：删除异常</returns>
        public static int DeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            { return 1; }//异常：文件路径为空
            if (!File.Exists(filePath))
            { return 2; }//异常：文件不存在
            // Any exception from File.Delete, such as a file in use or a missing permission,
            // becomes code 3 instead of propagating.
            try
            {
                File.Delete(filePath);
            }
            catch (Exception)
            {
                return 3;//异常：文件删除异常
            }
            return 0;//成功
        }
        #endregion
        #region 读取文件
        // 读取文件
        public static string ReadFromFile(string filePath)
        {
            string str = "";
            // The text is decoded as GB2312, but this StreamReader constructor still honours a
            // leading byte-order mark and switches encoding when it finds one.
            System.IO.StreamReader sr = new System.IO.StreamReader(filePath, Encoding.GetEncoding("gb2312"));
            str = sr.ReadToEnd();
            sr.Close();
            return str;
        }
        #endregion
        #region 导入操作（excel）
        /// <summary>
        /// 读excel表
        /// </summary>
        /// <param name="path">路径</param>
        public static DataTable GetDataListFromExcel(string path, string fields, string fExt, ref string cueInfo)
        {
            // The Jet 4.0 provider is the default. Only an fExt of exactly ".xlsx", lower-case
            // with the dot, switches to the ACE 12.0 provider.
            string str = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;data source=" + path;
            if (fExt == ".xlsx")
            {
                str = "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=Excel 12.0 XML;Data Source=" + path;
            }

            DataTable dt = null;
            try
            {
                DataSet objds = new DataSet();  //定义存放数据的对象
                // Mono has no OLE DB: its OleDbConnection throws from the constructor and again from the finalizer, which ends the process.
                if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OleDb");
                using (OleDbConnection conn = new OleDbConnection(str))
                {
                    // fields is placed verbatim as the column list, for example "*" or
                    // "[Name],[Age]". Only the worksheet named Sheet1 is read.
                    using (OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT " + fields + " FROM [Sheet1$]", conn))
                    {
                        // Fill loads the rows into a table named "sell", and the first table of
                        // the set is returned directly.
                        myCommand.Fill(objds, "sell");  //数据集名为sell
                        if (objds != null && objds.Tables.Count > 0)
                        {
                            return objds.Tables[0];
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including a missing provider or a missing sheet, appends a message
                // to cueInfo rather than replacing its text. The method then returns null.
                cueInfo += "从Excel读取数据失败!!<br />";
            }
            // dt is never assigned, so reaching this line always returns null.
            return dt;
        }
        #endregion
        //写入文件
        public static bool WriteToFile(string content, string filePath, Encoding encode)
        {
            // result is never changed, so the method returns true or throws.
            bool result = true;
            FileStream fileStream = null;
            StreamWriter streamWriter = null;
            try
            {
                if (!File.Exists(filePath))
                {
                    fileStream = File.Create(filePath);
                }
                else
                {
                    fileStream = File.OpenWrite(filePath);
                    // An existing file is truncated to zero length so that shorter new content
                    // leaves no tail of the old text.
                    fileStream.SetLength(0);
                }
                streamWriter = new StreamWriter(fileStream, encode);
                streamWriter.Write(content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The writer is closed before the stream so its buffered text is flushed into the
                // file first.
                if (streamWriter != null) streamWriter.Close();
                if (fileStream != null) fileStream.Close();
            }
            return result;
        }
    }
}
