using System;
using System.IO;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 读未压缩 swf（FWS）文件头里的画面大小，单位像素
    /// </summary>
    public class FlashInfo2
    {
        public int Width;
        public int Height;

        public FlashInfo2(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                byte[] head = new byte[8];
                fs.Read(head, 0, 8);
                if (head[0] != 'F' || head[1] != 'W' || head[2] != 'S') throw new Exception("不是未压缩的swf文件：" + filename);
                byte[] rect = new byte[17];
                fs.Read(rect, 0, rect.Length);
                ReadRect(rect, out Width, out Height);
            }
        }

        /// <summary>
        /// RECT：5位字段长度，接着 Xmin、Xmax、Ymin、Ymax（twips，20 twips = 1像素）
        /// </summary>
        internal static void ReadRect(byte[] rect, out int width, out int height)
        {
            int pos = 0;
            Func<int, int> bits = n =>
            {
                int v = 0;
                for (int i = 0; i < n; i++, pos++) v = (v << 1) | ((rect[pos / 8] >> (7 - pos % 8)) & 1);
                return v;
            };
            int nbits = bits(5);
            int xmin = bits(nbits), xmax = bits(nbits), ymin = bits(nbits), ymax = bits(nbits);
            width = (xmax - xmin) / 20;
            height = (ymax - ymin) / 20;
        }
    }
}
