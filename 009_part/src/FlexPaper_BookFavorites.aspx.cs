/*
 * Shows the logged-in user's favorited papers in a paged repeater, filtered by the folder whose
 * encoded id arrives in the "fid" query string. It also lets the user create folders, move
 * favorites between folders and delete favorites. The folder id is copied into HiddenFolderID on
 * first load, so every later LoadAwards call on a postback reads it from there. LoadBookFolder
 * caches the folder list in ViewState, and rpList_ItemDataBound reads that cache to fill each
 * row's folder drop-down, so folders must load before favorites are bound.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HostControler;
using Common.Text;

using LogicLayer.BLL;
using LogicLayer;
using LogicLayer.Model;
using System.Collections.Generic;

/// <summary>
/// 功能描述:收藏夹
/// </summary> 
public partial class FlexPaper_BookFavorites : System.Web.UI.Page
{
    /// <summary>
    /// Folder filter: it stays -1 when "fid" is absent or when decoding throws.
    /// </summary>
    public int ParentID=-1;
    #region Event
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["fid"] != null)
                {

                    // int.TryParse writes 0 to ParentID when the decoded text is not a number, so
                    // a present but unparseable "fid" yields folder 0 while a missing one leaves
                    // -1.
                    int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["fid"]), out ParentID);

                }
                HiddenFolderID.Value = ParentID.ToString();
            }
            catch
            { }

            
            // Folders load first because row binding for the favorites reads the folder list from
            // ViewState.
            LoadBookFolder();
            LoadAwards();
        }
         
    }

    /// <summary>
    /// 加载文件夹
    /// </summary>
    protected void LoadBookFolder()
    {
        

        string where = string.Empty;
        IList<BookFolderViewInfo> list = new List<BookFolderViewInfo>();

        list = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>(new BookFolderViewInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " CreateTime asc ");

        rpBookFolder.DataSource = list;
        rpBookFolder.DataBind();

        // Cached in ViewState so that rows bound on later postbacks, such as paging or a query,
        // can fill their drop-downs without querying folders again.
        this.ViewState["BookFolderViewInfo"] = list;
    }


    /// <summary>
    /// 加载
    /// </summary>
    protected void LoadAwards()
    {

         

        string Name = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));

        string StartDate = txtStartDate.Text.Trim();
        string EndDate = txtEndDate.Text.Trim();

        // With the box unchecked, no Flag condition is passed, so rows are not filtered by Flag.
        string where = CheckBoxIsShowValid.Checked ? "Flag=0" : "";

        int allCount = 0;


        // The folder comes from HiddenFolderID, not ParentID, because ParentID is -1 again on
        // every postback request. The pager's StartRecordIndex and PageSize select the page, and
        // allCount receives the total match count through ref so the pager can size itself.
        IList<FlexPaperInfo> allList = LogicLayer.BLL.FlexPaper.GetFavorites(where, Name, string.Empty, StartDate, EndDate, 1, int.Parse(HiddenFolderID.Value), Global.LoginUser.ID, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref allCount);

        AspNetPager1.RecordCount = allCount;

        rpAwards.DataSource = allList;
        rpAwards.DataBind();

    }


    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Returns to page 1 so that a narrower filter cannot leave the pager on a page beyond the
        // new last page.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }



    /// <summary>
    /// 换页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnFolderID = e.Item.FindControl("hdnFolderID") as HiddenField;
        // Rows whose template lacks these controls, such as a header or footer, are skipped.
        if (ddlParent == null || hdnFolderID == null)
        {
            return;
        }

        IList<BookFolderViewInfo> parentList = this.ViewState["BookFolderViewInfo"] as IList<BookFolderViewInfo>;

        Common.ControlOperation.BindControl.BindList<BookFolderViewInfo>(ddlParent, parentList, "Name", "ID", false);

        // Preselects the folder the favorite currently sits in, and btnSubmit_Click compares
        // against this selection to detect moves.
        ddlParent.SelectedValue = hdnFolderID.Value.ToString();

    

    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;

        // The argument arrives URL-encoded and encoded as EncryptID produces it; anything that
        // fails to parse gives 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode("" + e.CommandArgument)), out id);

        if (id == 0)
        {
            return;
        }
        
        if (e.CommandName == "del")
        {
            BookFavoritesInfo _BookFavoritesInfo = new BookFavoritesInfo();

            _BookFavoritesInfo.ID = id;
            // Deletion only sets Flag to 1, and listings filtered on "Flag=0" then hide the row.
            _BookFavoritesInfo.Flag = 1;

            bool result = HostControler.BaseDalControl.Update<BookFavoritesInfo>(_BookFavoritesInfo);
            if (!result)
            {
                Tools.Alert("删除失败！");
                return;
            }

            LoadAwards();
        }

    }
    #endregion

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        //遍历列表

        foreach (RepeaterItem item in rpAwards.Items)
        {
             HiddenField hdnID = item.FindControl("hdnID") as HiddenField;
            DropDownList ddlParent = item.FindControl("ddlParent") as DropDownList;
            HiddenField hdnFolderID = item.FindControl("hdnFolderID") as HiddenField;
            HiddenField HiddenFavoritesID = item.FindControl("HiddenFavoritesID") as HiddenField;
            int ID = int.Parse(hdnID.Value);

            int NewFolderID = int.Parse(ddlParent.SelectedValue);

            int OldFolderID = int.Parse(hdnFolderID.Value);

            // Only rows whose drop-down differs from the stored folder are written, so untouched
            // rows trigger no update.
            if (NewFolderID != OldFolderID)
            {

                //表示文件夹改变
                BookFavoritesInfo _OldFavoritesInfo = HostControler.BaseDalControl.GetObjectByPK<BookFavoritesInfo>(int.Parse(HiddenFavoritesID.Value));
                // Favorites that no longer exist or belong to a different user are skipped, so
                // only the logged-in user's records are moved.
                if (_OldFavoritesInfo == null || _OldFavoritesInfo.UserID != Global.LoginUser.ID)
                {
                    continue;
                }
                BookFavoritesInfo _BookFavoritesInfo = new BookFavoritesInfo();

                _BookFavoritesInfo.ID = int.Parse(HiddenFavoritesID.Value);
                _BookFavoritesInfo.FolderID = NewFolderID;
                // Flag is written as 0, so moving a favorite also clears a delete mark.
                _BookFavoritesInfo.Flag = 0;

                HostControler.BaseDalControl.Update<BookFavoritesInfo>(_BookFavoritesInfo);

            }


        }

        // Both lists are reloaded so the drop-downs rebind against current folder ids.
        LoadBookFolder();
        LoadAwards();

    }
    /// <summary>
    /// 新建文件夹
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {

        string RewardName = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(RewardName))
        {
            Tools.Alert("请填写文件夹名称！");
            txtAwardName.Focus();
            return;
        }

        BookFolderInfo _BookFolderInfo = new BookFolderInfo();

        _BookFolderInfo.Name = RewardName;
        _BookFolderInfo.UserID = Global.LoginUser.ID;
        _BookFolderInfo.CreateTime = DateTime.Now;
        _BookFolderInfo.Flag = 0;
        _BookFolderInfo.IsDefault = 1;

        int result = HostControler.BaseDalControl.Insert<BookFolderInfo>(_BookFolderInfo);
        // A zero result from Insert is treated as failure.
        if (result == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        txtAwardName.Text = "";
        txtAwardName.Focus();

         
        // Clears the name filter so the reloaded list is not narrowed by the previous search.
        txtName.Text = "";
        LoadBookFolder();
      
        LoadAwards();
    }
}
