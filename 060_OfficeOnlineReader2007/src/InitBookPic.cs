/*
 * Runs long-running maintenance loops over document rows in the book and book_temp tables; none
 * has an exit of its own, apart from GetSwfSize returning at once when disabled. Each loop reads
 * rows through HostControler.BaseDalControl or SQLPlus and works on files under a per-row folder
 * built as FileRoot plus TempFileName. It writes results back by ID and logs through
 * Log.AddWinLog. Some loops act only when the current hour matches a fixed or configured hour;
 * others run continuously with a pause between passes. FileRoot and LogType are instance fields
 * that every method reassigns, so each reads whatever value was written last on the same instance.
 */
using System; 
using System.Collections.Generic; 
using System.Text; 
using LogicLayer.Model; 
using System.IO;
using System.Configuration;
using System.Web;
using System.Threading;
using System.Collections;
using System.Data; 
namespace OfficeOnlineReader2007
{
    /// <summary>
    /// Holds no state beyond the four string fields; every public method is an endless loop of its
    /// own, and the rows it reads decide which files it renames, deletes or measures.
    /// </summary>
    public class InitBookPic
    {
        /// <summary>
        /// Starts as the FileRoot app setting and is replaced per row by that row's own FileRoot
        /// when it is non-empty. Paths are formed as FileRoot + TempFileName with no separator
        /// added, so one of the two must supply the trailing backslash.
        /// </summary>
        private string FileRoot = string.Empty;
        /// <summary>
        /// Read from the LogFileRoot setting at the start of several loops.
        /// </summary>
        private string LogFileRoot = string.Empty;
        /// <summary>
        /// Category passed as the first argument to Log.AddWinLog; DealPic keeps the initial value,
        /// while the other methods overwrite it on entry or per section.
        /// </summary>
        private string LogType = "InitBookPic";
        private string waterMarkName = string.Empty;

        #region 处理缩略图
        /// <summary>
        /// 处理缩略图
        /// </summary>
        public void DealPic()
        {
            // Reads the settings once on entry; FileRoot is then reset per row inside the loop.
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];   
            while (true)
            {
                DateTime dt = DateTime.Now;
                // The pass runs only while the clock is in the 01:00 hour.
                if (dt.Hour == 1)
                {
                    try
                    {
                        Log.AddWinLog(LogType, "处理图片程序开始", "");
                        // PicZoom must be present and numeric: a missing key throws on ToString
                        // and a bad number on int.Parse, and both land in the outer catch, which
                        // logs 读取数据失败 and skips the day's pass.
                        int PicZoom = int.Parse(ConfigurationSettings.AppSettings["PicZoom"].ToString());
                        IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                        // Picks rows with filetype outside 6, 7 and 8, Flag not 1, either offline
                        // with status 1 or online, and a filepath longer than 20 characters;
                        // int.MaxValue means no row limit.
                        il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), int.MaxValue, string.Format(" filetype not in (6,7,8) and    Flag<>1 and ((isonline = 0 or isonline is null) and status = 1 or isonline = 1) and len(filepath)>20"), "");
                        foreach (FlexPaperInfo fpi in il)
                        {
                            try
                            {
                                // A row-level FileRoot overrides the configured one, so files may
                                // live under different roots per document.
                                if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                // FilePath is stored in EncryptDES form when IsCompress is
                                // non-zero, as CompressionFile writes it, so it is passed through
                                // DecryptDES; rows with IsCompress 0 use the column as it stands.
                                string realfilename = HostControler.RijndaelHelper.DecryptDES(fpi.FilePath);
                                if (fpi.IsCompress == 0) realfilename = fpi.FilePath;
                                // The extension is the text after the last dot, trimmed and
                                // lower-cased: "report.Docx " gives "docx". With no dot,
                                // LastIndexOf returns -1 and the whole name is used.
                                string extname = realfilename.Substring(realfilename.LastIndexOf(".") + 1).Trim().ToLower();
                                string oldFileRoot = FileRoot + fpi.TempFileName + "\\" + realfilename;
                                // The sibling PDF is found by replacing the extension text in the
                                // lower-cased name with pdf, e.g. "report.docx" becomes
                                // "report.pdf".
                                string oldFileRootPDFFile = FileRoot + fpi.TempFileName + "\\" + realfilename.ToLower().Replace(extname, "pdf");
                                string nowFileRoot = FileRoot + fpi.TempFileName + "\\" + fpi.FileSize.ToString() + ".pdf";
                                // The original file is renamed to its FileSize plus the extension,
                                // e.g. size 20480 and extension docx give "20480.docx" in the same
                                // folder.
                                string nowFileRootOriginalFile = FileRoot + fpi.TempFileName + "\\" + fpi.FileSize.ToString() + "." + extname;
                                string oldFileRoot2 = FileRoot + fpi.TempFileName + "\\" + fpi.PictrueUrl;
                                string nowFileRoot2 = FileRoot + fpi.TempFileName + "\\pic.jpg";
                                // Folder named after the row ID inside the document folder,
                                // removed below for archive documents.
                                string decompressFile = FileRoot + fpi.TempFileName + "\\" + fpi.ID;// 解压的文件夹，如果存在的话，删除之
                                // Update object carrying only the ID plus whichever of FilePath
                                // and PictrueUrl are set further down.
                                FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                _DocumentTemp.ID = fpi.ID;
                                if (File.Exists(oldFileRoot))
                                {
                                    // File.Move throws if the target name already exists, which
                                    // sends the row to the per-row catch before its update is
                                    // written.
                                    File.Move(oldFileRoot, nowFileRootOriginalFile);
                                    // The new name is stored in the same form as before: plain
                                    // when IsCompress is 0, otherwise through EncryptDES, so later
                                    // DecryptDES reads still work.
                                    _DocumentTemp.FilePath = fpi.IsCompress == 0 ? fpi.FileSize.ToString() + "." + extname : HostControler.RijndaelHelper.EncryptDES(fpi.FileSize.ToString() + "." + extname);
                                }
                                if (File.Exists(oldFileRootPDFFile))
                                {
                                    // A PDF beside a non-PDF original is deleted; when the
                                    // original itself is a PDF it is kept, because it is then the
                                    // file just renamed above.
                                    if (extname != "pdf") File.Delete(oldFileRootPDFFile);
                                }
                                // The TempFileName length test keeps short or empty folder names
                                // from reaching the recursive delete. The rar and zip test is a
                                // substring match anywhere in the decoded name, not an extension
                                // check.
                                if (fpi.TempFileName.Length > 40 && (realfilename.ToLower().IndexOf("rar") > -1 || realfilename.ToLower().IndexOf("zip") > -1))
                                {
                                    try
                                    {
                                        if (Directory.Exists(decompressFile))
                                        {
                                            Directory.Delete(decompressFile, true);
                                        }
                                    }
                                    catch (Exception ex) { Log.AddWinLog(LogType, "删除解压缩文件夹失败，ID:" + fpi.ID.ToString(), ex.Message); continue; }
                                }
                                if (File.Exists(oldFileRoot2))
                                {
                                    // The preview picture is renamed to pic.jpg in the same
                                    // folder, and PictrueUrl is set to match.
                                    File.Move(oldFileRoot2, nowFileRoot2);
                                    _DocumentTemp.PictrueUrl = "pic.jpg";
                                }                              
                                // Runs whether or not any file was found; the object may then
                                // carry only the ID.
                                HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                            }
                            catch (Exception ex)
                            {
                                // A failure on one row is logged and the loop moves on, so a
                                // single bad file does not stop the batch.
                                Log.AddWinLog(LogType, "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                            }
                        }
                        // The count is the number of rows read, not the number actually renamed.
                        Log.AddWinLog(LogType, "处理图片程序完成，共计压缩" + il.Count.ToString(), "");
                    }
                    catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }

                }
                // Checks are 3600000 ms (one hour) apart, so at most one check falls inside the
                // 01:00 hour.
                Thread.Sleep(3600000);
            }
        }
        #endregion

        /// <summary>
        /// 删除小于等于book的文件,2圈保险机制
        /// </summary>
        public void DeleteNoValidBook()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            // The hour is compared as text against dt.Hour.ToString(), which has no leading zero:
            // "3" matches 03:00 but "03" never matches. The default is "3" when the key is absent.
            string DeleteFileDealHour = ConfigurationSettings.AppSettings["DeleteFileDealHour"] == null ? "3" : ConfigurationSettings.AppSettings["DeleteFileDealHour"];
            // Overwrites the shared LogType field, so any later log written under LogType on this
            // instance uses this category.
            LogType = "清除已删除文档文件";
            while (true)
            {
                DateTime dt = DateTime.Now;

                // Checks run about 36 seconds apart, so the pass repeats many times during the
                // configured hour.
                if (dt.Hour.ToString() == DeleteFileDealHour)
                {
                    try
                    {
                        Log.AddWinLog(LogType, "处理程序开始", "");
                        IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                        // First batch: up to 1000 book_temp rows flagged 1, reading only ID,
                        // FileRoot and TempFileName.
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileRoot,TempFileName", 1000, string.Format("flag=1"), "");
                        // Rows are deleted as they are handled, so re-querying the first 1000 with
                        // flag=1 moves through the table; when a batch deletes nothing the loop
                        // stops and the remaining rows wait for the next pass.
                        while (il.Count > 0)
                        {
                            int deleted = 0;
                            foreach (FlexPaperInfo fpi in il)
                            {
                                try
                                {
                                    if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                    else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                    string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  
                                    // Only folders whose TempFileName is longer than 40 characters
                                    // are removed, so an empty or short value never makes the
                                    // recursive delete hit FileRoot itself or a shallow folder.
                                    if (fpi.TempFileName.Length > 40)
                                    {
                                        if (System.IO.Directory.Exists(ParentDir))
                                        {
                                            System.IO.Directory.Delete(ParentDir, true);
                                        }
                                    }   
                                    System.Text.StringBuilder sql = new System.Text.StringBuilder();
                                    // The book_temp row is deleted even when the length test above
                                    // skipped the folder delete, so its folder is not revisited
                                    // through this table.
                                    sql.AppendFormat(@" 
                                    delete Book_temp where ID  ={0} 
                                    ", fpi.ID);
                                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
                                    // Counts only rows whose folder step and row delete both
                                    // succeeded; this drives the stop test below.
                                    deleted++;
                                }
                                catch (Exception ex)
                                {
                                    // Uses its own log category so per-row failures can be told
                                    // apart from the pass-level entries.
                                    Log.AddWinLog("清除已删除文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                                }
                            }
                            il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileRoot,TempFileName", 1000, string.Format("flag=1 "), "");
                            if (deleted == 0) break;
                        }
                        // Second stage over the book table with no row limit: folders are removed
                        // but the rows stay, so the same rows are read again on every pass in the
                        // configured hour.
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,FileRoot,TempFileName", int.MaxValue, string.Format("flag=1"), "");
                        if (il.Count > 0)
                        {
                            foreach (FlexPaperInfo fpi in il)
                            {
                                try
                                {
                                    if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                    else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                    string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  
                                    if (fpi.TempFileName.Length > 40)
                                    {
                                        if (System.IO.Directory.Exists(ParentDir))
                                        {
                                            System.IO.Directory.Delete(ParentDir, true);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.AddWinLog("清除已删除文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                                }
                            }
                        }
                        // The number logged is the size of the book-table list from the second
                        // stage.
                        Log.AddWinLog(LogType, "处理程序完成，共计删除" + il.Count.ToString() + "条", "");
                        // Adds to the 36000 ms sleep below, so after a pass roughly 72 seconds
                        // pass before the hour is checked again.
                        Thread.Sleep(36000);
                    }
                    catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }

                }
                Thread.Sleep(36000);
            }
        }

        /// <summary>
        /// 删除小于等于book的文件
        /// </summary>
        public void DeleteNoValidBook2()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            // Same hour rule as DeleteNoValidBook: compared as text, no leading zero, default "3".
            string DeleteFileDealHour = ConfigurationSettings.AppSettings["DeleteFileDealHour"] == null ? "3" : ConfigurationSettings.AppSettings["DeleteFileDealHour"];
            LogType = "清除已删除文档文件";
            while (true)
            {
                DateTime dt = DateTime.Now;
               
                if (dt.Hour.ToString() == DeleteFileDealHour)
                {
                    try
                    {
                        Log.AddWinLog(LogType, "处理程序开始", "");
                        IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileRoot,TempFileName", 1000, string.Format("flag=1"), "");
                        // Same batched delete of book_temp rows flagged 1 as in DeleteNoValidBook,
                        // stopping when a batch deletes nothing.
                        while (il.Count > 0)
                        {
                            int deleted = 0;
                            foreach (FlexPaperInfo fpi in il)
                            {
                                try
                                {
                                    if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                    else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                    string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  
                                    // The 40-character guard keeps short or empty TempFileName
                                    // values from turning the recursive delete onto FileRoot.
                                    if (fpi.TempFileName.Length > 40)
                                    {
                                        if (System.IO.Directory.Exists(ParentDir))
                                        {
                                            System.IO.Directory.Delete(ParentDir, true);
                                        }
                                    }
                                    System.Text.StringBuilder sql = new System.Text.StringBuilder();
                                    sql.AppendFormat(@" 
                                    delete Book_temp where ID  ={0} 
                                    ", fpi.ID);
                                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
                                    deleted++;
                                }
                                catch (Exception ex)
                                {
                                    Log.AddWinLog("清除已删除文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                                }
                            }
                            il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileRoot,TempFileName", 1000, string.Format("flag=1 "), "");
                            // If every row of a batch fails, the same rows would come back, so the
                            // loop stops instead of spinning.
                            if (deleted == 0) break;
                        }
                        // Book rows flagged 1 have their folders removed here; the rows themselves
                        // are left for the stored procedure below.
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,FileRoot,TempFileName", int.MaxValue, string.Format("flag=1"), "");
                        if (il.Count > 0)
                        {
                            foreach (FlexPaperInfo fpi in il)
                            {
                                try
                                {
                                    if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                    else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                    string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  
                                    if (fpi.TempFileName.Length > 40)
                                    {
                                        if (System.IO.Directory.Exists(ParentDir))
                                        {
                                            System.IO.Directory.Delete(ParentDir, true);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.AddWinLog("清除已删除文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                                }
                            }
                            // Pro_DeleteBook runs once per pass, after the folder loop, and only
                            // when at least one flagged book row was read; its effect on the table
                            // is outside this code.
                            System.Text.StringBuilder sql = new System.Text.StringBuilder();
                            sql.AppendFormat(@" 
                                    exec Pro_DeleteBook");
                            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
                        }
                        Log.AddWinLog(LogType, "处理程序完成，共计删除" + il.Count.ToString() + "条", "");
                        Thread.Sleep(36000);
                    }
                    catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                }
                Thread.Sleep(36000);
            }
        }

        /// <summary>
        /// 分析关键词
        /// </summary>
        public void DealBookKeywords()
        {
            // Sets LogType for the whole method; this loop has no hour gate and runs around the
            // clock.
            LogType = "DealKeywords";
            while (true)
            {
                try
                {
                    Log.AddWinLog(LogType, "处理程序开始", "");
                    int num = 0;
                    IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                    // Selects up to 1000 book_temp rows with flag 0, -2 or 5 whose keywords are
                    // null or empty, reading only ID and FileName.
                    il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileName", 1000, string.Format("(flag=0 or flag = -2 or flag = 5) and (keywords is null or keywords='')"), "");                    
                    // Rows whose keyword lookup returns empty or fails keep matching the query, so
                    // this loop repeats them while each batch fills at least one row.
                    while (il.Count > 0)                
                    {
                        // Counts rows that actually got non-empty keywords; num below counts every
                        // successful update, empty or not.
                        int filled = 0;
                        foreach (FlexPaperInfo fpi in il)
                        {
                            try
                            {
                                FlexPaperInfo_Temp _DocumentTemp = new FlexPaperInfo_Temp();
                                _DocumentTemp.ID = fpi.ID;
                                // Keywords come from the file name alone; a new helper instance is
                                // created per row.
                                _DocumentTemp.KeyWords = new BaiduSuggestionUtil().GetKeyWords(fpi.FileName);
                                // Written even when the result is empty, in which case the row
                                // keeps matching the selection.
                                HostControler.BaseDalControl.Update<FlexPaperInfo_Temp>(_DocumentTemp);
                                if (!string.IsNullOrEmpty(_DocumentTemp.KeyWords)) filled++;
                                num++;
                            }
                            catch (Exception e)
                            {
                                Log.AddWinLog("DealKeywords_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), e.Message);
                            }
                        }
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FileName", 1000, string.Format("(flag=0 or flag = -2 or flag = 5) and (keywords is null or keywords='')"), "");
                        if (filled == 0) break;
                    }
                    // num includes rows updated with empty keywords, so it can exceed the number
                    // actually filled.
                    Log.AddWinLog(LogType, "处理程序完成，共计处理" + num.ToString() + "条", "");
                    // Pauses 10000 ms (ten seconds) between full passes.
                    Thread.Sleep(10000);
                }
                catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
            }
        }

        /// <summary>
        /// 删除垃圾文件，发布后的文档的路径已经无，文件不存在，都会删除
        /// </summary>
        public void DeleteNoUseFile()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            LogType = "DeleteNoUseFile";
            while (true)
            {
                DateTime dt = DateTime.Now; 
                // Runs only in the 02:00 hour; with one-hour sleeps at most one check falls inside
                // that hour.
                if (dt.Hour == 2)
                {
                    try
                    {
                        Log.AddWinLog(LogType, "处理程序开始", "");
                        IList<FlexPaperInfo> il = new List<FlexPaperInfo>();

                        il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), int.MaxValue,
                             string.Format(" filetype not in (6,7,8) and   Flag=0 and ((isonline = 0 and (status = 1 or status = 2)) or isonline = 1) and CreateDate > '" + DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd") + "' "), "");
                        foreach (FlexPaperInfo fpi in il)
                        {
                            try
                            {
                                // Header for the per-row log text; file deletions are appended,
                                // and the length test below decides whether it is logged.
                                string mess = string.Format("文件ID：" + fpi.ID.ToString() + "\n");
                                if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                                else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                                string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  

                                // Name of the file that must be kept: DecryptDES form unless
                                // IsCompress is 0, as in DealPic.
                                string minfilename = HostControler.RijndaelHelper.DecryptDES(fpi.FilePath);
                                if (fpi.IsCompress == 0) minfilename = fpi.FilePath;

                                // Lists only the top level of the folder; a missing folder throws
                                // and the row is logged under 删除文件错误.
                                string[] strarrFileName = Directory.GetFiles(ParentDir);        //获取所有文件文件名（带后缀）        
                                foreach (string file in strarrFileName)
                                {
                                    string fileExtName = file.Substring(file.LastIndexOf(".") + 1).Trim().ToLower();
                                    if (fileExtName == "swf")
                                    {
                                        // An offline document with status 1 keeps all its swf
                                        // files.
                                        if (fpi.Status == 1 && fpi.IsOnline == 0) continue;
                                        // Since && binds tighter than ||, swf files are deleted
                                        // when the row is offline with status 2, or online, and
                                        // only when the kept file name does not itself contain
                                        // .swf.
                                        if ((fpi.Status == 2 && fpi.IsOnline == 0 || fpi.IsOnline == 1) && minfilename.ToLower().IndexOf(".swf") == -1)
                                        {
                                            try
                                            {
                                                System.IO.File.Delete(file);
                                                mess += string.Format("被删除的文件地址：" + file + "\n");
                                            }
                                            catch { }
                                        }
                                    }
                                    else if (fileExtName == "pdf")
                                    {
                                        // Any PDF whose full path does not contain the kept file
                                        // name is deleted: with "20480.pdf" kept, "...\\20480.pdf"
                                        // stays and "...\\old.pdf" goes. When the kept file is
                                        // "20480.docx", no PDF path contains it, so every PDF in
                                        // the folder is deleted.
                                        if (file.ToLower().IndexOf(minfilename.ToLower()) == -1)
                                        {
                                            try
                                            {
                                                System.IO.File.Delete(file);
                                                mess += string.Format("被删除的文件地址：" + file + "\n");
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                // The header is 文件ID： (5 characters) plus the ID and a newline, 11
                                // characters for ID 12345. One appended deletion line of 9 prefix
                                // characters, path and newline passes 30 whenever the path is
                                // longer than nine characters.
                                if (mess.Length > 30) Log.AddWinLog(LogType, "删除垃圾文件成功，ID:" + fpi.ID.ToString(), mess);
                            }
                            catch (Exception ex)
                            {
                                Log.AddWinLog(LogType, "删除文件错误，ID:" + fpi.ID.ToString(), ex.Message);
                            }
                        }
                        // Reports rows examined, not files deleted.
                        Log.AddWinLog(LogType, "处理程序完成，共计处理" + il.Count.ToString(), "");
                    }
                    catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                }
                Thread.Sleep(3600000);
            }
        }

       
        /// <summary>
        /// 文件压缩
        /// </summary>
        public void CompressionFile()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            // No hour gate: each pass runs as soon as the previous sleeps end.
            LogType = "CompressionFile";
            while (true)
            {
                try
                {
                    Log.AddWinLog(LogType, "处理程序开始", "");
                    int num = 0;
                    IList<FlexPaperInfo> il = new List<FlexPaperInfo>();

                    // Filtering on IsCompress 0 or null, then setting it to 1, moves rows out of
                    // the query, so each batch of 1000 is new; a batch in which no update succeeds
                    // ends the loop.
                    il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FilePath", 1000, string.Format("(IsCompress is null or IsCompress = 0) and ( flag = 0 or flag = -2)"), @"ID desc");
                    while (il.Count > 0)
                    {
                        int before = num;
                        foreach (FlexPaperInfo fpi in il)
                        {
                            try
                            {
                                FlexPaperInfo_Temp _DocumentTemp = new FlexPaperInfo_Temp();
                                _DocumentTemp.ID = fpi.ID;
                                // Setting IsCompress to 1 together with the EncryptDES path is
                                // what lets DealPic, DeleteNoUseFile and CreateSiteMap choose
                                // DecryptDES when reading FilePath.
                                _DocumentTemp.IsCompress = 1;
                                // fpi.FilePath is the stored column as read, since these rows have
                                // IsCompress null or 0.
                                _DocumentTemp.FilePath = HostControler.RijndaelHelper.EncryptDES(fpi.FilePath);
                                HostControler.BaseDalControl.Update<FlexPaperInfo_Temp>(_DocumentTemp);
                                num++;
                            }
                            catch (Exception ex)
                            {
                                Log.AddWinLog("加密文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                            }
                        }
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book_temp", "ID,FilePath", 1000, string.Format("(IsCompress is null or IsCompress = 0) and ( flag = 0 or flag = -2)"), @"ID desc");
                        if (num == before) break;
                    }
                    // Second stage applies the same update to the book table through FlexPaperInfo
                    // instead of FlexPaperInfo_Temp.
                    il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,FilePath", 1000, string.Format("(IsCompress is null or IsCompress = 0) and ( flag = 0 or flag = -2)"), @"ID desc");

                    while (il.Count > 0)
                    {
                        // num carries over from the first stage, so the stop test compares against
                        // its value at the start of each batch.
                        int before = num;
                        foreach (FlexPaperInfo fpi in il)
                        {
                            try
                            {
                                FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                _DocumentTemp.ID = fpi.ID;
                                _DocumentTemp.IsCompress = 1;
                                _DocumentTemp.FilePath = HostControler.RijndaelHelper.EncryptDES(fpi.FilePath);
                                HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                                num++;
                            }
                            catch (Exception ex)
                            {
                                Log.AddWinLog("加密文档文件_失败", "单条保存数据发生错误，ID:" + fpi.ID.ToString(), ex.Message);
                            }
                        }
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,FilePath", 1000, string.Format("(IsCompress is null or IsCompress = 0) and ( flag = 0 or flag = -2)"), @"ID desc");
                        if (num == before) break;
                    }
                    // The count logged is of the last batch, not the total; the real
                    // total is in num.
                    Log.AddWinLog(LogType, "处理程序完成，共计删除" + il.Count.ToString() + "条", "");
                    Thread.Sleep(36000);
                }
                catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                // The sleep here follows the 36000 ms pause above, so each pass is separated by
                // both.
                Thread.Sleep(603600000);
            }
        }
        /// <summary>
        /// 补全图片宽度
        /// </summary>
        public void GetSwfSize()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            // The key defaults to "0" when missing, and "0" returns at once, so this method runs
            // only when Is_DealswfSize is set to some other value.
            string Is_DealswfSize = ConfigurationSettings.AppSettings["Is_DealswfSize"] == null ? "0" : ConfigurationSettings.AppSettings["Is_DealswfSize"];
            LogType = "GetSwfSize";
            if (Is_DealswfSize == "0") return;
            while (true)
            {
                try
                {
                    Log.AddWinLog(LogType, "处理程序开始", "");
                    IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                    // Selects offline status 1 rows with Flag 0 or -2, width null or 0, a filepath
                    // not ending in .swf and filetype outside 6, 7 and 8; no row limit.
                    il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(new FlexPaperInfo(), int.MaxValue, string.Format("  (Flag = 0 or Flag = -2) and  isonline = 0 and (width is null or width = 0) and status = 1 and filepath not like '%.swf' and  filetype not in (6,7,8)   "), "");          
                    foreach (FlexPaperInfo fpi in il)
                    {
                        try
                        {
                            if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                            else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                           
                            // The last segment of TempFileName names the per-page files:
                            // "2016\\abc" gives "abc". Without a backslash, LastIndexOf returns -1
                            // and the whole value is used.
                            string tempfilename = fpi.TempFileName.Substring(fpi.TempFileName.LastIndexOf(@"\") + 1);

                            // For TempFileName "2016\\abc" the first page is FileRoot +
                            // "2016\\abc\\abc1.swf".
                            string pageswffilepath = FileRoot + fpi.TempFileName + "\\" + tempfilename + "1.swf";


                            if (!File.Exists(pageswffilepath))
                            {
                                FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                _DocumentTemp.ID = fpi.ID;
                                // Width and Height of -1 take the row out of the width null or 0
                                // selection, so a document with no first page is not tried again
                                // on later passes.
                                _DocumentTemp.Width = -1;
                                _DocumentTemp.Height = -1;
                                HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                                Log.AddWinLog(LogType, "处理文件失败！文件不存在。ID:" + fpi.ID.ToString(), "");                                
                                continue;
                            }
                            try 
                            {
                                // FlashInfo2 is tried first; any exception falls through to
                                // FlashInfo on the same file.
                                FlashInfo2 fi = new FlashInfo2(pageswffilepath);                                
                                FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                _DocumentTemp.ID = fpi.ID;
                                _DocumentTemp.Width = fi.Width;
                                _DocumentTemp.Height = fi.Height;
                                HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                                Log.AddWinLog(LogType, "处理文件成功，ID:" + fpi.ID.ToString(), "");
                            }
                            catch(Exception ex)
                            {
                                Log.AddWinLog(LogType, "处理文件第一种方式失败，切换至另一种方式，ID:" + fpi.ID.ToString(), ex.Message);
                                try
                                {
                                    FlashInfo fi = new FlashInfo(pageswffilepath);
                                    FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                    _DocumentTemp.ID = fpi.ID;
                                    _DocumentTemp.Width = fi.Width;
                                    _DocumentTemp.Height = fi.Height;
                                    HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                                    Log.AddWinLog(LogType, "处理文件成功，ID:" + fpi.ID.ToString(), "");
                                }
                                catch (Exception ex2)
                                {
                                    // When both readers fail, the row is marked -1 so it is no
                                    // longer selected.
                                    FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                    _DocumentTemp.ID = fpi.ID;
                                    _DocumentTemp.Width = -1;
                                    _DocumentTemp.Height = -1;
                                    HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                                    Log.AddWinLog(LogType, "处理文件失败，ID:" + fpi.ID.ToString(), ex2.Message);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Any other failure also marks the row -1. If this update itself
                            // throws, the exception leaves the foreach and the outer catch ends
                            // the pass.
                            FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                            _DocumentTemp.ID = fpi.ID;
                            _DocumentTemp.Width = -1;
                            _DocumentTemp.Height = -1;
                            HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                            Log.AddWinLog(LogType, "处理文件错误，ID:" + fpi.ID.ToString(), ex.Message);
                        }
                    }
                    Log.AddWinLog(LogType, "处理程序完成，共计处理" + il.Count.ToString(), "");
                }
                catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                // Waits 600000 ms (ten minutes) between passes.
                Thread.Sleep(600000);
            }
        }


        /// <summary>
        /// 波动限制暂时加的一个措施
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        protected string EncryptID(string ID)
        {
            // The output of Common.Text.Encrypt.Encode is URL-encoded so it can be placed in a
            // query string or path.
            string encryString = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
            return encryString;
        }
        /// <summary>
        /// 波动限制暂时加的一个措施
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        protected string EncryptID(object ID)
        {
            // Same as the string overload after ToString; a null ID throws NullReferenceException.
            string encryString = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString()));
            return encryString;
        }

        /// <summary>
        /// Builds sitemap URL lists per host at a configured hour, and at a second configured hour
        /// checks archive documents for missing files.
        /// </summary>
        public void CreateSiteMap()
        {
            FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
            LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"];
            // The SiteMapWebSiteList key is required: a missing key makes Trim throw before the
            // loop starts, ending the method.
            string SiteMapWebSiteList = ConfigurationSettings.AppSettings["SiteMapWebSiteList"].Trim();
            // Defaults to 1 when the key is missing or not a number.
            int SiteMapDealHour = 1; try { SiteMapDealHour = int.Parse(ConfigurationSettings.AppSettings["SiteMapDealHour"].Trim()); }
            catch { }
            // Defaults to -1, which no value of DateTime.Hour (0 to 23) matches, so the archive
            // check is off unless the key is set.
            int SiteMapDealHour2 = -1; try { SiteMapDealHour2 = int.Parse(ConfigurationSettings.AppSettings["SiteMapDealHour2"].Trim()); }
            catch { }
            while (true)
            {
                #region 2017.06.07这之前删除了文件没删数据库里记录的逻辑，重写
                DateTime dt = DateTime.Now;
                if (dt.Hour == SiteMapDealHour2)
                {
                    IList<FlexPaperInfo> il = new List<FlexPaperInfo>();
                    try
                    {
                        // Reads Flag 0 rows with filetype 12 in ID order; if the read fails, il
                        // stays an empty list and the check logs zero missing files.
                        il = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "IsCompress,id,TempFileName,FileRoot,FilePath", int.MaxValue, string.Format(" Flag=0 and  filetype = 12 "), @"ID asc");
                    }
                    catch (Exception ex) { Log.AddWinLog("rar检查", "读取数据失败", ex.Message); }
                    Log.AddWinLog("rar检查", "开始检查", "");
                    string totalstr = "";
                    int totalcount = 0;
                    foreach (FlexPaperInfo fpi in il)
                    {
                        try
                        {
                            string mess = string.Format("文件ID：" + fpi.ID.ToString() + "\n");
                            if (fpi.FileRoot != null && fpi.FileRoot != "") FileRoot = fpi.FileRoot;
                            else FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
                            string ParentDir = FileRoot + fpi.TempFileName;      //第1级目录绝对路径  
                            string minfilename = HostControler.RijndaelHelper.DecryptDES(fpi.FilePath);
                            if (fpi.IsCompress == 0) minfilename = fpi.FilePath;
                            // A document is counted as missing when its stored file name, decoded
                            // as in the other loops, is absent from its folder.
                            if (!File.Exists(ParentDir +"\\" + minfilename))
                            {
                                // IDs are collected as a comma list with a trailing comma, e.g.
                                // "12,57,".
                                totalstr = totalstr + fpi.ID + ",";
                                totalcount++;
                            }
                        }
                        catch(Exception e) { }
                     }
                    Log.AddWinLog("rar检查", "检查完成,共"+totalcount+"文件被误删除。", "具体文件ID：" + totalstr);

                }
                #endregion

                dt = DateTime.Now;
                if (dt.Hour == SiteMapDealHour)
                {
                    // Hosts are separated by semicolons: "a.com;b.com" gives two hosts. A trailing
                    // semicolon yields an empty host, for which no URLs are built, yet the sitemap
                    // writers are still called with an empty list.
                    string[] hosts = SiteMapWebSiteList.Split(';');
                    foreach (string host in hosts)
                    {
                        // One list per host, shared by all four sections, so each section's logged
                        // count is cumulative: the task count includes the book URLs.
                        List<string> siteMaps = new List<string>();

                        #region book
                        try
                        {
                            LogType = "CreateSiteMap_book";
                            Log.AddWinLog(LogType, "处理程序开始", "");
                            DataTable dtfs = new DataTable();
                            string sql = "";
                            int maxid = 0;
                            sql = @"select max(id) as maxid from book where flag = 0 and (status = 1 or isonline = 1)";
                            try
                            {
                                // Any failure to read or parse the maximum leaves maxid at 0, and
                                // the book section then adds nothing.
                                maxid = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder().Append(sql)).ToString());
                            }
                            catch { }
                            if (maxid > 0)
                            {
                                // IDs are fetched in windows of 10000: for maxid 25000 the windows
                                // start at 1, 10001 and 20001, each covering id >= i and < i +
                                // 10000.
                                for (int i = 1; i <= maxid; i += 10000)
                                {
                                    sql = string.Format(@"select id from book where flag = 0 and (status = 1 or isonline = 1) and id >= {0} and id < {1}", i, i + 10000);
                                    dtfs = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                                    // The queries run even for an empty host; only URL building is
                                    // skipped.
                                    if (host != string.Empty)
                                    {
                                        foreach (DataRow row in dtfs.Rows)
                                        {
                                            // Each book ID contributes three URLs, with p-, d- and
                                            // fd- prefixes.
                                            siteMaps.Add(string.Format("http://{0}/p-{1}.html", host, row[0].ToString()));
                                            siteMaps.Add(string.Format("http://{0}/d-{1}.html", host, row[0].ToString()));
                                            siteMaps.Add(string.Format("http://{0}/fd-{1}.html", host, row[0].ToString()));
                                        }
                                    }
                                }
                            }

                            Log.AddWinLog(LogType, "处理程序完成，共计处理" + siteMaps.Count.ToString(), "");
                        }
                        catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                        #endregion

                        #region task
                        try
                        {
                            // LogType is reassigned per section, so later logs under the field use
                            // the last section's name.
                            LogType = "CreateSiteMap_task";
                            Log.AddWinLog(LogType, "处理程序开始", "");
                            DataTable dtfs = new DataTable();
                            string sql = "";

                            sql = @"select newsid from newsview where newsflag = 0 and type = 1";
                            dtfs = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                            if (host != string.Empty)
                            {
                                foreach (DataRow row in dtfs.Rows)
                                {
                                    // Rows of newsview with type 1 give t- URLs; type 0 rows below
                                    // give i- URLs.
                                    siteMaps.Add(string.Format("http://{0}/t-{1}.html", host, row[0].ToString()));
                                }
                            }


                            Log.AddWinLog(LogType, "处理程序完成，共计处理" + siteMaps.Count.ToString(), "");
                        }
                        catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }

                        #endregion

                        #region 资讯
                        try
                        {
                            LogType = "CreateSiteMap_news";
                            Log.AddWinLog(LogType, "处理程序开始", "");
                            DataTable dtfs = new DataTable();
                            string sql = "";

                            sql = @"select newsid from newsview where newsflag = 0 and type = 0";
                            dtfs = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                            if (host != string.Empty)
                            {
                                foreach (DataRow row in dtfs.Rows)
                                {
                                    siteMaps.Add(string.Format("http://{0}/i-{1}.html", host, row[0].ToString()));
                                }
                            }


                            Log.AddWinLog(LogType, "处理程序完成，共计处理" + siteMaps.Count.ToString(), "");
                        }
                        catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                        #endregion

                        #region 群
                        try
                        {
                            LogType = "CreateSiteMap_group";
                            Log.AddWinLog(LogType, "处理程序开始", "");
                            DataTable dtfs = new DataTable();
                            string sql = "";

                            // Every BookGroup row with flag 0 gives one g- URL.
                            sql = @"select id from BookGroup where flag = 0";
                            dtfs = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                            if (host != string.Empty)
                            {
                                foreach (DataRow row in dtfs.Rows)
                                {
                                    siteMaps.Add(string.Format("http://{0}/g-{1}.html", host, row[0].ToString()));
                                }
                            }


                            Log.AddWinLog(LogType, "处理程序完成，共计处理" + siteMaps.Count.ToString(), "");
                        }
                        catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                        #endregion

                        // Both writers receive the same list, host and "book" argument; they run
                        // even when a section above failed and added nothing.
                        OfficeOnlineReader2007.SiteMap.CreateSiteMapTxt.Instance.createSiteXml(siteMaps, host, "book");
                        OfficeOnlineReader2007.SiteMap.CreateSiteMapTxt.Instance.createSiteXml_google(siteMaps, host, "book");
                    }


                }
                // Checks every hour, so each configured hour is acted on at most once per day.
                Thread.Sleep(3600000);
            }
            
        }


      
    }
}
