/*
 * Handles a password-reset form. The button handler checks the username and email, looks up a
 * matching user, stores a new random password, and mails it using a template record filled in by
 * placeholder replacement. Each failed check or call shows an alert and stops before the later
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using Common.Web;

public partial class GetPwd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string username = txtName.Text.Trim();
        if (string.IsNullOrEmpty(username))
        {
            Tools.Alert("请填写用户名！");
            txtName.Focus();
            return;
        }

        string email = txtEmail.Text.Trim();
        if (string.IsNullOrEmpty(email))
        {
            Tools.Alert("请填写Email！");
            txtEmail.Focus();
            return;
        }

        if (!Check.IsEmail(email))
        {
            Tools.Alert("Email格式不正确，请重新输入！");
            txtEmail.Focus();
            return;
        }

        // The lookup uses both username and email, and only the first matching user is reset.
        IList<UsersInfo> nlist = Users.GetUsersByEmailAndRoleID(username, email, -1);
        if (nlist == null || nlist.Count <= 0)
        {
            Tools.Alert("用户名或Email输入错误，请重新输入！");
            txtEmail.Focus();
            return;
        }

        string pwd = CreatePassword(10);
        // The new password is saved before the mail is sent, so resubmitting after a failed send
        // saves yet another password.
        var isBl = Users.ResetPWD(nlist[0].ID, pwd);
        if (!isBl)
        {
            Tools.Alert("密码重置失败！");
            return;
        }

        NewsInfo ninfo = News.GetNewsInfo(3);
        var mailBody = ninfo.NewsContent;
        // Decoding happens before substitution, so the inserted names and password are not
        // themselves decoded.
        mailBody = Server.HtmlDecode(mailBody);
        mailBody = mailBody.Replace("{websitename}", Global.WebSite_Name());
        mailBody = mailBody.Replace("{username}", nlist[0].UserName);
        mailBody = mailBody.Replace("{pwd}", pwd);
        mailBody = mailBody.Replace("{websiteurl}", Global.UrlRoot());
        mailBody = mailBody.Replace("{url}", "");

        // If the EmailSend_SendEmailAddress setting is missing, ToString throws here.
        var b = Email.Send(System.Configuration.ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(), email, ninfo.NewsTitle, mailBody);
        if (!b)
        {
            Tools.Alert("邮件发送失败！请重新提交或联系管理员。");
            return;
        }

        Tools.Alert("邮件已发送，请到您的邮箱或垃圾邮件箱查看。如果长时间没有收到邮件，请重新提交！");
    }

    private static string CreatePassword(int length)
    {
        // Look-alike characters i, l, o, I, O, 0 and 1 are left out, which leaves 55 characters.
        const string chars = "abcdefghjkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        // This is rejection sampling: limit = 256 - 256 % 55 = 220, so bytes 0-219 map to each
        // character four times and bytes 220-255 are discarded, keeping every character equally
        // likely.
        int limit = 256 - (256 % chars.Length);
        var sb = new StringBuilder(length);
        var buffer = new byte[1];
        using (var rng = new RNGCryptoServiceProvider())
        {
            while (sb.Length < length)
            {
                rng.GetBytes(buffer);
                if (buffer[0] < limit)
                {
                    sb.Append(chars[buffer[0] % chars.Length]);
                }
            }
        }
        return sb.ToString();
    }
}
