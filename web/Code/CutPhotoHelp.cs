using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// 头像裁剪（PracticalTools/ZoomImage）：把原图缩放到页面上显示的大小，从中取出拖选的一块，
/// 画到指定大小的新图上，存为 jpg
/// </summary>
public class CutPhotoHelp
{
    /// <summary>
    /// 裁剪并保存，返回保存在 savedPath 下的文件名
    /// </summary>
    /// <param name="sourcePath">原图（物理路径）</param>
    /// <param name="savedPath">保存的文件夹（物理路径）</param>
    /// <param name="partX">新图中放裁剪块的左上角 X</param>
    /// <param name="partY">新图中放裁剪块的左上角 Y</param>
    /// <param name="partWidth">新图（裁剪块）宽</param>
    /// <param name="partHeight">新图（裁剪块）高</param>
    /// <param name="origX">裁剪块在缩放后原图中的左上角 X</param>
    /// <param name="origY">裁剪块在缩放后原图中的左上角 Y</param>
    /// <param name="imageWidth">原图缩放后的宽</param>
    /// <param name="imageHeight">原图缩放后的高</param>
    public static string SaveCutPic(string sourcePath, string savedPath, int partX, int partY, int partWidth, int partHeight, int origX, int origY, int imageWidth, int imageHeight)
    {
        string fileName = "head_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
        Directory.CreateDirectory(savedPath);
        using (Image source = Image.FromFile(sourcePath))
        using (Bitmap zoomed = new Bitmap(source, imageWidth, imageHeight))
        using (Bitmap part = new Bitmap(partWidth, partHeight))
        using (Graphics g = Graphics.FromImage(part))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.Clear(Color.White);
            g.DrawImage(zoomed, new Rectangle(partX, partY, partWidth, partHeight), new Rectangle(origX, origY, partWidth, partHeight), GraphicsUnit.Pixel);
            part.Save(Path.Combine(savedPath, fileName), ImageFormat.Jpeg);
        }
        return fileName;
    }
}
