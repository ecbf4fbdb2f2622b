/*
 * Decodes the flattened composite of an 8-bit grayscale, RGB or CMYK Photoshop file into a 24-bit
 * bitmap, and separately stamps image and text watermarks onto a picture saved as JPEG. The
 * constructor reads the big-endian header, skips three length-prefixed sections, fills one byte
 * plane per channel (raw or through UnpackBits), then converts each pixel into _image, which
 * PSDImage returns.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

/// <summary>
/// Photoshop（.psd）图片：读出合成图（8 位的 RGB、CMYK、灰度，未压缩或 RLE），
/// 以及给预览图加水印
/// </summary>
public class ImagePsd
{
    private Bitmap _image;

    public ImagePsd(string fileName)
    {
        using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
        {
            if (new string(reader.ReadChars(4)) != "8BPS")
            {
                throw new Exception("不是Photoshop文件：" + fileName);
            }
            // Skips the 2-byte version and 6 reserved bytes, which lands the reader on the channel
            // count.
            reader.ReadBytes(8);//版本、保留
            int channels = ReadInt16(reader);
            int height = ReadInt32(reader);
            int width = ReadInt32(reader);
            int depth = ReadInt16(reader);
            int mode = ReadInt16(reader);
            // Modes 1, 3 and 4 are grayscale, RGB and CMYK; files of any other mode or depth are
            // rejected before pixel data is read.
            if (depth != 8 || (mode != 1 && mode != 3 && mode != 4))
            {
                throw new Exception("不支持的Photoshop颜色模式：" + mode + "/" + depth);
            }
            for (int i = 0; i < 3; i++)//颜色表、图像资源、图层
            {
                // Each section begins with a 4-byte length, so reading that many bytes steps over
                // the section without parsing it.
                reader.ReadBytes(ReadInt32(reader));
            }
            int compression = ReadInt16(reader);
            byte[][] planes = new byte[channels][];
            if (compression == 1)
            {
                // RLE data opens with a 2-byte length for each row of each channel; UnpackBits
                // stops by output size instead, so these lengths are skipped.
                reader.ReadBytes(channels * height * 2);//每行的长度
                for (int c = 0; c < channels; c++)
                {
                    planes[c] = UnpackBits(reader, width * height);
                }
            }
            else
            {
                for (int c = 0; c < channels; c++)
                {
                    planes[c] = reader.ReadBytes(width * height);
                }
            }
            _image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = y * width + x;
                    Color color;
                    if (mode == 1 || channels < 3)
                    {
                        color = Color.FromArgb(planes[0][i], planes[0][i], planes[0][i]);
                    }
                    else if (mode == 4 && channels >= 4)
                    {
                        //CMYK 在文件中是反相保存的
                        int k = planes[3][i];
                        // Stored values are inverted, so inverted C, M or Y times inverted K over
                        // 255 gives the RGB value; e.g. C=200, K=128 gives 200*128/255 = 100.
                        color = Color.FromArgb(planes[0][i] * k / 255, planes[1][i] * k / 255, planes[2][i] * k / 255);
                    }
                    else
                    {
                        color = Color.FromArgb(planes[0][i], planes[1][i], planes[2][i]);
                    }
                    _image.SetPixel(x, y, color);
                }
            }
        }
    }

    /// <summary>
    /// 合成图
    /// </summary>
    public Image PSDImage
    {
        get { return _image; }
    }

    /// <summary>
    /// 给图片加水印并另存为 jpg：水印图片（站点下的路径，可为空）放在右下角，文字写在左下角
    /// </summary>
    public static void addWaterMark(string sourcePath, string savePath, string markImage, string text)
    {
        using (Image source = Image.FromFile(sourcePath))
        using (Bitmap bitmap = new Bitmap(source.Width, source.Height))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            // Redrawing the source onto a new bitmap gives a surface Graphics can draw on,
            // whatever the source's pixel format.
            g.DrawImage(source, 0, 0, source.Width, source.Height);
            // Outside a request the path is used as given; inside one, leading '~' and '/' are
            // trimmed and the path is mapped from the site root.
            string markPath = string.IsNullOrEmpty(markImage) || HttpContext.Current == null ? markImage : HttpContext.Current.Server.MapPath("~/" + markImage.TrimStart('~', '/'));
            if (!string.IsNullOrEmpty(markPath) && File.Exists(markPath))
            {
                using (Image mark = Image.FromFile(markPath))
                {
                    // Placed bottom-right with a 10-pixel margin, clamped to 0 when the mark is
                    // larger than the picture.
                    g.DrawImage(mark, Math.Max(0, source.Width - mark.Width - 10), Math.Max(0, source.Height - mark.Height - 10), mark.Width, mark.Height);
                }
            }
            if (!string.IsNullOrEmpty(text))
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 12))
                using (Brush brush = new SolidBrush(Color.FromArgb(160, Color.Gray)))
                {
                    g.DrawString(text, font, brush, 10, Math.Max(0, source.Height - 30));
                }
            }
            bitmap.Save(savePath, ImageFormat.Jpeg);
        }
    }

    private static int ReadInt16(BinaryReader reader)
    {
        byte[] b = reader.ReadBytes(2);
        // Big-endian and unsigned: bytes 0x01 0x02 give 258.
        return (b[0] << 8) | b[1];
    }

    private static int ReadInt32(BinaryReader reader)
    {
        byte[] b = reader.ReadBytes(4);
        return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
    }

    /// <summary>
    /// PackBits 解压，得到 count 个字节
    /// </summary>
    private static byte[] UnpackBits(BinaryReader reader, int count)
    {
        byte[] data = new byte[count];
        int n = 0;
        while (n < count)
        {
            // Reads the PackBits header as a signed byte: 0 to 127 copies len+1 literal bytes, -1
            // to -127 repeats the next byte 1-len times, and -128 is a no-op; e.g. -3 repeats the
            // byte 4 times.
            int len = (sbyte)reader.ReadByte();
            if (len >= 0)
            {
                for (int i = 0; i <= len && n < count; i++) data[n++] = reader.ReadByte();
            }
            else if (len != -128)
            {
                byte value = reader.ReadByte();
                for (int i = 0; i <= -len && n < count; i++) data[n++] = value;
            }
        }
        return data;
    }
}
