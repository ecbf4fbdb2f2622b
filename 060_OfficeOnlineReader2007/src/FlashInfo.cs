using System;
using System.IO;
using System.IO.Compression;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 读 swf 文件头里的画面大小，单位像素；压缩的 swf（CWS）先解压（zlib：2字节头，之后是 deflate 数据）
    /// </summary>
    public class FlashInfo
    {
        public int Width;
        public int Height;

        public FlashInfo(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                byte[] head = new byte[8];
                fs.Read(head, 0, 8);
                byte[] rect = new byte[17];
                if (head[0] == 'C' && head[1] == 'W' && head[2] == 'S')
                {
                    fs.Seek(2, SeekOrigin.Current);
                    DeflateStream zs = new DeflateStream(fs, CompressionMode.Decompress);
                    int read = 0, n;
                    while (read < rect.Length && (n = zs.Read(rect, read, rect.Length - read)) > 0) read += n;
                    zs.Close();
                }
                else if (head[0] == 'F' && head[1] == 'W' && head[2] == 'S')
                {
                    fs.Read(rect, 0, rect.Length);
                }
                else throw new Exception("不是swf文件：" + filename);
                FlashInfo2.ReadRect(rect, out Width, out Height);
            }
        }
    }
}
