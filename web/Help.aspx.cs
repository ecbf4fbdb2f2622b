/*
 * Re-encodes an image file as a JPEG at a chosen quality using GDI+. ystp loads the source, picks
 * the JPEG encoder through getImageCoderInfo and saves to a second path; Page_Load does nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HostControler;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class Help : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// percent sets JPEG quality only when it is 10, 20 and so on up to 100; any other value leaves
    /// parameter null. filePath_ystp should differ from filePath, since the Bitmap keeps the source
    /// file open until it is disposed in finally.
    /// </summary>
    public void ystp(string filePath, string filePath_ystp, int percent)
    {
        Bitmap bitmap = null;
        ImageCodecInfo codecInfo = null;
        System.Drawing.Imaging.Encoder encoder = null;
        EncoderParameter parameter = null;
        EncoderParameters parameters = null;
        try
        {
            bitmap = new Bitmap(filePath);
            codecInfo = getImageCoderInfo("image/jpeg");
            encoder = System.Drawing.Imaging.Encoder.Quality;
            parameters = new EncoderParameters(1);
            if (percent == 10)
            {
                parameter = new EncoderParameter(encoder, 10L);
            }
            else if (percent == 20)
            {
                parameter = new EncoderParameter(encoder, 20L);
            }
            else if (percent == 30)
            {
                parameter = new EncoderParameter(encoder, 30L);
            }
            else if (percent == 40)
            {
                parameter = new EncoderParameter(encoder, 40L);
            }
            else if (percent == 50)
            {
                parameter = new EncoderParameter(encoder, 50L);
            }
            else if (percent == 60)
            {
                parameter = new EncoderParameter(encoder, 60L);
            }
            else if (percent == 70)
            {
                parameter = new EncoderParameter(encoder, 70L);
            }
            else if (percent == 80)
            {
                parameter = new EncoderParameter(encoder, 80L);
            }
            else if (percent == 90)
            {
                parameter = new EncoderParameter(encoder, 90L);
            }
            else if (percent == 100)
            {
                parameter = new EncoderParameter(encoder, 100L);
            }
            parameters.Param[0] = parameter;
            bitmap.Save(filePath_ystp, codecInfo, parameters);
        }
        catch (Exception exception)
        {
            // Callers receive a plain Exception carrying only the original message.
            throw new Exception(exception.Message);
        }
        finally
        {
            // Disposal runs on success and failure alike.
            if (bitmap != null)
                bitmap.Dispose();
            if (parameter != null)
                parameter.Dispose();
            if (parameters != null)
                parameters.Dispose();
        }
    }
    /// <summary>
    /// Returns the last installed encoder whose MIME type matches exactly, with a case-sensitive
    /// comparison, or null when none does.
    /// </summary>
    private ImageCodecInfo getImageCoderInfo(string coderType)
    {
        System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
        System.Drawing.Imaging.ImageCodecInfo info = null;
        foreach (System.Drawing.Imaging.ImageCodecInfo info2 in encoders)
        {
            if (info2.MimeType.Equals(coderType))
            {
                info = info2;
            }
        }
        return info;
    }
}
