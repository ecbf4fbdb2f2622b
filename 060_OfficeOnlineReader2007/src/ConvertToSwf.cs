using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 正式表 book 里的 PDF（Status=9 转好的、Status=10 上传的）用 pdf2swf 转成每页一个 swf，
    /// 文件名为 TempFileName 最后一段 + 页码 + .swf；并生成缩略图 pic.jpg。
    /// 成功后 Status=1，FileCount=页数；失败 Status=2
    /// </summary>
    public class ConvertToSwf
    {
        protected string LogType = "ConvertToSwf";
        protected string TableName = "book";
        // 文库文档在 book_temp 和 book 里各有一行（同一 ID），由 book_temp 的线程转换，book 的线程只转换没有 book_temp 行的文档
        protected string Twin = " and ID not in (select ID from book_temp)";
        private static readonly string Pdf2Swf_Path = ConfigurationSettings.AppSettings["Pdf2Swf_Path"] == null ? "pdf2swf.exe" : ConfigurationSettings.AppSettings["Pdf2Swf_Path"];

        public void DealSwf()
        {
            while (true)
            {
                try
                {
                    IList<FlexPaperInfo> il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(TableName, 10, " (Status=9 or Status=10) and IsOnline=0 and Flag<>1 and FileType not in (6,7,8) " + Twin, " ID asc ");
                    foreach (FlexPaperInfo fpi in il)
                    {
                        try
                        {
                            string realfilename = ConvertCommon.RealFileName(fpi);
                            string extname = realfilename.Substring(realfilename.LastIndexOf(".") + 1).Trim().ToLower();
                            string dir = ConvertCommon.DocDir(fpi);
                            // 非 pdf 文档的 PDF 名与 InitBookPic.DealPic 找的一样
                            string pdffile = Path.Combine(dir, extname == "pdf" ? realfilename : realfilename.ToLower().Replace(extname, "pdf"));
                            string tempfilename = fpi.TempFileName.Substring(fpi.TempFileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                            int pages = ConvertSwf(pdffile, dir, tempfilename);
                            ConvertPic(pdffile, Path.Combine(dir, "pic.jpg"));
                            UpdateInfo(fpi.ID, 1, pages, "pic.jpg");
                            Log.AddWinLog(LogType, "转换SWF成功，ID:" + fpi.ID.ToString(), "共" + pages + "页");
                        }
                        catch (Exception ex)
                        {
                            UpdateInfo(fpi.ID, 2, 0, null);
                            Log.AddWinLog(LogType, "转换SWF失败，ID:" + fpi.ID.ToString(), ex.Message);
                        }
                    }
                }
                catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                Thread.Sleep(10000);
            }
        }

        protected virtual void UpdateInfo(int id, int status, int fileCount, string pictrueUrl)
        {
            FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
            _DocumentTemp.ID = id;
            _DocumentTemp.Status = status;
            if (status == 1)
            {
                _DocumentTemp.FileCount = fileCount;
                _DocumentTemp.PictrueUrl = pictrueUrl;
            }
            HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
        }

        /// <summary>
        /// 页数由 pdfinfo 读出；pdf2swf 写 swfDir 下 swfName1.swf、swfName2.swf……，返回页数
        /// </summary>
        public static int ConvertSwf(string pdfFile, string swfDir, string swfName)
        {
            string info = ConvertCommon.Run("pdfinfo", "\"" + pdfFile + "\"");
            int pages = int.Parse(Regex.Match(info, @"Pages:\s+(\d+)").Groups[1].Value);
            string pdf2swf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Pdf2Swf_Path);
            ConvertCommon.Run(pdf2swf, string.Format("\"{0}\" -o \"{1}\" -f -T 9", pdfFile, Path.Combine(swfDir, swfName + "%.swf")));
            if (!File.Exists(Path.Combine(swfDir, swfName + pages + ".swf"))) throw new Exception("没有生成SWF：" + pdfFile);
            return pages;
        }

        /// <summary>
        /// 第一页的缩略图（最长边150像素），pdftoppm 生成
        /// </summary>
        public static void ConvertPic(string pdfFile, string jpgFile)
        {
            string prefix = jpgFile.Substring(0, jpgFile.LastIndexOf("."));
            ConvertCommon.Run("pdftoppm", string.Format("-jpeg -f 1 -l 1 -scale-to 150 -singlefile \"{0}\" \"{1}\"", pdfFile, prefix));
        }
    }
}
