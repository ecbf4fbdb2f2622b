using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 新加的文库文件转换：临时表 book_temp（上传后待审核的文档）里的 office 文档转成 PDF
    /// </summary>
    public class ConvertToPdf_Book_OpenOffice : ConvertToPdf_OpenOffice
    {
        public ConvertToPdf_Book_OpenOffice()
        {
            LogType = "ConvertToPdf_Book";
            TableName = "book_temp";
            Twin = "";
        }

        protected override void UpdateStatus(int id, int status)
        {
            FlexPaperInfo_Temp _DocumentTemp = new FlexPaperInfo_Temp();
            _DocumentTemp.ID = id;
            _DocumentTemp.Status = status;
            HostControler.BaseDalControl.Update<FlexPaperInfo_Temp>(_DocumentTemp);
        }
    }
}
