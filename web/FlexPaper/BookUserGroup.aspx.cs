/*
 * Manages reading groups for the logged-in user in one of two modes chosen by the "f" request
 * value. When "f" is missing, unparseable or 0, the page lists the groups the user created,
 * filtered by name, in rpAwards. There, rows can be renamed, re-described, given a new picture or
 * soft-deleted, and new groups can be created within the user's level limit. Any other value lists
 * the groups the user belongs to in Repeater1, where leaving a group deletes the membership row.
 * Uploaded pictures go to ~/FileUpload/BookUserGroup/, restricted to an extension list and a size
 * cap read from the FileSize app setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using Common.ControlOperation;
using System.Configuration;
using Common.DataOperation;
using System.Text;
using System.Data;

public partial class FlexPaper_BookUserGroup : System.Web.UI.Page
{
    /// <summary>
    /// Re-read on every request, postbacks included; 0 selects the created-groups mode.
    /// </summary>
    protected int _flag;

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string Name = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));

        IList<BookUserGroupInfo> awardList = new List<BookUserGroupInfo>();
        // Only this branch applies the name filter; the membership branch ignores txtName.
        if (_flag == 0)
        {
            // Queries BookUserGroupView for the user's Flag 0 groups whose name contains the
            // search text, oldest first.
            awardList = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>
            ("BookUserGroupView",
            int.MaxValue,
            string.Format(" Flag=0 and UserID='{0}' and Name like '%{1}%' ", @Global.LoginUser.ID, Name),
            " CreateTime asc ");
            rpAwards.DataSource = awardList;
            rpAwards.DataBind();
        }
        else
        {
            // Membership rows with flag 1 are excluded by the subquery, so their groups are not
            // listed.
            awardList = (IList<BookUserGroupInfo>)HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>
               ("BookUserGroupView",
               int.MaxValue,
               string.Format(" ID in ( select UserGroupID from BookUserGroupUser where userid ='{0}'  and flag <> 1) ", @Global.LoginUser.ID),
               " CreateTime asc ");
            Repeater1.DataSource = awardList;
            Repeater1.DataBind();
        }
    }


    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    /// <summary>
    /// 页码切换
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        Literal LiteralScore = e.Item.FindControl("LiteralScore") as Literal;
        TextBox TextBoxScore = e.Item.FindControl("TextBoxScore") as TextBox;
        // The upload control has the ID "TextBox1" in the row template.
        FileUpload fulAccessories = e.Item.FindControl("TextBox1") as FileUpload;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        // Stops when the row lacks the name or button controls.
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
        {
            return;
        }

        #region 编辑

        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            LiteralScore.Visible = false;
            TextBoxScore.Visible = true;
            fulAccessories.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
            return;
        }

        #endregion

        #region 确定

        if (e.CommandName == "ok")
        {
            BookUserGroupInfo model = new BookUserGroupInfo();
            model.ID = id;

            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                Tools.Alert("请填写读者群名称！");
                txtName.Focus();
                return;
            }

            // PicUrl is only assigned to the model when a file was chosen, so an edit without a
            // file sets no new picture.
            string PicUrl = "";
            HttpPostedFile uploadFile = fulAccessories.PostedFile;
            if (!string.IsNullOrEmpty(uploadFile.FileName))
            {
                string SavePath = HttpContext.Current.Server.MapPath("~/FileUpload/BookUserGroup/");
                string ErrorMessage = string.Empty;
                string[] FileExtension = { ".png", ".jpg", ".bmp", ".gif" };
                // The FileSize setting is in megabytes. For example, 2 becomes 2 × 1024 × 1024 =
                // 2,097,152 bytes.
                int MaxLen = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
                string Pic = "";
                // On success, UploadFile hands back the stored picture value through ErrorMessage.
                // On failure, the same string carries the reason shown in the alert.
                bool exeResultP = Common.DataOperation.FileOperation.UploadFile(uploadFile, FileExtension, MaxLen, SavePath, ref ErrorMessage);
                if (exeResultP)
                {
                    Pic = ErrorMessage;
                }
                else
                {
                    Tools.Alert("上传读者群图片失败！" + ErrorMessage);
                    fulAccessories.Focus();
                    return;

                }
                PicUrl = Pic;
                model.PicUrl = PicUrl;

            }


            string Score = TextBoxScore.Text.Trim();
            // The score textbox feeds the Description field.
            model.Description = Score; 

            model.Name = name;

            

            bool exeResult = HostControler.BaseDalControl.Update(model);
            if (exeResult)
            {
                LoadAwards();

                litName.Visible = true;
                txtName.Visible = false;
                LiteralScore.Visible = true;
                TextBoxScore.Visible = false;
                fulAccessories.Visible = false;
                // After rebinding, the literals are given the submitted text.
                litName.Text = txtName.Text;
                LiteralScore.Text = TextBoxScore.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Tools.Alert("编辑失败！");
            }
            return;
        }

        #endregion

        #region 取消

        if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            // Both textboxes are reset from the literals so the next edit starts from the saved
            // values.
            txtName.Text = litName.Text;
            LiteralScore.Visible = true;
            TextBoxScore.Visible = false;
            fulAccessories.Visible = false;
            TextBoxScore.Text = LiteralScore.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;

            return;
        }

        #endregion

        #region 删除

        if (e.CommandName == "del")
        {
            BookUserGroupInfo du_Award = new BookUserGroupInfo();
            du_Award.ID = id;
            // Flag 1 soft-deletes the group; the created-groups query lists Flag 0 only.
            du_Award.Flag = 1;
            bool exeResult = HostControler.BaseDalControl.Update(du_Award);
            if (!exeResult)
            {
                Tools.Alert("删除失败！");
                return;
            }

            LoadAwards();
        }

        #endregion
    }

    protected void rpAwards2_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        #region 删除

        if (e.CommandName == "del")
        {
            // Removes the user's membership row for this group outright, with no Flag change.
            string sql = string.Format("delete BookUserGroupUser where userid = '{0}' and UserGroupID='{1}'", Global.LoginUser.ID, id);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            LoadAwards();
        }

        #endregion
    }

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID">ID</param>
    /// <returns>加密字符</returns>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        IList<BookUserGroupInfo> awardList = new List<BookUserGroupInfo>();
        // Fetched before any validation so the count of active groups can be checked against the
        // level limit below.
        awardList = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>
            ("BookUserGroupView",
            int.MaxValue,
            string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID),
            " CreateTime asc ");

        // A limit of 0 or less means this level may not create any groups.
        if (Global.LoginUserLevel().UserGroupLimit <= 0)
        {
            Tools.Alert("对不起，您所在级别不能创建读者群！");
            return;
        }

        // For example, with a limit of 3 and three active groups, 3 ≥ 3, so a fourth is refused.
        // Deleted groups (Flag 1) are not counted.
        if (awardList.Count >= Global.LoginUserLevel().UserGroupLimit)
        {
            Tools.Alert("对不起，您所在级别最多只能创建" + Global.LoginUserLevel().UserGroupLimit + "个读者群！");
            return;
        }

        string name = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Tools.Alert("请填写读者群名称！");
            txtAwardName.Focus();
            return;
        }

        HttpPostedFile uploadFile = fulAccessories.PostedFile;
        // A picture is required when creating a group, unlike when editing one.
        if (string.IsNullOrEmpty(uploadFile.FileName))
        {
            Tools.Alert("请上传读者群图片！");
            fulAccessories.Focus();
            return;
        }

        string SavePath = HttpContext.Current.Server.MapPath("~/FileUpload/BookUserGroup/");
        string ErrorMessage = string.Empty;

        string[] FileExtension = { ".png", ".jpg", ".bmp", ".gif" };

        int MaxLen = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;//文件最大长度,单位:Bytes（字节）
        string PicUrl = "";
        bool exeResult = Common.DataOperation.FileOperation.UploadFile(uploadFile, FileExtension, MaxLen, SavePath, ref ErrorMessage);
        if (exeResult)
        {
            PicUrl = ErrorMessage;
        }
        else
        {
            Tools.Alert("上传读者群图片失败！" + ErrorMessage);
            fulAccessories.Focus();
            return;

        }

        BookUserGroupInfo model = new BookUserGroupInfo();
        model.Name = name;
        model.UserID = Global.LoginUser.ID;
        model.CreateTime = DateTime.Now;
        model.Description = txtScore.Text.Trim();
        model.Flag = 0;
        model.IsDefault = 1;
        model.PicUrl = PicUrl;
        int eResult = HostControler.BaseDalControl.Insert(model);
        // Insert returning 0 is treated as failure.
        if (eResult == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        txtAwardName.Text = "";
        txtAwardName.Focus();
        // The inputs are cleared before the list is reloaded.
        txtScore.Text = "";


        LoadAwards();
    }
}
