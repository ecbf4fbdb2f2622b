/*
 * Serves a document download and records its cost. Page_Load loads the document into
 * FlexPaperEditor. For a logged-in user it also decides, in _isrepeat and _isfreedwon, whether
 * this is a repeat of a recent paid download or a free one under the user level's rules.
 * btnDownLoad runs after Page_Load on the same postback and relies on those fields. It checks the
 * balance and account, streams the file through OutPutFile, and writes the download record. A paid
 * download also debits the downloader and credits the owner, with a message to each.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Data;

public partial class DownLoad : System.Web.UI.Page
{
    protected int _id;
    protected int _did;
    protected bool _isrepeat;
    protected bool _isfreedwon;
    protected bool _isvip;

    protected FlexPaperInfo FlexPaperEditor;
    protected UsersInfo ui;
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing id becomes -1 and ends the load early, leaving FlexPaperEditor null; a present
        // but non-numeric id makes int.Parse throw.
        _id = int.Parse(Request["id"] == null ? "-1" : Request["id"].ToString().Trim());
        if (_id == -1)
        {
            return;
        }
        if (Global.LoginUser.IsGuest)
        {
            // For id 42, guests get UrlRoot() + "d-42.html" stored in Session["currentUrl"].
            Session["currentUrl"] = Global.UrlRoot() + "d-" + _id + ".html";
        }
        FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperViewById(_id);
        // A missing document or one with an ID below 1 redirects to index.html.
        if (FlexPaperEditor == null || FlexPaperEditor.ID < 1 )
        {
            Response.Redirect("index.html");
            return;
        }
        if (!Global.LoginUser.IsGuest)
        {
            // A repeat is a Flag 0, type 0 download of this document by this user within the last
            // Full_DownLoadLimitDays days. With a limit of 7, a download 3 days ago counts and one
            // 8 days ago does not. Only the newest match is fetched, and its ID goes to _did.
            IList<BookDownLoadInfo> list = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and type=0 and createtime > '{2}'", Global.LoginUser.ID, _id, DateTime.Now.AddDays(-Global.Full_DownLoadLimitDays())), " CreateTime desc ");
            if (list.Count > 0)
            {
                _isrepeat = true;
                _did = list[0].ID;
            }
            if (!_isrepeat)
            {
                // The free-download checks run only for non-repeats whose level has IsFreeDownLoad
                // equal to 1.
                _isvip = Global.LoginUserLevel().IsFreeDownLoad == 1;
                if (_isvip)
                {
                    // A daily limit of zero together with a total limit of zero makes every
                    // download free.
                    if (Global.LoginUserLevel().IsFreeDownLoadDays == 0 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0)
                    {
                        _isfreedwon = true;
                    }
                    else if (Global.LoginUserLevel().IsFreeDownLoadDays == 0)
                    {
                        // With only the daily limit at zero, the total limit applies: all of this
                        // user's Flag 1 records are counted. With a total of 10, a count of 9 is
                        // free and a count of 10 is not. If the query or parse fails, the count
                        // stays 0.
                        int totalcount = 0;
                        string search = string.Format("select count(*) as c from bookdownload where  userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            totalcount = int.Parse(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(search)).ToString());
                        }
                        catch
                        {
                        }
                        if (totalcount < Global.LoginUserLevel().IsFreeDownLoadTotal)
                        {
                            _isfreedwon = true;
                        }
                    }
                    else
                    {
                        int totaldaycount = 0;
                        // A non-zero daily limit counts the distinct documents downloaded with
                        // Flag 1 since midnight today; the total limit is not checked here. With a
                        // limit of 3, two documents today is free and three is not.
                        string searchday = string.Format("select count(distinct docid) as c from bookdownload where createtime > '{0}' and userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            totaldaycount = int.Parse(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(searchday)).ToString());
                        }
                        catch
                        {
                        }
                        if (totaldaycount < Global.LoginUserLevel().IsFreeDownLoadDays)
                        {
                            _isfreedwon = true;
                        }
                    }
                }
            }
            // Guests leave ui null; only logged-in users have their record loaded here.
            ui = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
        }
        this.Page.Title = FlexPaperEditor.Title + "-资源下载";
    }
    protected void btnDownLoad(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        LogicLayer.BLL.FlexPaper.GetFlexPaperById(_id);
        // FlexPaperEditor is the object loaded in Page_Load of this same request. Any Flag other
        // than 0 stops the download with a message.
        if (FlexPaperEditor.Flag != 0)
        {
            Tools.AlertAndRedirect("此文档审核未通过或已下架！", "index.html");
            return;
        }
        ui = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
        // The balance is checked only for downloads that are neither repeats nor free.
        if (ui.Score < FlexPaperEditor.Cost && !_isrepeat && !_isfreedwon)
        {
            Tools.Alert("您的余额不足，无法下载！");
            return;
        }
        UsersInfo ui2 = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
        // The user is re-read, and the session is logged out if the account Flag is non-zero or
        // the stored password differs from the one held for the login.
        if (ui2.Flag != 0 || ui2.Password != Global.LoginUser.Password)
        {
            Tools.Alert("非法访问！");
            Global.Logout();
            return;
        }
        double cost = FlexPaperEditor.Cost;
        UsersInfo docui = BaseDalControl.GetObjectByPK<UsersInfo>(FlexPaperEditor.UserID);
        // scoreprice comes from the document owner's level, not the downloader's. It scales the
        // owner's credit: a cost of 10 with ScorePrice 0.8 credits 8.
        UsersLevelInfo uli = BaseDalControl.GetObjectByPK<UsersLevelInfo>(docui.UsersLevelID);
        double scoreprice = uli.ScorePrice;
        string filename = string.Empty;
        // FilePath is HTML-decoded; when IsCompress is 1 it is also passed through
        // RijndaelHelper.DecryptDES to get the stored file name.
        string tFileName = Server.HtmlDecode(FlexPaperEditor.FilePath);
        if (FlexPaperEditor.IsCompress == 1)//是否解密文件下载
        {
            tFileName = HostControler.RijndaelHelper.DecryptDES(Server.HtmlDecode(FlexPaperEditor.FilePath));
        }
        // A FileRoot that is set is used as an absolute root; otherwise
        // the file is looked up under the site's FlexPaper/FileRoot folder.
        string _storagein = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + tFileName : 
            Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + tFileName);
        // The client sees FileName. When AttachmentPath is set, both the disk path and the name
        // switch to the attachment.
        filename = FlexPaperEditor.FileName;
        if ((FlexPaperEditor.AttachmentPath??"") != "")
        {
            _storagein = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.AttachmentPath :
                Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.AttachmentPath);
            filename = FlexPaperEditor.Attachment;
        }
        // If the file does not exist, the handler ends with no record, no charge and no message.
        if (File.Exists(_storagein))
        {
            string ipInfo = IP.GetIPAddress();
            string pageUrl = Request.RawUrl.ToString();
            // The raw URL is cut to 120 characters before logging, and the log entry is keyed to
            // the owner's ID (docui.ID).
            pageUrl = pageUrl.Length > 120 ? pageUrl.Substring(0, 120) : pageUrl;
            LogicLayer.BLL.OperateLog.Add(docui.ID, "userdownload", pageUrl, ipInfo);

            // A repeat writes a Flag -10 record and sends the file without any score change.
            if (_isrepeat)
            {
                BookDownLoadInfo bdli2 = new BookDownLoadInfo();
                bdli2.UserID = Global.LoginUser.ID;
                bdli2.DocID = _id;
                bdli2.Cost = cost;
                bdli2.CreateTime = DateTime.Now;
                bdli2.Flag = -10;
                bdli2.Type = 0;
                bdli2.ScorePrice = scoreprice;
                bdli2.transaction_id = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                _did = BaseDalControl.Insert<BookDownLoadInfo>(bdli2);
                OutPutFile(_storagein, filename);
                return;
            }
            // For non-repeats the file is streamed before any record is written, so an exception
            // while streaming leaves no download record or charge.
            OutPutFile(_storagein,filename );
            
            //用户消费
            if (_isfreedwon)
            {
                // A free download gets a Flag 1 record, which the free-download counts in
                // Page_Load read; no score entries follow.
                BookDownLoadInfo bdli = new BookDownLoadInfo();
                bdli.UserID = Global.LoginUser.ID;
                bdli.DocID = _id;
                bdli.Cost = cost;
                bdli.CreateTime = DateTime.Now;
                bdli.Flag = 1;
                bdli.Type = 0;
                bdli.ScorePrice = scoreprice;
                bdli.transaction_id = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                _did = BaseDalControl.Insert<BookDownLoadInfo>(bdli);
                return;
            }
            else
            {
                // A paid download gets a Flag 0 record, which the repeat lookup in Page_Load
                // matches for later downloads within the limit window.
                BookDownLoadInfo bdli = new BookDownLoadInfo();
                bdli.UserID = Global.LoginUser.ID;
                bdli.DocID = _id;
                bdli.Cost = cost;
                bdli.CreateTime = DateTime.Now;
                bdli.Flag =0;
                bdli.Type = 0;
                bdli.ScorePrice = scoreprice;
                BaseDalControl.Insert<BookDownLoadInfo>(bdli);
            }
            // The downloader is debited with a type 10 score entry of -cost.
            UserScoreInfo usi1 = new UserScoreInfo();
            usi1.UserID = Global.LoginUser.ID;
            usi1.RelID = _id;
            usi1.Score = -cost;
            usi1.CreateTime = DateTime.Now;
            usi1.Type = 10;
            usi1.Flag = 0;
            BaseDalControl.Insert<UserScoreInfo>(usi1);
            Global.LoginUserReset();
            // The notice goes to the downloader through ToUserID, with UserID fixed at 1. Its
            // content links to p-{id}.html.
            MessageInfo msg1 = new MessageInfo();
            msg1.UserID = 1;
            msg1.Subject = string.Format("{0}消耗{1}{2}", "购买全文下载", cost, Global.WebSite_ScoreName());
            msg1.Content = string.Format("您在{3}全文下载资源【{0}】消耗{1}{2}。"
                , string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, FlexPaperEditor.Title), cost, Global.WebSite_ScoreName(),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            msg1.Flag = 0;
            msg1.IsRead = 0;
            msg1.ToUserIsRead = 1;
            msg1.CreateTime = DateTime.Now;
            msg1.Type = 1;
            msg1.SysType = 2;
            msg1.ToUserID = Global.LoginUser.ID;
            BaseDalControl.Insert<MessageInfo>(msg1);
            Global.GetUsersMsgInfo(true);
            //文档所有者获取积分 + 消息
            UserScoreInfo usi2 = new UserScoreInfo();
            usi2.UserID = FlexPaperEditor.UserID;
            usi2.RelID = _id;
            usi2.Score = cost * scoreprice;
            usi2.CreateTime = DateTime.Now;
            usi2.Type = 3;
            usi2.Flag = 0;
            BaseDalControl.Insert<UserScoreInfo>(usi2);
            MessageInfo msg2 = new MessageInfo();
            msg2.UserID = 1;
            msg2.Subject = string.Format("{0}获取{1}{2}", "全文下载", cost * scoreprice, Global.WebSite_ScoreName());
            // The owner's notice links to user.aspx with the downloader's ID passed through
            // Global.GetEncrypt.
            msg2.Content = string.Format("用户【{4}】在{3}全文下载了您的资源【{0}】，您获取{1}{2}。"
                , string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, FlexPaperEditor.Title), cost * scoreprice, Global.WebSite_ScoreName(),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Format("<a href='../user.aspx?id={0}' target='_blank'>{1}</a>", Global.GetEncrypt(Global.LoginUser.ID), Global.LoginUser.UserName)
                );
            msg2.Flag = 0;
            msg2.IsRead = 0;
            msg2.ToUserIsRead = 1;
            msg2.CreateTime = DateTime.Now;
            msg2.Type = 1;
            msg2.SysType = 2;
            msg2.ToUserID = FlexPaperEditor.UserID;
            BaseDalControl.Insert<MessageInfo>(msg2);
            Global.LoginUserReset();
        }
    }
    /// <summary>
    /// Streams the file as an attachment in 10240-byte chunks, flushing after each one.
    /// Content-Length is set from the file size. Non-Firefox agents get the name URL-encoded as
    /// UTF-8, while Firefox gets it unencoded. The loop ends early when the client disconnects.
    /// </summary>
    private void OutPutFile(string fileFullName, string filename)
    {
        FileInfo file = new FileInfo(fileFullName);
        Stream stream = null;
        const int buffLength = 10240;
        byte[] buff = new byte[buffLength];
        int length = 0;
        long dataToRead = 0;
        string extName = Path.GetExtension(fileFullName);
        try
        {
            int timeOut = Convert.ToInt16(100);//正整数,换为最大的数小时
            // 100 * 60 * 60 gives a script timeout of 360000 seconds.
            Server.ScriptTimeout = timeOut * 60 * 60;
            string _browserType = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
            string _filename = filename;
            if (_browserType.IndexOf("firefox") == -1)
            {
                _filename = HttpUtility.UrlEncode(filename, Encoding.UTF8);
            }
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + _filename);
            Response.AddHeader("Content-Length", file.Length.ToString());
            stream = file.OpenRead();
            dataToRead = file.Length;
            while (dataToRead > 0)
            {
                if (Response.IsClientConnected)
                {
                    // Read may return fewer bytes than the buffer holds, so only length bytes are
                    // written and subtracted from dataToRead.
                    length = stream.Read(buff, 0, buffLength);
                    Response.OutputStream.Write(buff, 0, length);
                    Response.Flush();

                    buff = new byte[buffLength];
                    dataToRead = dataToRead - length;
                }
                else
                {
                    // Setting -1 ends the loop when the client has gone away.
                    dataToRead = -1;
                }
            }
            // The page's own HTML is not sent after the file.
            Response.SuppressContent = true;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // Exceptions are rethrown unchanged, and the file stream is still closed here.
            if (stream != null)
            {
                stream.Close();
            }
        }
    }
    /// <summary>
    /// URL-encodes the output of Common.Text.Encrypt.Encode so that the value can be placed in a
    /// query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string encryptID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return encryptID;
    }
}
