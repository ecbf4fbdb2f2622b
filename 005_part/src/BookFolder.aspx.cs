/*
 * Manages the logged-in user's book folders: listing, inline renaming, soft deletion and adding.
 * LoadAwards fetches all folders with Flag 0 for Global.LoginUser.ID, oldest first, and binds them
 * to rpAwards. Each row's command argument is an ID encoded by EncryptID, and rpAwards_ItemCommand
 * decodes it the reverse way. Every successful write clears Session["BookFolderInfo"] and reloads
 * the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Caching;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;

public partial class FlexPaper_BookFolder : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string name = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));

        IList<BookFolderViewInfo> list = new List<BookFolderViewInfo>();

        // Passing int.MaxValue as the top count returns every matching folder. Rows with Flag 1
        // are excluded, which is how deleted folders disappear.
        list = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>(new BookFolderViewInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " CreateTime asc ");

        rpAwards.DataSource = list;
        rpAwards.DataBind();

    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int fid = 0;
        // This reverses EncryptID: URL-decode first, then Decode. An argument that cannot be
        // decoded or parsed leaves fid at 0, and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out fid);
        if (fid == 0)
            return;

        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        // Each row template must contain all five controls, or the command does nothing.
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
        {
            return;
        }
        // The edit and cancel commands only switch the row between display mode (litName,
        // lbtnEdit) and edit mode (txtName, lbtnOK, lbtnCancel). Neither touches the database.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            // The folder is reloaded by primary key so that a row ID belonging to another user is
            // not updated.
            if (!IsOwnFolder(fid))
                return;
            BookFolderInfo marcModel = new BookFolderInfo();
            marcModel.ID = fid;
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                Common.Text.Tools.Alert("请填写文件夹名称！");
                txtName.Focus();
                return;
            }
            marcModel.Name = name;
            // Only ID and Name are set on the model passed to Update.
            bool bo = HostControler.BaseDalControl.Update<BookFolderInfo>(marcModel);
            if (bo)
            {
                // The session entry under this key is dropped after each change so that later
                // reads do not see the old folder list.
                Session["BookFolderInfo"] = null;
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                litName.Text = txtName.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Common.Text.Tools.Alert("编辑失败！");
            }
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            // Cancelling restores the textbox from the literal, discarding the typed name.
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            if (!IsOwnFolder(fid))
                return;
            BookFolderInfo marcModel = new BookFolderInfo();
            marcModel.ID = fid;
            // Deletion is soft: Flag becomes 1, and the Flag=0 filter in LoadAwards hides the
            // folder.
            marcModel.Flag = 1;
            bool bo = HostControler.BaseDalControl.Update<BookFolderInfo>(marcModel);
            if (bo)
            {
                Session["BookFolderInfo"] = null;
                LoadAwards();
            }
            else
            {
                Common.Text.Tools.Alert("删除失败！");
            }
        }
    }

    /// <summary>
    /// This returns false both when no folder has that ID and when the folder has a different
    /// UserID.
    /// </summary>
    private bool IsOwnFolder(int fid)
    {
        BookFolderInfo folder = HostControler.BaseDalControl.GetObjectByPK<BookFolderInfo>(fid);
        return folder != null && folder.UserID == Global.LoginUser.ID;
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {

       string name= txtAwardName.Text.Trim();
       if (string.IsNullOrEmpty(name))
       {
           Common.Text.Tools.Alert("请填写文件夹名称！");
           txtAwardName.Focus();
           return;
       }
       BookFolderInfo marcModel = new BookFolderInfo();
       marcModel.Name = name;
       marcModel.UserID = Global.LoginUser.ID;
       marcModel.CreateTime = DateTime.Now;
       marcModel.Flag = 0;
       marcModel.IsDefault = 1;
       // Insert returning 0 is treated as failure; any other value counts as success.
       int id = HostControler.BaseDalControl.Insert<BookFolderInfo>(marcModel);
       if (id == 0)
       {
           Common.Text.Tools.Alert("添加失败！");
           return;
       }
       txtAwardName.Text = "";
       txtAwardName.Focus();
       txtName.Text = "";
       Session["BookFolderInfo"] = null;
       LoadAwards();
    }
}
