/*
 * Clears server caches when the button is pressed. It calls Functions.UpdateUserMenu, drops the
 * current user's menu entry from the session and empties all application state. It then deletes
 * the top-level files of each folder listed in the "CacheFolder" setting and reports per-folder
 * counts.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using System.IO;
public partial class SystemManage_ClearCache : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        LabelMsg.Text = string.Empty;
    }
    protected void btnClearCache_Click(object sender, EventArgs e)
    {
        LogicLayer.BLL.Functions.UpdateUserMenu();
        HttpContext.Current.Session.Remove("MenusOfCurUser" + Global.LoginUser.ID.ToString());
        Application.RemoveAll();
        LabelMsg.Text += string.Format("网站缓存更新成功！<br/><br/>");
        // Folders are separated by '|', and empty entries, such as one after a trailing '|', are
        // skipped.
        string[] folders = ConfigurationManager.AppSettings["CacheFolder"].Split('|');
        foreach (string folder in folders)
        {
            if (folder != string.Empty)
            {
                int i = 0, j = 0;
                if (Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder);
                    i = files.Length;
                    foreach (string file in files)
                    {
                        if (File.Exists(file))
                        {
                            // A file that cannot be deleted is passed over silently and counted as
                            // a failure through i - j; a missing folder reports 0 files.
                            try
                            {
                                File.Delete(file);
                                j++;
                            }
                            catch { }
                        }
                    }
                }
                LabelMsg.Text += string.Format("文件夹“{0}”共包含<b>{1}</b>个文件，删除成功<b>{2}</b>个，删除失败<b>{3}</b>个！<br/>", folder, i, j, i - j);
            }
        }
    }

}
