/*
 * Lists the logged-in user's favorited documents, filtered and paged, next to the user's own
 * folders. The user can move favorites between folders, soft-delete them or add folders. On first
 * load the encrypted "fid" query value picks the folder, which is stored in HiddenFolderID so
 * later postbacks reuse it. LoadBookFolder must run before LoadAwards, because it saves the folder
 * list in ViewState for rpList_ItemDataBound to fill each row's folder dropdown. LoadAwards saves
 * the bound favorite IDs, which btnSubmit_Click checks before moving anything.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using Common.ControlOperation;

public partial class FlexPaper_BookFavorites : System.Web.UI.Page
{
    /// <summary>
    /// 父目录ID
    /// </summary>
    public int ParentID = -1;

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            try
            {
                if (Request.QueryString["fid"] != null)
                {
                    int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["fid"]), out ParentID);
                }

                HiddenFolderID.Value = ParentID.ToString();
            }
            catch
            { }

            // Folders load first so the ViewState list exists when the favorites rows bind and
            // fill their dropdowns.
            LoadBookFolder();

            LoadAwards();
        }
    }

    /// <summary>
    /// 读取读者文件夹
    /// </summary>
    protected void LoadBookFolder()
    {
        IList<BookFolderViewInfo> awardList = new List<BookFolderViewInfo>();
        // Fetches all of the user's folders with Flag 0, oldest first, using int.MaxValue as the
        // row cap.
        awardList = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>
            (new BookFolderViewInfo(),
            int.MaxValue,
            string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID),
            " CreateTime asc ");
        rpBookFolder.DataSource = awardList;
        rpBookFolder.DataBind();

        // Kept in ViewState because rpList_ItemDataBound reads it once per row, and it stays
        // available on later postbacks.
        ViewState["BookFolderViewInfo"] = awardList;
    }

    /// <summary>
    /// 读取收藏列表
    /// </summary>
    protected void LoadAwards()
    {
        string Name = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        string StartDate = txtStartDate.Text.Trim();
        string EndDate = txtEndDate.Text.Trim();
        // With the box unchecked the extra condition is empty, so no Flag filter is passed.
        string _condition = CheckBoxIsShowValid.Checked ? "Flag=0" : "";

        IList<FlexPaperInfo> awardList = new List<FlexPaperInfo>();
        int recordCount = 0;
        // The folder comes from HiddenFolderID rather than ParentID, because ParentID is only set
        // on the first request. The pager supplies the start record and page size, and the total
        // comes back through recordCount.
        awardList = FlexPaper.GetFavorites(_condition, Name, string.Empty,
            StartDate, EndDate, 1, int.Parse(HiddenFolderID.Value), Global.LoginUser.ID, 0,
            AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);
        AspNetPager1.RecordCount = recordCount;
        rpAwards.DataSource = awardList;
        rpAwards.DataBind();

        // Records the favorite IDs that were actually bound; btnSubmit_Click only updates rows
        // whose ID is in this list.
        List<string> favoritesIDs = new List<string>();
        foreach (RepeaterItem rpItem in rpAwards.Items)
        {
            HiddenField hfFavoritesID = rpItem.FindControl("HiddenFavoritesID") as HiddenField;
            if (hfFavoritesID != null)
            {
                favoritesIDs.Add(hfFavoritesID.Value);
            }
        }
        ViewState["FavoritesIDs"] = favoritesIDs;
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resets to page 1 so a narrower filter does not leave the pager past the last page of the
        // new results.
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

    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnFolderID = e.Item.FindControl("hdnFolderID") as HiddenField;

        if (ddlParent == null || hdnFolderID == null)
        {
            return;
        }

        // Relies on LoadBookFolder having filled this ViewState entry earlier, then selects the
        // row's current folder from hdnFolderID.
        IList<BookFolderViewInfo> awardList = (IList<BookFolderViewInfo>)ViewState["BookFolderViewInfo"];
        Common.ControlOperation.BindControl.BindList<BookFolderViewInfo>(
            ddlParent, awardList, "Name", "ID", false);
        ddlParent.SelectedValue = hdnFolderID.Value.ToString();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        // Reverses EncryptID: the argument is URL-decoded, then decrypted, then parsed. Anything
        // that does not yield a non-zero number is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        #region 删除

        if (e.CommandName == "del")
        {
            BookFavoritesInfo du_Award = new BookFavoritesInfo();
            du_Award.ID = id;
            // Flag 1 marks the favorite deleted instead of removing the row.
            du_Award.Flag = 1;
            if (!HostControler.BaseDalControl.Update(du_Award))
            {
                Tools.Alert("删除失败！");
                return;
            }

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

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem rpItem in rpAwards.Items)
        {
            HiddenField hdnID = rpItem.FindControl("hdnID") as HiddenField;
            DropDownList ddlParent = rpItem.FindControl("ddlParent") as DropDownList;
            HiddenField hdnFolderID = rpItem.FindControl("hdnFolderID") as HiddenField;
            HiddenField HiddenFavoritesID = rpItem.FindControl("HiddenFavoritesID") as HiddenField;

            int id = int.Parse(hdnID.Value);
            int SelectFolderID = int.Parse(ddlParent.SelectedValue);
            int FolderID = int.Parse(hdnFolderID.Value);

            // Only rows whose dropdown differs from the folder they were bound with are written,
            // so submitting an unchanged page makes no updates.
            if (SelectFolderID != FolderID)
            {
                List<string> favoritesIDs = ViewState["FavoritesIDs"] as List<string>;
                if (favoritesIDs == null || !favoritesIDs.Contains(HiddenFavoritesID.Value))
                {
                    continue;
                }

                BookFavoritesInfo model = new BookFavoritesInfo();
                // The favorite's own ID comes from HiddenFavoritesID, not hdnID. Flag is set to 0
                // together with the new folder.
                model.ID = int.Parse(HiddenFavoritesID.Value);
                model.FolderID = SelectFolderID;
                model.Flag = 0;
                HostControler.BaseDalControl.Update(model);
            }
        }

        // Both lists are rebound so each row's hdnFolderID reflects the move.
        LoadBookFolder();

        LoadAwards();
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
        // Insert returning 0 is treated as failure.
        if (exeResult == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        txtAwardName.Text = "";
        txtAwardName.Focus();
        // The search box is cleared too, so the reloaded favorites list is not filtered by name.
        txtName.Text = "";
        LoadBookFolder();
        LoadAwards();
    }
}
