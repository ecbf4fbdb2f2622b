/*
 * Edits the user whose encrypted id is in the query string. Page_Load rejects an id that doesn't
 * decode to a nonzero integer. On the first load it fills the role, level, type, company and
 * province lists before LoadUserInfo selects the stored values in them. btnEdit_Click validates
 * the email, role and postcode and rejects an email held by another user. It then saves through
 * Users.EditUser and removes an application-level entry on success.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.DAL;
using Common.Text;
using Common.ControlOperation;

public partial class UserManage_UserEdit : System.Web.UI.Page
{

    protected int userId = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        // TryParse sets userId to 0 on failure, so a bad id reaches the check below.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out userId);
        if (userId == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "UserList.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // These lists must be bound before LoadUserInfo sets SelectedValue on them.
            LoadRoles();
            BindCompany();
            LoadUserInfo();
        }
    }

    protected void BindCompany()
    {
        BindControl.BindList<LogicLayer.Model.CompanyInfo>(ddlCompany, LogicLayer.BLL.Company.GetAllCompany(), "CompanyName", "ID", true);
    }

    protected void LoadRoles()
    {
        IList<LogicLayer.Model.RoleInfo> roles = LogicLayer.BLL.Role.GetRoles("");
        BindControl.BindList<LogicLayer.Model.RoleInfo>(ddlRole, roles, "RoleName", "ID", true);
        IList<LogicLayer.Model.UsersLevelInfo> UsersLevel = new List<LogicLayer.Model.UsersLevelInfo>();
        // Only Flag=0 levels, oldest first; int.MaxValue as the count means every matching row is
        // returned.
        UsersLevel = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersLevelInfo>(new LogicLayer.Model.UsersLevelInfo(), int.MaxValue, string.Format(" Flag=0   "), " CreateTime asc ");
        BindControl.BindList<LogicLayer.Model.UsersLevelInfo>(DropDownListUsersLevel, UsersLevel, "Name", "ID", false);
        IList<LogicLayer.Model.UserTypeInfo> UserType = new List<LogicLayer.Model.UserTypeInfo>();
        // Rows with type 0 fill DropDownListType (saved as UserTypeID), and type 1 rows below fill
        // DropDownListType1 (saved as UserIdentityID), each in sequence order.
        UserType = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 0 "), " sequence asc ");
        BindControl.BindList<LogicLayer.Model.UserTypeInfo>(DropDownListType, UserType, "Name", "ID", true);
        UserType = new List<LogicLayer.Model.UserTypeInfo>();
        UserType = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 1  "), " sequence asc ");
        BindControl.BindList<LogicLayer.Model.UserTypeInfo>(DropDownListType1, UserType, "Name", "ID", true);
    }

    protected void BindProvince()
    {
        ddlProvince.DataSource = Province.GetProvinceList();
        ddlProvince.DataTextField = "ProvinceName";
        ddlProvince.DataValueField = "ProvinceID";
        ddlProvince.DataBind();
        // A -1 placeholder, which BindCityByProvinceID and LoadUserInfo both treat as no
        // selection.
        ddlProvince.Items.Insert(0, new ListItem("-请选择-", "-1"));
        // The city list gets its placeholder now because cities load only once a province is
        // known.
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }

    protected void BindCityByProvinceID(int provinceID)
    {
        if (provinceID != -1)
        {
            // With default settings DataBind replaces the existing items, so the old cities and
            // placeholder are dropped before the new placeholder is inserted below.
            ddlCity.DataSource = LogicLayer.BLL.City.GetCityByProvinceID(provinceID);
            ddlCity.DataTextField = "CityName";
            ddlCity.DataValueField = "CityID";
            ddlCity.DataBind();
        }
        else
        {
            // The placeholder province empties the city list, leaving only the placeholder added
            // below.
            ddlCity.Items.Clear();
        }
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }

    protected void ddlProvince_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Runs on the postback after a province change and reloads its cities.
        BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
    }

    protected void LoadUserInfo()
    {
        LogicLayer.Model.UsersInfo userInfo = LogicLayer.BLL.Users.GetUserViewInfoByID(userId);
        // Response.Redirect ends the response by default, so the reads below aren't reached when
        // no user is found.
        if (userInfo == null)
        {
            Response.Redirect("../login.aspx");
        }

        //用户名
        txtUsername.Text = Server.HtmlDecode(userInfo.openid);
        //姓名
        txtName.Text = Server.HtmlDecode(userInfo.UserName);
        //角色
        ddlRole.SelectedValue = userInfo.RoleID.ToString();
        //手机号码
        txtMobile.Text = Server.HtmlDecode(userInfo.Mobile);
        //邮箱
        txtEmail.Text = Server.HtmlDecode(userInfo.Email);
        txtAddress.Text = Server.HtmlDecode(userInfo.Address);
        txtPhone.Text = Server.HtmlDecode(userInfo.Phone);
        txtPostcode.Text = Server.HtmlDecode(userInfo.PostCode);
        //备注
        this.TextBoxMark.Text = Server.HtmlDecode(userInfo.Mark ?? "").Replace("<br>", "\n");

        // Appending "" turns each id into a string to match the list item values.
        DropDownListUsersLevel.SelectedValue = userInfo.UsersLevelID + "";
        DropDownListIsInstitutions.SelectedValue = userInfo.IsInstitutions + "";
        DropDownListType.SelectedValue = userInfo.UserTypeID + "";
        DropDownListType1.SelectedValue = userInfo.UserIdentityID + "";
        rdoGender.SelectedValue = Server.HtmlDecode(userInfo.Gender);
        ddlCompany.SelectedValue = userInfo.CompanyID.ToString();
        //职位
        txtTitle.Text = Server.HtmlDecode(userInfo.Title);
        BindProvince();
        // A null, empty or "-1" province falls back to the placeholder at index 0.
        if (string.IsNullOrEmpty(userInfo.Province) || userInfo.Province == "-1")
        {
            ddlProvince.SelectedIndex = 0;
        }
        else
        {
            ddlProvince.SelectedValue = userInfo.Province ?? "";
        }
        if (string.IsNullOrEmpty(userInfo.City) || userInfo.City == "-1")
        {
            ddlCity.SelectedIndex = 0;
        }
        else
        {
            // Cities for the province just selected are loaded first, so that the stored city
            // value can be matched.
            BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
            ddlCity.SelectedValue = userInfo.City ?? "";
        }
    }

    protected void btnEdit_Click(object sender, EventArgs e)
    {
        string Email = txtEmail.Text.Trim();
        // An empty email is allowed; only a non-empty one must pass Check.IsEmail.
        if (!string.IsNullOrEmpty(Email) && !Check.IsEmail(Email))
        {
            Tools.Alert("邮箱格式不正确！");
            txtEmail.Focus();
            return;
        }
        // Single quotes are doubled so the email stays inside the SQL string literals of the
        // condition below.
        string safeEmail = Email.Replace("'", "''");
        // Looks in UsersView for one other user (different id, flag 0 or -1) whose openid or email
        // equals the entered value; one match is enough to reject.
        IList<LogicLayer.Model.UsersInfo> users = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "( openid = '" + safeEmail + "' or email = '" + safeEmail + "') and   (flag=0 or flag=-1) and id <> '" + userId + "'", "");
        if (users.Count > 0)
        {
            Tools.Alert("邮箱已经被注册！");
            txtEmail.Focus();
            return;
        }
        string Name = txtName.Text.Trim();

        int RoleID = -1;
        // If TryParse fails RoleID is set back to -1, so an empty selection is also
        // rejected here.
        if (!int.TryParse(ddlRole.SelectedValue, out RoleID)) RoleID = -1;
        if (RoleID == -1)
        {
            Tools.Alert("请选择角色！");
            ddlRole.Focus();
            return;
        }

        string Province = ddlProvince.SelectedValue;
        string City = ddlCity.SelectedValue;
        string mobile = txtMobile.Text.Trim();
        string phone = txtPhone.Text.Trim();
        string gender = rdoGender.SelectedValue.Trim();
        // Marriage is fixed at "0" rather than read from the form.
        string marriage = "0";
        string title = txtTitle.Text.Trim();
        string address = txtAddress.Text.Trim();
        string postcode = txtPostcode.Text.Trim();
        // The postcode is optional, like the email, and is checked only when entered.
        if (!string.IsNullOrEmpty(postcode) && !Check.IsPostcode(postcode))
        {
            Tools.Alert("邮编格式不正确！");
            txtPostcode.Focus();
            return;
        }

        // Loaded so that the user's current UsersLevelID can be passed to EditUser next to the
        // newly chosen level.
        LogicLayer.Model.UsersInfo user = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(userId);
        bool res = LogicLayer.BLL.Users.EditUser(Global.LoginUser.ID, userId, Name, RoleID, Province, City, mobile, phone, Email, "-1", address, postcode, gender, marriage, title, int.Parse(DropDownListUsersLevel.SelectedValue), user.UsersLevelID, "-1",
          int.Parse(DropDownListType.SelectedValue), int.Parse(DropDownListType1.SelectedValue), int.Parse(DropDownListIsInstitutions.SelectedValue), TextBoxMark.Text.Trim().Replace("\n", "<br>"));
        if (res)
        {
            //update usersdesc_index
            Application.Remove("UsersDesc_index");
            Tools.AlertAndRedirect("编辑用户成功！", "UserList.aspx");
        }
        else
        {
            // On failure the page stays as it is, so the entered values remain for another try.
            Tools.Alert("编辑用户失败！");
        }
    }
}
