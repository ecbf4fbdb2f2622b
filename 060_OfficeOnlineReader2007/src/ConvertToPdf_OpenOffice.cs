using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 正式表 book 里等待转换（Status=0）的 office 文档用 OpenOffice(LibreOffice) 转成 PDF，
    /// 成功后 Status=9（等待转 swf），失败 Status=2
    /// </summary>
    public class ConvertToPdf_OpenOffice
    {
        /// <summary>
        /// 处理线程，DealThread.End 由它结束
        /// </summary>
        public Thread m_Thread;
        protected string LogType = "ConvertToPdf";
        protected string TableName = "book";
        // 文库文档在 book_temp 和 book 里各有一行（同一 ID），由 book_temp 的线程转换，book 的线程只转换没有 book_temp 行的文档
        protected string Twin = " and ID not in (select ID from book_temp)";
        private static readonly string OpenOffice_Path = ConfigurationSettings.AppSettings["OpenOffice_Path"] == null ? "soffice" : ConfigurationSettings.AppSettings["OpenOffice_Path"];

        public void DealPdf()
        {
            m_Thread = Thread.CurrentThread;
            while (true)
            {
                try
                {
                    // FileType 1 doc, 3 ppt, 4 xls, 5 txt
                    IList<FlexPaperInfo> il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(TableName, 10, " Status=0 and IsOnline=0 and Flag<>1 and FileType in (1,3,4,5) " + Twin, " ID asc ");
                    foreach (FlexPaperInfo fpi in il)
                    {
                        try
                        {
                            string realfilename = ConvertCommon.RealFileName(fpi);
                            string extname = realfilename.Substring(realfilename.LastIndexOf(".") + 1).Trim().ToLower();
                            string dir = ConvertCommon.DocDir(fpi);
                            ConvertPdf(Path.Combine(dir, realfilename), Path.Combine(dir, realfilename.ToLower().Replace(extname, "pdf")));
                            UpdateStatus(fpi.ID, 9);
                            Log.AddWinLog(LogType, "转换PDF成功，ID:" + fpi.ID.ToString(), "");
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus(fpi.ID, 2);
                            Log.AddWinLog(LogType, "转换PDF失败，ID:" + fpi.ID.ToString(), ex.Message);
                        }
                    }
                }
                catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                Thread.Sleep(10000);
            }
        }

        protected virtual void UpdateStatus(int id, int status)
        {
            FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
            _DocumentTemp.ID = id;
            _DocumentTemp.Status = status;
            HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
        }

        /// <summary>
        /// soffice --headless --convert-to pdf，生成的 PDF 改名为 pdfFile
        /// </summary>
        public static void ConvertPdf(string sourceFile, string pdfFile)
        {
            string outDir = Path.GetDirectoryName(pdfFile);
            // 每个线程用自己的用户目录，两个转换线程才能同时运行 soffice
            string profile = new Uri(Path.Combine(Path.GetTempPath(), "OfficeOnlineReader_" + Thread.CurrentThread.ManagedThreadId)).AbsoluteUri;
            ConvertCommon.Run(OpenOffice_Path, string.Format("--headless --norestore \"-env:UserInstallation={0}\" --convert-to pdf --outdir \"{1}\" \"{2}\"", profile, outDir, sourceFile));
            string made = Path.Combine(outDir, Path.GetFileNameWithoutExtension(sourceFile) + ".pdf");
            if (!File.Exists(made)) throw new Exception("没有生成PDF：" + sourceFile);
            if (made != pdfFile)
            {
                if (File.Exists(pdfFile)) File.Delete(pdfFile);
                File.Move(made, pdfFile);
            }
        }
    }
}
