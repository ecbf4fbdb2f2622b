/*
 * Shows the logged-in user's documents from LogicLayer.BLL.FlexPaper.GetDownLoad one pager page at
 * a time, filtered by name, date range, a CPID check box and a folder taken from the encrypted fid
 * query value. The user's folders are read into rpBookFolder and kept in ViewState, and the
 * row-binding handler fills each result row's ddlParent from that cached list, so LoadBookFolder
 * runs before LoadAwards wherever both are called. Saving walks the rows and inserts or moves
 * BookFavoritesInfo records according to each dropdown. Rows can also be marked deleted with
 * Flag=1, and new folders can be added.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;

public partial class FlexPaper_BookDownLoad : System.Web.UI.Page
{
    /// <summary>
    /// Stays -1 when fid is absent or Decode throws; once set it is copied into HiddenFolderID,
    /// which later postbacks read instead of the query string.
    /// </summary>
    public int ParentID = -1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request loads data here; on postbacks the button and pager handlers do
        // their own reloads.
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["fid"] != null)
                {
                    // int.TryParse writes 0 on failure, so an fid that decodes to non-numeric text
                    // gives folder 0, not -1.
                    int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["fid"]), out ParentID);
                }
                // Skipped if Decode throws, which leaves HiddenFolderID at its markup value.
                HiddenFolderID.Value = ParentID.ToString();
            }
            catch
            {
            }
            LoadBookFolder();
            LoadAwards();
        }
    }

    /// <summary>
    /// 加载文件夹
    /// </summary>
    protected void LoadBookFolder()
    {
        string whereSql = string.Empty;
        IList<BookFolderViewInfo> list = new List<BookFolderViewInfo>();
        // All folders of the current user with Flag=0, oldest first; int.MaxValue removes the row
        // limit.
        list = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>(new BookFolderViewInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " CreateTime asc ");

        this.rpBookFolder.DataSource = list;
        this.rpBookFolder.DataBind();
        // The cached list is what rpList_ItemDataBound reads back to fill each row's folder
        // dropdown, including on postbacks.
        ViewState["BookFolderViewInfo"] = list;
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    protected void LoadAwards()
    {
        // The name filter is trimmed, HTML-encoded and then passed through SqlNoHtml_Email before
        // it reaches the query.
        string docName = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        string startDate = this.txtStartDate.Text.Trim();
        string endDate = this.txtEndDate.Text.Trim();
        // Checked passes the condition CPID=0; unchecked passes an empty string.
        string cpID = CheckBoxIsShowValid.Checked ? "CPID=0" : "";

        int recordCount = 0;
        // The pager supplies the start index and page size, and the total row count comes back
        // through recordCount for the pager.
        IList<FlexPaperInfo> cs = LogicLayer.BLL.FlexPaper.GetDownLoad(cpID, docName, string.Empty, startDate, endDate, -1, int.Parse(HiddenFolderID.Value), Global.LoginUser.ID, -10, this.AspNetPager1.StartRecordIndex, this.AspNetPager1.PageSize, out recordCount);

        AspNetPager1.RecordCount = recordCount;
        this.rpAwards.DataSource = cs;
        this.rpAwards.DataBind();
    }

    /// <summary>
    /// 查询
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Back to page 1 so a smaller result set is not asked for a page past its end.
        this.AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddl = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hiddenFolderID = e.Item.FindControl("hdnFolderID") as HiddenField;
        // Row templates without both controls are left alone.
        if (ddl == null || hiddenFolderID == null)
            return;

        IList<BookFolderViewInfo> list = (IList<BookFolderViewInfo>)ViewState["BookFolderViewInfo"];
        Common.ControlOperation.BindControl.BindList<BookFolderViewInfo>(ddl, list, "Name", "ID", true);
        // Preselects the row's current folder; btnSubmit_Click compares the choice with this same
        // hdnFolderID to detect a move.
        ddl.SelectedValue = hiddenFolderID.Value.ToString();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        // Reverses EncryptID by URL-decoding and then decoding; an argument that does not parse
        // leaves id at 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0) return;

        if (e.CommandName == "del")
        {
            BookmarkInfo bookmarkInfo = new BookmarkInfo();
            bookmarkInfo.ID = id;
            // Deletion only sets Flag=1 on the BookmarkInfo row; on success the list is reloaded.
            bookmarkInfo.Flag = 1;
            bool boolResult = HostControler.BaseDalControl.Update<BookmarkInfo>(bookmarkInfo);
            if (!boolResult)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        // Encode, then URL-encode so the value can travel in a link or command argument;
        // rpAwards_ItemCommand undoes both steps.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    /// <summary>
    /// 提交
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Per row, hdnID holds the document id, hdnFolderID the folder it was bound with,
        // HiddenMarkID the favorite record id or "-1" when none exists, and ddlParent the folder
        // now chosen.
        foreach (RepeaterItem item in rpAwards.Items)
        {
            HiddenField hiddenID = item.FindControl("hdnID") as HiddenField;
            DropDownList ddl = item.FindControl("ddlParent") as DropDownList;
            HiddenField hdnFolderID = item.FindControl("hdnFolderID") as HiddenField;
            HiddenField hiddenMarkID = item.FindControl("HiddenMarkID") as HiddenField;

            int docID = int.Parse(hiddenID.Value);
            int folderID = -1;
            // An empty dropdown choice maps to -1, meaning no folder was picked.
            if (ddl.SelectedValue != string.Empty)
            {
                folderID = int.Parse(ddl.SelectedValue);
            }
            int hiddenFolderID = int.Parse(hdnFolderID.Value);

            if (hiddenMarkID.Value == "-1")                                //新添加
            {
                // A new favorite is inserted only when a folder is picked; rows left empty are
                // skipped.
                if (folderID != -1)                              //选中了文件夹
                {
                    BookFavoritesInfo favInfo = new BookFavoritesInfo();
                    favInfo.UserID = Global.LoginUser.ID;
                    favInfo.DocID = docID;
                    favInfo.FolderID = folderID;
                    favInfo.CreateTime = DateTime.Now;
                    favInfo.Flag = 0;
                    int num = HostControler.BaseDalControl.Insert<BookFavoritesInfo>(favInfo);
                }
            }
            else                                                        //更新
            {
                // Example: bound folder 3 and chosen 5 updates the record; chosen 3 or an empty
                // choice leaves it as is, so an existing favorite cannot be cleared here.
                if (folderID != hiddenFolderID && folderID != -1)
                {
                    int markID = int.Parse(hiddenMarkID.Value);
                    // Looks up the mark id together with the current user's id; if no row matches,
                    // this row is skipped.
                    IList<BookFavoritesInfo> owned = HostControler.BaseDalControl.GetTopListByCondition<BookFavoritesInfo>(new BookFavoritesInfo(), 1, string.Format(" ID={0} and UserID='{1}' ", markID, Global.LoginUser.ID), " ID asc ");
                    if (owned == null || owned.Count == 0)
                        continue;
                    // Only ID, FolderID and Flag are set on the object handed to Update.
                    BookFavoritesInfo favInfo = new BookFavoritesInfo();
                    favInfo.ID = markID;
                    favInfo.FolderID = folderID;
                    favInfo.Flag = 0;
                    HostControler.BaseDalControl.Update<BookFavoritesInfo>(favInfo);
                }
            }
        }
        // The message is shown after the loop whatever the individual inserts and updates
        // returned.
        Common.Text.Tools.Alert("保存成功。");
        // Folders reload first so the ViewState list is current before the result rows rebind.
        LoadBookFolder();
        LoadAwards();

    }

    /// <summary>
    /// 添加书单
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string AwardName = this.txtAwardName.Text.Trim();
        // An empty folder name stops here with a prompt and focus on the field.
        if (string.IsNullOrEmpty(AwardName))
        {
            Common.Text.Tools.Alert("请填写文件夹名称！");
            this.txtAwardName.Focus();
            return;
        }

        BookFolderInfo bookFolderInfo = new BookFolderInfo();
        bookFolderInfo.Name = AwardName;
        bookFolderInfo.UserID = Global.LoginUser.ID;
        bookFolderInfo.CreateTime = DateTime.Now;
        bookFolderInfo.Flag = 0;
        // Every folder created here gets IsDefault=1.
        bookFolderInfo.IsDefault = 1;
        int num = HostControler.BaseDalControl.Insert<BookFolderInfo>(bookFolderInfo);
        // Insert returning 0 is treated as failure.
        if (num == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }

        Common.Text.Tools.Alert("添加成功！");
        txtAwardName.Text = "";
        txtAwardName.Focus();
        // Clears the name filter so the reload is not narrowed by the previous search text.
        txtName.Text = "";
        LoadBookFolder();
        LoadAwards();
    }
}
