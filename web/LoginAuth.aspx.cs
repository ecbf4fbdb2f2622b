/*
 * Lets a signed-in, non-guest user finish setting up an account by choosing a user name, password
 * and email, plus a registration code when the site requires one. Page_Load sends guests to
 * login.aspx, prefills the user name from the "u" query value, and when "r" is "1" writes Flag 1
 * to the current user's record. btnLogin_Click checks the fields one at a time; each failure
 * alerts, focuses the field and returns. When every check passes it writes the record with Flag 0,
 * marks the code used, reloads Global.LoginUser and redirects. The userid field carries the
 * current user's ID from Page_Load into the click handler.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using HostControler;
using LogicLayer.BLL;
using Common.Text;
using Dalrizo.WebControls;

public partial class LoginAuth : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned from Global.LoginUser.ID on every request at the end of Page_Load, so on postback
    /// it already holds the current user's ID when btnLogin_Click runs.
    /// </summary>
    int userid;

    /// <summary>
    /// Stays "0" unless the first request carries r; only the value "1" triggers the Flag write
    /// below.
    /// </summary>
    string _r = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            string href = "login.aspx";
            Response.Redirect(href);
        }

        if (!IsPostBack)
        {
            if (Request["u"] != null)
            {
                txtUserName2.Text = Request["u"];
            }

            if (Request["r"] != null)
            {
                _r = Request["r"].Trim();
            }

            this.HiddenUserID.Value = Global.LoginUser.ID.ToString();
            // Parses the value just written to the hidden field, so it equals Global.LoginUser.ID.
            userid =int.Parse( this.HiddenUserID.Value);

            if (_r == "1")
            {
                // Only ID and Flag are set on this model before it is handed to Update.
                UsersInfo uModel = new UsersInfo();
                uModel.ID = userid;
                uModel.Flag = 1;//表示没有经过认证
                BaseDalControl.Update<UsersInfo>(uModel);
                Global.LogReset2();
            }

            txtUserName2.Focus();
        }

        // Runs on postbacks too, because the first-load branch above is skipped then and a new
        // page instance starts with userid at 0.
        userid = Global.LoginUser.ID;
        //刷新验证码按钮事件
        this.linkRefreshVerifierCode.NavigateUrl = "#";
        // NavigateUrl "#" keeps the link from navigating, and the verifier's RefreshCode script
        // becomes its client-side onclick.
        this.linkRefreshVerifierCode.Attributes["onclick"] = this.BmImageVerifier1.RefreshCode;
    }

    /// <summary>
    /// 登陆
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string userName = txtUserName2.Text.Trim();
        if (string.IsNullOrEmpty(userName))
        {
            Tools.Alert("请输入用户名！");
            txtUserName2.Focus();
            return;
        }

        // Rejects any name that Users.IsExistUserName reports as already registered.
        if (Users.IsExistUserName(userName))
        {
            Tools.Alert("用户名已经被注册！");
            txtUserName2.Focus();
            return;
        }

        string pwd = txtPassword.Text.Trim();
        string pwd2 = txtPassword2.Text.Trim();
        if (string.IsNullOrEmpty(pwd))
        {
            Tools.Alert("请输入密码！");
            txtPassword.Focus();
            return;
        }

        // Counts the trimmed password, so "abc12" (5 characters) fails and "abc123" (6) passes.
        if (pwd.Length < 6)
        {
            Tools.Alert("密码长度不能小于6位！");
            txtPassword.Focus();
            return;
        }

        if (pwd != pwd2)
        {
            Tools.Alert("两次输入密码不一致！");
            txtPassword2.Focus();
            return;
        }

        string Email = TextBoxEmail.Text.Trim();
        if (string.IsNullOrEmpty(Email))
        {
            Tools.Alert("请输入邮箱！");
            TextBoxEmail.Focus();
            return;
        }

        if (!string.IsNullOrEmpty(Email))
        {
            if (!Check.IsEmail(Email))
            {
                Tools.Alert("邮箱格式不正确！");
                TextBoxEmail.Focus();
                return;
            }
        }

        // The current userid is passed along with the email to the existence check.
        if (Users.IsExistEmail(userid, Email))
        {
            Tools.Alert("你输入的邮箱已经被注册，一个邮箱只能注册一个账户！");
            TextBoxEmail.Focus();
            return;
        }

        // The registration code is only checked when Reg_IsAllowForRegCode returns 1.
        if (Global.Reg_IsAllowForRegCode() == 1)
        {
            var regcode = TextBoxRegCode.Text.Trim();
            if (string.IsNullOrEmpty(regcode))
            {
                Tools.Alert("请输入注册码！");
                TextBoxRegCode.Focus();
                return;
            }

            IList<RegCodeInfo> info = new List<RegCodeInfo>();
            // Single quotes are doubled before the code goes into the condition string, so a'b
            // becomes a''b inside the quoted SQL literal. Only rows with Flag=0 are matched.
            info = BaseDalControl.GetTopListByCondition<RegCodeInfo>(new RegCodeInfo(), Int32.MaxValue, string.Format(" Flag=0 and cardno = '{0}'  ", regcode.Replace("'", "''")), "");
            if (info.Count == 0)
            {
                Tools.Alert("注册码填写错误！");
                TextBoxRegCode.Focus();
                return;
            }

            // A matching row with Status 1 is treated as an already used code.
            if (info[0].Status == 1)
            {
                Tools.Alert("注册码已被使用！");
                TextBoxRegCode.Focus();
                return;
            }
        }

        //判断验证码输入是否正确
        if (!this.BmImageVerifier1.IsCorrect(textBoxVarifierCode.Text, true))
        {
            // The typed code is cleared so the user must enter a new one.
            textBoxVarifierCode.Text = string.Empty;
            Tools.Alert("验证码输入错误！");
            textBoxVarifierCode.Focus();
            return;
        }

        UsersInfo uInfo = new UsersInfo();
        uInfo.ID = userid;
        uInfo.UserName = userName;
        // Stores the MD5 of the trimmed password encoded as UTF-8.
        uInfo.Password = MD5Def.GetMD5(pwd, "utf-8");
        uInfo.Email = Email;
        uInfo.Flag = 0;//表示经过认证

        BaseDalControl.Update<UsersInfo>(uInfo);

        if (Global.Reg_IsAllowForRegCode() == 1)
        {
            var regcode = TextBoxRegCode.Text.Trim();
            IList<RegCodeInfo> info = new List<RegCodeInfo>();
            // Looks up the code row again with the same condition used during validation, to get
            // its ID for marking it used.
            info = BaseDalControl.GetTopListByCondition<RegCodeInfo>(new RegCodeInfo(), Int32.MaxValue, string.Format(" Flag=0 and cardno = '{0}'  ", regcode.Replace("'", "''")), "");

            RegCodeInfo model = new RegCodeInfo();
            // Status 1 is the value the validation above rejects, so this code cannot be accepted
            // again.
            model.Status = 1;
            model.ID = info[0].ID;
            model.UseDate = System.DateTime.Now;
            model.UserID = userid;

            BaseDalControl.Update<RegCodeInfo>(model);
        }

        // Reloads the user so the session copy holds the new name and email.
        UsersInfo tInfo = Users.GetUserViewInfoByID(userid);
        Global.LoginUser = tInfo;

        // Falls back to index.html when no currentUrl was saved in the session.
        string returnUrl = "index.html";
        if (Session["currentUrl"] != null)
        {
            returnUrl = Session["currentUrl"].ToString();
        }
        Response.Redirect(returnUrl);
    }
}
