/*
 * Lists, renames, deletes and adds folders that belong to the logged-in user. LoadAwards binds
 * every active folder of that user, oldest first, optionally filtered by name. Row commands decode
 * the row ID, and before saving or deleting they confirm the folder is still an active folder of
 * the current user. After each change that succeeds, Session["BookFolderInfo"] is cleared and the
 * list is reloaded.
 */
using System;
using System.Collections;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using LogicLayer.Model;

public partial class FlexPaper_BookFolder : System.Web.UI.Page
{
    protected global::System.Web.UI.WebControls.TextBox txtName;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Repeater rpAwards;

    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

    protected global::System.Web.UI.WebControls.TextBox txtAwardName;

    protected global::System.Web.UI.WebControls.Button btnAddAward;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // The trimmed search text is HTML-encoded, passed through SqlNoHtml_Email, and placed
        // inside LIKE '%...%'. So "abc" matches any folder name that contains "abc".
        string keyword = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        IList<BookFolderViewInfo> list = new List<BookFolderViewInfo>();
        // Only active (Flag=0) folders whose UserID matches the session user are listed.
        string condition = string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID);
        if (!string.IsNullOrEmpty(keyword))
        {
            condition += string.Format(" and Name like '%{0}%' ", keyword);
        }
        list = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>(new BookFolderViewInfo(), int.MaxValue, condition, " CreateTime asc ");
        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        this.LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        this.LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // An ID that fails to decode or parse stays 0, and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;
        // A save or delete is dropped silently unless this ID is an active folder of the current
        // user. Edit and Cancel skip the query because they change nothing stored.
        if ((e.CommandName == "ok" || e.CommandName == "del") && HostControler.BaseDalControl.GetTopListByCondition<BookFolderInfo>(new BookFolderInfo(), 1,
            string.Format(" Flag=0 and UserID='{0}' and ID='{1}'  ", Global.LoginUser.ID, ID), " CreateTime asc ").Count == 0) return;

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
            BookFolderInfo lty = new BookFolderInfo();
            lty.ID = ID;
            // The name is only trimmed before it is saved.
            string strName = txtName.Text.Trim();
            if (string.IsNullOrEmpty(strName))
            {
                Common.Text.Tools.Alert("请填写文件夹名称！");
                txtName.Focus();
                return;
            }
            lty.Name = strName;

            // The object sent to Update has only ID and Name set.
            bool flag = HostControler.BaseDalControl.Update(lty);
            if (flag)
            {
              // The session copy is cleared after a rename, so a stale folder list is not reused.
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
                return;
            }
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            BookFolderInfo lty = new BookFolderInfo();
            lty.ID = ID;
            // Delete is a soft delete: with Flag set to 1, the folder no longer matches the Flag=0
            // filters in LoadAwards or the ownership check.
            lty.Flag = 1;

            bool flag = HostControler.BaseDalControl.Update(lty);
            if (!flag)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
        Session["BookFolderInfo"] = null;

            LoadAwards();
        }
    }

    /// <summary>
    /// Encodes the ID and then URL-encodes it for use as a command argument. rpAwards_ItemCommand
    /// decodes it in reverse order.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }



    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string name = this.txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Common.Text.Tools.Alert("请填写文件夹名称！");
            txtAwardName.Focus();
            return;
        }

        BookFolderInfo lty = new BookFolderInfo();
        lty.Name = name;
        // A new folder always belongs to the session user.
        lty.UserID = Global.LoginUser.ID;
        
        lty.CreateTime = DateTime.Now;
        lty.Flag = 0;
        lty.IsDefault = 1;//用户自己添加

        // Insert returns the new row's ID; 0 is treated as failure.
        int ID = HostControler.BaseDalControl.Insert(lty);
        if (ID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }
        txtAwardName.Text = "";
        txtAwardName.Focus();
        // The search box is cleared, so the reload lists all of the user's folders.
        txtName.Text = "";
        Session["BookFolderInfo"] = null;
        LoadAwards();
    }
}
