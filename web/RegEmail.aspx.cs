/*
 * Lets an account that is not yet activated resend its activation email and change the address it
 * goes to. The account is identified by an encrypted uid in the query string. Page_Load resolves
 * the user and sends the email silently on first load. lbt_Click validates a new address, saves
 * it, reloads the user and sends again with an alert showing the result. Sending happens only
 * while the account's Flag is -1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common;
using Common.Text;
using Common.Web;
using System.Configuration;

public partial class RegEmail : System.Web.UI.Page
{
    protected string t = "-1";
    protected UsersInfo curUser;
    protected int uid;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Signed-in users are sent to the site root.
        if (!Global.LoginUser.IsGuest)
        {
            Response.Redirect(Global.UrlRoot());
        }

        if (Request["uid"] != null)
        {
            // uid is decoded from its encrypted form; a failed parse leaves it 0.
            int.TryParse(Encrypt.Decode(Request.QueryString["uid"]), out uid);
        }
        curUser = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(uid);
        // A missing user is sent to the login page.
        if (curUser == null)
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
        }

        if (!IsPostBack)
        {
            // On first load the email is sent with type 0, which shows no alert whatever the
            // outcome.
            SendEmail(0);
        }

        linkRefreshVerifierCode.NavigateUrl = "#";
        linkRefreshVerifierCode.Attributes["onclick"] = BmImageVerifier1.RefreshCode;
    }

    private void SendEmail(int type)
    {
        // Only an account with Flag -1 gets the email.
        if (uid != 0 && curUser != null && curUser.Flag == -1)
        {
            TextBoxEmail.Text = Server.HtmlDecode(curUser.Email);
            NewsInfo newsinfo = News.GetNewsInfo(7);
            // The body is the content of news item 7 with its placeholders filled. {pwd} becomes
            // empty, and {url} points to member.aspx with the user ID encrypted and URL-encoded.
            string content = Server.HtmlDecode(newsinfo.NewsContent)
                .Replace("{websitename}", Global.WebSite_Name())
                .Replace("{username}", curUser.UserName)
                .Replace("{pwd}", "")
                .Replace("{websiteurl}", Global.UrlRoot())
                .Replace("{url}", Global.UrlRoot()
                    + "member.aspx?uid=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(curUser.ID.ToString()))
                    );

            bool sendResultFlag = Email.Send(
                System.Configuration.ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(),
                curUser.Email,
                newsinfo.NewsTitle,
                content
                );
            if (sendResultFlag)
            {
                // Only type 1, the resend after an address change, tells the user the result.
                if (type == 1)
                {
                    Tools.Alert("邮件发送成功！");
                }
            }
            else
            {
                if (type == 1)
                {
                    Tools.Alert("邮件发送失败，请重试！");
                }
            }
        }
    }

    protected void lbt_Click(object sender, EventArgs e)
    {
        labelmsg.Text = string.Empty;

        if (uid == 0 || curUser == null || curUser.Flag != -1)
        {
            return;
        }

        #region email
        string email = TextBoxEmail.Text.Trim();
        //邮箱
        if (string.IsNullOrEmpty(email))
        {
            // Each error is written into labelmsg as a script that shows an alert and displays the
            // emaildiv element.
            labelmsg.Text = "<script>alert('请输入邮箱！');document.getElementById('emaildiv').style.display = 'block';</script>";
            TextBoxEmail.Focus();
            return;
        }
        else
        {
            if (!string.IsNullOrEmpty(email) && !Check.IsEmail(email))
            {
                labelmsg.Text = "<script>alert('邮箱格式不正确！');document.getElementById('emaildiv').style.display = 'block';</script>";
                TextBoxEmail.Focus();
                return;
            }
        }
        //验证码
        if (!BmImageVerifier1.IsCorrect(textBoxVarifierCode.Text, true))
        {
            // A wrong code clears the entered code before the error is shown.
            textBoxVarifierCode.Text = string.Empty;
            labelmsg.Text = "<script>alert('验证码输入错误！');document.getElementById('emaildiv').style.display = 'block';</script>";
            textBoxVarifierCode.Text = string.Empty;
            textBoxVarifierCode.Focus();
            return;
        }
        //email是否存在
        if (Users.IsExistEmail(uid, email))
        {
            // The address is rejected when Users.IsExistEmail reports it as in use for this uid.
            labelmsg.Text = "<script>alert('你输入的邮箱已经被注册，一个邮箱只能注册一个账户！！');document.getElementById('emaildiv').style.display = 'block';</script>";
            TextBoxEmail.Focus();
            return;
        }
        #endregion

        // Only ID and Email are set on the object passed to Update.
        UsersInfo u1 = new UsersInfo();
        u1.ID = uid;
        u1.Email = email;
        HostControler.BaseDalControl.Update<UsersInfo>(u1);

        // The user is reloaded so SendEmail uses the new address.
        curUser = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(uid);

        SendEmail(1);
    }
}
