/*
 * Serves an AJAX-style endpoint for a document-reader client. The query value "a" selects one
 * handler: login, registration, bookmarking, favourites folders, download charging, viewer setup,
 * full-text search or logout. Each handler writes a short text reply to the Response. Most replies
 * are "0;message" for a failure or "1;" followed by semicolon-separated fields. Handlers share the
 * signed-in user held by Global.LoginUser, a few session entries, and the _id field that holds the
 * parsed document ID for the current request. Page_Load always ends the response once the chosen
 * handler returns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Web;
using System.Drawing.Imaging;
using HostControler;
using System.IO;


public partial class WebServices :Page, IRequiresSessionState
{
    /// <summary>
    /// Document ID parsed by the handler that is running. It stays 0 when parsing fails, and the
    /// handlers treat 0 as a bad ID and reject it. A page object is created for each request, so
    /// this value is not carried over between requests.
    /// </summary>
    protected int _id = 0;

    /// <summary>
    /// Routes the request on the "a" value. When "a" is missing, the user is logged out and "1" is
    /// written. When "a" has a value that matches no branch, nothing is written. The charset is set
    /// only when "a" is present.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request["a"] != null)
        {
            Response.Charset = "UTF-8";
            if (Request["a"] == "login")
            {
                DoLogin();
                
            }
            else if (Request["a"] == "reg")
            {
                DoReg();
                
            }
            else if (Request["a"] == "bookmark")
            {
                DoBookMark();
            }
            else if (Request["a"] == "dealswfsize")
            {
                DealSwfSize();
                
            }
            else if (Request["a"] == "keepadd")
            {
                DoKeepAdd();
                
            }
            else if (Request["a"] == "keepsave")
            { 
                DoKeepSave(); 
            }
            else if (Request["a"] == "download")
            {
                DownLoad(); 
            }
            else if (Request["a"] == "init")
            {

                LoadFlexPaperInfo();
            }
           
            else if (Request["a"] == "search")
            {
                LoadPDFSearch();
            }
            else if(Request["a"] == "logout")
            {
                Global.Logout();
                Response.Write("1");
            }
        }
        else      
        {
            Global.Logout();
            Response.Write("1");
        }
        // Response.End stops the page from running any further, so each request yields only the
        // handler's text. In ASP.NET this ends the request by throwing ThreadAbortException.
        Response.End();
    }


    /// <summary>
    /// Returns search hits for text in a document, as "1;" followed by the result of
    /// PDFSearchTextByContent. The query value "p" gives the page and "s" gives the search key.
    /// </summary>
    private void LoadPDFSearch()
    {
        string id = Request["id"].ToLower().Trim();
        int page = 1;
        string key = "";


        if(Request["p"] != null)
        {
            try
            {
                // A missing or non-numeric "p" leaves the page at 1, because the parse error is
                // swallowed.
                page = int.Parse(Request["p"].Trim());
            }
            catch {}
        }

        if (Request["s"] != null)
        {
            key = Request["s"].Trim();
        }

        if(string.IsNullOrEmpty(id))
        {
            Response.Write(string.Format("0;{0}", "资源ID不能为空！"));
            return;
        }

        try
        {
            // A parse failure leaves _id at 0, and the check below then rejects the request with a
            // parameter error.
            _id = int.Parse(id);
        }
        catch
        {

        }

        if (_id == 0)
        {
            Response.Write(string.Format("0;{0}", "资源ID参数错误！"));
            return;
        }



        // When only the free pages are converted, the searchable text is the document's
        // Description. Otherwise the text is extracted from the converted PDF and cached in the
        // database.
        if(!Global.IsOnlyConvertLimitPageToSwf())
        {
            //在线搜索PDF

            //先从数据库搜索

            IList<BookContentInfo> list = new List<BookContentInfo>();
            // Looks for text already extracted for this document. Only the first row found is used
            // below.
            list = BaseDalControl.GetTopListByCondition<BookContentInfo>(new BookContentInfo(), int.MaxValue, string.Format("  docid='{0}'  ", _id), "");

            // When nothing is cached, this is the first search of the document. The text is
            // extracted once from the PDF on disk and stored, and it is searched right away.
            if (list.Count == 0)
            {
                //获取swf原文件信息
                FlexPaperInfo info = FlexPaper.GetFlexPaperById(_id);

                if (info == null)
                {
                    Response.Write(string.Format("0;{0}", "资源ID参数错误！"));
                    return;
                }

                // the PDF that the converter leaves beside the document: the stored file name with its extension made "pdf"
                string realfilename = info.IsCompress == 1 ? HostControler.RijndaelHelper.DecryptDES(info.FilePath) : info.FilePath;
                // Takes the text after the last dot, in lower case. For example, "Report.DOCX"
                // gives "docx", and the path built next ends in "report.pdf".
                string extname = realfilename.Substring(realfilename.LastIndexOf(".") + 1).Trim().ToLower();
                string localPath = Server.MapPath("~/FlexPaper/FileRoot/" + info.TempFileName.Replace("\\", "/") + "/" + (extname == "pdf" ? realfilename : realfilename.ToLower().Replace(extname, "pdf")));


                if (File.Exists(localPath))
                {
                    // Extracts all text from the PDF, using "@nts@" as the separator argument. The
                    // same string is inserted below, so later searches skip extraction.
                    string result = PDFParser.parseUsingPDFBox(localPath, "@nts@");

                    BookContentInfo bci = new BookContentInfo();
                    bci.DocID = _id;
                    bci.Content = result;
                    int num = BaseDalControl.Insert<BookContentInfo>(bci);

                    Response.Write(string.Format("1;{0}", PDFParser.PDFSearchTextByContent(result, page, key)));
                }
                else 
                {
                    Response.Write(string.Format("0;{0}", "资源不存在！"));
                }
            }
            else
            {
                // Uses the cached text. When more than one row exists, the first row returned is
                // used.
                Response.Write(string.Format("1;{0}", PDFParser.PDFSearchTextByContent(list[0].Content, page, key)));
            }

            
        }
        else
        {
            //仅转换获取限制的页面
            FlexPaperInfo info = FlexPaper.GetFlexPaperById(_id);


            if (info == null)
            {
                Response.Write(string.Format("0;{0}", "资源ID参数错误！"));
                return;
            }
            // Searches the Description text of the document record instead of any file.
            Response.Write(string.Format("1;{0}", PDFParser.PDFSearchTextByContent(info.Description, page, key)));
        }
    }

    /// <summary>
    /// Builds the setup reply for the viewer: where the SWF pages are, how many pages the user may
    /// read, and the user's basic data when signed in.
    /// </summary>
    private void LoadFlexPaperInfo()
    {
        string id = Request["id"].ToLower().Trim();

        if (string.IsNullOrEmpty(id))
        {
            Response.Write(string.Format("0;{0}", "ID不能为空！"));
            return;
        }
        try
        {
            _id = int.Parse(id);
        }
        catch
        {

        }

        if (_id == 0)
        {
            Response.Write(string.Format("0;{0}", "ID参数错误！"));
            return;
        }

        FlexPaperInfo info = FlexPaper.GetFlexPaperViewById(_id);

        if (info == null)
        {
            Response.Write(string.Format("0;{0}", "ID参数错误！"));
            return;
        }
        int filecount = info.FileCount;
        // Builds a URL pattern for one SWF file. For example, with TempFileName "a\b" it gives
        // "{root}FlexPaper/FileRoot/a/b/b[*,0].swf". A non-empty VirtualRoot replaces the site
        // root and the "FlexPaper/FileRoot/" part.
        string filenameswf = string.Format("{0}FlexPaper/FileRoot/{1}/{2}[*,0].swf", Global.UrlRoot(), info.TempFileName.Replace("\\", "/"), info.TempFileName.Substring(info.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/"));
        if (info.VirtualRoot != null && info.VirtualRoot != "")
        {
            filenameswf = string.Format("{0}{1}/{2}[*,0].swf", info.VirtualRoot, info.TempFileName.Replace("\\", "/"), info.TempFileName.Substring(info.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/"));
        }

        // The single-file form is "pattern,FileCount", for example "…/b[*,0].swf,5".
        string EncPath = string.Format("{0},{1}", filenameswf, filecount);
        int pagecount = info.PageCount;
        // Documents with more than one page use a "[*].swf" pattern under the document's folder
        // instead. This pattern uses TempFileName exactly as stored, without replacing
        // backslashes.
        if (info.PageCount > 1)
        { 

            EncPath = Global.UrlRoot() + "FlexPaper/FileRoot/" + info.TempFileName + "/[*].swf";
            if (info.VirtualRoot != null && info.VirtualRoot != "")
            {
                EncPath = info.VirtualRoot + info.TempFileName + "/[*].swf";
            }
        }


        // ipoint is the number of pages the user may view. It starts at FreePage, or at FileCount
        // when FreePage is below 1. For example, FreePage 3 with FileCount 10 gives 3, unless the
        // checks below unlock the full document.
        int ipoint = info.FreePage;
        if (info.FreePage < 1)
        {
            ipoint = info.FileCount;
        }

        // A one-element array used as a flag: "1" means limited and "0" means the whole document
        // may be read.
        string[] islimit = new string[] { "1" };

        // Reading is unlimited when the document is marked IsOnline, when it has no free-page
        // limit (FreePage 0), when the free pages already cover every file, or when the user's
        // level allows free reading.
        if (info.IsOnline==1 ||  info.FreePage == 0 || info.FreePage >= info.FileCount || Global.LoginUserLevel().IsFreeRead == 1)
        {
            islimit[0] = "0";
        }
        else
        {
            IList<BookDownLoadInfo> blist = new List<BookDownLoadInfo>();
            if (Global.LoginUser.IsGuest == false)
            {
                if (Global.LoginUser.IsGuest == false)
                {
                    // Gets the user's newest active record of Type 1 for this document. Only a
                    // signed-in user is checked.
                    blist = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 1 ", Global.LoginUser.ID, _id), " CreateTime desc ");
                }
                if (blist.Count > 0)
                {
                    int readday = Global.Full_ReadLimitDays();


                    // Counts whole days since that record. For example, with a 7-day limit, a
                    // record 5 days old leaves 2 days and unlocks reading, while a record 8 days
                    // old leaves -1 and stays limited.
                    int Day = (DateTime.Now - blist[0].CreateTime).Days;


                    int Have_Day = readday - Day;

                    if (Have_Day >= 0)
                    {
                        islimit[0] = "0";
                    }
                }
            }
        
        }

        // Administrators also get every page when the document's Flag is not 0.
        if (islimit[0] == "0" || (info.Flag != 0 && Global.LoginUser.RoleID == (int)RoleLevel.Administrator))
        {
            ipoint = info.FileCount;
        }

        if (Global.LoginUser.IsGuest == false)
        {
            // Reply for a signed-in user: "id;name;score;folders$path$pages". In the name, ';' and
            // '|' are swapped for other characters before HTML-encoding, so they cannot split the
            // reply's fields.
            Response.Write(string.Format("{0};{1};{2};{3}${4}${5}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；").Replace("|", "·")), Global.LoginUser.Score, GetBookFolder(Global.LoginUser.ID), EncPath, ipoint));
        }
        else
        {
            // Guest reply is "$path$pages". Only arguments {4} and {5} appear in the format, so
            // the first four values are ignored.
            Response.Write(string.Format("${4}${5}", "", "", "0", "0", EncPath, ipoint));
        }
    }



    /// <summary>
    /// Charges for a download and returns "1;" followed by the file's path, or "0;message" when the
    /// user lacks points or something fails. The query value "uid" must be present but is not used
    /// further. The charged user is always Global.LoginUser.
    /// </summary>
    private void DownLoad()
    {
        string errorMsg = string.Empty;
        string userid = Request["uid"].ToLower().Trim();

        if (string.IsNullOrEmpty(userid))
        {
            Response.Write(string.Format("0;{0}", "用户ID不能为空！"));
            return;
        }

        string bid = Request["id"];

        if (string.IsNullOrEmpty(bid))
        {
            Response.Write(string.Format("0;{0}", "未选择下载文件！"));
            return;
        }

        // A non-numeric "id" throws here, before the try block, so no "0;" reply is written for
        // it.
        _id = int.Parse(bid);
        FlexPaperInfo info = FlexPaper.GetFlexPaperViewById(int.Parse(bid), Global.LoginUser.ID);

        if (info == null)
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("抱歉，此文件已经不存在。")));
            return;
        }

        try
        {

            double cost = info.Cost;
            // The download is free when BDID is positive or when the downloader owns the document.
            // A record is still written in that case, with cost 0.
            if (info.BDID > 0 || info.UserID == Global.LoginUser.ID)
            {
                cost = 0;
            }
            
            double scoreprice = info.ScorePrice;

           


            // Users with UsersLevelID above 1 get a daily number of free downloads. Other users
            // always pay the cost.
            if (Global.LoginUser.UsersLevelID > 1)//计算免费 
            {
                //检测当天的下载次数
                int downloadcount = FlexPaper.GetDayBookDownLoadCount(Global.LoginUser.ID);
                // Charging starts once today's count reaches the allowance. For example, with
                // DownLoadCount 5 and 5 downloads already today, this download is charged.
                if (Global.LoginUser.DownLoadCount <= downloadcount)//已用完当天免费次数，扣除积分
                {
                    if (Global.LoginUser.Score < cost)
                    {
                        Response.Write(string.Format("0;{0}", Server.HtmlEncode("抱歉，您的积分不足，请先充值。")));
                        return;
                    }
                    else
                    {
                        BookDownLoadInfo downinfo = new BookDownLoadInfo();
                        downinfo.UserID = Global.LoginUser.ID;
                        downinfo.DocID = _id;
                        downinfo.Cost = cost;
                        downinfo.CreateTime = DateTime.Now;
                        downinfo.Flag = (int)FlagType.Normal;
                        downinfo.ScorePrice = scoreprice;
                        // The new download record's ID becomes RelID on both score entries below.
                        // That links the buyer's debit and the owner's credit to the same
                        // download.
                        int id = BaseDalControl.Insert<BookDownLoadInfo>(downinfo);
                        
                        // Score moves only when the downloader is not the owner and BDID is -1.
                        // The buyer gets -cost, and the owner gets cost × ScorePrice. For example,
                        // cost 10 and ScorePrice 0.5 give the owner +5.
                        if (info.UserID != Global.LoginUser.ID && info.BDID == -1)
                        {
                            //花的积分
                            UserScoreInfo usinfo = new UserScoreInfo();
                            usinfo.UserID = Global.LoginUser.ID;
                            usinfo.RelID = id;
                            usinfo.Score = -cost;
                            usinfo.CreateTime = DateTime.Now;
                            usinfo.Type = (int)LogType.DownloadBook;
                            usinfo.Flag = (int)FlagType.Normal;
                            BaseDalControl.Insert<UserScoreInfo>(usinfo);

                            //库重新计算积分
                            Global.LoginUserReset();

                            //被的积分 
                            usinfo = new UserScoreInfo();
                            usinfo.UserID = info.UserID;
                            usinfo.RelID = id;
                            usinfo.Score = cost * scoreprice;
                            usinfo.CreateTime = DateTime.Now;
                            usinfo.Type = (int)LogType.UserSellBook;
                            usinfo.Flag = (int)FlagType.Normal;
                            BaseDalControl.Insert<UserScoreInfo>(usinfo);
                        }
                    }
                }
                else //还在当天免费次数范围内，不扣积分
                {
                    // Free download within the daily allowance. It is recorded with Flag UnDelete,
                    // and no score entries are written.
                    BookDownLoadInfo downinfo = new BookDownLoadInfo();
                    downinfo.UserID = Global.LoginUser.ID;
                    downinfo.DocID = _id;
                    downinfo.Cost = cost;
                    downinfo.CreateTime = DateTime.Now;
                    downinfo.Flag = (int)FlagType.UnDelete;
                    downinfo.ScorePrice = scoreprice;
                    BaseDalControl.Insert<BookDownLoadInfo>(downinfo);
                }
            }
            else //扣除积分
            {
                // Same charging steps as the over-allowance branch above: a points check, the
                // download record, then the buyer and owner score entries.
                if (Global.LoginUser.Score < cost)
                {
                    Response.Write(string.Format("0;{0}", Server.HtmlEncode("抱歉，您的积分不足，请先充值。")));
                    return;
                }
                else
                {
                    BookDownLoadInfo downinfo = new BookDownLoadInfo();
                    downinfo.UserID = Global.LoginUser.ID;
                    downinfo.DocID = _id;
                    downinfo.Cost = cost;
                    downinfo.CreateTime = DateTime.Now;
                    downinfo.Flag = (int)FlagType.Normal;
                    downinfo.ScorePrice = scoreprice;
                    int id = BaseDalControl.Insert<BookDownLoadInfo>(downinfo);

                    if (info.UserID != Global.LoginUser.ID && info.BDID == -1)
                    {
                        //花的积分
                        UserScoreInfo usinfo = new UserScoreInfo();
                        usinfo.UserID = Global.LoginUser.ID;
                        usinfo.RelID = id;
                        usinfo.Score = -cost;
                        usinfo.CreateTime = DateTime.Now;
                        usinfo.Type = (int)LogType.DownloadBook;
                        usinfo.Flag = (int)FlagType.Normal;
                        BaseDalControl.Insert<UserScoreInfo>(usinfo);

                        //库重新计算积分
                        Global.LoginUserReset();

                        //被的积分 
                        usinfo = new UserScoreInfo();
                        usinfo.UserID = info.UserID;
                        usinfo.RelID = id;
                        usinfo.Score = cost * scoreprice;
                        usinfo.CreateTime = DateTime.Now;
                        usinfo.Type = (int)LogType.UserSellBook;
                        usinfo.Flag = (int)FlagType.Normal;
                        BaseDalControl.Insert<UserScoreInfo>(usinfo);
                    }
                }
            }
 
            string downPath;
            // With no FileRoot, the path is a site URL under FlexPaper/FileRoot. Otherwise
            // FileRoot is prefixed, and a backslash joins the folder to FilePath.
            if (info.FileRoot == null || info.FileRoot == "")
            {
                downPath = Global.UrlRoot() + "FlexPaper/FileRoot/" + info.TempFileName.Replace("\\", "/") + "/" + info.FilePath;
            }
            else
            {
                downPath = info.FileRoot + info.TempFileName.Replace("\\", "/") + "\\" + info.FilePath;

            }


            Response.Write("1;" + downPath);

        }
        catch
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("下载失败")));
        }
    }

    /// <summary>
    /// Files the document into the favourites folder given by "p". It either moves the user's
    /// newest active favourite for this document or creates a new one.
    /// </summary>
    private void DoKeepSave()
    {
        string errorMsg = string.Empty;
        string userid = Request["uid"].ToLower().Trim();

        if (string.IsNullOrEmpty(userid))
        {
            Response.Write(string.Format("0;{0}", "用户ID不能为空！"));
            return;
        }

        string folder = Request["p"];

        if (string.IsNullOrEmpty(folder))
        {
            Response.Write(string.Format("0;{0}", "请选择文件夹！"));
            return;
        }

        string id = Request["id"];

        if (string.IsNullOrEmpty(id))
        {
            Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
            return;
        }

        try
        {
            IList<BookFavoritesInfo> list = new List<BookFavoritesInfo>();

            // Only the newest active favourite is looked at. Any non-numeric "id" or "p" throws
            // and falls to the catch, which writes the failure reply.
            list = BaseDalControl.GetTopListByCondition<BookFavoritesInfo>(new BookFavoritesInfo(), 1, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, int.Parse(id)), " CreateTime desc ");

            if (list.Count > 0)
            {
                // The row is written only when the folder actually changes. Saving to the same
                // folder again just returns "1".
                if(int.Parse(folder) != list[0].FolderID)
                {
                    list[0].FolderID = int.Parse(folder);
                    BaseDalControl.Update<BookFavoritesInfo>(list[0]);
                }
            }
            else
            {
                BookFavoritesInfo info = new BookFavoritesInfo();
                info.UserID = Global.LoginUser.ID;
                info.DocID = int.Parse(id);
                info.FolderID = int.Parse(folder);
                info.CreateTime = DateTime.Now;
                info.Flag = (int)FlagType.Normal;

                BaseDalControl.Insert<BookFavoritesInfo>(info);
            }

            // The session entry BookFavoritesView is cleared only after the database write has
            // succeeded.
            Session.Remove("BookFavoritesView");
            Response.Write("1");
        }
        catch
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("收藏失败")));
        }
    }

    /// <summary>
    /// Creates a favourites folder named by "p" for the signed-in user. It then rebuilds the folder
    /// list kept in session and replies "1;newId;name".
    /// </summary>
    private void DoKeepAdd()
    {
        string errorMsg = string.Empty;
        string userid = Request["uid"].ToLower().Trim();

        if (string.IsNullOrEmpty(userid))
        {
            Response.Write(string.Format("0;{0}", "用户ID不能为空！"));
            return;
        }

        string folderName = Request["p"];

        if (string.IsNullOrEmpty(folderName))
        {
            Response.Write(string.Format("0;{0}", "文件夹名称不能为空！"));
            return;
        }

        try
        {
            BookFolderInfo info = new BookFolderInfo(); 
            info.UserID = Global.LoginUser.ID;
            info.Name = folderName.Trim();
            info.CreateTime = DateTime.Now;
            info.Flag = (int)FlagType.Normal;
            // Folders the user adds get IsDefault UnDelete. The automatic folder made in
            // SetBookFolder gets Normal.
            info.IsDefault = (int)FlagType.UnDelete;

            int id = BaseDalControl.Insert<BookFolderInfo>(info);

            SetBookFolder(info.UserID);

            // In the reply, ';' and ':' in the name are replaced by full-width forms, because both
            // characters act as delimiters in these replies.
            Response.Write(string.Format("1;{0};{1}", id, Server.HtmlEncode(folderName.Replace(";", "；").Replace(":", "："))));
        }
        catch
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("文件夹保存失败")));
        }
    }

    //设置图书文件夹 没有默认创建登录用户文件夹
    public void SetBookFolder(int userid)
    {
        // Loads the user's active folders, oldest first, and stores them in
        // Session["BookFolderInfo"] as "id:name|id:name". For example, folders 3 "A" and 7 "B"
        // give "3:A|7:B".
        IList<BookFolderInfo> list = new List<BookFolderInfo>();
        list = BaseDalControl.GetTopListByCondition<BookFolderInfo>(new BookFolderInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", userid), " CreateTime ");

        string flodId = string.Empty;

        foreach (BookFolderInfo item in list)
        {
            flodId = flodId + string.Format("{0}:{1}|", item.ID, item.Name);
        }
        // A user with no active folders gets one default folder created here, so the stored list
        // is never empty.
        if (flodId == string.Empty)
        {
            string folder = "默认文件夹";
            BookFolderInfo f = new BookFolderInfo();
            f.UserID = userid;
            f.Name = folder;
            f.CreateTime = DateTime.Now;
            f.Flag = (int)FlagType.Normal;
            f.IsDefault = (int)FlagType.Normal;
            int newid = BaseDalControl.Insert<BookFolderInfo>(f);
            flodId = string.Format("{0}:{1}", newid, folder);

        }
        else
        {
            // Removes the trailing '|' that the loop leaves after the last folder.
            flodId = flodId.TrimEnd(new char[] { '|' });
        }

        Session["BookFolderInfo"] = flodId;

    }

    /// <summary>
    /// 读取完后保存文档的宽高
    /// </summary>
    private void DealSwfSize()
    {
        // Stores the width and height sent in "sw" and "sh" for document "id". Only the document's
        // owner or a user with RoleID 9 may do this.
        string errorMsg = string.Empty;
        string id = Request["id"];
        string sw = Request["sw"];
        string sh = Request["sh"];
        try
        {
            FlexPaperInfo info = new FlexPaperInfo();
            info.ID = int.Parse(id);
            // A missing record makes GetObjectByPK's result null. The resulting exception lands in
            // the catch, which writes the same failure reply.
            if (BaseDalControl.GetObjectByPK<FlexPaperInfo>(info.ID).UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("处理失败.")));
                return;
            }
            info.Width = int.Parse(sw);
            info.Height = int.Parse(sh);
            // Update receives a new object that has only ID, Width and Height set.
            BaseDalControl.Update<FlexPaperInfo>(info);
            Response.Write("1");
        }
        catch
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("处理失败.")));
        }
    }

    /// <summary>
    /// Saves the reading position for the signed-in user. It updates the newest bookmark for the
    /// document, or inserts one when none exists.
    /// </summary>
    private void DoBookMark()
    {
        string errorMsg = string.Empty;
        string userid = Request["uid"].ToLower().Trim();

        if (string.IsNullOrEmpty(userid))
        {
            Response.Write(string.Format("0;{0}", "登录ID不能为空！"));
            return;
        }

        string page = Request["p"];

        if (string.IsNullOrEmpty(page))
        {
            Response.Write(string.Format("0;{0}", "页数不能为空！"));
            return;
        }

        string id = Request["id"];
        try
        {
            IList<BookmarkInfo> list = new List<BookmarkInfo>();
            // This lookup does not filter on Flag, so an inactive bookmark is found too. It is
            // made active again below with Flag Normal.
            list = BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), 1, string.Format("  UserID='{0}' and DocID='{1}' ", Global.LoginUser.ID, int.Parse(id)), " CreateTime desc ");
            BookmarkInfo info = new BookmarkInfo();
            if (list.Count > 0)
            {
                info = list[0];
                info.PageIndex = int.Parse(page);
                info.CreateTime = DateTime.Now;
                info.Flag = (int)FlagType.Normal;
                BaseDalControl.Update<BookmarkInfo>(info);
            }
            else
            {
                info.UserID = Global.LoginUser.ID;
                info.DocID = int.Parse(id);
                info.PageIndex = int.Parse(page);
                info.CreateTime = DateTime.Now;
                info.Flag = (int)FlagType.Normal;

                BaseDalControl.Insert<BookmarkInfo>(info);
            }
            // The session entry BookMarkView is cleared only after the bookmark write has
            // succeeded.
            Session.Remove("BookMarkView");
            Response.Write("1");
        }
        catch
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("收藏失败.")));
        }
    }

    /// <summary>
    /// Registers a user from "l" (login), "p" (password) and "e" (email). The checks run in a fixed
    /// order, and the first failure writes its "0;" message. When ClientReg returns an ID of 0 or
    /// less, nothing is written.
    /// </summary>
    private void DoReg()
    {
        string errorMsg = string.Empty;
        string login = Request["l"].ToLower().Trim();

        if (string.IsNullOrEmpty(login))
        {
            Response.Write(string.Format("0;{0}", "登录名不能为空！"));
            return;
        }

        string pwd = Request["p"];

        if (string.IsNullOrEmpty(pwd))
        {
            Response.Write(string.Format("0;{0}", "密码不能为空！"));
            return;
        }

        string email = Request["e"];

        if (string.IsNullOrEmpty(email))
        {
            Response.Write(string.Format("0;{0}", "Email不能为空！"));
            return;
        }

        string id = Request["id"];

        if (string.IsNullOrEmpty(id))
        {
            Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
            return;
        }

        if (!Common.Text.Check.IsEmail(email))
        {
            Response.Write(string.Format("0;{0}", "Email格式错误！"));
            return;
        }

        // The login name is checked three times before registering: as a mobile-phone name, as a
        // user name, and the email is checked for reuse.
        bool flag = Users.IsExistEmail(0, login, (int)UserNameTypeLevel.MobilePhone);
        if (flag == true)
        {
            Response.Write(string.Format("0;{0}", "用户名已经被注册！"));
            return;
        }

        flag = Users.IsExistUserName(login);
        if (flag == true)
        {
            Response.Write(string.Format("0;{0}", "用户名已经被注册！"));
            return;
        }

        flag = Users.IsExistEmail(0, email);
        if (flag == true)
        {
            Response.Write(string.Format("0;{0}", "邮箱已经被注册！"));
            return;
        }


        UsersInfo info = Users.ClientReg(login, login, pwd, string.Empty, string.Empty, email, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Global.Reg_IsEmailValidate(), 0);

        if (info.ID > 0)
        {
            try
            {
                #region 赠送积分 注册赠送积分

                string ip = Common.Web.IP.GetIPAddress();

                //同一个IP符合规则的送分记录 超过设置的IP送分数量就不再送分了
                IList<UserScoreInfo> list = new List<UserScoreInfo>();
                // Reads up to Reg_RewardsCount past registration rewards whose transaction_id
                // holds this IP. The reward is given only while that count stays under
                // Reg_IPRewardsCount and the configured score is positive.
                list = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), Global.Reg_RewardsCount(), string.Format(" Type={0}  and transaction_id='{1}'", (int)LogType.RegGiveScore, (ip ?? "").Replace("'", "''")), "");
                if (double.Parse(Global.Reg_GetScore()) > 0 && list.Count < Global.Reg_IPRewardsCount())
                {
                    UserScoreInfo uinfo = new UserScoreInfo();
                    uinfo.UserID = info.ID;
                    uinfo.RelID = info.ID;
                    uinfo.Score = double.Parse(Global.Reg_GetScore());
                    uinfo.CreateTime = DateTime.Now;
                    uinfo.Type = (int)LogType.RegGiveScore;
                    uinfo.Flag = (int)FlagType.Normal;
                    // The IP is stored in transaction_id so that the per-IP count above can find
                    // this reward later.
                    uinfo.transaction_id = ip;
                    BaseDalControl.Insert<UserScoreInfo>(uinfo); 

                    //添加消息 
                    MessageInfo message = new MessageInfo();
                    message.UserID = (int)ConstrVal.SysMng;
                    message.Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                    message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    message.Flag = (int)FlagType.Normal;
                    message.IsRead = (int)FlagType.Normal;
                    message.ToUserIsRead = (int)FlagType.UnDelete;
                    message.CreateTime = DateTime.Now;
                    message.Type = (int)MsgReadType.Notice;
                    message.SysType = (int)SysMsgType.Default;      //标准的消息
                    message.ToUserID = info.ID;

                    BaseDalControl.Insert<MessageInfo>(message);
                }
                #endregion

                #region 发送邮件

                // An account with Flag Delete has not been activated yet. An activation email is
                // sent, the reply starts with "0;" whether or not sending worked, and the user is
                // not signed in.
                if (info.Flag == (int)FlagType.Delete)
                {
                    NewsInfo nInfo = News.GetNewsInfo((int)NewsType.RegEmailValidate);
                    // Fills the email template's placeholders. The {pwd} placeholder is emptied,
                    // and {url} gets a member.aspx link carrying the encoded, URL-escaped user ID.
                    string content = Server.HtmlDecode(nInfo.NewsContent).Replace("{websitename}", Global.WebSite_Name()).Replace("{username}", info.UserName).Replace("{pwd}", "").Replace("{websiteurl}", Global.UrlRoot()).Replace("{url}", Global.UrlRoot() + "member.aspx?uid=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(info.ID.ToString())));

                    if (Email.Send(System.Configuration.ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(), info.Email, nInfo.NewsTitle, content))
                    {
                        Response.Write(string.Format("0;{0}", "激活邮件已发送至您邮箱，请查收并激活！"));
                    }
                    else
                    {
                        Response.Write(string.Format("0;{0}", "激活邮件发送失败，请稍候再试！"));
                    }
                    return;
                }


                #endregion

                Global.LoginUser = info;

                // Signs the new user in. The reply has the same field order as the login reply,
                // with the literal 10 in the score position, 0 for the page, and an empty folder.
                Response.Write(string.Format("1;{0};{1};{2};{3};{4};{5}", info.ID, Server.HtmlEncode(info.UserName.Replace(";", "；")), 10, GetBookFolder(info.ID), 0, ""));
            }
            catch
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("注册信息保存失败。")));
            }
        }
    }

    /// <summary>
    /// Counts attempts per login name in session. It returns 1 on the first call for a name and one
    /// more on each later call.
    /// </summary>
    private int DealLoginCount(string login)
    {
        if (HttpContext.Current.Session[login] != null)
        {
            HttpContext.Current.Session[login] = int.Parse(HttpContext.Current.Session[login].ToString()) + 1;
        }
        else
        {
            HttpContext.Current.Session.Add(login, 1);
        }

        return int.Parse(HttpContext.Current.Session[login].ToString());
    }


    /// <summary>
    /// Signs a user in from "l" and "p". It then returns their ID, name, score, folders, last
    /// bookmarked page and favourites folder for document "id".
    /// </summary>
    private void DoLogin()
    {
        string errorMsg = string.Empty;
 
        string login = Request["l"].ToLower().Trim(); //转小写并去掉两端空格
        if (string.IsNullOrEmpty(login))
        {
            // These two empty-field replies carry no "0;" prefix, unlike the other failures in
            // this handler.
            Response.Write("登录名不能为空");
            return;
        }

        //这里进行逻辑处理
        string pwd = Request["p"];
        if (string.IsNullOrEmpty(pwd))
        {
            Response.Write("密码不能为空");
            return;
        }

        string id = Request["id"];

        if (string.IsNullOrEmpty(id))
        {
            Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
            return;
        }

        int docId;
        // A non-numeric "id" leaves docId at 0 rather than failing.
        int.TryParse(id, out docId);

        UsersInfo info = Users.UserLogin(Server.HtmlEncode(login), pwd);
        if (info != null)
        {
            if (info.Flag == (int)FlagType.Delete)
            {
                Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));
                return;
            }
            if (info.Status == (int)FlagType.Delete)
            {
                Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与网站管理员联系！"));
                return;
            }
            // A negative score blocks sign-in. This branch also ends the response directly.
            if (info.Score < 0)
            {
                Response.Write(string.Format("0;{0}", "您的帐户积分为负值，不能登录，请与联系管理员或客服！"));
                Response.End();
                return;
            }
            if (info.Status == (int)FlagType.Delete)
            {
                Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与网站管理员联系！"));
                return;
            }
            
            Global.LoginUser = info;


            //记录日志
            string realip = Common.Web.IP.GetIPAddress();//获取真实IP

            // The sign-in is logged with the client IP before any bonus is granted.
            OperateLog.Add(info.ID, "登录", "登录成功", realip);

            #region 送积分

            //赠送积分信息写入数据表，添加一条消息给用户

            if (Convert.ToDateTime(info.LastLoginTime).ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd") && double.Parse(Global.Login_GetScore()) > 0)
            {

                UserScoreInfo uinfo = new UserScoreInfo();
                uinfo.UserID = Global.LoginUser.ID;
                uinfo.RelID = Global.LoginUser.ID;
                uinfo.Score = double.Parse(Global.Login_GetScore());
                uinfo.CreateTime = DateTime.Now;
                uinfo.Type = (int)LogType.Login;

                BaseDalControl.Insert<UserScoreInfo>(uinfo);

                //添加消息 
                MessageInfo message = new MessageInfo();
                message.UserID = (int)ConstrVal.SysMng;
                message.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                message.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                message.Flag = (int)FlagType.Normal;
                message.IsRead = (int)FlagType.Normal;
                message.ToUserIsRead = (int)FlagType.UnDelete;
                message.CreateTime = DateTime.Now;
                message.Type = (int)MsgReadType.Notice;
                message.SysType = (int)SysMsgType.Default;      //标准的消息
                message.ToUserID = Global.LoginUser.ID;

                BaseDalControl.Insert<MessageInfo>(message);
            }


            #endregion


            //获取当前登录用户收藏该资源的文件夹
            IList<BookFavoritesInfo> list = new List<BookFavoritesInfo>();
            list = BaseDalControl.GetTopListByCondition<BookFavoritesInfo>(new BookFavoritesInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", info.ID, docId), " CreateTime desc ");
            
            // Defaults are folder 1 and page 0 when the user has no active favourite or bookmark
            // for this document.
            int folderid = 1;
            if (list.Count > 0)
            {
                folderid = list[0].FolderID;
            }

            IList<BookmarkInfo> blist = new List<BookmarkInfo>();
            blist = BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", info.ID, docId), " CreateTime desc ");

            int pageindex = 0;            
            if (blist.Count > 0)
            {
                pageindex = blist[0].PageIndex;
            }


            // Reply format: "1;id;name;score;folders;page;folder". A ';' in the name is replaced
            // by a full-width form, so it cannot split the fields.
            Response.Write(string.Format("1;{0};{1};{2};{3};{4};{5}", info.ID, Server.HtmlEncode(info.UserName.Replace(";", "；")), info.Score, GetBookFolder(info.ID), pageindex, folderid));
        }
        else
        {
            Response.Write(string.Format("0;{0}", Server.HtmlEncode("用户名或密码错误，请重新登录！")));
        }
    }




    /// <summary>
    /// Returns an empty string for every user, so the folders field in the login, registration and
    /// setup replies is empty.
    /// </summary>
    public string GetBookFolder(int userid)
    {
        return "";
    }


    /// <summary>
    /// Compares an entered code with the one cached under verfierID. It returns false when either
    /// code is missing, and otherwise returns the result of string.Compare, ignoring case when
    /// asked.
    /// </summary>
    public bool IsCorrect(string enterCode, String verfierID, bool ignoreCase)
    {
        //根据验证类型ID得到对应的Cache里的验证码, 判断验证是否通过
        string realCode = HttpContext.Current.Cache[verfierID] as string;
        if (realCode == null || enterCode == null)
        {
            return false;
        }

        if (string.Compare(realCode, enterCode, ignoreCase) == 0)
        {
            //正确
            return true;
        }

        return false;
    }
}
