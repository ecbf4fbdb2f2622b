using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 压缩包（FileType=12，Status=0）解压到文档目录下以 ID 命名的文件夹，
    /// 把其中的目录和文件写入 BookZipMulu（NodeCode 每级5位），成功后 Status=1，失败 Status=2
    /// </summary>
    public class ConvertToRARMulu
    {
        private string LogType = "ConvertToRARMulu";

        public void DealRAR()
        {
            while (true)
            {
                foreach (string tablename in new string[] { "book_temp", "book" })
                {
                    try
                    {
                        IList<FlexPaperInfo> il = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>(tablename, 10, " Status=0 and Flag<>1 and FileType=12 ", " ID asc ");
                        foreach (FlexPaperInfo fpi in il)
                        {
                            int status = 1;
                            try
                            {
                                string realfilename = ConvertCommon.RealFileName(fpi);
                                string dir = ConvertCommon.DocDir(fpi);
                                IList<BookZipMuluInfo> mulu = GetMulu(Path.Combine(dir, realfilename), Path.Combine(dir, fpi.ID.ToString()), fpi.ID);
                                if (mulu.Count > 0) HostControler.BaseDalControl.Inserts<BookZipMuluInfo>(mulu);
                                Log.AddWinLog(LogType, "处理压缩包成功，ID:" + fpi.ID.ToString(), "共" + mulu.Count + "项");
                            }
                            catch (Exception ex)
                            {
                                status = 2;
                                Log.AddWinLog(LogType, "处理压缩包失败，ID:" + fpi.ID.ToString(), ex.Message);
                            }
                            if (tablename == "book")
                            {
                                FlexPaperInfo _DocumentTemp = new FlexPaperInfo();
                                _DocumentTemp.ID = fpi.ID;
                                _DocumentTemp.Status = status;
                                HostControler.BaseDalControl.Update<FlexPaperInfo>(_DocumentTemp);
                            }
                            else
                            {
                                FlexPaperInfo_Temp _DocumentTemp = new FlexPaperInfo_Temp();
                                _DocumentTemp.ID = fpi.ID;
                                _DocumentTemp.Status = status;
                                HostControler.BaseDalControl.Update<FlexPaperInfo_Temp>(_DocumentTemp);
                            }
                        }
                    }
                    catch (Exception ex) { Log.AddWinLog(LogType, "读取数据失败", ex.Message); }
                }
                Thread.Sleep(10000);
            }
        }

        /// <summary>
        /// zip 由 FileCompression.Decompress、rar 由 WinRAR_Path 指定的程序解压到 extractDir，
        /// 返回其中的目录和文件（按名称排序）
        /// </summary>
        public static IList<BookZipMuluInfo> GetMulu(string archiveFile, string extractDir, int docid)
        {
            if (archiveFile.ToLower().EndsWith(".rar"))
                FileCompression.DecompressRar(archiveFile, extractDir);
            else
                FileCompression.Decompress(archiveFile, extractDir);
            IList<BookZipMuluInfo> list = new List<BookZipMuluInfo>();
            AddMulu(list, extractDir, "", docid);
            return list;
        }

        private static void AddMulu(IList<BookZipMuluInfo> list, string dir, string nodecode, int docid)
        {
            List<string> entries = new List<string>(Directory.GetDirectories(dir));
            entries.AddRange(Directory.GetFiles(dir));
            entries.Sort(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            foreach (string entry in entries)
            {
                i++;
                BookZipMuluInfo item = new BookZipMuluInfo();
                item.DocID = docid;
                item.Title = Path.GetFileName(entry);
                item.NodeCode = nodecode + i.ToString("00000");
                list.Add(item);
                if (Directory.Exists(entry)) AddMulu(list, entry, item.NodeCode, docid);
            }
        }
    }
}
