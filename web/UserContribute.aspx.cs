/*
 * Lets a logged-in user submit a Word manuscript to an institution that belongs to the user given
 * by the encoded "id" in the query string. Page_Load checks login and the id, fills the
 * institution list on first load, and keeps that user in ViewState across postbacks. btnAdd_Click
 * validates the form, saves the file under ~/FileUpload/contribute/ and inserts one
 * MeetingUserInfo row for the current login.
 */
using Common;
using Common.DataOperation;
using Common.Text;
using HostControler;
using LogicLayer.Model;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserContribute : System.Web.UI.Page
{
   protected int total = 0;
    protected double totalprice = 0;
    private string transaction_id;
    /// <summary>
    /// _id is 0 when "id" is missing or does not decode to a number, and that case sends the
    /// visitor to UserCenter.aspx.
    /// </summary>
    protected int _id;
    protected int recordNum = 0;
    protected UsersInfo curUser;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Guests are redirected before the id is read, so every later step can rely on
        // Global.LoginUser.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }

        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);

        if (_id == 0)
        {
            Response.Redirect("UserCenter.aspx");
            return;
        }
        if (!IsPostBack)
        {
            LoadCurUser();

            IList<UserInstitutionsInfo> list = new List<UserInstitutionsInfo>(); ;

            // The list holds institutions with Flag 0 owned by user _id, ordered by sequence.
            // int.MaxValue removes any top-N limit.
            list = BaseDalControl.GetTopListByCondition<UserInstitutionsInfo>(new UserInstitutionsInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", _id),
" sequence asc ");

            // Name is shown and ID is the value. btnAdd_Click treats a selected value of "-1" as
            // no choice.
            Common.ControlOperation.BindControl.BindList<UserInstitutionsInfo>(DropDownListType1,
             list, "Name", "ID", true);

        }

        // On postbacks LoadCurUser is not called, so curUser comes back from the copy saved on
        // first load.
        if (this.ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (UsersInfo)this.ViewState["GetUserViewInfoByID"];


        }
    }

    protected void LoadCurUser()
    {
        curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(_id);
        if (curUser == null)
        {
            // Response.Redirect ends the request here, so a null user is never stored in
            // ViewState.
            Response.Redirect("userlist.aspx");
        }
        this.ViewState["GetUserViewInfoByID"] = curUser;
    }

    /// <summary>
    /// The value is encoded first and then URL-encoded, so the result can be placed straight into a
    /// query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

    protected string EncryptID(object ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID.ToString()));
        return s;
    }


    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // hiddenLevel1 is set to "1" after a successful insert, so further clicks on the same page
        // return without adding a second row.
        if (hiddenLevel1.Value != "0")
        {
            return;
        }
       
        if (this.DropDownListType1.SelectedValue == "-1")
        {
            Tools.Alert("请选择投稿机构！");
            DropDownListType1.Focus();
            return;
        }


        HttpPostedFile file = fulAccessories.PostedFile;
        //判断是否上传了文件
        if (String.IsNullOrEmpty(file.FileName))
        {
            Tools.Alert("请上传稿件！");
            fulAccessories.Focus();
            return;
        }

        //判断文件格式
        string postfix = file.FileName.Substring(file.FileName.LastIndexOf(".") + 1).ToLower();

        // postfix is the text after the last dot, lower-cased. "Report.DOCX" gives "docx", while a
        // name with no dot yields the whole name and fails this check.
        if (postfix != "doc" && postfix != "docx")
        {
            Tools.Alert("请上传word格式稿件！");
            fulAccessories.Focus();
            return;
        }
        string sPath = HttpContext.Current.Server.MapPath("~/FileUpload/contribute/");

        string message = string.Empty;
        // The FileSize setting is in megabytes: 5 gives 5 × 1024 × 1024 = 5,242,880 bytes.
        int fileSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024; //单位M
        string filePath = "";

        // On success message holds the saved file's path; on failure it holds the error text shown
        // to the user.
        bool result = FileOperation.UploadFile(file, null, fileSize, sPath, ref message);

        if (result == true)
        {
            filePath = message;
        }
        else
        {
            Tools.Alert("上传稿件失败！" + message);
            fulAccessories.Focus();
            return;
        }

        // The text fields are checked after the upload, so a failed check here returns after the
        // file is already saved.
        string TextBoxName1 = TextBoxName.Text.Trim();
        if (string.IsNullOrEmpty(TextBoxName1))
        {
            Tools.Alert("请填写姓名！");
            TextBoxName.Focus();
            return;
        }



        string sex = "男";

        if (!radiobutton1.Checked)
        {
            sex = "女";
        }

        string TextBoxMobile1 = TextBoxMobile.Text.Trim();
        if (string.IsNullOrEmpty(TextBoxMobile1))
        {
            Tools.Alert("请填写联系电话！");
            TextBoxMobile.Focus();
            return;
        }

        string TextBoxEmail1 = TextBoxEmail.Text.Trim();
        if (string.IsNullOrEmpty(TextBoxEmail1))
        {
            Tools.Alert("请填写邮箱！");
            TextBoxEmail.Focus();
            return;
        }

        string TextBoxQQ1 = TextBoxQQ.Text.Trim();

        string TextBoxMark1 = TextBoxMark.Text.Trim();
        if (string.IsNullOrEmpty(TextBoxMark1))
        {
            Tools.Alert("请填写个人简介！");
            TextBoxMark.Focus();
            return;
        }

        MeetingUserInfo info = new MeetingUserInfo();
        info.Name = TextBoxName1;
        info.Mobile = TextBoxMobile1;
        info.QQ = TextBoxQQ1;
        info.Mark = TextBoxMark1;
        info.Email = TextBoxEmail1;
        info.Sex = sex;
        info.Type = 2;
        info.Flag = 0;
        info.Attachment = filePath;

        string att = file.FileName.Substring(0, file.FileName.LastIndexOf("."));
        // The extension and folder are cut off: "C:\docs\paper.v2.docx" becomes
        // "C:\docs\paper.v2", then "paper.v2".
        info.AttachmentName = att.Substring(att.LastIndexOf("\\") + 1);

        info.DepartID = int.Parse(this.DropDownListType1.SelectedValue);
        info.CreateTime = System.DateTime.Now;
        // The row belongs to the logged-in user, while _id only decides which institutions are
        // offered.
        info.UserID = Global.LoginUser.ID;
        info.Status = 0;

        BaseDalControl.Insert<MeetingUserInfo>(info);

        hiddenLevel1.Value = "1";  
       
    }
}
