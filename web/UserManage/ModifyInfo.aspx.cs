/*
 * Lets the logged-in user edit either their own profile or, when the "f" query value is 1, their
 * company details for certification. Page_Load parses "f" into _flag and, on the first request,
 * fills the role, user-type and province lists before LoadCurUser fills whichever form _flag
 * selects, because values can only be selected once the lists hold items. btnModify_Click checks
 * and saves the personal fields through Users.EditUser and, when the certification box is ticked,
 * redirects back with f=1. btnModify2_Click saves up to three uploaded images, then updates the
 * user's company record or inserts one and links its new ID to the user.
 */
using System;
using System.Web.UI;
using Common.Text;
using LogicLayer.Model;
using HostControler;
using Common.ControlOperation;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using LogicLayer.BLL;

public partial class UserManage_ModifyInfo : System.Web.UI.Page
{
    /// <summary>
    /// Chooses the form: 0 (the default) loads personal info and 1 loads company info; LoadCurUser
    /// fills nothing for any other value. It is parsed again on every request, postbacks included.
    /// </summary>
    protected int _flag = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A value that is not an integer is swallowed by the empty catch and leaves _flag
                // at 0, so "f=abc" shows the personal form.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch (Exception ex)
            { }
        }

        // Binding only on the first request keeps a rebind from replacing the selections a
        // postback submits.
        if (!IsPostBack)
        {
            // This order matters: LoadCurUser sets SelectedValue on txtRole, DropDownListType1 and
            // ddlProvince, which needs their items bound first.
            LoadRoles();
            BindProvince();
            LoadCurUser();
        }
    }

    protected void LoadRoles()
    {
        IList<RoleInfo> txtRoles = LogicLayer.BLL.Role.GetRoles(null);
        BindControl.BindList<RoleInfo>(txtRole, txtRoles, "RoleName", "ID", true);
        IList<UserTypeInfo> ListUserType = new List<UserTypeInfo>();
        // Takes user types with Flag=0 and type=1 in sequence order; int.MaxValue sets no
        // practical row limit.
        ListUserType = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 1  "), " sequence asc ");

        BindControl.BindList<UserTypeInfo>(DropDownListType1, ListUserType, "Name", "ID", false);
    }
    protected void BindProvince()
    {
        ddlProvince.DataSource = LogicLayer.BLL.Province.GetProvinceList();
        ddlProvince.DataTextField = "ProvinceName";
        ddlProvince.DataValueField = "ProvinceID";
        ddlProvince.DataBind();
        // Both lists start with a "-1" placeholder; the city list holds only that item until a
        // province is chosen.
        ddlProvince.Items.Insert(0, new ListItem("-请选择-", "-1"));
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }
    protected void BindCityByProvinceID(int provinceID)
    {
        // -1 is the placeholder value, so choosing the placeholder empties the city list instead
        // of querying for it.
        if (provinceID != -1)
        {
            ddlCity.DataSource = LogicLayer.BLL.City.GetCityByProvinceID(provinceID);
            ddlCity.DataTextField = "CityName";
            ddlCity.DataValueField = "CityID";
            ddlCity.DataBind();
        }
        else
        {
            ddlCity.Items.Clear();
        }
        // Inserted after either branch, so index 0 of the city list is always the "-1"
        // placeholder.
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }
    protected void ddlProvince_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the cities for the newly chosen province; the placeholder clears them.
        BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
    }

    /// <summary>
    /// 装载当前登录用户的信息
    /// </summary>
    protected void LoadCurUser()
    {
        UsersInfo user = LogicLayer.BLL.Users.GetUserViewInfoByID(Global.LoginUser.ID);


        if (_flag == 0)
        {
            // 0 and 1 each get their own label, and any other value gets the pending-application
            // label. That includes 2, which btnModify_Click sends when the certification box is
            // ticked.
            LabelType.Text = user.IsInstitutions == 0 ? "个人用户" : (user.IsInstitutions == 1 ? "认证用户" : "已申请认证用户，正在受理中...");
            // Only users with IsInstitutions 0 are offered the box that starts certification.
            CheckBoxInst.Visible = user.IsInstitutions == 0;
            hiddenIsInstitutions.Value = user.IsInstitutions + "";
            txtUserName.Text = Server.HtmlDecode(user.openid);
            txtName.Text = Server.HtmlDecode(user.UserName);
            txtRole.SelectedValue = user.RoleID + "";
            txtMobile.Text = Server.HtmlDecode(user.Mobile);
            txtEmail.Text = Server.HtmlDecode(user.Email);
            txtPhone.Text = Server.HtmlDecode(user.Phone);
            rdoGender.SelectedValue = Server.HtmlDecode(user.Gender);
            txtCompany.Text = Server.HtmlDecode(user.Company);
            txtTitle.Text = Server.HtmlDecode(user.Title);
            txtAddress.Text = Server.HtmlDecode(user.Address);
            txtPostcode.Text = Server.HtmlDecode(user.PostCode);
            // Reverses btnModify_Click, which stores line breaks as "<br>"; a null Mark becomes an
            // empty box.
            TextBoxMark.Text = Server.HtmlDecode(user.Mark??"").Replace("<br>", "\n");
            DropDownListType1.SelectedValue = user.UserIdentityID + "";

            // ShareInfo is a ';'-separated list of codes 1 to 5, and each code ticks one checkbox.
            // For example, "1;3" ticks name and mobile. Empty or unknown entries are ignored, and
            // boxes are only ticked here, never cleared.
            string shareInfo = user.ShareInfo ?? "";
            string[] sharesInfo = shareInfo.Split(';');
            foreach (string s in sharesInfo)
            {
                if (s == "1")
                {
                    CheckBoxName.Checked = true; continue;
                }
                else if (s == "2")
                {
                    CheckBoxGender.Checked = true; continue;
                }
                else if (s == "3")
                {
                    CheckBoxMobile.Checked = true; continue;
                }
                else if (s == "4")
                {
                    CheckBoxEmail.Checked = true; continue;
                }
                else if (s == "5")
                {
                    CheckBoxQQ.Checked = true; continue;
                }
            }

            // Setting SelectedValue to a value missing from the list throws
            // ArgumentOutOfRangeException, so the province is selected only when the list contains
            // it.
            if (ddlProvince.Items.FindByValue(user.Province ?? "") != null)
                ddlProvince.SelectedValue = user.Province;
            // With no saved city, the province goes back to the placeholder even if it was just
            // selected above.
            if (string.IsNullOrEmpty(user.City ?? ""))
            {
                ddlProvince.SelectedIndex = 0;
            }
            else
            {
                // Rebuilds the cities for the selected province and selects the saved city. If the
                // city is not in that list, the setter throws and the empty catch leaves the
                // placeholder selected.
                try
                {
                    BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
                    ddlCity.SelectedValue = user.City ?? "";
                }
                catch
                {
                }
            }
        }
        else if (_flag == 1)
        {
            // A null result means the user has no company record yet, which leads to the empty
            // form at the end of this branch.
            CompanyInfo company = HostControler.BaseDalControl.GetObjectByPK<CompanyInfo>(user.CompanyID);

            if (company != null)
            {
                TextBoxCompanyName.Text = Server.HtmlDecode(company.CompanyName);
                TextBoxAddress.Text = Server.HtmlDecode(company.Address);
                TextBoxZipCode.Text = Server.HtmlDecode(company.ZipCode);
                TextBoxBusinessNO.Text = Server.HtmlDecode(company.BusinessNO);
                TextBoxCreateDate.Text = Server.HtmlDecode(company.CreateDate);
                TextBoxBusinessTerm.Text = Server.HtmlDecode(company.BusinessTerm);
                TextBoxBusinessScope.Text = Server.HtmlDecode(company.BusinessScope);
                TextBoxBusinessCapital.Text = Server.HtmlDecode(company.BusinessCapital);
                TextBoxOrganizationCode.Text = Server.HtmlDecode(company.OrganizationCode);
                TextBoxOwnerName.Text = Server.HtmlDecode(company.OwnerName);
                TextBoxOwnerIntity.Text = Server.HtmlDecode(company.OwnerIntity);
                TextBoxDuty.Text = Server.HtmlDecode(company.Duty);
                TextBoxPhone.Text = Server.HtmlDecode(company.Phone);
                // A preview link is built only for a non-empty stored file name. It points into
                // ../FileUpload/Company/, the folder btnModify2_Click saves uploads to.
                if (company.BusinessDuplicate != "")
                    lblFileUrl.Text = string.Format("<br/><a href='{0}' target='_blank'><img src='{0}' style='border:solid 1px #ddd; padding:3px; width:100px;'/></a>", ("../FileUpload/Company/" + Server.HtmlDecode(company.BusinessDuplicate)));

                if (company.OwnerPic != "")
                    Label1.Text = string.Format("<br/><a href='{0}' target='_blank'><img src='{0}' style='border:solid 1px #ddd; padding:3px; width:100px;'/></a>", ("../FileUpload/Company/" + Server.HtmlDecode(company.OwnerPic)));

                if (company.AOB != "")
                    Label2.Text = string.Format("<br/><a href='{0}' target='_blank'><img src='{0}' style='border:solid 1px #ddd; padding:3px; width:100px;'/></a>", ("../FileUpload/Company/" + Server.HtmlDecode(company.AOB)));


                // The province is not stored on the company, so it is derived from the company's
                // city row; it stays -1 when no city row is found.
                int provinceID = -1;
                if (company.CityID + "" != "")
                {
                    CityInfo city = HostControler.BaseDalControl.GetObjectByPK<CityInfo>(company.CityID);
                    if (city != null)
                    {
                        provinceID = city.ProvinceID;
                    }
                }
                BindProvince();
                if (provinceID == -1)
                {
                    ddlProvince.SelectedIndex = 0;
                }
                else
                {
                    // If provinceID is absent from the list this setter throws, and nothing here
                    // catches it.
                    ddlProvince.SelectedValue = provinceID + "";
                }
                if (string.IsNullOrEmpty(company.CityID + ""))
                {
                    ddlProvince.SelectedIndex = 0;
                }
                else
                {
                    // Rebuilds the cities for the derived province before selecting the company's
                    // city. Unlike the personal branch, this has no try/catch, so a city missing
                    // from the list throws out of the method.
                    BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
                    ddlCity.SelectedValue = company.CityID + "";
                }
            }
            else
            {
                // No company record yet, so only the province list is rebound and the company form
                // stays blank for a new entry.
                BindProvince();
            }
        }
    }

    #region 修改基本信息
    /// <summary>
    /// 修改基本信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        string name = txtName.Text;
        int roleID = -1;
        // The placeholder "-1" or any value that cannot be parsed becomes -1, which stops the save
        // with an alert.
        if (!int.TryParse(txtRole.SelectedValue, out roleID)) roleID = -1;
        if (roleID == -1)
        {
            Tools.Alert("请选择角色！");
            txtRole.Focus();
            return;
        }
        // Province and city are passed on as raw strings, which are "-1" when the placeholder is
        // selected.
        string province = ddlProvince.SelectedValue;
        string city = ddlCity.SelectedValue;
        string mobile = txtMobile.Text;
        string phone = txtPhone.Text.Trim();
        string gender = rdoGender.SelectedValue.Trim();
        string company = txtCompany.Text.Trim();
        string title = txtTitle.Text.Trim();
        string address = txtAddress.Text.Trim();
        string postCode = txtPostcode.Text.Trim();
        // The postcode is optional and is checked only when something was entered.
        if (!string.IsNullOrEmpty(postCode) && !Check.IsPostcode(postCode))
        {
            Tools.Alert("邮编格式不正确！");
            txtPostcode.Focus();
            return;
        }
        // Builds the format LoadCurUser reads, with codes always in order 1 to 5. For example,
        // ticking name and email gives "1;4;", which the TrimEnd below turns into "1;4"; ticking
        // nothing gives "".
        string shareInfo = "";
        if (CheckBoxName.Checked)
        {
            shareInfo += "1;";
        }
        if (CheckBoxGender.Checked)
        {
            shareInfo += "2;";
        }
        if (CheckBoxMobile.Checked)
        {
            shareInfo += "3;";
        }
        if (CheckBoxEmail.Checked)
        {
            shareInfo += "4;";
        }
        if (CheckBoxQQ.Checked)
        {
            shareInfo += "5;";
        }

        shareInfo = shareInfo.TrimEnd(';');


        // A selection that cannot be parsed leaves the user type at 0.
        int UserIdentityID = 0;
        try { UserIdentityID = int.Parse(DropDownListType1.SelectedValue); }
        catch { }

       
        // A ticked certification box sends 2, which LoadCurUser later shows as a pending
        // application; otherwise -1 is sent. Line breaks in the remark are stored as "<br>", and
        // LoadCurUser turns them back.
        bool b = LogicLayer.BLL.Users.EditUser(Global.LoginUser.ID, Global.LoginUser.ID, name, roleID, province, city,
            mobile, phone, "-1", "-1", address, postCode, gender, company, title, -1, -1, shareInfo, -1, UserIdentityID, CheckBoxInst.Checked ? 2 : -1, TextBoxMark.Text.Trim().Replace("\n", "<br>"));
        if (b)
        {
            // Updates the cached login user so later reads of Global.LoginUser show the new name
            // and mobile without reloading the user.
            Global.LoginUser.Name = name;
            Global.LoginUser.Mobile = mobile;

            
            if (!CheckBoxInst.Checked)
            {
                Tools.Alert("修改基本信息成功！");
            }
            else
            {
                // Redirecting with f=1 makes the next page load show the company form.
                Tools.AlertAndRedirect("修改基本信息成功，请填写企业信息，完善认证用户信息。", "ModifyInfo.aspx?f=1");
            }
        }
        else
        {
            Tools.Alert("修改基本信息失败！");
        }
    }
    #endregion

    protected void btnModify2_Click(object sender, EventArgs e)
    {
        // Read first because its CompanyID decides below whether an existing company is updated or
        // a new one is inserted.
        UsersInfo user = LogicLayer.BLL.Users.GetUserViewInfoByID(Global.LoginUser.ID);

        string companyName = TextBoxCompanyName.Text.Trim();
        // The company name is the only field that must not be empty.
        if (string.IsNullOrEmpty(companyName))
        {
            Tools.Alert("请输入企业名称！");
            TextBoxCompanyName.Focus();
            return;
        }
        string address = TextBoxAddress.Text.Trim();
        string zipCode = TextBoxZipCode.Text.Trim();
        string businessNO = TextBoxBusinessNO.Text.Trim();
        // The city placeholder "-1", or a value that cannot be parsed, leaves -1, and CityID is
        // then not set on the company.
        int cityID = -1;
        try
        {
            cityID = int.Parse(ddlCity.SelectedValue);
        }
        catch
        {
        }
        string createDate = TextBoxCreateDate.Text.Trim();
        string businessTerm = TextBoxBusinessTerm.Text.Trim();
        string businessScope = TextBoxBusinessScope.Text.Trim();
        System.Web.HttpPostedFile businessDuplicateFile = TextBoxBusinessDuplicate.PostedFile;
        System.Web.HttpPostedFile ownerPicFile = TextBoxOwnerPic.PostedFile;
        System.Web.HttpPostedFile aOBFile = TextBoxAOB.PostedFile;

        string dir = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/Company/");
        string errorMsg = string.Empty;
        string[] exts = new string[] { ".png", ".jpg", ".bmp", ".gif" };
        // The FileSize setting is in megabytes; for example, "2" gives 2 * 1024 * 1024 = 2097152
        // bytes. If the setting is missing, int.Parse throws.
        int fileSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
        string businessDuplicateAddress = "";
        bool succeed = false;

        // When the upload succeeds, the ref string is taken as the saved file name. When it fails,
        // the same string carries the error text, and the whole submission stops.
        if (businessDuplicateFile.FileName != string.Empty)
        {
            succeed = Common.DataOperation.FileOperation.UploadFile(businessDuplicateFile, exts, fileSize, dir, ref errorMsg);
            if (succeed)
            {
                businessDuplicateAddress = errorMsg;
            }
            else
            {
                Tools.Alert("上传营业执照副本扫描件失败！" + errorMsg);
                TextBoxBusinessDuplicate.Focus();
                return;
            }
        }

        // Cleared between uploads so text from the previous call is not carried into the next one.
        errorMsg = string.Empty;
        string ownerPicAddress = "";

        if (ownerPicFile.FileName != string.Empty)
        {
            succeed = Common.DataOperation.FileOperation.UploadFile(ownerPicFile, exts, fileSize, dir, ref errorMsg);
            if (succeed)
            {
                ownerPicAddress = errorMsg;
            }
            else
            {
                Tools.Alert("上传运营者手持证件相片失败！" + errorMsg);
                TextBoxOwnerPic.Focus();
                return;
            }
        }

        errorMsg = string.Empty;
        string AOBAddress = "";

        if (aOBFile.FileName != string.Empty)
        {
            succeed = Common.DataOperation.FileOperation.UploadFile(aOBFile, exts, fileSize, dir, ref errorMsg);
            if (succeed)
            {
                AOBAddress = errorMsg;
            }
            else
            {
                Tools.Alert("上传授权运营书失败！" + errorMsg);
                TextBoxAOB.Focus();
                return;
            }
        }
  
        string businessCapital = TextBoxBusinessCapital.Text.Trim();
        string organizationCode = TextBoxOrganizationCode.Text.Trim();
        string ownerName = TextBoxOwnerName.Text.Trim();
        string ownerIntity = TextBoxOwnerIntity.Text.Trim();
        string duty=TextBoxDuty.Text.Trim();
        string phone=TextBoxPhone.Text.Trim();
        

        // The file fields are assigned only when a new file arrived in this request.
        CompanyInfo company = new CompanyInfo();

        company.CompanyName = companyName;
        company.Address = address;
        if (AOBAddress != string.Empty)
        {
            company.AOB = AOBAddress;
        }
        company.ZipCode = zipCode;
        company.BusinessNO = businessNO;

        if (cityID != -1) company.CityID = cityID;
        company.CreateDate = createDate;
        company.BusinessTerm = businessTerm;
        company.BusinessScope = businessScope;
        if (businessDuplicateAddress != string.Empty)
        {
            company.BusinessDuplicate = businessDuplicateAddress;
        }
        company.BusinessCapital = businessCapital;
        company.OrganizationCode = organizationCode;
        company.OwnerIntity = ownerIntity;
        company.OwnerName = ownerName;
        if (ownerPicAddress != string.Empty)
        {
            company.OwnerPic = ownerPicAddress;
        }
        company.Phone = phone;
        company.Duty = duty;
        // A company exists when the string form of CompanyID is neither "0" nor empty, so the
        // record is updated under that ID.
        if (user.CompanyID + ""!="0" && user.CompanyID+""!="")
        {//更新企业
            company.ID = user.CompanyID;

          bool b=  HostControler.BaseDalControl.Update<CompanyInfo>(company);
          if (b)
          {
              // After a successful update, only the BusinessDuplicate preview is refreshed.
              if (businessDuplicateAddress != "")
                  lblFileUrl.Text = string.Format("<br/><a href='{0}' target='_blank'><img src='{0}' style='border:solid 1px #ddd; padding:3px; width:100px;'/></a>", ("../FileUpload/Company/" + Server.HtmlDecode(company.BusinessDuplicate)));
              Tools.Alert("提交企业信息成功！");
          }
          else
          { Tools.Alert("提交企业信息失败！"); }
        }else
        {   //转化为认证用户
                // A new company is inserted with Flag 0 and the current time. Insert returns the
                // new ID, and a value above 0 counts as success.
                company.UpdateDate = DateTime.Now;
                company.Flag = 0;
                int companyID = HostControler.BaseDalControl.Insert<CompanyInfo>(company);
                if (companyID > 0)
                {
                    // Links the new company to the logged-in user by writing its ID into the
                    // user's CompanyID.
                    UsersInfo userInfo = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
                    userInfo.CompanyID = companyID;
                    HostControler.BaseDalControl.Update<UsersInfo>(userInfo);
                    Tools.Alert("提交企业信息成功！");
                }
                else
                {
                    Tools.Alert("提交企业信息失败！");
                }
        }
        
    }
}
