using System;
using System.Web;

namespace Common.Enum
{
    public class BookFileType
    {
        /// <summary>
        /// doc
        /// </summary>
        public const int DOC = 1;
        /// <summary>
        /// pdf
        /// </summary>
        public const int PDF = 2;

        /// <summary>
        /// ppt
        /// </summary>
        public const int PPT = 3;

        /// <summary>
        /// xls
        /// </summary>
        public const int XLS = 4;

        /// <summary>
        /// txt
        /// </summary>
        public const int TXT = 5;

        /// <summary>
        /// 图片
        /// </summary>
        public const int Picture = 10;

        /// <summary>
        /// mp3
        /// </summary>
        public const int MP3 = 6;

        /// <summary>
        /// mp4
        /// </summary>
        public const int MP4 = 7;

        /// <summary>
        /// rar
        /// </summary>
        public const int RAR = 12;

        /// <summary>
        /// flash
        /// </summary>
        public const int Flash = 8;

        /// <summary>
        /// fla
        /// </summary>
        public const int FLA = 21;

        /// <summary>
        /// 图片源文件
        /// </summary>
        public const int PicturSource = 20;
    }
}
