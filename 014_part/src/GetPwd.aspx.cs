/*
 * Resets a forgotten password. The user name and email are checked and matched against stored
 * users. The first match gets a new 10-character random password, which is filled into the email
 * template held in news item 3 and sent to the given address. Any failed step shows an alert and
 * stops.
 */
using System;
using System.Configuration;
using System.Security.Principal;
using System.Web.Security;
using LogicLayer.Model;
using System.Web.Caching;
using Common.Text;
using System.Web;
using LogicLayer.BLL;
using System.Collections.Generic;
using System.Security.Cryptography;

public partial class GetPwd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string sName = txtName.Text.Trim();
        if (string.IsNullOrEmpty(sName))
        {
            Tools.Alert("请填写用户名！");
            txtName.Focus();
            return;
        }
        string sEmail = txtEmail.Text.Trim();
        if (string.IsNullOrEmpty(sEmail))
        {
            Tools.Alert("请填写Email！");
            txtEmail.Focus();
            return;
        }
        if (!Check.IsEmail(sEmail))
        {
            Tools.Alert("Email格式不正确，请重新输入！");
            txtEmail.Focus();
            return;
        }
        // Both name and email must match; only list[0] is reset if several rows come back.
        IList<UsersInfo> list = Users.GetUsersByEmailAndRoleID(sName, sEmail, -1);
        if (list == null || list.Count <= 0)
        {
            Tools.Alert("用户名或Email输入错误，请重新输入！");
            txtEmail.Focus();
            return;
        }
        string sPwd = CreateRandomPassword(10);
        // The password is changed before the email is sent, so a failed send still leaves the new
        // password stored and the user must submit again.
        bool issuceess = LogicLayer.BLL.Users.ResetPWD(list[0].ID, sPwd);
        if (!issuceess)
        {
            Tools.Alert("密码重置失败！");
            return;
        }

        NewsInfo info2 = News.GetNewsInfo(3);
        //修改密码邮件模板
        string body = Server.HtmlDecode(info2.NewsContent);
        // The template's placeholders are swapped for site name, user name, new password and site
        // root, while {url} is replaced with nothing.
        body = body.Replace("{websitename}", Global.WebSite_Name());
        body = body.Replace("{username}", list[0].UserName);
        body = body.Replace("{pwd}", sPwd);
        body = body.Replace("{websiteurl}", Global.UrlRoot());
        body = body.Replace("{url}", "");

        if (!Email.Send(ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(), sEmail, info2.NewsTitle, body))
        {
            Tools.Alert("邮件发送失败！请重新提交或联系管理员。");
            return;
        }

        Tools.Alert("邮件已发送，请到您的邮箱或垃圾邮件箱查看。如果长时间没有收到邮件，请重新提交！");

    }

    private static string CreateRandomPassword(int length)
    {
        // 56 characters, leaving out l, o, I, O, 0 and 1.
        const string chars = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        // 256 % 56 is 32, so limit is 224; bytes 224 to 255 are rejected so each character maps to
        // exactly 4 byte values and all are equally likely.
        int limit = 256 - (256 % chars.Length);
        char[] result = new char[length];
        byte[] buffer = new byte[1];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            int i = 0;
            while (i < length)
            {
                rng.GetBytes(buffer);
                if (buffer[0] >= limit)
                {
                    continue;
                }
                // For example byte 60 gives 60 % 56 = 4, which picks 'e'; i only advances on an
                // accepted byte.
                result[i++] = chars[buffer[0] % chars.Length];
            }
        }
        return new string(result);
    }
}
