/*
 * Lets a signed-in user change their email address after re-entering their password, typing the
 * new address twice and passing an image code check. btnSubmit_Click runs the checks in order and
 * stops at the first failure with an alert and focus on the offending box. A new address that
 * differs from the stored one is not saved here: SendEmail mails a link, and the page swaps div1
 * for div2. lbt_Click resends that mail.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Web;

public partial class UserManage_ChangeEmail : System.Web.UI.Page
{
    string email = string.Empty;
    protected string email_new = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        linkRefreshVerifierCode.NavigateUrl = "#";
        // The link target is "#", so a click only runs the verifier's refresh script instead of
        // navigating; this is set on every load, postbacks included.
        linkRefreshVerifierCode.Attributes["onclick"] = BmImageVerifier1.RefreshCode;
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        string oldpwd = this.txtOldPwd.Text.Trim();
        if (string.IsNullOrEmpty(oldpwd))
        {
            Common.Text.Tools.Alert("请输入密码！");
            txtOldPwd.Focus();
            return;
        }

        string md5_pwd1 = Common.Text.MD5Def.GetMD5(oldpwd, "utf-8");
        string md5_2 = Common.Text.MD5Def.GetMD5_New(oldpwd);
        // The typed password is hashed two ways, and it is accepted if either digest equals the
        // stored one.
        if (md5_pwd1 != Global.LoginUser.Password && md5_2 != Global.LoginUser.Password)
        {
            Common.Text.Tools.Alert("密码输入错误！");
            txtOldPwd.Focus();
            return;
        }

        string strEmail = this.txtNewPwd.Text.Trim();
        // The format check is skipped for an empty address, but an empty entry is still rejected
        // below, because the confirmation must be non-empty and equal to it.
        if (!string.IsNullOrEmpty(strEmail)
            && !Common.Text.Check.IsEmail(strEmail))
        {
            Common.Text.Tools.Alert("邮箱格式不正确！");
            txtNewPwd.Focus();
            return;
        }

        if (strEmail != System.String.Empty
            && LogicLayer.BLL.Users.IsExistEmail(Global.LoginUser.ID, strEmail))
        {
            Common.Text.Tools.Alert("您输入的邮箱已经被其他用户注册，一个邮箱只能注册一个账户！");
            txtNewPwd.Focus();
            return;
        }

        string email = txtCfmPwd.Text.Trim();
        if (string.IsNullOrEmpty(email))
        {
            Common.Text.Tools.Alert("请输入确认邮件地址！");
            txtCfmPwd.Focus();
            return;
        }

        if (email != strEmail)
        {
            Common.Text.Tools.Alert("两次邮件地址输入不一致！");
            txtCfmPwd.Focus();
            return;
        }

        //验证码代码
        if (!BmImageVerifier1.IsCorrect(textBoxVarifierCode.Text, true))
        {
            Common.Text.Tools.Alert("验证码输入错误！");
            textBoxVarifierCode.Text = string.Empty;
            textBoxVarifierCode.Focus();
            return;
        }

        // A changed address ends the flow after the verification mail and writes nothing to the
        // user record; only an address equal to the current one reaches the update below.
        if (Global.LoginUser.Email != strEmail)
        {
            LiteralEmail.Text = strEmail;
            email_new = strEmail;
            //发邮件验证

            SendEmail(0, strEmail);

            div1.Visible = false;
            div2.Visible = true;
            return;
        }
        LogicLayer.Model.UsersInfo userinfo = new LogicLayer.Model.UsersInfo();
        userinfo.ID = Global.LoginUser.ID;
        userinfo.Email = strEmail;

        bool isSuccess = HostControler.BaseDalControl.Update(userinfo);
        if (!isSuccess)
        {
            Common.Text.Tools.Alert("修改密码失败！");
            return;
        }

        Global.LoginUserReset();
        string ip = Common.Web.IP.GetIPAddress();
        LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "修改邮件地址", "修改成功", ip);

        Common.Text.Tools.AlertAndRedirect("修改邮件地址成功！", "ModifyInfo.aspx");
    }
    protected void lbt_Click(object sender, EventArgs e)
    {
        // Type 1 makes SendEmail alert on success and on failure, unlike the silent type 0 used on
        // submit.
        SendEmail(1, LiteralEmail.Text);
    }
    private void SendEmail(int type, string email)
    {
        //邮件
        LogicLayer.Model.NewsInfo ni = LogicLayer.BLL.News.GetNewsInfo(8);
        string body = Server.HtmlDecode(ni.NewsContent)
                          .Replace("{websitename}", Global.WebSite_Name())
                          .Replace("{username}", Global.LoginUser.UserName)
                          .Replace("{pwd}", "")
                          .Replace("{websiteurl}", Global.UrlRoot());

        string actstring = "{url}";
        // Despite its name, url holds the whole mail body, with {url} replaced by a member.aspx
        // link; the user ID and the address are each passed through Encrypt.Encode and then
        // URL-encoded.
        string url = body.Replace(actstring, Global.UrlRoot() + "UserManage/member.aspx?uid="
                                             + System.Web.HttpUtility.UrlEncode(
                                                 Common.Text.Encrypt.Encode(Global.LoginUser.ID.ToString()))
                                             + "&email="
                                             + System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(email)));

        bool isSent = Email.Send(System.Configuration.ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(),
            email, ni.NewsTitle, url);

        if (isSent)
        {
            if (type == 1)
                Common.Text.Tools.Alert("邮件发送成功！");
        }
        else
        {
            if (type == 1)
                Common.Text.Tools.Alert("邮件发送失败，请重试！");
        }
    }


}
