/*
 * Lets the logged-in user list, add, edit in place and delete their share folders. LoadAwards
 * binds the user's folders with Flag 0 to the repeater, and ItemDataBound fills each row's
 * open-type choices. Each row command carries a folder ID encoded by EncryptID.
 * rpAwards_ItemCommand decodes that ID and checks ownership with IsOwnFolder. It then toggles the
 * row between display and edit controls, saves the edit, or soft-deletes the folder and moves its
 * books to another folder.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class FlexPaper_BookShareFolder : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request lets row controls and their edit state survive
        // postbacks through view state.
        if (!IsPostBack)
        {
            LoadAwards();
        }

    }

    protected void LoadAwards()
    {
        Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));//参数验证
        IList<LogicLayer.Model.BookShareFolderInfo> list = new List<LogicLayer.Model.BookShareFolderInfo>();
        // Loads every undeleted folder of the current user with no row cap; sorting by IsDefault
        // ascending lists folders with 0 first, and within each group the oldest comes first.
        list = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookShareFolderInfo>("BookShareFolderView", int.MaxValue, String.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " IsDefault asc, CreateTime asc ");

        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resets the pager to its first page before the list is reloaded.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator rows have no data item, so only Item and AlternatingItem
        // rows are filled.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;

        LogicLayer.Model.BookShareFolderInfo item = e.Item.DataItem as LogicLayer.Model.BookShareFolderInfo;
        RadioButtonList OpenType = e.Item.FindControl("TextBoxOpenType") as RadioButtonList;
        // The options are added on every bind, and their values "0" and "1" are the stored
        // OpenType numbers.
        OpenType.Items.Add(new ListItem("全站用户开放", "0"));
        OpenType.Items.Add(new ListItem("仅对读者群开放", "1"));
        try
        {
            // When OpenType matches neither option, FindByValue returns null and the resulting
            // exception is swallowed, so nothing is selected.
            OpenType.Items.FindByValue(item.OpenType.ToString()).Selected = true;
        }
        catch
        {
        }
       
    }


    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // The argument is URL-decoded and then decoded back to the number that EncryptID encoded;
        // if parsing fails, ID stays 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(System.Web.HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0)
            return;
        // Ownership is checked in the database for every command, so an ID belonging to another
        // user's folder changes nothing.
        if (!IsOwnFolder(ID))
            return;
        Literal LiteralName = e.Item.FindControl("litName") as Literal;
        TextBox TextBoxName = e.Item.FindControl("txtName") as TextBox;
        Literal LiteralScore = e.Item.FindControl("LiteralScore") as Literal;
        TextBox TextBoxScore = e.Item.FindControl("TextBoxScore") as TextBox;
        Literal LiteralOpenType = e.Item.FindControl("LiteralOpenType") as Literal;
        RadioButtonList OpenType = e.Item.FindControl("TextBoxOpenType") as RadioButtonList;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        // If the row lacks the name control or any of the three buttons, the command does nothing.
        if (LiteralName == null || TextBoxName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
            return;


        // "edit" only swaps the display literals for editors and Edit for OK and Cancel; nothing
        // is read or saved.
        if (e.CommandName == "edit")
        {
            LiteralName.Visible = false;
            TextBoxName.Visible = true;
            LiteralScore.Visible = false;
            TextBoxScore.Visible = true;
            LiteralOpenType.Visible = false;
            OpenType.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;

        }
        else if (e.CommandName == "ok")
        {
            LogicLayer.Model.BookShareFolderInfo BookShareFolder = new LogicLayer.Model.BookShareFolderInfo();
            BookShareFolder.ID = ID;
            string Name = TextBoxName.Text.Trim();
            if (string.IsNullOrEmpty(Name))
            {
                Common.Text.Tools.Alert("请填写文件夹名称！");
                TextBoxName.Focus();
                return;
            }

            string Score = TextBoxScore.Text.Trim();
            
            // The text of TextBoxScore is stored as the folder Description.
            BookShareFolder.Description = Score;
            BookShareFolder.OpenType =  int.Parse(OpenType.SelectedValue);
            BookShareFolder.Name = Name;

            bool b = HostControler.BaseDalControl.Update<LogicLayer.Model.BookShareFolderInfo>(BookShareFolder);
            if (b)
            {
                LoadAwards();
                LiteralName.Visible = true;
                TextBoxName.Visible = false;
                LiteralScore.Visible = true;
                TextBoxScore.Visible = false;
                LiteralOpenType.Visible = true;
                OpenType.Visible = false;

                LiteralName.Text = TextBoxName.Text;
                LiteralScore.Text = TextBoxScore.Text;
                try
                {
                    OpenType.Items.FindByValue(BookShareFolder.OpenType.ToString()).Selected = true;
                }
                catch
                {
                }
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
            LiteralName.Visible = true;
            TextBoxName.Visible = false;
            // Cancel copies the literal text back into the editors, which drops any unsaved
            // typing.
            TextBoxName.Text = LiteralName.Text;
            LiteralScore.Visible = true;
            TextBoxScore.Visible = false;
            LiteralOpenType.Visible = true;
            OpenType.Visible = false;
            TextBoxScore.Text = LiteralScore.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            LogicLayer.Model.BookShareFolderInfo BookShareFolder = new LogicLayer.Model.BookShareFolderInfo();
            BookShareFolder.ID = ID;
            // Deletion is soft: Flag 1 removes the folder from LoadAwards' Flag=0 query.
            BookShareFolder.Flag = 1;
            bool b = HostControler.BaseDalControl.Update<LogicLayer.Model.BookShareFolderInfo>(BookShareFolder);
            if (b)
            {
                IList<LogicLayer.Model.BookShareFolderInfo> list = new List<LogicLayer.Model.BookShareFolderInfo>();
                // This query runs after the flag update, so the deleted folder no longer matches
                // Flag=0. If another folder with IsDefault 0 exists, every book in the deleted
                // folder is reassigned to it; otherwise the books keep the deleted folder's ID.
                list = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookShareFolderInfo>("BookShareFolder", 1, String.Format(" Flag=0 and UserID='{0}' and IsDefault=0  ", Global.LoginUser.ID), "");
                if (list.Count > 0)
                {
                    string sql = string.Format("update book set BookShareFolderID = '{0}' where BookShareFolderID='{1}'",list[0].ID, ID);
                    HostControler.SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new System.Text.StringBuilder(sql));
                }
                LoadAwards();
            }
            else
            {
                Common.Text.Tools.Alert("删除失败！");
            }
        }
    }

    /// <summary>
    /// Returns true when a folder row with this ID belongs to the current user; a null or empty
    /// result counts as not owned.
    /// </summary>
    private bool IsOwnFolder(int ID)
    {
        IList<LogicLayer.Model.BookShareFolderInfo> list = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookShareFolderInfo>("BookShareFolder", 1, String.Format(" ID='{0}' and UserID='{1}'  ", ID, Global.LoginUser.ID), "");
        return list != null && list.Count > 0;
    }

    /// <summary>
    /// Builds the row command argument; rpAwards_ItemCommand reverses it with UrlDecode followed by
    /// Decode.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    /// <summary>
    /// Creates a folder from the add form with Flag 0 and IsDefault 1. It therefore sorts after
    /// IsDefault 0 folders and is never chosen as the target when books are moved off a deleted
    /// folder.
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string Name = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(Name))
        {
            Common.Text.Tools.Alert("请填写文件夹名称！");
            txtAwardName.Focus();
            return;
        }
        LogicLayer.Model.BookShareFolderInfo BookShareFolder = new LogicLayer.Model.BookShareFolderInfo();
        BookShareFolder.Name = Name;
        BookShareFolder.UserID = Global.LoginUser.ID;
        BookShareFolder.CreateTime = DateTime.Now;
        BookShareFolder.Description = txtScore.Text.Trim();
        BookShareFolder.Flag = 0;
        BookShareFolder.IsDefault = 1;
        BookShareFolder.OpenType =  int.Parse(RadioButtonListOpenType.SelectedValue);

        int ID = HostControler.BaseDalControl.Insert<LogicLayer.Model.BookShareFolderInfo>(BookShareFolder);
        // An Insert result of 0 counts as failure; on success the form is cleared and the list
        // reloaded.
        if (ID == 0)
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
