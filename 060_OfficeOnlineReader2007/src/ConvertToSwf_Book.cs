using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 新的文库文件的pdf到swf：临时表 book_temp 里的 PDF 转成 swf
    /// </summary>
    public class ConvertToSwf_Book : ConvertToSwf
    {
        public ConvertToSwf_Book()
        {
            LogType = "ConvertToSwf_Book";
            TableName = "book_temp";
            Twin = "";
        }

        protected override void UpdateInfo(int id, int status, int fileCount, string pictrueUrl)
        {
            FlexPaperInfo_Temp _DocumentTemp = new FlexPaperInfo_Temp();
            _DocumentTemp.ID = id;
            _DocumentTemp.Status = status;
            if (status == 1)
            {
                _DocumentTemp.FileCount = fileCount;
                _DocumentTemp.PictrueUrl = pictrueUrl;
            }
            HostControler.BaseDalControl.Update<FlexPaperInfo_Temp>(_DocumentTemp);
        }
    }
}
