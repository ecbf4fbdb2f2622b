/*
 * Lets the signed-in user change their password. btnSubmit_Click checks each field in turn and
 * stops at the first failure, showing an alert and focusing that box. Only when every check passes
 * does it save the new password through Users.ChangePassword. On success it updates the cached
 * hash on Global.LoginUser, writes an operation log entry and redirects to Modifyinfo.aspx.
 */
using System;
using Common.Text;

public class UserManage_ChangePwd : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.WebControls.TextBox txtOldPwd;    
    protected global::System.Web.UI.WebControls.TextBox txtNewPwd;    
    protected global::System.Web.UI.WebControls.TextBox txtCfmPwd;    
    protected global::System.Web.UI.WebControls.Button btnSubmit;    
    protected global::System.Web.UI.WebControls.Panel Panel1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 确定修改
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        //旧密码
        string oldpwd = txtOldPwd.Text.Trim();
        if (string.IsNullOrEmpty(oldpwd))
        {
            Tools.Alert("请输入旧密码！");
            txtOldPwd.Focus();
            return;
        }
        // The old password is hashed in two ways and a match with either form is accepted. A user
        // whose stored value came from GetMD5 still passes, while the in-memory copy set after a
        // change always uses the GetMD5_New form.
        string oldpwdold = Common.Text.MD5Def.GetMD5(oldpwd, "utf-8");
        string oldpwdnew = Common.Text.MD5Def.GetMD5_New(oldpwd);
        if (oldpwdold != Global.LoginUser.Password && oldpwdnew != Global.LoginUser.Password)
        {
            Tools.Alert("旧密码输入错误！");
            txtOldPwd.Focus();
            return;
        }
        //修改密码
        //新密码
        string newpwd = txtNewPwd.Text.Trim();
        if (string.IsNullOrEmpty(newpwd))
        {
            Tools.Alert("请输入新密码！");
            txtNewPwd.Focus();
            return;
        }
        // Length is checked after Trim, so "  abc12 " counts as 5 characters and is rejected.
        if (newpwd.Length < 6)
        {
            Tools.Alert("新密码不能小于6位！");
            txtNewPwd.Focus();
            return;
        }
        string newpwdcfm = txtCfmPwd.Text.Trim();
        if (string.IsNullOrEmpty(newpwdcfm))
        {
            Tools.Alert("请输入确认密码！");
            txtCfmPwd.Focus();
            return;
        }
        // Both values are already trimmed, so spaces around either entry do not affect this
        // comparison.
        if (newpwd != newpwdcfm)
        {
            Tools.Alert("两次密码输入不一致！");
            txtCfmPwd.Focus();
            return;

        }
        //密码修改成功
        bool flag = LogicLayer.BLL.Users.ChangePassword(Global.LoginUser.ID, newpwd);
        if (!flag)
        {
            Tools.Alert("修改密码失败！");
            return;
        }
        string ip = Common.Web.IP.GetIPAddress();
        // Updating the session copy keeps the old-password check above in step with the new
        // password for any later change in the same login.
        Global.LoginUser.Password = Common.Text.MD5Def.GetMD5_New(newpwd);
        LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "修改密码", "修改成功", ip);
        Tools.AlertAndRedirect("修改密码成功！", "Modifyinfo.aspx");
    }

    /// <summary>
    /// Typed accessors for the current profile and for the application instance cast to Global.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new Global ApplicationInstance
    {
        get
        {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }
}
