/*
 * Handles one posted file. Page_Load works out a storage folder from the id, adid and pid query
 * values, or from a new GUID, placed under a dated path. SaveHttpPostFile then checks the file's
 * size, the user level's limits and the extension before writing the file. When the resolved id
 * and adid are both empty, AddFile inserts a temporary document record, building thumbnails and
 * watermarked previews for pictures and PSD files, and GetKeywords splits titles into words with
 * PanGu and stores any new word. Page_Load must load linfo before SaveHttpPostFile runs, because
 * the quota checks read that field. The result goes back as a parenthesised object literal of
 * quoted fields.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.IO;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Drawing;
using HostControler;
using System.Text;
using System.Collections.Generic;
using PanGu;
using Common.Text;
using System.Web.SessionState;
using System.Diagnostics;
using PanGu.Match;


public partial class FlexPaper_Uploadify : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Collects the response text piece by piece; Page_Load writes it out once at the end.
    /// </summary>
    StringBuilder ResSB = new StringBuilder();
    string path = string.Empty;
    string id = string.Empty;
    string fid = string.Empty;
    /// <summary>
    /// Picture name: set from the adid or pid query value, then replaced through the ref parameter
    /// by the saved file name and echoed as 'picname'.
    /// </summary>
    string pid = string.Empty;
    string ad = string.Empty;
    int _userID;
    UsersInfo uinfo = new UsersInfo();
    /// <summary>
    /// Level of the uploading user, loaded in Page_Load; SaveHttpPostFile reads Space and
    /// UpLoadCount from it, so it must be loaded first.
    /// </summary>
    UsersLevelInfo linfo = new UsersLevelInfo();
    private MatchOptions _Options;
    private MatchParameter _Parameters;

    /// <summary>
    /// Turns the configured pattern list into a plain comma list, e.g. "*.doc;*.pdf" becomes
    /// "doc,pdf", for IsAllowedFileFormat to split.
    /// </summary>
    private string _AllowedFileFormats = Global.GetFileType().Replace("*.", "").Replace(";", ",");

    protected void Page_Load(object sender, EventArgs e)
    {
        string savePath=null;     
        string saveFilename = null;
        string alertinfo = null;
        bool isSaved = false;

        HttpPostedFile postedFile = Request.Files.Count > 0 ? Request.Files[0] : null;
   
       
        // _userID stays 0 unless a uid query value is present, and then it comes from the
        // logged-in user, not from the query value itself.
        if (Request.QueryString["uid"] != null)
        {
            _userID = Global.LoginUser.ID;
        }

        if (Request.QueryString["id"] != null)
        {

            id = Request.QueryString["id"];
            // Only the id query value marks the upload as an existing record; isSaved later turns
            // on the trimmed name and the keyword field.
            isSaved = true;
        }
        if (Request.QueryString["adid"] != null)
        {
            ad = Request.QueryString["adid"];
            id = Request.QueryString["adid"];
            pid = id;
        }
        // Checked after adid, so pid wins over adid, and both win over id, when several are sent.
        if (Request.QueryString["pid"] != null)
        {
            id = Request.QueryString["pid"];
            pid = id;
        }

        // fid starts as whichever of id, adid or pid was applied last.
        fid = id;

         uinfo = BaseDalControl.GetObjectByPK<UsersInfo>(this._userID);
         linfo = BaseDalControl.GetObjectByPK<UsersLevelInfo>(uinfo.UsersLevelID);
        string filename = fid;
        if (Request.QueryString["pid"] != null)
        {
            // Takes the text after the last backslash and appends "pic", e.g. pid "x\\y\\abc"
            // gives "abcpic"; filename keeps the full id.
            fid = Request.QueryString["pid"].Substring(Request.QueryString["pid"].LastIndexOf("\\") + 1) + "pic";
        }
         // With no id, adid or pid, a fresh GUID names both the record prefix and the storage
         // folder.
         if (fid == string.Empty)
        {
            fid = Guid.NewGuid().ToString();
            filename = fid;
        }



         string path = filename;
         // A bare name is nested under year-month\\day\\name; a value that already contains a
         // backslash is used as the relative path unchanged.
         if (filename.IndexOf("\\") == -1)
         {
             DateTime now = DateTime.Now;
             path = string.Format("{0}-{1}\\{2}\\{3}", now.Year, now.Month, now.Day, filename);
         }
         // Rejects any relative path that climbs with ".." or is absolute, so the folder stays
         // under dirPath; the request ends with status 400 and no body.
         if (path.Contains("..") || System.IO.Path.IsPathRooted(path))
         {
             Response.StatusCode = 400;
             return;
         }

         string dirPath = (Global.UploadFile_FileRoot() == "") ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot();
         // savePath is a folder, not a file: the name becomes the last directory, e.g. root +
         // "y-m/d/name", and SaveHttpPostFile writes the file inside it.
         savePath = dirPath + path.Replace("\\", "/");

         string IDList = "0";

       // SaveHttpPostFile fills alertinfo, IDList and pid even when it fails, so the response
       // below can always be built from them.
       bool isSavedSuccess = SaveHttpPostFile(id,out alertinfo, ref IDList, out saveFilename, postedFile, savePath, this.fid, this._userID,path, ref pid, ad);
       string YSFilename = postedFile.FileName;

       // Values are HTML-encoded and single quotes become &#39; so they cannot close the quoted
       // literals of this hand-built object.
       ResSB.Append("({");
       ResSB.AppendFormat("'Alertinfo':'{0}',", Server.HtmlEncode(alertinfo));
       ResSB.AppendFormat("'SavedFielName':'{0}',", Server.HtmlEncode(fid).Replace("'", "&#39;"));
       ResSB.AppendFormat("'TempFileName':'{0}',", Server.HtmlEncode(path.Replace("\\","_")).Replace("'", "&#39;"));
       ResSB.AppendFormat("'picname':'{0}',", Server.HtmlEncode(pid).Replace("'", "&#39;"));
       ResSB.AppendFormat("'IDList':'{0}',", IDList);
         ResSB.AppendFormat("'FileSize':'{0}',", postedFile.ContentLength);
        // The original name swaps quotes and commas for their full-width forms before encoding, so
        // it also stays inside its quotes.
        ResSB.AppendFormat("'FielName':'{0}',", Server.HtmlEncode(YSFilename.Replace("'","’").Replace(",","，")));
        string YSFilename2 = Server.HtmlEncode(YSFilename.Replace("'", "’").Replace(",", "，"));
       
       if (isSaved && Global.IsUpload_CutExt())
       {
            // Strips the extension only for existing records and only when the configuration asks
            // for it.
            YSFilename2 = YSFilename2.Substring(0, YSFilename2.LastIndexOf(".")) ; 
       }
       ResSB.AppendFormat("'FielName2':'{0}',", YSFilename2 );
       if (isSaved)
       {
            // Keyword lookup runs on the original name without its extension, and it also stores
            // any new words.
            ResSB.AppendFormat("'keywords':'{0}',", GetKeywords(YSFilename.Substring(0, YSFilename.LastIndexOf("."))).Replace(",", ","));
       }

       // SavedResult is written unquoted, so the client gets a boolean rather than a string.
       ResSB.AppendFormat("'SavedResult':{0}", isSavedSuccess ? "true" : "false");
       ResSB.Append("})");

       string response = ResSB.ToString();

       Response.Write(ResSB.ToString());
         
    }

    #region 生成标签
    /// <summary>
    /// Stores title as a keyword if no row has that exact name, then splits it with PanGu and keeps
    /// words of two or more characters in first-seen order, storing each new one. For example,
    /// words "ab","c","ab","de" return "ab,de". The result is empty when no word qualifies.
    /// </summary>
    string GetKeywords(string title)
    {
        //从数据库里取出含有要标注的标签信息列表
        IList<BookKeyWordsInfo> bookKeyWordsList = new List<BookKeyWordsInfo>();
        bookKeyWordsList = BaseDalControl.GetTopListByCondition<BookKeyWordsInfo>(new BookKeyWordsInfo(), int.MaxValue, string.Format(" Name='{0}' ", Tools.SqlNoHtml(title)), "");
        if (bookKeyWordsList.Count == 0)
        {
              BookKeyWordsInfo bookKeyWords=new BookKeyWordsInfo();
            bookKeyWords.UserID=Global.LoginUser.ID;
            bookKeyWords.Name=title;
            bookKeyWords.Flag=0;
            bookKeyWords.SearchCount=1;
            bookKeyWords.CreateTime=DateTime.Now;
            BaseDalControl.Insert<BookKeyWordsInfo>(bookKeyWords);
        }

        // The options and parameters are cloned from the global PanGu settings on each call, so
        // this call uses its own copies.
        Segment.Init();
        _Options = PanGu.Setting.PanGuSettings.Config.MatchOptions.Clone();
        _Parameters = PanGu.Setting.PanGuSettings.Config.Parameters.Clone();
        Stopwatch sw = new Stopwatch();
        sw.Start();
        PanGu.Segment segment = new PanGu.Segment();
        ICollection<WordInfo> words = segment.DoSegment(title, _Options, _Parameters);
        sw.Stop();

        StringBuilder keywordsSB = new StringBuilder();
       ArrayList keywordslist=new ArrayList();
        foreach (WordInfo word in words)
        {                     
            // keywordslist removes repeated words within this title before the database check, so
            // each word is looked up at most once.
            if (word != null  &&  word.Word.Length >= 2  && !keywordslist.Contains(word.Word))
            {
                keywordslist.Add(word.Word);
                keywordsSB.AppendFormat("{0},", word.Word);

                IList<BookKeyWordsInfo> bookKeyWordsList1 = new List<BookKeyWordsInfo>();
                bookKeyWordsList1 = BaseDalControl.GetTopListByCondition<BookKeyWordsInfo>(new BookKeyWordsInfo(), int.MaxValue, string.Format(" Name='{0}' ", Tools.SqlNoHtml(word.Word)), "");
                if (bookKeyWordsList1.Count == 0)
                {
                    BookKeyWordsInfo bookKeyWords1 = new BookKeyWordsInfo();
                    bookKeyWords1.UserID = Global.LoginUser.ID;
                    bookKeyWords1.Name = word.Word;
                    bookKeyWords1.Flag = 0;
                    bookKeyWords1.SearchCount = 1;
                    bookKeyWords1.CreateTime = DateTime.Now;
                    BaseDalControl.Insert<BookKeyWordsInfo>(bookKeyWords1);
                }
            }
        }

        // Every word was added with a trailing comma; trimming the end removes the last one.
        return keywordsSB.ToString().TrimEnd(',');
    }


    #endregion

    /// <summary>
    /// 保存文件及文件数据至数据库
    /// </summary>
    public bool SaveHttpPostFile(string id, out string alertinfo,ref string IDList, out string saveFileName, HttpPostedFile postFile, 
        string savedic, string prefix, int userid, string dirpath, ref string pid, string ad)
    {

        bool result = false;

        alertinfo = null;
        saveFileName = null;
        IDList = "0";
        int size = postFile.ContentLength;
        // Integer division rounds down, e.g. 1,572,864 bytes gives 1, so a file passes the limit
        // until it reaches one full megabyte over it.
        int sizebyM = postFile.ContentLength / 1024 / 1024;

        if (sizebyM > Global.FileSizeLimit())
        {
            alertinfo = "你上传的资源大小超出限制！";
            return result;
        }


        // A negative Space on the user's level blocks uploads for that level.
        if (linfo.Space < 0)
        {
            alertinfo = "您当前所属组别不能上传资源！";
            return result;
        }
        // UpLoadCount 0 skips the daily check. Otherwise the upload is refused only when the
        // current count exceeds the limit, e.g. limit 5 with count 5 still passes.
        if (linfo.UpLoadCount != 0)
        {
            int count = FlexPaper.GetUserUpLoadBookCount(Global.LoginUser.ID);

            if (linfo.UpLoadCount < count)
            {
                alertinfo = "您的今日文档上传数量已经达到上限，不能继续上传资源了！";
                Session.Remove("filesize");
                return result;
            }
        }


        if (postFile == null)
        {
            alertinfo = "文件上传失败,请选择上传文件";
            return result;
        }
        //Check file size
        if (postFile.ContentLength < 1)
        {
            alertinfo = "文件上传失败,文件太小";
            return result;
        }



        //检测文件格式
        string fileformat = Global.GetFileFormat((object)postFile.FileName);
        if (!IsAllowedFileFormat(fileformat))
        {
            alertinfo = "文件上传失败,不支持此种文件格式上传";
            return result;
        }
        // The stored name comes from the byte count and the extension only, not the content or the
        // original name, so equal-size uploads into one folder share it; the delete below clears
        // an earlier copy.
        saveFileName = Hosts.GetMD5_New(size.ToString()) + "." + fileformat;
        //文件保存目录
        if (!Directory.Exists(savedic) == true)
        {
            Directory.CreateDirectory(savedic);
        }


        //保存文件
        string savePath = System.IO.Path.Combine(savedic + "/", saveFileName);

        if (File.Exists(savePath))
        {
            File.Delete(savePath);
        }

        // Filtering happens after savePath is built, so the file on disk keeps the unfiltered name
        // while the returned and recorded name is filtered.
        saveFileName = FilterString(saveFileName);


        try
        {


            //修改后保存到指定位置
            postFile.SaveAs(savePath);

                                 
            // Outside the openoffice mode, BMP and GIF uploads also get a PNG copy beside the
            // original, and the recorded name points to the PNG.
            if (Global.DealFileType() != "openoffice")
            {
                if (fileformat.ToLower() == "bmp" || fileformat.ToLower() == "gif")
                {
                    saveFileName = saveFileName.Substring(0, saveFileName.LastIndexOf('.') + 1) + "png";
                    System.Drawing.Image img = new Bitmap(savePath);
                    img.Save(savePath.Substring(0, savePath.LastIndexOf('.') + 1) + "png", System.Drawing.Imaging.ImageFormat.Png);
                }
            }


            // A non-empty pid tells the caller the saved file name through the ref parameter,
            // where it is echoed as 'picname'.
            if (pid != string.Empty)
            {
                string picName = string.Empty;
                string thumbnail = string.Empty;
                picName = DateTime.Now.ToString("mmss.") + fileformat;
                pid = saveFileName;
            }

            alertinfo = "文件上传成功";
            result = true;

            //数据库操作 如果fileid 不存在 则添加一条数据
            if (id == string.Empty && ad == string.Empty)
            {
                AddFile(prefix, postFile.FileName, saveFileName, size, savePath, userid, dirpath, ref IDList);
            }
        }
        catch (Exception)
        {
            alertinfo = "保存文件失败！";
            result = false;
            return result;
        }

        return result;
    }
    /// <summary>
    /// Returns true only when the pixel format's string form equals the literal below; AddFile uses
    /// it to label the record CMYK instead of RGB.
    /// </summary>
    public bool IsCMYK(System.Drawing.Image img)
    {
        bool result = false;

        System.Drawing.Imaging.PixelFormat format = img.PixelFormat;

        if (format.ToString() == "8207")
        {
            result = true;
        }

        return result;
    }
    /// <summary>
    /// 文件操作模块 更新至数据库
    /// </summary>
    private bool AddFile(string fileid, string fileName, string savefileName, int filesize, string savedFullPath, int userid, string dirpath, ref string IDList)
    {
        IDList = "0";

        FlexPaperInfo_Temp fileInfo = new FlexPaperInfo_Temp();

        if ( Global.IsUpload_CutExt())
        {
            fileInfo.Title = fileName.Substring(0, fileName.LastIndexOf(".")) ;
        }
        else
        {
            fileInfo.Title = fileName;
        }

        fileInfo.KeyWords = "";
        fileInfo.CPID = 1;
        fileInfo.CID = 2;
        fileInfo.TempFileName = dirpath;
        fileInfo.FileName = fileName;

        if (Global.EncryptFilePath() == 1)
        {
            fileInfo.FilePath = RijndaelHelper.EncryptDES(savefileName);
            fileInfo.IsCompress = 1;
        }
        else
        {
            fileInfo.FilePath = savefileName;
            fileInfo.IsCompress = 0;
        }

        fileInfo.Cost = 0;
        fileInfo.FileSize = filesize;
        fileInfo.OpenType = 0;

        

        fileInfo.Status = 0;
        // FileNo is the timestamp plus three digits of the size: the first three digits when
        // longer, e.g. 52431 gives "524", or left-padded when shorter, e.g. 42 gives "042".
        fileInfo.FileNo = DateTime.Now.ToString("yyyyMMddHHmmss") + (filesize.ToString().Length > 3 ? filesize.ToString().Substring(0, 3) : filesize.ToString().PadLeft(3, '0'));

        // This default is overridden to 1 below for pictures, design formats, .fla and audio,
        // whatever the configuration says.
        fileInfo.IsOnline = Global.IsOnlineFileFormat(Global.GetFileFormat((object)fileName)) ? 0 : 1;

        fileInfo.Flag = -10;//刚添加的

        int FileType = -1;
        // Includes the dot and is lowercased, e.g. "Report.DOCX" gives ".docx"; a name with no dot
        // makes Substring throw.
        string format = fileName.Substring(fileName.LastIndexOf('.')).ToLower();
        //文档
        if (format == ".doc" || format == ".docx")
        {
            FileType = (int)DocManagerInfo.FileType.word;
        }
            //ppt
        else if (format == ".ppt" || format == ".pptx")
        {
            FileType = (int)DocManagerInfo.FileType.ppt;
        }
            //xls
        else if (format == ".xls" || format == ".xlsx")
        {
            FileType = (int)DocManagerInfo.FileType.xls;
        }
            //txt
        else if (format == ".txt")
        {
            FileType = (int)DocManagerInfo.FileType.txt;
        }
            //zip or rar
        else if (format == ".rar" || format == ".zip")
        {
            FileType = (int)DocManagerInfo.FileType.other;
        }
        else if (format == ".kz" || format == ".7z")
        {
            FileType = (int)DocManagerInfo.FileType.other;
            fileInfo.Status  = 1;
        }            
            //图片
        else if (format == ".gif" || format == ".png" || format == ".jpg" || format == ".bmp" || format == ".tif" || format == ".tiff")
        {
            FileType = (int)DocManagerInfo.FileType.picture;

            fileInfo.IsOnline =1;   
    
            fileInfo.Status  = 1;  
            fileInfo.Rgb = "RGB";
            fileInfo.dpi = 72; 
            // The bitmap is opened before the try, so a file that cannot be decoded throws out of
            // AddFile, and SaveHttpPostFile reports a failed save.
            System.Drawing.Image img = new Bitmap(savedFullPath);
           
            try
            {
                string previewPath = string.Empty;
                string previewPathlow = string.Empty;
                string previewPathlow_mark = string.Empty;
                string pic = "pic.jpg";
                string picview = "pic_view_temp.jpg";


                string picviewLast = "pic_" + fileInfo.FileNo + ".jpg";


                previewPath = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + pic;
                previewPathlow = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + picview;
                previewPathlow_mark = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + picviewLast;

                fileInfo.Width = img.Width;
                fileInfo.Height = img.Height;
                fileInfo.dpi = (int)img.HorizontalResolution;
                fileInfo.Rgb = "RGB";
                System.Drawing.Imaging.ImageFlags  Flags = (System.Drawing.Imaging.ImageFlags)img.Flags;
                System.Drawing.Imaging.PixelFormat PixelFormat = img.PixelFormat;
                if (IsCMYK(img))
                {
                    fileInfo.Rgb = "CMYK";
                }

                // width+h

                int newwidth = 150;
                // Fits the thumbnail in 150x150 keeping the aspect ratio: 600x400 gives 150x100,
                // while 400x600 first gives a height of 225, so it becomes 100x150.
                int newheight = (int)(1.0 * newwidth * img.Height / img.Width);
                if (newheight > 150)
                {
                    newheight = 150;
                    newwidth = (int)(1.0 * newheight * img.Width / img.Height);
                }
                Bitmap bitmap = new Bitmap(img, newwidth, newheight);

                {
                    if (format == "jpg")
                    {
                        bitmap.Save(previewPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else
                    {
                        bitmap.Save(previewPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }

                fileInfo.PictrueUrl = pic;

                //浏览区查看图               

                if (img.Width > 900 || img.Height > 900)
                {
                    newwidth = 900;
                    newheight = (int)(1.0 * newwidth * img.Height / img.Width);
                    if (newwidth > img.Width || newheight>900)
                    {
                        newheight = 900;
                        newwidth = (int)(1.0 * newheight * img.Width / img.Height);
                    }
                    bitmap.Dispose();
                    bitmap = new Bitmap(img, newwidth, newheight);
                    if (format == "jpg")
                    {
                        bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else
                    {
                        bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    bitmap.Dispose();
                    // picview first names the temporary preview and is switched to the watermarked
                    // file only after addWaterMark returns, so if the watermark throws, the record
                    // keeps the unmarked preview.
                    fileInfo.picview = picview;
                    ImagePsd.addWaterMark(previewPathlow, previewPathlow_mark, Global.Picture_Shuiyin(), " NO:" + fileInfo.FileNo);
                    fileInfo.picview = picviewLast;
                }
                else
                {
                    bitmap.Dispose();
                    // Images within 900 in both sides are copied at their own size and re-encoded
                    // as JPEG before watermarking.
                    bitmap = new Bitmap(img, img.Width, img.Height);
                    bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);


                    fileInfo.picview = picview;
                    bitmap.Dispose();
                    ImagePsd.addWaterMark(previewPathlow, previewPathlow_mark, Global.Picture_Shuiyin(), " NO:" + fileInfo.FileNo);
                    fileInfo.picview = picviewLast;
                    bitmap.Dispose();
                }                
            }
            catch { }
            finally
            {
                img.Dispose();

            }

        }
            //photoshop
        else if (format == ".psd" || format == ".ai" || format == ".eps" || format == ".cdr" || format == ".max" || format == ".dwg")
        {
            FileType = (int)DocManagerInfo.FileType.photoshop;
            fileInfo.IsOnline = 1;
            fileInfo.Status = 1;

            fileInfo.Rgb = "RGB";
            fileInfo.dpi = 72;
            // Of the design formats only PSD is decoded, through ImagePsd; the others get the
            // flags above and no preview.
            if (format == ".psd")
            {
                System.Drawing.Image img = null;
                try
                {
                    ImagePsd psd = new ImagePsd(savedFullPath);
                    img = psd.PSDImage;

                    string previewPath = string.Empty;
                    string previewPathlow = string.Empty;
                    string previewPathlow_mark = string.Empty;

                    string pic = "pic.jpg";
                    string picview = "pic_view_temp.jpg";
                  

                    string picviewLast = "pic_" + fileInfo.FileNo + ".jpg";


                    previewPath = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + pic;
                    previewPathlow = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + picview;
                    previewPathlow_mark = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + picviewLast;

                    // It repeats the thumbnail and preview steps of the picture branch on the
                    // decoded PSD image.
                    previewPath = savedFullPath.Substring(0, savedFullPath.LastIndexOf('/') + 1) + pic;
                    fileInfo.PictrueUrl = pic;
                    //更新信息
                    fileInfo.Width = img.Width;
                    fileInfo.Height = img.Height;
                    fileInfo.dpi = (int)img.HorizontalResolution;
                    fileInfo.Rgb = "RGB";
                    System.Drawing.Imaging.ImageFlags Flags = (System.Drawing.Imaging.ImageFlags)img.Flags;
                    System.Drawing.Imaging.PixelFormat PixelFormat = img.PixelFormat;
                    if (IsCMYK(img))
                    {
                        fileInfo.Rgb = "CMYK";
                    }


                    // width+h
                    int newwidth = 150;
                    int newheight = (int)(1.0 * newwidth * img.Height / img.Width);
                    if (newheight > 150)
                    {
                        newheight = 150;
                        newwidth = (int)(1.0 * newheight * img.Width / img.Height);
                    }
                    Bitmap bitmap = new Bitmap(img, newwidth, newheight);
                    if (format == "jpg")
                    {
                        bitmap.Save(previewPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else
                    {
                        bitmap.Save(previewPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }

                    fileInfo.PictrueUrl = pic;


                    //浏览区查看图 
                  
                    if (img.Width > 900 || img.Height > 900)
                    {
                        newwidth = 900;
                        newheight = (int)(1.0 * newwidth * img.Height / img.Width);
                     
                        if (newwidth > img.Width || newheight > 900)
                        {
                            newheight = 900;
                            newwidth = (int)(1.0 * newheight * img.Width / img.Height);                           
                        }
                        bitmap.Dispose();
                        bitmap = new Bitmap(img, newwidth, newheight);
                        if (format == "jpg")
                        {
                            bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        else
                        {
                            bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        bitmap.Dispose();
                        fileInfo.picview = picview;
                        ImagePsd.addWaterMark(previewPathlow, previewPathlow_mark, Global.Picture_Shuiyin(), " NO:" + fileInfo.FileNo);

                        fileInfo.picview = picviewLast;
                    }
                    else
                    {
                        bitmap.Dispose();
                        bitmap = new Bitmap(img, img.Width, img.Height);                        
                        bitmap.Save(previewPathlow, System.Drawing.Imaging.ImageFormat.Jpeg);
                        fileInfo.picview = picview;
                        bitmap.Dispose();
                        ImagePsd.addWaterMark(previewPathlow, previewPathlow_mark, Global.Picture_Shuiyin(), " NO:" + fileInfo.FileNo);
                       
                        fileInfo.picview = picviewLast;
                        bitmap.Dispose();
                    }
                }
                catch { }
                finally
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }

                }
            }

        }
            //flash
       
        if (format == ".fla")
        {
            fileInfo.Status = 1;
            FileType = (int)DocManagerInfo.FileType.flash;
            fileInfo.IsOnline = 1;
        }            //pdf文件
        else if (format == ".pdf")
        {

            fileInfo.Status = 10;
            FileType = (int)DocManagerInfo.FileType.pdf;
        }

        fileInfo.FileCount = 0;

        // Media types come from the configured pattern strings, matched as "*" plus the dotted
        // extension, e.g. "*.mp4".
        if (Global.FileType_mp4().IndexOf("*" + format) > -1 )
        {
            fileInfo.Status = 4;
            FileType = (int)DocManagerInfo.FileType.avi;

        }
        if (Global.FileType_mp3().IndexOf("*" + format) > -1 )
        {
            fileInfo.Status = 4;
            FileType = (int)DocManagerInfo.FileType.mp3;
            fileInfo.IsOnline = 1;
          
        }

        if (format == ".swf")
        {
            fileInfo.Status = 1;
            FileType = (int)DocManagerInfo.FileType.swf;
        }
        fileInfo.FileType = FileType;
        fileInfo.ReadCount = 0;
        fileInfo.UserID = userid;
        // The virtual and physical roots are stored only when configured, so the record keeps its
        // defaults otherwise.
        if (Global.UploadFile_VirtualRoot() != "")
        {
            fileInfo.VirtualRoot = Global.UploadFile_VirtualRoot();
        }
        if (Global.UploadFile_FileRoot() != "")
        {
            fileInfo.FileRoot = Global.UploadFile_FileRoot();
        }
        fileInfo.CreateDate = DateTime.Now;
      
       

        // Keywords are worked out only for records marked 1 here, which also stores new words in
        // the keyword table.
        if (fileInfo.IsOnline == 1)
        {            
            fileInfo.KeyWords = GetKeywords(fileName.Substring(0, fileName.LastIndexOf(".")));
        }
        

        int fileId = BaseDalControl.Insert<FlexPaperInfo_Temp>(fileInfo);
        // IDList carries the new id back to the caller even when it is 0.
        IDList = fileId.ToString();
        if (fileId != 0)
        {
                return true;
        }
        else
            return false;
    }


    /// <summary>
    /// 检查文件格式，允许的文件格式才返回true，否则返回false
    /// </summary>
    /// <param name="fileformat">文件格式，如jpg</param>
    /// <returns>true/false</returns>
    private bool IsAllowedFileFormat(string fileformat)
    {
        // Matches the extension against the configured list, ignoring case and surrounding spaces;
        // an empty extension is never allowed.
        bool result = false;

        fileformat = fileformat.Trim().ToLower();
        string[] allowedFileFormats = _AllowedFileFormats.Split(',');

        if (string.IsNullOrEmpty(fileformat))
            return result;

        if (allowedFileFormats.Length == 0)
            return result;

        foreach (string str in allowedFileFormats)
        {
                if (str.Trim().ToLower() == fileformat)
                {
                    result = true;
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Replaces characters with special meaning in URLs or quoted text by underscores, e.g. "a
    /// b+c.pdf" gives "a_b_c.pdf"; other characters pass through.
    /// </summary>
    public string FilterString(string input)
    {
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
}
