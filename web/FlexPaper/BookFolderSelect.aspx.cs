/*
 * Lets the logged-in user pick one of their folders for a document, given by a plain numeric "id"
 * in the request, and manage those folders in place. On first load, the user's latest active
 * favorite for that document preselects its folder in HiddenID, and the folder repeater is bound.
 * Confirming either moves that favorite to the chosen folder or inserts a new one, then runs a
 * client script. Row commands rename and soft-delete folders only after IsOwnFolder confirms the
 * folder is active and belongs to the user. Each successful folder change also resets
 * Session["BookFolderInfo"].
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;

public partial class FlexPaper_BookFolderSelect : System.Web.UI.Page
{
    /// <summary>
    /// Read from the request on every load, postbacks included, since the page object does not keep
    /// it between requests. A missing or non-numeric value leaves it 0.
    /// </summary>
    int id;

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            try
            {
                // Unlike the row command IDs on this page, this value is parsed directly without
                // decrypting.
                id = int.Parse(Request["id"]);
            }
            catch
            { }
        }

        if (!this.IsPostBack)
        {
            IList<BookFavoritesInfo> daFoldeveList = new List<BookFavoritesInfo>();
            // Takes at most one row, newest first, so when several active favorites exist for the
            // same document only the latest sets the preselected folder.
            daFoldeveList = HostControler.BaseDalControl.GetTopListByCondition<BookFavoritesInfo>
                (new BookFavoritesInfo(),
                1,
                string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, id),
                " CreateTime desc ");
            // With no favorite found, HiddenID keeps the value the markup gives it, and
            // btnAddAward2_Click rejects it when empty.
            if (daFoldeveList.Count > 0)
            {
                HiddenID.Value = daFoldeveList[0].FolderID.ToString();
            }

            LoadAwards();
        }
    }

    /// <summary>
    /// 读取收藏夹列表
    /// </summary>
    protected void LoadAwards()
    {
        IList<BookFolderInfo> awardList = new List<BookFolderInfo>();
        // The user's folders with Flag 0, oldest first, with int.MaxValue as the row cap.
        awardList = HostControler.BaseDalControl.GetTopListByCondition<BookFolderInfo>
            (new BookFolderInfo(),
            int.MaxValue,
            string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID),
            " CreateTime asc ");
        rpAwards.DataSource = awardList;
        rpAwards.DataBind();
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        LoadAwards();
    }

    /// <summary>
    /// ok
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void btnAddAward2_Click(object sender, EventArgs e)
    {
        string FavoritesFolderID = HiddenID.Value;
        // HiddenID is the only source of the chosen folder; it must hold a numeric folder ID,
        // since it is parsed with int.Parse below.
        if (FavoritesFolderID == string.Empty)
        {
            Tools.Alert("请选择收藏文件夹！");
            return;
        }

        IList<BookFavoritesInfo> daFoldeveList = new List<BookFavoritesInfo>();
        // Queried again rather than reusing Page_Load's result, which belonged to an earlier
        // request.
        daFoldeveList = HostControler.BaseDalControl.GetTopListByCondition<BookFavoritesInfo>
            (new BookFavoritesInfo(),
            1,
            string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, id),
            " CreateTime desc ");

        if (daFoldeveList.Count > 0)
        {
            // An existing favorite already in the chosen folder is left untouched, and the success
            // script below still runs.
            if (int.Parse(FavoritesFolderID) != daFoldeveList[0].FolderID)
            {
                daFoldeveList[0].FolderID = int.Parse(FavoritesFolderID);
                HostControler.BaseDalControl.Update(daFoldeveList[0]);
            }
        }
        else
        {
            // No active favorite exists for this user and document, so a new one is created in the
            // chosen folder.
            BookFavoritesInfo model = new BookFavoritesInfo();
            model.UserID = Global.LoginUser.ID;
            model.DocID = id;
            model.FolderID = int.Parse(FavoritesFolderID);
            model.CreateTime = DateTime.Now;
            model.Flag = 0;
            HostControler.BaseDalControl.Insert(model);
        }


        // Shows the alert, then calls the page's Success() script function.
        Tools.ExeScript("alert('收藏成功！');Success();");
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        // Reverses EncryptID: URL-decode, decrypt, then parse. Zero means the argument was
        // unusable, and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        #region 编辑

        // Edit and cancel only swap which controls are visible, so they run without an ownership
        // check.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
            return;
        }

        #endregion

        #region 确定

        if (e.CommandName == "ok")
        {
            // Rename only proceeds for an active folder belonging to the current user; otherwise
            // it returns without a message.
            if (!IsOwnFolder(id))
            {
                return;
            }
            // Only ID and Name are set on the model before the update.
            BookFolderInfo model = new BookFolderInfo();
            model.ID = id;

            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                Tools.Alert("请填写文件夹名称！");
                txtName.Focus();
                return;
            }
            model.Name = name;

            bool exeResult = HostControler.BaseDalControl.Update(model);
            if (exeResult)
            {
                // Reset after each successful folder change, whether rename, delete or insert.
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
            // Restores the textbox from the literal so a later edit starts from the saved name.
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;

            return;
        }

        #endregion

        #region 删除

        if (e.CommandName == "del")
        {
            if (!IsOwnFolder(id))
            {
                return;
            }
            BookFolderInfo model = new BookFolderInfo();
            model.ID = id;
            // Flag 1 soft-deletes the folder; LoadAwards then omits it because it lists Flag 0
            // rows only.
            model.Flag = 1;
            bool exeResult = HostControler.BaseDalControl.Update(model);
            if (!exeResult)
            {
                Tools.Alert("删除失败！");
                return;
            }

            Session["BookFolderInfo"] = null;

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

    /// <summary>
    /// 文件夹是否属于当前用户
    /// </summary>
    /// <param name="folderId">文件夹ID</param>
    /// <returns>是否属于</returns>
    private bool IsOwnFolder(int folderId)
    {
        // True only when an active (Flag 0) folder with this ID belongs to the current user, so a
        // folder that is already deleted also fails the check.
        return HostControler.BaseDalControl.GetTopListByCondition<BookFolderInfo>
            (new BookFolderInfo(),
            1,
            string.Format(" Flag=0 and UserID='{0}' and ID='{1}'  ", Global.LoginUser.ID, folderId),
            " CreateTime asc ").Count > 0;
    }

    /// <summary>
    /// 创建文件夹
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string name = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Tools.Alert("请填写文件夹名称！");
            txtAwardName.Focus();
            return;
        }

        BookFolderInfo model = new BookFolderInfo();
        model.Name = name;
        model.UserID = Global.LoginUser.ID;
        model.CreateTime = DateTime.Now;
        model.Flag = 0;
        model.IsDefault = 1;
        int exeResult = HostControler.BaseDalControl.Insert(model);
        // Insert returning 0 is taken as failure.
        if (exeResult == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        txtAwardName.Text = "";
        txtAwardName.Focus();
        // This txtName is the page-level textbox, not a row's.
        txtName.Text = "";
        Session["BookFolderInfo"] = null;
        LoadAwards();
    }
}
