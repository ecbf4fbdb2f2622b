/*
 * Sends a stored document or its attachment as a download to a logged-in user who either owns the
 * record or has role ID 9. Page_Load finds the record from the "id" query value, using the
 * "book_temp" table when "f" is present. It then reloads the user row to confirm the session still
 * matches it, logs the access and builds the path on disk. OutPutFile streams the file in 10 KB
 * chunks for as long as the client stays connected. The two early failures write "0;" followed by
 * an encoded message, and the later ones write plain text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer;
using System.Text;
using System.Collections;

public partial class DownLoad_admin : System.Web.UI.Page
{
    
    /// <summary>
    /// Parsed record ID; it is -1 when the "id" query value is absent, and Page_Load then returns
    /// with an empty response.
    /// </summary>
    protected int _id;
  
    /// <summary>
    /// Record resolved in Page_Load; it stays null when no row matched.
    /// </summary>
    LogicLayer.Model.FlexPaperInfo FlexPaperEditor;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.Init();
        // A missing "id" becomes -1; a non-numeric value makes int.Parse throw.
        _id = int.Parse(Request["id"] == null ? "-1" : Request["id"].ToString().Trim());
        if (_id == -1)
            return;
        // The guest check runs after the id check, so a request without an id never redirects to
        // login.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
            return;
        }
        // Without "f" the record comes from the regular lookup; with any "f" value it is read from
        // "book_temp", asking for at most one row.
        if (Request["f"] == null)
            FlexPaperEditor = LogicLayer.BLL.FlexPaper.GetFlexPaperById(_id);
        else
        {
            IList<LogicLayer.Model.FlexPaperInfo> list = new List<LogicLayer.Model.FlexPaperInfo>();
            list = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.FlexPaperInfo>("book_temp", 1, String.Format("id = '{0}' ", _id), "");
            // Only a single match is accepted; zero rows leave FlexPaperEditor null and lead to
            // the not-found response below.
            if (list.Count == 1)
                FlexPaperEditor = list[0];
        }
        if (FlexPaperEditor == null || FlexPaperEditor.ID < 1)
        {
            Response.Write(String.Format("0;{0}", Server.HtmlEncode("抱歉，此文件已经不存在。")));
            return;
        }
        // The user row is reloaded by the session user's ID so that a Flag other than 0 or a
        // changed password logs the session out instead of relying on cached login data.
        LogicLayer.Model.UsersInfo userInfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(Global.LoginUser.ID);
        if (userInfo.Flag != 0 || userInfo.Password != Global.LoginUser.Password)
        {
            Response.Write(String.Format("0;{0}", Server.HtmlEncode("非法访问。")));
            Global.Logout();
            return;
        }
        // Access requires role ID 9 or ownership of the record; anyone else gets the no-permission
        // text.
        if (userInfo.RoleID == 9 || userInfo.ID == FlexPaperEditor.UserID)
        {
            string IP = Common.Web.IP.GetIPAddress();
            string opAdress = Request.RawUrl.ToString();
            // The logged URL is capped at 120 characters, e.g. a 150-character RawUrl keeps
            // characters 0 to 119.
            if (opAdress.Length > 120)
                opAdress = opAdress.Substring(0, 120);
            // Copies the freshly read role onto the session user before IsAdminLegal runs.
            Global.LoginUser.RoleID = userInfo.RoleID;
            Global.IsAdminLegal();
            LogicLayer.BLL.OperateLog.Add(userInfo.ID, "admindownload", opAdress + "," + userInfo.openid + "," + userInfo.openid, IP);
            string FileFullName;
            string FileFullPath;
            // With a non-empty FileRoot the path is FileRoot + TempFileName + "/" + name;
            // otherwise it is the same relative path under ~/FlexPaper/FileRoot mapped to disk.
            // Backslashes in TempFileName become forward slashes.
            FileFullName = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.FileName : Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") +  "/" + FlexPaperEditor.FileName);
            // FilePath holds the stored name on disk, HTML-decoded; when IsCompress is 1 it is
            // also passed through DecryptDES.
            FileFullPath = Server.HtmlDecode(FlexPaperEditor.FilePath);
            if (FlexPaperEditor.IsCompress == 1)
                FileFullPath = HostControler.RijndaelHelper.DecryptDES(Server.HtmlDecode(FlexPaperEditor.FilePath));
            string FileFull = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FileFullPath : Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") +  "/" + FileFullPath);
            // The main file is sent unless "ad" is present and Attachment is non-empty; a null
            // Attachment counts as empty.
            if (Request["ad"] == null || (FlexPaperEditor.Attachment == null ? "" : FlexPaperEditor.Attachment) == "")
            {
                if (System.IO.File.Exists(FileFull))
                {
                    this.OutPutFile(FileFull, FlexPaperEditor.FileName);
                }
                else
                {
                    Response.Write("抱歉，此文件不存在，请联系网站客服！");
                }
            }
            else
            {
                FileFullName = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.Attachment : Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") +  "/" + FlexPaperEditor.Attachment);
                // The attachment is read from AttachmentPath on disk, while the browser receives
                // Attachment as the file name.
                FileFull = FlexPaperEditor.FileRoot != null && FlexPaperEditor.FileRoot != "" ? FlexPaperEditor.FileRoot + FlexPaperEditor.TempFileName.Replace("\\", "/") + "/" + FlexPaperEditor.AttachmentPath : Server.MapPath("~/FlexPaper/FileRoot/" + FlexPaperEditor.TempFileName.Replace("\\", "/") +  "/" + FlexPaperEditor.AttachmentPath);
                if (System.IO.File.Exists(FileFull))
                {
                    this.OutPutFile(FileFull, FlexPaperEditor.Attachment);
                }
                else
                {
                    Response.Write("抱歉，此文件不存在，请联系网站客服！");
                }
            }
        }
        else
        {
            Response.Write("您没有权限下载！");
        }
    }


    /// <summary>
    /// Writes the file as an attachment response. Any exception is swallowed, and the stream is
    /// closed in finally whether or not streaming finished.
    /// </summary>
    private void OutPutFile(string fileFullName, string filename)
    {
        System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileFullName);
        System.IO.Stream iStream = null;
        try
        {
            int fileSpeed = Convert.ToInt16(100);
            // 100 * 60 * 60 gives a script timeout of 360000 seconds, so long downloads are not
            // cut off.
            Server.ScriptTimeout = fileSpeed * 60 * 60;//此属性支持的操作时间限制，单位为秒
            string userBroserInfo = Request.ServerVariables["http_user_agent"].ToLower();   //获取客户端使用的浏览器信息
            string filedisplayname = filename;
            // Non-Firefox browsers get the name URL-encoded as UTF-8, while Firefox gets the raw
            // name.
            if (userBroserInfo.IndexOf("firefox") == -1)
            {
                filedisplayname = HttpUtility.UrlEncode(filename, Encoding.UTF8);//解决自定义(中文)文件名乱码问题
            }

            // Clearing discards anything already buffered, so only the file bytes follow these
            // headers.
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + filedisplayname);
            Response.AddHeader("Content-Length", fileInfo.Length.ToString());
            //创建文件读取文件二进制流
            iStream = fileInfo.OpenRead();
            // sizeLeft counts down by the bytes actually read: a 25600-byte file is read as 10240,
            // 10240 and then 5120 bytes, after which the loop ends.
            long sizeLeft = fileInfo.Length;
            int bufferSize = 1024 * 10; //指定缓冲区大小 每次发送10k的数据
            int sizeRead = 0;
            byte[] fileBuffers = new byte[bufferSize];

            while (sizeLeft > 0)
            {
                if (Response.IsClientConnected)
                {//检查客户端连接
                    sizeRead = iStream.Read(fileBuffers, 0, bufferSize);
                    Response.OutputStream.Write(fileBuffers, 0, sizeRead); //写入HttpResponse的IO输出流
                    Response.Flush();//刷新缓冲区
                    fileBuffers = new byte[bufferSize];//清空缓冲区
                    sizeLeft -= sizeRead;
                }
                else
                {
                    // Setting sizeLeft to -1 ends the loop once the client disconnects, without
                    // reading the rest of the file.
                    sizeLeft = -1;
                }
            }
        }
        catch (Exception)
        {
            //不处理异常抛出
        }
        finally
        {
            if (iStream != null) iStream.Close();
        }
    }
}
