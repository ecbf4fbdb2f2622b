/*
 * Serves a document download page. On load it resolves the requested document by id. For a
 * signed-in user it then decides whether this download is a repeat within the allowed window, free
 * under the user's level quota, or must be paid for. The button handler relies on those flags,
 * which Page_Load recomputes on every request including the postback. It then checks the
 * document's status, the user's balance and account, builds the physical path and streams the file
 * through OutPutFile. Afterwards it writes a download record whose Flag encodes the case, and for
 * paid downloads records a debit for the downloader and a credit for the uploader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.IO;

public partial class DownLoad : System.Web.UI.Page
{
    /// <summary>
    /// Document id from the query string, or -1 when absent; -1 makes Page_Load return before
    /// anything else is loaded.
    /// </summary>
    protected int _id;
    /// <summary>
    /// Id of a download record: the latest matching paid record found in Page_Load, or the record
    /// inserted by btnDownLoad on the repeat and free paths.
    /// </summary>
    protected int _did;
    /// <summary>
    /// Document loaded in Page_Load; btnDownLoad reads its Flag, Cost, paths and uploader from this
    /// instance rather than reloading it.
    /// </summary>
    protected FlexPaperInfo FlexPaperEditor;
    protected UsersInfo ui;
    /// <summary>
    /// True when the user already has a paid record (Flag 0, type 0) for this document inside the
    /// repeat window; such downloads are not charged.
    /// </summary>
    protected bool _isrepeat;
    /// <summary>
    /// True when the user's level allows free downloads and the quota check in Page_Load passes; it
    /// skips both the balance check and the charge.
    /// </summary>
    protected bool _isfreedwon;
    /// <summary>
    /// Evaluated only when the download is not a repeat: whether the user's level has
    /// IsFreeDownLoad equal to 1.
    /// </summary>
    protected bool _isvip;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing id becomes -1, but an id that is present and non-numeric makes int.Parse
        // throw.
        _id = int.Parse(Request["id"] == null ? "-1" : Request["id"].ToString().Trim());
        if (_id == -1) { return; }
        if (Global.LoginUser.IsGuest)
        {
            // Guests get a URL of the form root + "d-<id>.html" stored in session, e.g. id 42
            // gives "d-42.html".
            Session["currentUrl"] = Global.UrlRoot() + "d-" + _id + ".html";
        }
        this.FlexPaperEditor = FlexPaper.GetFlexPaperViewById(_id);
        // A missing document or one with a non-positive ID sends the visitor to the home page.
        if (this.FlexPaperEditor == null || this.FlexPaperEditor.ID < 1)
        {
            Response.Redirect("index.html");
            return;
        }
     


         if (!Global.LoginUser.IsGuest)
        {
            // Looks for this user's most recent paid record for the document created within the
            // last Full_DownLoadLimitDays days, e.g. the last 7 days when that setting is 7.
            // Records written with Flag 1 (free) or -10 (repeat) do not match, so only a paid
            // download opens the repeat window.
            IList<BookDownLoadInfo> blist = BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and type=0 and createtime > '{2}'", Global.LoginUser.ID, _id, DateTime.Now.AddDays(-Global.Full_DownLoadLimitDays())), " CreateTime desc ");
            if (blist.Count > 0)
            {
                _isrepeat = true;
                _did = blist[0].ID;
            }
            if (!_isrepeat)
            {
                // Quota checks run only when the download is not already a repeat.
                _isvip = Global.LoginUserLevel().IsFreeDownLoad == 1;
                if (_isvip)
                {

                    // Both limits zero means the level has no cap, so every download is free.
                    if (Global.LoginUserLevel().IsFreeDownLoadDays == 0 && Global.LoginUserLevel().IsFreeDownLoadTotal == 0)
                    {
                        _isfreedwon = true;
                    }
                    else if (Global.LoginUserLevel().IsFreeDownLoadDays == 0)
                    {
                        int count = 0;
                        // Days is zero but a total is set: counts every free record (flag 1) the
                        // user has ever made, with no date bound, against IsFreeDownLoadTotal.
                        string sql_count = string.Format("select count(*) as c from bookdownload where  userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            // If the query or the parse throws, count stays 0 and the quota is
                            // treated as unused.
                            count = int.Parse(HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder(sql_count)).ToString());
                        }
                        catch { }

                        if (count < Global.LoginUserLevel().IsFreeDownLoadTotal)
                        {
                            _isfreedwon = true;
                        }
                    }
                    else
                    {
                        int count = 0;
                        // Otherwise IsFreeDownLoadDays caps distinct documents downloaded free
                        // since midnight today; with a cap of 3 and two distinct documents today,
                        // 2 < 3 so this one is free.
                        string sql_count = string.Format("select count(distinct docid) as c from bookdownload where createtime > '{0}' and userid = '{1}' and flag = 1", DateTime.Now.ToString("yyyy-MM-dd"), Global.LoginUser.ID);
                        try
                        {
                            count = int.Parse(HostControler.SQLPlus.ExecuteScalar(System.Data.CommandType.Text, new System.Text.StringBuilder(sql_count)).ToString());
                        }
                        catch { }

                        if (count < Global.LoginUserLevel().IsFreeDownLoadDays)
                        {
                            _isfreedwon = true;
                        }
                    }

                }
            }
            // ui is loaded only for logged-in users, so it stays null for guests until btnDownLoad
            // loads it.
            ui = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
        }


        Page.Title = this.FlexPaperEditor.Title + "-资源下载";
    }

    /// <summary>
    /// Runs after Page_Load on the postback, so _id, FlexPaperEditor and the three flags are
    /// already set for this request; guests are sent to the login page.
    /// </summary>
    protected void btnDownLoad(object sender, EventArgs e)
    {

        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
       
            LogicLayer.BLL.FlexPaper.GetFlexPaperById(_id);
            // Only documents whose Flag is 0 may be downloaded; any other value alerts and
            // redirects home.
            if (this.FlexPaperEditor.Flag != 0)
            {
                Common.Text.Tools.AlertAndRedirect("此文档审核未通过或已下架！", "index.html");
                return;
            }
            ui = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
            // Balance matters only for a paid download; repeat and free downloads pass even with
            // too little score.
            if (ui.Score < this.FlexPaperEditor.Cost && !_isrepeat && !_isfreedwon)
            {
                Common.Text.Tools.Alert("您的余额不足，无法下载！");
                return;
            }
            UsersInfo u2 = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
            // Reloads the account and logs the user out if it is flagged or its stored password no
            // longer matches the session's copy.
            if (u2.Flag != 0 || u2.Password != Global.LoginUser.Password)
            {
                Common.Text.Tools.Alert("非法访问！");
                Global.Logout();
                return;
            }
            double cost = FlexPaperEditor.Cost;
            // The uploader's level supplies ScorePrice, the multiplier for what the uploader
            // earns: cost 10 at ScorePrice 0.5 credits 5.
            UsersInfo u = BaseDalControl.GetObjectByPK<UsersInfo>(this.FlexPaperEditor.UserID);
            UsersLevelInfo ul = BaseDalControl.GetObjectByPK<UsersLevelInfo>(u.UsersLevelID);
            double scorePrice = ul.ScorePrice;

            String _FileName;
            // Stored paths are HTML-encoded; when IsCompress is 1 the stored value is also
            // encrypted and is decrypted instead.
            String _FilePath = Server.HtmlDecode(this.FlexPaperEditor.FilePath);
            if (FlexPaperEditor.IsCompress == 1)//加密的
            {
                _FilePath = HostControler.RijndaelHelper.DecryptDES(System.Web.HttpUtility.HtmlDecode(this.FlexPaperEditor.FilePath));
            }

            // With a FileRoot set, the path is FileRoot + TempFileName + backslash + file name, so
            // FileRoot must end in a separator; otherwise the file is looked up under
            // ~/FlexPaper/FileRoot/<TempFileName>/.
            String _path = (this.FlexPaperEditor.FileRoot != null && this.FlexPaperEditor.FileRoot != "") ? this.FlexPaperEditor.FileRoot + this.FlexPaperEditor.TempFileName + "\\" + _FilePath : Server.MapPath("~/FlexPaper/FileRoot/" + this.FlexPaperEditor.TempFileName + "/" + _FilePath);
            _FileName = FlexPaperEditor.FileName;

            // A non-empty AttachmentPath replaces the document file, and the attachment's name
            // becomes the download name.
            if ((this.FlexPaperEditor.AttachmentPath ?? "") != "")
            {
                _path = (this.FlexPaperEditor.FileRoot != null && this.FlexPaperEditor.FileRoot != "") ? this.FlexPaperEditor.FileRoot + this.FlexPaperEditor.TempFileName + "\\" + this.FlexPaperEditor.AttachmentPath : Server.MapPath("~/FlexPaper/FileRoot/" + this.FlexPaperEditor.TempFileName + "/" + this.FlexPaperEditor.AttachmentPath);
                _FileName = this.FlexPaperEditor.Attachment;

            }

            // If the file is missing, nothing is charged, recorded or sent.
            if (System.IO.File.Exists(_path))
            {

               
                string ip = Common.Web.IP.GetIPAddress();
                string vpath = Request.RawUrl.ToString();
                // The request URL is cut to 120 characters before it is logged.
                if (vpath.Length > 120)
                {
                    vpath = vpath.Substring(0, 120);
                }
                LogicLayer.BLL.OperateLog.Add(u.ID, "userdownload", vpath, ip);

                //下载
                if (_isrepeat)
                {
                    //重复下载 不消耗积分 直接生成下载记录
                    BookDownLoadInfo bdi_amins = new BookDownLoadInfo();
                    bdi_amins.UserID = Global.LoginUser.ID;
                    bdi_amins.DocID = _id;
                    bdi_amins.Cost = cost;
                    bdi_amins.CreateTime = System.DateTime.Now;
                    // Flag -10 marks a repeat and is excluded from both the repeat lookup and the
                    // free quota counts, so repeats neither extend the window nor use quota.
                    bdi_amins.Flag = -10;
                    bdi_amins.Type = 0;//免费
                    bdi_amins.ScorePrice = scorePrice;
                    bdi_amins.transaction_id = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    _did = BaseDalControl.Insert<BookDownLoadInfo>(bdi_amins);

                    OutPutFile(_path, _FileName);
                    return;
                }

                // For free and paid downloads the file is streamed first and the records are
                // written afterwards. OutPutFile swallows errors, so a dropped connection still
                // leads to the records below.
                OutPutFile(_path, _FileName);

                //全文下载
                if (_isfreedwon)
                {

                    //记录该记录全文下载免费
                    BookDownLoadInfo bdi_amin = new BookDownLoadInfo();
                    bdi_amin.UserID = Global.LoginUser.ID;
                    bdi_amin.DocID = _id;
                    bdi_amin.Cost = cost;
                    bdi_amin.CreateTime = System.DateTime.Now;
                    // Flag 1 is what the free quota queries in Page_Load count.
                    bdi_amin.Flag = 1;
                    bdi_amin.Type = 0;//免费
                    bdi_amin.ScorePrice = scorePrice;
                    bdi_amin.transaction_id = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    _did = BaseDalControl.Insert<BookDownLoadInfo>(bdi_amin);

                    return;
                }



                //记录全文下载
                BookDownLoadInfo bdi = new BookDownLoadInfo();
                bdi.UserID = Global.LoginUser.ID;
                bdi.DocID = _id;
                bdi.Cost = cost;
                bdi.CreateTime = System.DateTime.Now;
                // Flag 0 with Type 0 is the record that the repeat lookup finds on later requests.
                bdi.Flag = 0;
                bdi.Type = 0;
                bdi.ScorePrice = scorePrice;
                BaseDalControl.Insert<BookDownLoadInfo>(bdi);



                //记录该记录消费 扣下载者积分
                UserScoreInfo usi = new UserScoreInfo();
                usi.UserID = Global.LoginUser.ID;
                usi.RelID = _id;
                // Debits the downloader by the cost as a negative score entry of Type 10.
                usi.Score = -cost;
                usi.CreateTime = System.DateTime.Now;
                usi.Type = 10;
                usi.Flag = 0;

                BaseDalControl.Insert<UserScoreInfo>(usi);
                Global.LoginUserReset();


                MessageInfo msgRelogin = new MessageInfo();
                // Message from user id 1 to the downloader, with the cost, the site's score name,
                // a link to the document page and the time.
                msgRelogin.UserID = 1;
                msgRelogin.Subject = string.Format("{0}消耗{1}{2}", "购买全文下载", cost, Global.WebSite_ScoreName());
                msgRelogin.Content = string.Format("您在{3}全文下载资源【{0}】消耗{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, this.FlexPaperEditor.Title), cost, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                msgRelogin.Flag = 0;
                msgRelogin.IsRead = 0;
                msgRelogin.ToUserIsRead = 1;
                msgRelogin.CreateTime = System.DateTime.Now;
                msgRelogin.Type = 1;
                msgRelogin.SysType = 2;
                msgRelogin.ToUserID = Global.LoginUser.ID;
                BaseDalControl.Insert<MessageInfo>(msgRelogin);


                //刷新用户消息
                Global.GetUsersMsgInfo(true);


                //记录该记录的上传者获取积分
                usi = new UserScoreInfo();
                usi.UserID = this.FlexPaperEditor.UserID;
                usi.RelID = _id;
                // The uploader's credit is cost times the uploader level's ScorePrice, stored as
                // Type 3.
                usi.Score = cost * scorePrice;
                usi.CreateTime = System.DateTime.Now;
                usi.Type = 3;
                usi.Flag = 0;
                BaseDalControl.Insert<UserScoreInfo>(usi);





                msgRelogin = new MessageInfo();
                msgRelogin.UserID = 1;
                msgRelogin.Subject = string.Format("{0}获取{1}{2}", "全文下载", cost * scorePrice, Global.WebSite_ScoreName());
                // Tells the uploader who downloaded, linking to the downloader's profile through
                // an id passed through Global.GetEncrypt.
                msgRelogin.Content = string.Format("用户【{4}】在{3}全文下载了您的资源【{0}】，您获取{1}{2}。", string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, this.FlexPaperEditor.Title), cost * scorePrice, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Format("<a href='../user.aspx?id={0}' target='_blank'>{1}</a>", Global.GetEncrypt(Global.LoginUser.ID), Global.LoginUser.UserName));
                msgRelogin.Flag = 0;
                msgRelogin.IsRead = 0;
                msgRelogin.ToUserIsRead = 1;
                msgRelogin.CreateTime = System.DateTime.Now;
                msgRelogin.Type = 1;
                msgRelogin.SysType = 2;
                msgRelogin.ToUserID = this.FlexPaperEditor.UserID;
                BaseDalControl.Insert<MessageInfo>(msgRelogin);

                Global.LoginUserReset();






            }
        

    }


    /// <summary>
    /// Writes the file to the response as an attachment in 10240-byte chunks, flushing after each
    /// so the whole file is not buffered. For example, a 25,000-byte file goes out as 10240, 10240
    /// and 4520 bytes. Any exception is swallowed and the stream is always closed.
    /// </summary>
    private void OutPutFile(string fileFullName, string filename)
    {
        System.IO.FileInfo fi = new System.IO.FileInfo(fileFullName);
        System.IO.Stream iStream = null;
        try
        {
            int _DownTimeOut = Convert.ToInt16(100);
            // 100 * 60 * 60 = 360000 seconds, i.e. 100 hours, so slow transfers are not cut off by
            // the script timeout.
            Server.ScriptTimeout = _DownTimeOut * 60 * 60;

            string userAgent = Request.ServerVariables["http_user_agent"].ToLower();
            String encodeFileName = filename;
            // Firefox receives the raw name; other browsers get it URL-encoded as UTF-8 so
            // non-ASCII names survive the header.
            if (userAgent.IndexOf("firefox") == -1)
            {
                encodeFileName = System.Web.HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
            }

            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + encodeFileName);
            // Content-Length is the file size on disk.
            Response.AddHeader("Content-Length", fi.Length.ToString());

            iStream = fi.OpenRead();
            long dataLengthToRead = fi.Length;

            int bufferSize = 10240;
            int readLength = 0;
            byte[] buffer = new byte[bufferSize];
            while (dataLengthToRead > 0)
            {
                // A disconnected client sets the remaining length to -1, which ends the loop
                // instead of reading on.
                if (Response.IsClientConnected)
                {
                    readLength = iStream.Read(buffer, 0, bufferSize);
                    Response.OutputStream.Write(buffer, 0, readLength);
                    Response.Flush();
                    buffer = new byte[bufferSize];
                    dataLengthToRead = dataLengthToRead - readLength;
                }
                else {
                    //防止死循环
                    dataLengthToRead = -1;
                }
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (iStream != null)
                iStream.Close();
        }
    }

    /// <summary>
    /// Encodes the id with Common.Text.Encrypt.Encode and then URL-encodes the result so it can be
    /// placed in a URL.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string result = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return result;
    }
}
