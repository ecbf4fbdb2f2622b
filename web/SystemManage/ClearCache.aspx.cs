/*
 * Clears site caches on demand. It refreshes user menus and drops the current user's menu session
 * entry and all application state. It then empties each folder named in the CacheFolder setting,
 * reporting how many files were found, deleted and not deleted.
 */
using System;
using LogicLayer.BLL;
using System.IO;
using System.Configuration;

public partial class SystemManage_ClearCache : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LabelMsg.Text = string.Empty;
    }

    protected void btnClearCache_Click(object sender, EventArgs e)
    {
        Functions.UpdateUserMenu();
        System.Web.HttpContext.Current.Session.Remove("MenusOfCurUser" + Global.LoginUser.ID.ToString());
        Application.RemoveAll();
        LabelMsg.Text += String.Format("网站缓存更新成功！<br/><br/>");
        string cachepath = ConfigurationManager.AppSettings["CacheFolder"];
        // Folders are separated by |, and empty segments are skipped. A missing folder reports 0
        // files, and only files directly inside a folder are removed. A file that cannot be
        // deleted is skipped and counted as failed, so 10 files with 8 deleted reports 2 failures.
        string[] folders = cachepath.Split(new char[] { '|' });
        foreach (string str in folders)
        {
            if (str != string.Empty)
            {
                int fileAllCount = 0;
                int fileDeleteCount = 0;
                if (Directory.Exists(str))
                {
                    string[] files = Directory.GetFiles(str);
                    fileAllCount = files.Length;
                    foreach (string file in files)
                    {
                        if (File.Exists(file))
                        {
                            try
                            {
                                File.Delete(file);
                                fileDeleteCount++;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                LabelMsg.Text += string.Format("文件夹“{0}”共包含<b>{1}</b>个文件，删除成功<b>{2}</b>个，删除失败<b>{3}</b>个！<br/>", new object[] { str, fileAllCount, fileDeleteCount, fileAllCount - fileDeleteCount });
            }
        }
    }
}
