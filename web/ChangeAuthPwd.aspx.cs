/*
 * Lets a logged-in user change their password. On the first request, a "p" query value fills the
 * old-password box and is shown HTML-encoded as the user name label. On submit, the old password
 * must hash to the session's stored password under either of two MD5 helpers. The new and
 * confirmation fields are then checked before Users.ChangePassword stores the new value. A
 * successful change writes an operation log entry with the client IP and redirects to the user
 * default page.
 */
using LogicLayer.BLL;
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class ChangeAuthPwd : Page, IRequiresSessionState
{
    protected HtmlHead Head1;
    protected Label LabelUserName;
    protected TextBox txtOldPwd;
    protected TextBox txtNewPwd;
    protected TextBox txtCfmPwd;
    protected Button btnSubmit;
    protected Panel Panel1;
    protected HtmlForm form1;

    protected Global ApplicationInstance
    {
        get
        {
            return (Global) base.Context.ApplicationInstance;
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string oldPwd = this.txtOldPwd.Text.Trim();
        // An empty old password and a wrong one get the same message, so the reply does not say
        // which check failed.
        if (string.IsNullOrEmpty(oldPwd))
        {
            Common.Text.Tools.Alert("访问错误！");
            return;
        }
        string password = Common.Text.MD5Def.GetMD5(oldPwd, "utf-8");
        // A match under either hash form is accepted, so GetMD5 over UTF-8 and GetMD5_New both
        // pass.
        if (password != Global.LoginUser.Password && Common.Text.MD5Def.GetMD5_New(oldPwd) != Global.LoginUser.Password)
        {
            Common.Text.Tools.Alert("访问错误！");
            return;
        }
        if (string.IsNullOrEmpty(this.txtNewPwd.Text.Trim()))
        {
            Common.Text.Tools.Alert("请输入新密码！");
            this.txtNewPwd.Focus();
        }
        else if (this.txtNewPwd.Text.Trim().Length < 6)
        {
            Common.Text.Tools.Alert("新密码不能小于6位！");
            this.txtNewPwd.Focus();
        }
        else if (string.IsNullOrEmpty(this.txtCfmPwd.Text.Trim()))
        {
            Common.Text.Tools.Alert("请输入确认密码！");
            this.txtCfmPwd.Focus();
        }
        else if (this.txtCfmPwd.Text.Trim() != this.txtNewPwd.Text.Trim())
        {
            Common.Text.Tools.Alert("两次密码输入不一致！");
            this.txtCfmPwd.Focus();
        }
        else
        {
            bool flag = Users.ChangePassword(Global.LoginUser.ID, this.txtNewPwd.Text.Trim());
            if (flag)
            {
                string iPAddress = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "修改密码", "修改成功", iPAddress);
                Common.Text.Tools.AlertAndRedirect("恭喜您，修改密码成功！", "../UserManage/UserDefault.aspx");
            }
            else
            {
                Common.Text.Tools.Alert("修改密码失败！");
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            base.Response.Redirect("../Login.aspx");
        }
        // The negation means this runs only on a first request that carries "p".
        if (!(this.Page.IsPostBack || (base.Request["p"] == null)))
        {
            this.LabelUserName.Text = HttpUtility.HtmlEncode(base.Request["p"]);
            this.txtOldPwd.Text = base.Request["p"];
        }
    }

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) base.Context.Profile;
        }
    }
}
