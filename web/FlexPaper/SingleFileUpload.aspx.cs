/*
 * Receives one uploaded file, stores it in a dated folder under the upload root, and registers it
 * as a FlexPaper record. Page_Load picks the target subfolder name fid from the "id" or "pid"
 * query value, or from a new GUID. Button1_Click checks the path and extension, moves the file to
 * a size-based name, and may add a PNG copy of BMP or GIF images. When no "id" or "pid" was given,
 * it calls AddFile, which derives type and status, writes a thumbnail for images and inserts the
 * record. Finally it calls the client function Success.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web.Configuration;
using Common.ControlOperation;
using Common.Text;
using Common;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;

/// <summary>
/// 显示上传的文件，并给Flexpaper的XML文件赋值
/// </summary>
public partial class FlexPaper_SingleFileUpload : System.Web.UI.Page
{
    protected Brettle.Web.NeatUpload.ProgressBar ProgressBar1;
    protected Brettle.Web.NeatUpload.InputFile AttachFile;
    protected System.Web.UI.WebControls.Button BtnUP;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.HtmlControls.HtmlForm Form1;

    /// <summary>
    /// 文件后缀
    /// </summary>
    protected string _extension = string.Empty;
    /// <summary>
    /// 图片路径（绝对）
    /// </summary>
    private string path = string.Empty;


    /// <summary>
    /// Passed as the first argument of the client Success call.
    /// </summary>
    private Guid _fileID;

    private Guid _storageID;
    private bool _isDealfile;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request.QueryString["id"] != null)
        {
            // When both values are given, "pid" overrides "id".
            id = Request.QueryString["id"];
        }
        if (Request.QueryString["pid"] != null)
        {
            id = Request.QueryString["pid"];
        }
        fid = id;
        if (Request.QueryString["pid"] != null)
        {
            // With a "pid", the folder name gets a "pic" suffix. For example, pid=abc gives id
            // "abc" and fid "abcpic".
            fid = Request.QueryString["pid"] + "pic";

        }

        if (fid == string.Empty)
        {
            // With neither value, each upload gets a fresh GUID folder.
            fid = System.Guid.NewGuid().ToString();
        }

        string FileRoot = Global.UploadFile_FileRoot() + fid;


    }
    string id = string.Empty;

    string fid = string.Empty;
    /// <summary>
    /// 文件上传
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (AttachFile.HasFile)
        {

            //文件保存目录路径
            DateTime m = System.DateTime.Now;
            // Month and day are not zero-padded. For example, month 3, day 5 gives "Y-3\\5\\fid".
            // The backslashes are swapped for "/" in the physical path and for "_" in the client
            // script.
            string savePathPrex = string.Format("{0}-{1}\\{2}\\{3}", m.Year, m.Month, m.Day, fid);  //保存路径，按年月、日分文件夹
            // An empty configured root falls back to ~/FlexPaper/FileRoot/ in the site.
            string fileRoot = Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot();
            string dayPath = fileRoot + string.Format("{0}-{1}/{2}/", m.Year, m.Month, m.Day);
            string savePath = fileRoot + savePathPrex.Replace("\\", "/");             //文件保存路径
            // The full save path must stay inside that day's folder. If fid holds segments such as
            // "..", the upload stops without any message.
            if (!Path.GetFullPath(savePath).StartsWith(Path.GetFullPath(dayPath), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            string savePathURL = Global.UploadFile_VirtualRoot() + fid + "/"; //文件访问路径
            //文件保存后的名字
            int FileSize = (int)AttachFile.ContentLength;//文件大小（以字节为单位）
            _extension = Global.GetFileFormat(AttachFile.FileName);//获取文件类型
            // Server-executable extensions, and any extension containing ";" or ":", end the
            // upload silently.
            if (IsServerScriptExtension(_extension))
            {
                return;
            }
            // The stored name is the size plus the extension. For example, a 20480-byte report.pdf
            // becomes 20480.pdf, so a file of the same size and type in the same folder replaces
            // the earlier one.
            string returnFileName = FileSize.ToString() + "." + _extension;                //新文件名 //为了方便系统的管理员观察，我们设置上传后的文件 表明文件大小 类型等信息，疏导事故对系统的破坏机率。
            //savepath 文件夹不存在 创建
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            string FileName = Path.Combine(savePath + "/", returnFileName);                //文件保存的绝对路径
            if (File.Exists(FileName)) //相同的文件名存在 删除先前的文件
            {
                File.Delete(FileName);
            }
            string message = string.Empty;
            try
            {
                AttachFile.MoveTo(FileName, Brettle.Web.NeatUpload.MoveToOptions.Overwrite);

                //Overwrite意思是如果有文件名相同则覆盖来实现新值替换旧值覆盖了旧文件，
                //如果用Unique那么程序会给新上传的文件取一个随机文件保存到ASP.NET临时文件夹里。
                if (Global.DealFileType() != "openoffice")
                {

                    // Unless DealFileType is "openoffice", BMP and GIF files also get a PNG copy
                    // with the same base name. returnFileName then points the record at that PNG.
                    if (_extension.ToLower() == "bmp" || _extension.ToLower() == "gif")
                    {
                        returnFileName = FileSize.ToString() + ".png";
                        System.Drawing.Image image = new System.Drawing.Bitmap(FileName);
                        image.Save(FileName.Substring(0, FileName.LastIndexOf('.') + 1) + "png", System.Drawing.Imaging.ImageFormat.Png);

                    }
                }
                // A record is added only when neither "id" nor "pid" was supplied, because a "pid"
                // also sets id.
                if (id == string.Empty)
                {
                    if (!AddFile(fid, AttachFile.FileName, returnFileName, FileSize, FileName, savePathPrex))
                    {
                        return;
                    }
                }


            }
            catch
            {
                // Any exception during the move, conversion or insert ends the upload without
                // calling Success.
                return;
            }
            string script = "Success('{0}','{3}','{1}','{2}');";
            // The resulting call is Success(fileID, filtered original name, dated folder with "_"
            // separators, size in bytes).
            Tools.ExeScript(string.Format(script, _fileID, savePathPrex.Replace("\\", "_"), FileSize, FilterString(AttachFile.FileName)));
            //加载成功后通知主窗体文件已经上传完
        }

    }





    private static readonly string[] ServerScriptExtensions = new string[] { "asp", "aspx", "asa", "asax", "ascx", "ashx", "asmx", "axd", "cer", "cdx", "config", "cshtml", "vbhtml", "svc", "soap", "rem", "master", "php", "jsp", "shtml", "shtm", "stm", "htr", "idc", "pl", "cgi", "exe", "dll", "bat", "cmd" };

    private static bool IsServerScriptExtension(string extension)
    {
        // The extension is trimmed, stripped of trailing dots and spaces, and lowercased before
        // the checks. For example, " ASPX. " becomes "aspx" and is rejected.
        string ext = (extension ?? string.Empty).Trim().TrimEnd('.', ' ').ToLower();
        return ext.IndexOf(';') >= 0 || ext.IndexOf(':') >= 0 || Array.IndexOf(ServerScriptExtensions, ext) >= 0;
    }

    public static string FilterString(string input)
    {
        // Characters that would break the quoted script argument or a URL become "_". For example,
        // "my file's.doc" becomes "my_file_s.doc".
        input = input.Replace("+", "_");
        input = input.Replace(" ", "_");
        input = input.Replace("/", "_");
        input = input.Replace("?", "_");
        input = input.Replace("%", "_");
        input = input.Replace("#", "_");
        input = input.Replace("&", "_");
        input = input.Replace("=", "_");
        input = input.Replace("'", "_");
        return input;
    }






    /// <summary>
    /// 保存上传的文件 至数据库
    /// </summary>
    /// <param name="fileName">源文件名</param>
    /// <param name="savefileName">保存的文件名</param>
    /// <param name="filesize">文件大小</param>
    /// <param name="savedFullPath">文件完整路径</param>
    /// <returns></returns>
    static private bool AddFile(string fileid, string fileName, string savefileName, int filesize, string savedFullPath, string dirpath)
    {
        FlexPaperInfo flexpaperModel = new FlexPaperInfo();
        flexpaperModel.Title = fileName;//文件名
        flexpaperModel.KeyWords = string.Empty;
        flexpaperModel.CPID = 1;//1原创 返回fid 
        flexpaperModel.CID = (int)EnumManager.CaseManageType.FlexPaper;
        // TempFileName keeps the dated relative folder, and FilePath keeps only the stored file
        // name. Together they locate the file under FileRoot.
        flexpaperModel.TempFileName = dirpath; //虚拟文件夹
        flexpaperModel.FileName = fileName; //原始文件名
        flexpaperModel.FilePath = savefileName;//源文件存在的路径 保存在数据库的是保存后的 文件名

        flexpaperModel.Cost = 0;
        flexpaperModel.FileSize = filesize;
        // IsOnline is 0 for formats that IsOnlineFileFormat accepts, and 1 otherwise.
        if (Global.IsOnlineFileFormat(Global.GetFileFormat(fileName)))
        {
            flexpaperModel.IsOnline = 0;
        }
        else
        {
            flexpaperModel.IsOnline = 1;
        }

        if (Global.LoginUser.RoleID == 9)
        {
            flexpaperModel.Flag = 0;
        }
        else
        {
            // Records from RoleID 9 start with Flag 0, and all others start with -2.
            flexpaperModel.Flag = -2;//-2：写作平台 提交后显示 提交后进入内容编辑 校对页面
        }


        int typeofactivity = -1;
        //文件类型 1word/2pdf/3ppt/4excel
        string format = fileName.LastIndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')).ToLower() : "";
        if (format == ".doc" || format == ".docx")
        {
            typeofactivity = 1;
        }
        else if (format == ".ppt" || format == ".pptx")
        {
            typeofactivity = 3;
        }
        else if (format == ".xls" || format == ".xlsx")
        {
            typeofactivity = 4;
        }
        else if (format == ".txt")
        {
            typeofactivity = 5;
        }
        else if (format == ".gif" || format == ".png" || format == ".jpg" || format == ".bmp")
        {
            typeofactivity = 10;
            string path = string.Empty;
            string pictruename = "pic" + format;
            // The thumbnail is named "pic" plus the original suffix, in the same folder as the
            // saved file. Its folder is taken up to the last "/".
            path = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + pictruename;
            flexpaperModel.PictrueUrl = pictruename;//图片路径（相对路径）
            //生成小封面
            System.Drawing.Bitmap l_Image_Layer = new System.Drawing.Bitmap(savedFullPath);
            // Width is fixed at 70, and height keeps the aspect ratio, truncated. For example,
            // 1400x1050 gives 70x52.
            int w = 70; int h = (int)(70.0 * l_Image_Layer.Height / l_Image_Layer.Width);
            System.Drawing.Bitmap l_Image_Layer_Resize = new System.Drawing.Bitmap(l_Image_Layer, w, h);
            if (format == ".jpg")
            {
                l_Image_Layer_Resize.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            else if (format == ".png")
            {
                l_Image_Layer_Resize.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            else
            {
                // GIF and BMP thumbnails are written in JPEG encoding under their original suffix.
                l_Image_Layer_Resize.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }
        // PDF is not matched above, so FileType is set to 2 here. PDFs get Status 10, images 5,
        // and every other type 0.
        if (format == ".pdf")
        {
            flexpaperModel.Status = 10;
            typeofactivity = 2;
        }
        else if (typeofactivity == 10)
        {
            flexpaperModel.Status = 5;//表示图片格式
        }
        else
        {
            flexpaperModel.Status = 0;//word  excel ppt为0
        }
        flexpaperModel.FileType = typeofactivity;
        flexpaperModel.FileCount = 0;
        flexpaperModel.ReadCount = 0;//新上传文阅读次数 为 0 
        flexpaperModel.UserID = Global.LoginUser.ID;//上传人id
        // Empty configured roots leave VirtualRoot and FileRoot at their model defaults.
        if (Global.UploadFile_VirtualRoot() != "")
        {
            flexpaperModel.VirtualRoot = Global.UploadFile_VirtualRoot();
        }
        if (Global.UploadFile_FileRoot() != "")
        {
            flexpaperModel.FileRoot = Global.UploadFile_FileRoot();
        }
        flexpaperModel.CreateDate = DateTime.Now;//上传时间
        int fpID = FlexPaper.AddFlexPaper(flexpaperModel);
        // AddFlexPaper returns the new record's ID, and 0 is taken as failure.
        if (fpID != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
