/*
 * Lets the signed-in user crop an avatar in three client-side steps, with the working image kept
 * in ViewState["ZoomImagePicurl"]. Page_Load seeds the size boxes and picks the starting image
 * from the Picurl query value or the user's current PicUrl. btnUpload_Click saves a new picture
 * and reads its dimensions. btn_Image_Click crops the image in ImageIcon into the head-image
 * folder and shows the result in imgphoto. btnConfirm_Click saves that path as the user's PicUrl,
 * and each stage registers Step1, Step2 or Step3 to switch the client view.
 */
using System;
using System.Web;
using System.Web.UI;
using Common.Text;
using System.IO;
using LogicLayer.Model;
using HostControler;

public partial class PracticalTools_ZoomImage : System.Web.UI.Page
{
    /// <summary>
    /// Virtual folder for cropped results; btnConfirm_Click relies on the resulting URLs starting
    /// with "~/".
    /// </summary>
    const  string savepath = "~/FlexPaper/ZoomImage/User/UserHeadImage/";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception during setup is swallowed, and the page may then render without a step
        // script.
        try
        {
            if (!Page.IsPostBack)
            {
                 
                // Default crop output size of 200x200, read back from these boxes in
                // btn_Image_Click.
                txt_DropWidth.Text="200";
                txt_DropHeight.Text="200";
                
                txt_width.Text = "200";
                txt_height.Text = "200";

                if (Global.LoginUser.PicUrl != null)
                {
                    // Paths without "http" in any case get the site root prepended, e.g.
                    // "upload/a.jpg" becomes UrlRoot() + "upload/a.jpg"; others are kept as they
                    // are.
                    ViewState["ZoomImagePicurl"] = Global.LoginUser.PicUrl.ToLower().IndexOf("http") == -1
                                                       ? Global.UrlRoot() + Global.LoginUser.PicUrl
                                                       : Global.LoginUser.PicUrl;

                }

            }

            // Postbacks stop here, so the button handlers decide which step script runs.
            if (Page.IsPostBack)
                return;

            /*获取传过来的值*/
            if (!string.IsNullOrEmpty(Request.QueryString["Picurl"]))
            {
                /*判断传值进来的头像*/
                ViewState["ZoomImagePicurl"] = Request.QueryString["Picurl"];
                // A Picurl query value takes precedence over the stored avatar and overwrites it
                // in ViewState.
                imgphoto.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                ImageDrag.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                ImageIcon.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                Page.ClientScript.RegisterStartupScript(typeof(PracticalTools_ZoomImage), "step2", "<script type='text/javascript'>Step2();</script>");
            
            }
            else if (ViewState["ZoomImagePicurl"] != null)
            {
                imgphoto.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                ImageDrag.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                ImageIcon.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
                Page.ClientScript.RegisterStartupScript(typeof(PracticalTools_ZoomImage), "step2", "<script type='text/javascript'>Step2();</script>");
            }
            else
            {
                // With no image at all, the page starts at the upload step.
                Page.ClientScript.RegisterStartupScript(typeof(PracticalTools_ZoomImage), "step1", "<script type='text/javascript'>Step1();</script>");
          
            }

        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// 上传 Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (fuPhoto.PostedFile != null && fuPhoto.PostedFile.ContentLength > 0)
        {
            string strExtension = Path.GetExtension(fuPhoto.PostedFile.FileName).ToLower();
            // The extension is compared in lower case; other types return without any message.
            if (strExtension != ".jpg" && strExtension != ".jpeg" && strExtension != ".bmp" && strExtension != ".gif" && strExtension != ".png")
            {
                return;
            }
            //生成文件名字
            string strFileName = "userphoto_" + DateTime.Now.ToString("yyyyMMddHHmmss") + strExtension;
            string file = "~/FlexPaper/ZoomImage/UploadPhoto/" + strFileName;
            fuPhoto.PostedFile.SaveAs(Server.MapPath(file));

            // The image is opened only to copy its pixel size into the crop boxes, and it is
            // disposed in finally so the file handle is released.
            System.Drawing.Image image = System.Drawing.Image.FromFile(Server.MapPath(file));
            try
            {
                txt_width.Text = image.Width.ToString();
                txt_height.Text = image.Height.ToString();
              
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            // The new upload replaces the working image, while imgphoto keeps its previous URL
            // until a crop is made.
            ViewState["ZoomImagePicurl"] = file;
            ViewState["ZoomImagePicurl2"] = "1";
            ImageDrag.ImageUrl = ViewState["ZoomImagePicurl"].ToString();
            ImageIcon.ImageUrl = ViewState["ZoomImagePicurl"].ToString();

            
            Page.ClientScript.RegisterStartupScript(typeof(PracticalTools_ZoomImage), "step2", "<script type='text/javascript'>Step2();</script>");
        }
        else
        {
            Tools.Alert("请选择上传文件！");
            
        }
    }

    /// <summary>
    /// 裁剪 Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Image_Click(object sender, EventArgs e)
    {
        int width = int.Parse(txt_width.Text);
        int height = int.Parse(txt_height.Text);
        int y = int.Parse(txt_top.Text);
        int x = int.Parse(txt_left.Text);

        int DropWidth = int.Parse(txt_DropWidth.Text);
        int DropHeight = int.Parse(txt_DropHeight.Text);

        // The source comes from ImageIcon's URL and must lie inside the ZoomImage folder; the
        // appended separator stops a sibling such as ZoomImageOld from passing the prefix test.
        string sourcePath = Path.GetFullPath(Server.MapPath(ImageIcon.ImageUrl));
        string imageFolder = Path.GetFullPath(Server.MapPath("~/FlexPaper/ZoomImage/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!sourcePath.StartsWith(imageFolder, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // Output size comes from the Drop boxes and the crop rectangle from the width, height, top
        // and left boxes; the returned value is appended to savepath to form the displayed URL.
        string p = CutPhotoHelp.SaveCutPic(sourcePath, Server.MapPath(savepath), 0, 0, DropWidth, DropHeight, x, y, width, height); ;
         
         
        ViewState["ZoomImagePicurl3"] = "1";
        imgphoto.ImageUrl = savepath + p;


        Page.ClientScript.RegisterStartupScript(typeof(PracticalTools_ZoomImage), "step3", "<script type='text/javascript'>Step3();</script>");
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
    }


    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        // Substring(2) drops the leading "~/", e.g.
        // "~/FlexPaper/ZoomImage/User/UserHeadImage/x.jpg" becomes
        // "FlexPaper/ZoomImage/User/UserHeadImage/x.jpg" before the site root is prepended.
        Global.LoginUser.PicUrl = Global.UrlRoot() + imgphoto.ImageUrl.Substring(2);


        UsersInfo _user = new UsersInfo();
        _user.ID = Global.LoginUser.ID;
        // The database keeps the relative path, while the session copy above carries the site
        // root.
        _user.PicUrl = imgphoto.ImageUrl.Substring(2);
        BaseDalControl.Update<UsersInfo>(_user);

        Tools.AlertAndRedirect("保存成功", "zoomimage.aspx");
    }
}
