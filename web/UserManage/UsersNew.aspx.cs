/*
 * Admin page that creates a user. On the first load it fills the role, company, level and two
 * user-type dropdowns. On submit, btnNew_Click checks fields in a fixed order and stops at the
 * first failure with an alert and focus on that field. It then rejects an account name or email
 * already used by a user with flag 0 or -1. If every check passes, it calls AddNewUser with the
 * logged-in user's ID as creator and clears a cached Application entry.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

public partial class UserManage_UsersNew : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox txtUserName;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.RadioButtonList rdoGender;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.TextBox txtCpassword;
    protected System.Web.UI.WebControls.TextBox txtEmail;
    protected System.Web.UI.WebControls.DropDownList txtRole;
    protected System.Web.UI.WebControls.DropDownList DropDownListUsersLevel;
    protected System.Web.UI.WebControls.DropDownList DropDownListType;
    protected System.Web.UI.WebControls.DropDownList DropDownListType1;
    protected System.Web.UI.WebControls.DropDownList DropDownListIsInstitutions;
    protected System.Web.UI.WebControls.TextBox txtMobile;
    protected System.Web.UI.WebControls.TextBox txtPhone;
    protected System.Web.UI.WebControls.TextBox TextBoxMark;
    protected System.Web.UI.WebControls.TextBox txtTitle;
    protected System.Web.UI.WebControls.TextBox txtAddress;
    protected System.Web.UI.WebControls.TextBox txtPostcode;
    protected System.Web.UI.WebControls.DropDownList ddlCompany;
    protected System.Web.UI.WebControls.Button btnNew;

    /// <summary>
    /// Doubles single quotes so user input can sit inside the quoted literals of the SQL conditions
    /// below. Null stays null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binds only on the first load, so selections made before a postback survive.
        if (!IsPostBack)
        {
            BindRoles();
            BindCompany();
        }
    }

    protected void BindCompany() {
        Common.ControlOperation.BindControl.BindList(ddlCompany, LogicLayer.BLL.Company.GetAllCompany(), "CompanyName", "ID", true);

    }

    protected void BindRoles()
    {
        IList<LogicLayer.Model.RoleInfo> list = LogicLayer.BLL.Role.GetRoles(null);
        Common.ControlOperation.BindControl.BindList(txtRole, list, "RoleName", "ID", true);
        IList<LogicLayer.Model.UsersLevelInfo> o = new List<LogicLayer.Model.UsersLevelInfo>();
        // Levels with Flag=0 in creation order. This list passes false where the other lists pass
        // true.
        o = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersLevelInfo>(new LogicLayer.Model.UsersLevelInfo(), int.MaxValue, string.Format(" Flag=0   ", ""), " CreateTime asc ");
        Common.ControlOperation.BindControl.BindList(DropDownListUsersLevel, o, "Name", "ID", false);

        IList<LogicLayer.Model.UserTypeInfo> ut = new List<LogicLayer.Model.UserTypeInfo>();
        // Types with type 0 and with type 1 are loaded into separate lists, each ordered by
        // sequence. ut is reused for the second query.
        ut = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 0 "), " sequence asc ");
        Common.ControlOperation.BindControl.BindList(DropDownListType, ut, "Name", "ID", true);
        ut = new List<LogicLayer.Model.UserTypeInfo>();
        ut = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 1  "), " sequence asc ");
        Common.ControlOperation.BindControl.BindList(DropDownListType1, ut, "Name", "ID", true);
    }

    protected void btnNew_Click(object sender, EventArgs e)
    {
        string userName = txtUserName.Text.Trim();

        if (string.IsNullOrEmpty(userName))
        {
            Common.Text.Tools.Alert("请填写帐号！");
            txtUserName.Focus();
            return;
        }

       
        // The account name is matched against the openid column of UsersView, counting only flag 0
        // or -1 rows. Users with other flags do not block the name.
        IList<LogicLayer.Model.UsersInfo> ul = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(new LogicLayer.Model.UsersInfo(), "UsersView", 1, string.Format("( openid = '{0}') and   (flag=0 or flag=-1) ", EscapeSql(userName)), "");
            if (ul.Count > 0) 
            {
                Common.Text.Tools.Alert("帐号已经被注册！");
                txtUserName.Focus();
                return;
            }

        string password = txtPassword.Text.Trim();

        if (string.IsNullOrEmpty(password))
        {
            Common.Text.Tools.Alert("请填写密码！");
            txtPassword.Focus();
            return;
        }

        // The length is counted after trimming, so "  abc12 " becomes "abc12", length 5, and is
        // rejected.
        if (password.Length < 6)
        {
            Common.Text.Tools.Alert("密码长度不能小于6位！");
            txtPassword.Focus();
            return;
        }

        // The confirmation is trimmed the same way, so surrounding spaces alone never cause a
        // mismatch.
        string confirmPassword = txtCpassword.Text.Trim();

        if (string.IsNullOrEmpty(confirmPassword))
        {
            Common.Text.Tools.Alert("请填写确认密码！");
            txtCpassword.Focus();
            return;
        }

        if (password != confirmPassword)
        {
            Common.Text.Tools.Alert("两次输入的密码不一致！");
            txtPassword.Focus();
            return;
        }

        string email = txtEmail.Text.Trim();

        // Email is optional and its format is checked only when one is given.
        if (!string.IsNullOrEmpty(email))
        {
            if (!Common.Text.Check.IsEmail(email))
            {
                Common.Text.Tools.Alert("邮箱格式不正确！");
                txtEmail.Focus();
                return;
            }
        }
        
        if (!string.IsNullOrEmpty(email)) 
        {
            // A given email must not appear as any active or flag -1 user's openid or email.
            ul = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "( openid = '"+EscapeSql(email)+"' or email = '"+EscapeSql(email)+"') and   (flag=0 or flag=-1) ", "");
            if (ul.Count > 0) 
            {
                Common.Text.Tools.Alert("邮箱已经被注册！");
                txtEmail.Focus();
                return;
            }
        }

        string name = txtName.Text.Trim();

        int role = -1;

        // If parsing fails role is set back to -1, so an empty selection also triggers the
        // prompt.
        if (!int.TryParse(txtRole.SelectedValue.Trim(), out role)) role = -1;

        if (role == -1)
        {
            Common.Text.Tools.Alert("请选择角色！");
            txtRole.Focus();
            return;
        }

        // Token and open ID are passed to AddNewUser as null.
        string uToken = null;
        string openID = null;
        string mobileNo = txtMobile.Text.Trim();
        string phone = txtPhone.Text.Trim();
        string address = txtAddress.Text.Trim();
        string postCode = txtPostcode.Text.Trim();

        // Postcode is optional and validated only when present.
        if (!string.IsNullOrEmpty(postCode))
        {
            if (!Common.Text.Check.IsPostcode(postCode))
            {
                Common.Text.Tools.Alert("邮编格式不正确！");
                txtPostcode.Focus();
                return;
            }
        }

        string gender = rdoGender.SelectedValue.Trim();
        // The company is passed as the raw selected value string.
        string CompanyId = ddlCompany.SelectedValue;
        string title = txtTitle.Text.Trim();

        // The type lists' empty entry (--请选择--) has the value -1, which int.Parse reads; line
        // breaks in the note are stored as <br>.
        bool flag = LogicLayer.BLL.Users.AddNewUser(Global.LoginUser.ID, userName, password, name, role, uToken, openID, mobileNo, phone, email, "-1", address, postCode, gender, CompanyId, title, int.Parse(DropDownListUsersLevel.SelectedValue), int.Parse(DropDownListType.SelectedValue), int.Parse(DropDownListType1.SelectedValue), int.Parse(DropDownListIsInstitutions.SelectedValue), TextBoxMark.Text.Trim().Replace("\n","<br>"));

        if (flag)
        {
            // After a successful insert, the "UsersDesc_index" Application entry is removed so it
            // no longer holds data from before the new user.
            Application.Remove("UsersDesc_index");
            Common.Text.Tools.AlertAndRedirect("新增用户成功！", "UserList.aspx");
        }
        else
        {
            Common.Text.Tools.Alert("新增用户失败！");
        }
    }
}
