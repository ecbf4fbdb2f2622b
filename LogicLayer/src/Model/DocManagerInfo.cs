/*
 * Groups the numeric codes for uploaded document types in one nested enum.
 */
namespace LogicLayer.Model
{
    /// <summary>
    /// 文档管理：上传文档的类型（值即 Book.FileType，与 Common.Enum.BookFileType 相同）
    /// </summary>
    public class DocManagerInfo
    {
        public enum FileType
        {
            word = 1,
            pdf = 2,
            ppt = 3,
            xls = 4,
            txt = 5,
            mp3 = 6,
            avi = 7,
            swf = 8,
            /// <summary>
            /// Numbering skips 9, 11 and 13 to 19; casting those ints yields undefined members.
            /// </summary>
            picture = 10,
            other = 12,
            photoshop = 20,
            flash = 21
        }
    }
}
