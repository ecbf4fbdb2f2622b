/*
 * Serves a document download page. Page_Load reads the document id and loads the document. For a
 * signed-in user it also decides whether this download repeats a recent paid one or falls within
 * the user level's free quota, and keeps the answers in _isrepeat and _isfreedwon. ASP.NET runs
 * Page_Load before postback event handlers, so btnDownLoad sees those fields freshly computed on
 * the same request. btnDownLoad checks status, balance and account, resolves the stored file path,
 * streams the file through OutPutFile, and then writes download, score and message records for the
 * case that applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Wuqi.Webdiyer;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class DownLoad : System.Web.UI.Page
{
    protected int _id;//FlexPaper ID
    /// <summary>
    /// Set either to the newest matching paid record found in Page_Load or to the ID returned by an
    /// insert in btnDownLoad.
    /// </summary>
    protected int _did = 0;//下载的id
    protected FlexPaperInfo FlexPaperEditor
        = null;
    protected UsersInfo ui = null;
    /// <summary>
    /// True when the user already made a paid download of this document within the allowed number
    /// of days, so no charge applies.
    /// </summary>
    protected bool _isrepeat = false;
    /// <summary>
    /// True when the user level grants free downloads and its daily or total quota is not used up.
    /// </summary>
    protected bool _isfreedwon = false;
    protected bool _isvip
        = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing id becomes -1 and ends the load early; a non-numeric id makes int.Parse throw.
        _id = int.Parse(Request["id"] == null ? "-1" : Request["id"].ToString().Trim());
        if (_id == -1)
        {
            return;
        }
        if (Global.LoginUser.IsGuest)
        {
            // Remembers this page's d-<id>.html address in the session for a guest.
            Session["currentUrl"] = Global.UrlRoot() + "d-" + _id + ".html";
        }
        //获取文档详细信息
        FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(_id);
        // An unknown document, or one with an ID below 1, sends the visitor to the home page.
        if (FlexPaperEditor == null || FlexPaperEditor.ID < 1)
        {
            Response.Redirect("index.html");
            return;
        }

        if (!Global.LoginUser.IsGuest)
        {

            //查询是否下载过
            IList<BookDownLoadInfo> list = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and type=0 and createtime > '{2}'", Global.LoginUser.ID, _id, System.DateTime.Now.AddDays(-Global.Full_DownLoadLimitDays())), " CreateTime desc ");
            // The query above finds the latest paid download row (Flag 0, type 0) by this user for
            // this document created within the last Full_DownLoadLimitDays days. For example, with
            // a limit of 7, a paid download six days ago makes this a repeat.
            if (list.Count > 0)
            {
                _isrepeat = true;
                _did = list[0].ID;
            }

            if (!_isrepeat)
            {
                // Only a level whose IsFreeDownLoad is 1 qualifies for free downloads; a repeat
                // skips the quota checks entirely.
                _isvip = Global.LoginUserLevel().IsFreeDownLoad == 1;
                //如果不是
                //赋全文下载
                if (_isvip)
                {
                    // Zero for both the daily and the total limit means unlimited free downloads.
                    if (Global.LoginUserLevel().IsFreeDownLoadDays == 0 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0)
                    {
                        _isfreedwon = true;
                    }
                    else if (Global.LoginUserLevel().IsFreeDownLoadDays == 0)
                    {
                        //查总量
                        int count = 0;
                        // Counts every free download row (Flag 1) the user has made, with no date
                        // bound.
                        string comm = string.Format("select count(*) as c from bookdownload where  userid = '{1}' and flag = 1", System.DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            count = int.Parse(HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder(comm)).ToString());
                        }
                        catch { }
                        // If the count query or the parse fails, count stays 0 and the user is
                        // treated as under the limit; e.g. a total limit of 20 with 19 used still
                        // allows one more.
                        if (count < Global.LoginUserLevel().IsFreeDownLoadTotal)
                        {
                            _isfreedwon = true;
                        }
                    }
                    else
                    {
                        //查天数
                        int count = 0;
                        // Counts distinct documents downloaded free since the start of today,
                        // because the date string has no time part, so IsFreeDownLoadDays acts as
                        // a per-day document limit; the same document downloaded twice today
                        // counts once.
                        string comm = string.Format("select count(distinct docid) as c from bookdownload where createtime > '{0}' and userid = '{1}' and flag = 1", System.DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            count = int.Parse(HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder(comm)).ToString());
                        }
                        catch { }
                        // e.g. a limit of 3 with 2 distinct documents already today makes this one
                        // free.
                        if (count < Global.LoginUserLevel().IsFreeDownLoadDays)
                        {
                            _isfreedwon = true;
                        }
                    }
                }
            }


            ui = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(Global.LoginUser.ID);
        }
        this.Page.Title = FlexPaperEditor.Title + "-资源下载";
    }
    protected void btnDownLoad(object sender, EventArgs e)
    {
        
        // Guests are sent to the login page before any check of the document, balance or file.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        FlexPaper.GetFlexPaperById(_id);
        // Only documents with Flag 0 can be downloaded; any other flag alerts and redirects home.
        if (FlexPaperEditor.Flag != 0)
        {
            Tools.AlertAndRedirect("此文档审核未通过或已下架！", "index.html");
            return;
        }
        // The balance is read fresh from the database rather than from the session user.
        ui = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(Global.LoginUser.ID);
        // The balance check applies only to a charged download; a repeat or free download passes
        // even with a score below the cost.
        if (ui.Score < FlexPaperEditor.Cost
            && !_isrepeat && !_isfreedwon
            )
        {
            Common.Text.Tools.Alert("您的余额不足，无法下载！");
            return;
        }

         LogicLayer.Model.UsersInfo uui = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(Global.LoginUser.ID);
         // Reloads the account and logs the user out if it is no longer Flag 0 or its password
         // differs from the one held for the session.
         if (uui.Flag != 0
             || uui.Password != Global.LoginUser.Password)
         {
             Common.Text.Tools.Alert("非法访问！");
             Global.Logout();
             return;
         }


        // The downloader is charged the document's Cost; the uploader earns Cost times the
        // ScorePrice of the uploader's own user level.
        double coin = FlexPaperEditor.Cost;
        LogicLayer.Model.UsersInfo writer = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(FlexPaperEditor.UserID);
        LogicLayer.Model.UsersLevelInfo userslevel = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(writer.UsersLevelID);
        double writerScorePrice = userslevel.ScorePrice;

        string fileName = string.Empty;
        string fileFullName = FlexPaperEditor.FileRoot == null || FlexPaperEditor.FileRoot == "" ? Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.FileName)
            : FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName + @"\" + FlexPaperEditor.FileName;
        // FilePath is stored HTML-encoded; when IsCompress is 1 it is also encrypted and goes
        // through DecryptDES before use.
        string filePath = Server.HtmlDecode(FlexPaperEditor.FilePath);
        if (FlexPaperEditor.IsCompress == 1)
        {
            filePath = HostControler.RijndaelHelper.DecryptDES(Server.HtmlDecode(FlexPaperEditor.FilePath));
        }

        // Without a FileRoot the file is mapped under ~/FlexPaper/FileRoot/<TempFileName>/. With
        // one, FileRoot is joined directly to TempFileName and a backslash, so FileRoot must end
        // with its own separator.
        fileFullName = FlexPaperEditor.FileRoot == null || FlexPaperEditor.FileRoot == "" ? Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + filePath)
                : FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName + @"\" + filePath;
        fileName = FlexPaperEditor.FileName;
        // A non-empty AttachmentPath replaces the document file with the attachment, and the
        // browser receives the Attachment name instead of FileName.
        if ((FlexPaperEditor.AttachmentPath ?? "") != "")
        {
            string attpath = FlexPaperEditor.FileRoot == null || FlexPaperEditor.FileRoot == "" ? Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.Attachment)
            : FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName + @"\" + FlexPaperEditor.Attachment;

            fileFullName = FlexPaperEditor.FileRoot == null || FlexPaperEditor.FileRoot == "" ? Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName + "/" + FlexPaperEditor.AttachmentPath)
                : FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName + @"\" + FlexPaperEditor.AttachmentPath;
            fileName = FlexPaperEditor.Attachment;
        }

        // Logging, records and charging happen only when the resolved file exists on disk.
        if (System.IO.File.Exists(fileFullName))
        {
            //log
            string ip = Common.Web.IP.GetIPAddress();
            string u = Request.RawUrl.ToString();
            // The logged URL is cut to 120 characters.
            if (u.Length > 120)
            {
                u = u.Substring(0, 120);
            }
            // The log entry is filed under the uploader's ID, not the downloader's.
            LogicLayer.BLL.OperateLog.Add(writer.ID, "userdownload", u, ip);
            if (_isrepeat)//重复下载，不扣积分
            {
                //add记录
                BookDownLoadInfo info = new BookDownLoadInfo();
                // A repeat writes a Flag -10 row, which neither the paid lookup (Flag 0) nor the
                // free quota counts (Flag 1) match, and nothing is charged.
                info.UserID = Global.LoginUser.ID;
                info.DocID = _id;
                info.Cost = coin;
                info.CreateTime = System.DateTime.Now;
                info.Flag = -10;//-10数据无效
                info.Type = 0;
                info.ScorePrice = writerScorePrice;
                info.transaction_id = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                _did = HostControler.BaseDalControl.Insert<BookDownLoadInfo>(info);

                OutPutFile(fileFullName, fileName);
                return;

            }
            else
            {
                // The file is streamed before any record is written, so the records follow only
                // after streaming ends or the client disconnects.
                OutPutFile(fileFullName, fileName);
                if (_isfreedwon)
                {
                    BookDownLoadInfo info = new BookDownLoadInfo();
                    info.UserID = Global.LoginUser.ID;
                    info.DocID = _id;
                    info.Cost = coin;
                    info.CreateTime = System.DateTime.Now;
                    // Flag 1 marks a free download, which is what both quota queries in Page_Load
                    // count.
                    info.Flag = 1;
                    info.Type = 0;
                    info.ScorePrice = writerScorePrice;
                    info.transaction_id = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    _did = HostControler.BaseDalControl.Insert<BookDownLoadInfo>(info);
                    return;
                }
                else
                {
                    BookDownLoadInfo info = new BookDownLoadInfo();
                    info.UserID = Global.LoginUser.ID;
                    info.DocID = _id;
                    info.Cost = coin;
                    info.CreateTime = System.DateTime.Now;
                    // Flag 0 marks a paid download, the kind the repeat lookup searches for on
                    // later visits.
                    info.Flag = 0;
                    info.Type = 0;
                    info.ScorePrice = writerScorePrice;
                    HostControler.BaseDalControl.Insert<BookDownLoadInfo>(info);

                    //add 扣钱
                    LogicLayer.Model.UserScoreInfo scoreInfo = new LogicLayer.Model.UserScoreInfo();
                    scoreInfo.UserID = Global.LoginUser.ID;
                    scoreInfo.RelID = _id;
                    // The downloader is debited the full cost as a negative score entry.
                    scoreInfo.Score = -coin;
                    scoreInfo.CreateTime = System.DateTime.Now;
                    scoreInfo.Type = (int)Global.UserScoreType.AppBookDown;
                    scoreInfo.Flag = 0;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(scoreInfo);

                    Global.LoginUserReset();

                    //add 消息
                    LogicLayer.Model.MessageInfo m = new LogicLayer.Model.MessageInfo();
                    // UserID 1 is the sender of this system message; ToUserID below is the
                    // recipient.
                    m.UserID = 1;
                    m.Subject = string.Format("购买全文下载消耗{0}{1}", coin, Global.WebSite_ScoreName());
                    m.Content = string.Format("您在{3}全文下载资源【{0}】消耗{1}{2}。",
                        string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, FlexPaperEditor.Title),
                        coin,
                        Global.WebSite_ScoreName(),
                        System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        );
                    m.Flag = 0;
                    m.IsRead = 0;
                    m.ToUserIsRead = 1;
                    m.CreateTime = System.DateTime.Now;
                    m.Type = (int)Global.MessageType.PriSysMsg;
                    m.SysType = (int)Global.MessageSysInformType.Task;
                    m.ToUserID = Global.LoginUser.ID;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(m);

                    Global.GetUsersMsgInfo(true);

                    scoreInfo = new LogicLayer.Model.UserScoreInfo();
                    scoreInfo.UserID = FlexPaperEditor.UserID;
                    scoreInfo.RelID = _id;
                    // e.g. a cost of 10 with a ScorePrice of 0.8 credits the uploader 8.
                    scoreInfo.Score = coin * writerScorePrice;
                    scoreInfo.CreateTime = System.DateTime.Now;
                    scoreInfo.Type = (int)Global.UserScoreType.BookDownLoad;
                    scoreInfo.Flag = 0;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(scoreInfo);

                    m = new LogicLayer.Model.MessageInfo();
                    m.UserID = 1;
                    m.Subject = string.Format("全文下载获取{0}{1}", coin * writerScorePrice, Global.WebSite_ScoreName());
                    m.Content = string.Format("用户【{4}】在{3}全文下载了您的资源【{0}】，您获取{1}{2}。",
                        string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, FlexPaperEditor.Title),
                        coin * writerScorePrice,
                        Global.WebSite_ScoreName(),
                        System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        string.Format("<a href='../user.aspx?id={0}' target='_blank'>{1}</a>", Global.GetEncrypt(Global.LoginUser.ID), Global.LoginUser.UserName)
                        );
                    m.Flag = 0;
                    m.IsRead = 0;
                    m.ToUserIsRead = 1;
                    m.CreateTime = System.DateTime.Now;
                    m.Type = (int)Global.MessageType.PriSysMsg;
                    m.SysType = (int)Global.MessageSysInformType.Task;
                    // This second message goes to the uploader and links the downloader's profile
                    // through an encrypted user ID.
                    m.ToUserID = FlexPaperEditor.UserID;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(m);

                    Global.LoginUserReset();
                    return;
                }

            }

        }
        else
        {
            Tools.Alert("抱歉，此文件不存在，请联系网站客服！");
        }
    }
    private void OutPutFile(string fileFullName, string filename)
    {
        // Writes the file to the response as an attachment in 10240-byte chunks, flushing after
        // each one so the whole file is never held in memory.
        System.IO.FileInfo DownloadFile = new System.IO.FileInfo(fileFullName);
        System.IO.Stream iStream = null;
        try
        {
            int tt = System.Convert.ToInt16(100);//超时时间设置为100小时
            // 100 hours gives a script timeout of 100 * 60 * 60 = 360000 seconds for long
            // downloads.
            Server.ScriptTimeout = tt * 60 * 60;
            string useragent = Request.ServerVariables["http_user_agent"].ToLower();
            string language = filename;
            // Every browser except Firefox gets the file name URL-encoded as UTF-8; Firefox gets
            // the raw name.
            if (useragent.IndexOf("firefox") == -1)
            {
                language = System.Web.HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
            }
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + language);
            // Content-Length comes from the file size on disk.
            Response.AddHeader("Content-Length", DownloadFile.Length.ToString());
            iStream = DownloadFile.OpenRead();
            long dataLengthToRead = DownloadFile.Length;
            int p = 10240;
            int r = 0;
            byte[] buffer = new byte[p];
            while (dataLengthToRead > 0)
            {
                // When the client disconnects, the remaining length is set to -1 to leave the
                // loop.
                if (Response.IsClientConnected)
                {
                    r = iStream.Read(buffer, 0, p);
                    Response.OutputStream.Write(buffer, 0, r);
                    Response.Flush();
                    buffer = new byte[p];
                    dataLengthToRead = dataLengthToRead - r;
                }
                else
                {
                    dataLengthToRead = -1;
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // The stream is closed in finally whether streaming ends normally or throws; any
            // exception is rethrown to the caller.
            if (iStream != null)
            {
                iStream.Close();
            }
        }
    }
    protected string EncryptID(string ID)
    {
        // Encodes the ID with Encrypt.Encode and then URL-encodes it so it can be placed in a
        // query string.
        string readerID = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return readerID;
    }
}
