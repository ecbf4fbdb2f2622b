/*
 * Manages reader groups in one of two modes, selected by the "f" query value. With _flag 0,
 * rpAwards shows the groups the user created, with inline edit, soft delete and creation. With any
 * other value, Repeater1 shows the groups the user belongs to, and a delete there removes the
 * user's membership. Row commands carry the group ID encoded by EncryptID and decoded again in
 * each handler. Creation checks the user level's group limit and requires an uploaded image;
 * editing makes the image optional.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Data;
using System.Collections;
using System.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Common.Text;
using Common.DataOperation;
using System.Web.Security;

/// <summary>
/// 读者群
/// </summary>
public partial class FlexPaper_BookUserGroup : System.Web.UI.Page
{
    /// <summary>
    /// Parsed again on every request, postbacks included. It defaults to 0 when "f" is missing or
    /// not a number, because the parse exception is swallowed.
    /// </summary>
    protected int _flag;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try { _flag = int.Parse(Request["f"].Trim()); }
            catch { }
        }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    protected void LoadAwards()
    {
        string Name = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        IList<BookUserGroupInfo> list = new List<BookUserGroupInfo>();

        if (_flag == 0)
        {
            // Own non-deleted groups whose Name contains the search text, oldest first.
            list = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>("BookUserGroupView", int.MaxValue, string.Format(" Flag=0 and UserID='{0}' and Name like '%{1}%' ", Global.LoginUser.ID, Name), " CreateTime asc ");
            this.rpAwards.DataSource = list;
            this.rpAwards.DataBind();
        }
        else
        {
            // Groups where the user has a membership row whose flag is not 1. The name search is
            // not applied in this mode.
            list = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>("BookUserGroupView", int.MaxValue, string.Format(" ID in ( select UserGroupID from BookUserGroupUser where userid ='{0}'  and flag <> 1) ", Global.LoginUser.ID), " CreateTime asc ");
            this.Repeater1.DataSource = list;
            this.Repeater1.DataBind();
        }
    }

    /// <summary>
    /// 查询
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        this.AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        // Decodes the row's group ID; 0 means the argument was missing or invalid.
        if (id == 0) return;

        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;

        Literal LiteralScore = e.Item.FindControl("LiteralScore") as Literal;
        TextBox TextBoxScore = e.Item.FindControl("TextBoxScore") as TextBox;
        FileUpload TextBox1 = e.Item.FindControl("TextBox1") as FileUpload;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
            return;

        // Edit mode exists only as control visibility, which ViewState keeps, so the following ok
        // or cancel command finds the row in its editing state.
        if (e.CommandName == "edit")
        {

            litName.Visible = false;
            txtName.Visible = true;
            LiteralScore.Visible = false;
            TextBoxScore.Visible = true;
            TextBox1.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            BookUserGroupInfo bookUserGroupInfo = new BookUserGroupInfo();
            bookUserGroupInfo.ID = id;
            String fname = txtName.Text.Trim();
            // An empty name aborts the save and keeps the row in edit mode.
            if (string.IsNullOrEmpty(fname))
            {
                Common.Text.Tools.Alert("请填写读者群名称！");
                txtName.Focus();
                return;
            }
            string picUrl = "";
            HttpPostedFile file = TextBox1.PostedFile;
            // When editing, an image is optional; PicUrl is assigned only when a file was chosen.
            if (!string.IsNullOrEmpty(file.FileName))
            {
                string uploadPath = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/BookUserGroup/");
                String strResult = string.Empty;
                string[] fileType = { ".png", ".jpg", ".bmp", ".gif" };
                // FileSize is read as megabytes. For example, a setting of 2 gives 2 × 1024 × 1024
                // = 2097152 bytes.
                int fileLength = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
                // On success strResult holds the stored file path; on failure it holds the error
                // text appended to the alert.
                bool boolResult = FileOperation.UploadFile(file, fileType, fileLength, uploadPath, ref strResult);
                if (boolResult)
                {
                    picUrl = strResult;
                }
                else
                {
                    Common.Text.Tools.Alert("上传读者群图片失败！" + strResult);
                    TextBox1.Focus();
                    return;
                }
                bookUserGroupInfo.PicUrl = picUrl;
            }
            String descript = TextBoxScore.Text.Trim();
            bookUserGroupInfo.Description = descript;

            bookUserGroupInfo.Name = fname;

            // Updates by ID with the new name, description and, if uploaded, the picture.
            bool boolResult2 = HostControler.BaseDalControl.Update<BookUserGroupInfo>(bookUserGroupInfo);

            if (boolResult2)
            {
                // After reloading, the row is switched back to display mode and its literals are
                // set to the saved text.
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                LiteralScore.Visible = true;
                TextBoxScore.Visible = false;
                TextBox1.Visible = false;
                litName.Text = txtName.Text;
                LiteralScore.Text = TextBoxScore.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Common.Text.Tools.Alert("编辑失败！");
                return;
            }
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            // Cancel copies the literal values back into the text boxes, which discards unsaved
            // edits.
            txtName.Text = litName.Text;
            LiteralScore.Visible = true;
            TextBoxScore.Visible = false;
            TextBox1.Visible = false;
            TextBoxScore.Text = LiteralScore.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            BookUserGroupInfo bookUserGroupInfo = new BookUserGroupInfo();
            bookUserGroupInfo.ID = id;
            // Deleting a group is soft: Flag is set to 1 rather than removing the row.
            bookUserGroupInfo.Flag = 1;
            bool boolResult = HostControler.BaseDalControl.Update<BookUserGroupInfo>(bookUserGroupInfo);
            if (!boolResult)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            LoadAwards();
        }
    }
    protected void rpAwards2_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0) return;

        if (e.CommandName == "del")
        {
            // Leaving a group removes the membership row for this user and group outright, unlike
            // the soft delete of owned groups.
            string strSql = string.Format("delete BookUserGroupUser where userid = '{0}' and UserGroupID='{1}'", Global.LoginUser.ID, id);
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(strSql);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sbSql);

            LoadAwards();
        }
    }


    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }


    /// <summary>
    /// 添加读者群
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        IList<BookUserGroupInfo> list = new List<BookUserGroupInfo>();


        // Counts the user's existing non-deleted groups to check against the level limit.
        list = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>("BookUserGroupView", int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " CreateTime asc ");

        // A limit of 0 or less forbids creating any group.
        if (Global.LoginUserLevel().UserGroupLimit <= 0)
        {
            Common.Text.Tools.Alert("对不起，您所在级别不能创建读者群！");
            return;
        }

        // For example, with a limit of 3 and 3 existing groups, the count 3 >= 3 rejects the
        // request.
        if (list.Count >= Global.LoginUserLevel().UserGroupLimit)
        {
            Common.Text.Tools.Alert("对不起，您所在级别最多只能创建" + Global.LoginUserLevel().UserGroupLimit + "个读者群！");
            return;
        }

        String AwardName = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(AwardName))
        {
            Common.Text.Tools.Alert("请填写读者群名称！");
            this.txtAwardName.Focus();
            return;
        }
        HttpPostedFile file = fulAccessories.PostedFile;
        // Unlike editing, creating a group requires an image.
        if (string.IsNullOrEmpty(file.FileName))
        {
            Common.Text.Tools.Alert("请上传读者群图片！");
            this.fulAccessories.Focus();
            return;
        }

        string uploadPath = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/BookUserGroup/");
        string strResult = string.Empty;
        string[] fileType = { ".png", ".jpg", ".bmp", ".gif" };
        int fileLength = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
        string picUrl = "";
        bool boolResult = FileOperation.UploadFile(file, fileType, fileLength, uploadPath, ref strResult);
        if (boolResult)
        {
            picUrl = strResult;
        }
        else
        {
            Common.Text.Tools.Alert("上传读者群图片失败！" + strResult);
            this.fulAccessories.Focus();
            return;
        }
        BookUserGroupInfo book = new BookUserGroupInfo();
        book.Name = AwardName;
        book.UserID = Global.LoginUser.ID;
        book.CreateTime = DateTime.Now;
        book.Description = txtScore.Text.Trim();
        book.Flag = 0;
        book.IsDefault = 1;
        book.PicUrl = picUrl;
        // Insert returns the new group's ID; 0 is treated as failure.
        int UserGroupID = HostControler.BaseDalControl.Insert<BookUserGroupInfo>(book);
        if (UserGroupID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }
        txtAwardName.Text = "";
        txtAwardName.Focus();
        txtScore.Text = "";
        LoadAwards();
    }
}
