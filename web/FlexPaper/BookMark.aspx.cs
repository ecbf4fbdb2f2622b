/*
 * Shows the current user's marked documents, paged and filtered, next to their book folders, and
 * lets each row be filed into a folder. The folder comes from the encrypted "fid" value and is
 * kept in a hidden field, which every listing query reads. LoadBookFolder must run before
 * LoadAwards, because it puts the folder list in ViewState for the per-row dropdown binding.
 * Saving walks the bound rows to insert or update folder assignments, and adding a folder creates
 * one. Both reload folders and then rows.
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

public partial class FlexPaper_BookMark : System.Web.UI.Page
{
    /// <summary>
    /// -1 when no "fid" is given; the value reaches the query only through HiddenFolderID.
    /// </summary>
    public int ParentID = -1;

    protected global::System.Web.UI.WebControls.Repeater rpBookFolder;

    protected global::System.Web.UI.WebControls.TextBox txtStartDate;

    protected global::System.Web.UI.WebControls.TextBox txtEndDate;

    protected global::System.Web.UI.WebControls.TextBox txtName;

    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsShowValid;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button Button2;

    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenFolderID;

    protected global::System.Web.UI.WebControls.Repeater rpAwards;

    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

    protected global::System.Web.UI.WebControls.Button Button1;

    protected global::System.Web.UI.WebControls.TextBox txtAwardName;

    protected global::System.Web.UI.WebControls.Button btnAddAward;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            try
            {
                if (Request.QueryString["fid"] != null)
                {
                    // TryParse sets ParentID to 0 when the decoded text is not a number. An
                    // exception from Decode is swallowed and skips the hidden-field assignment.
                    int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["fid"]), out ParentID);
                }
                // The hidden field carries the folder across postbacks, since ParentID is reset to
                // -1 on every request.
                HiddenFolderID.Value = ParentID.ToString();
            }
            catch { }
            this.LoadBookFolder();
            this.LoadAwards();
        }
    }

    protected void LoadBookFolder()
    {
        string strWhere = string.Empty;
        IList<BookFolderViewInfo> list = new List<BookFolderViewInfo>();
        // int.MaxValue as the row limit returns every Flag=0 folder of the user, oldest first.
        list = HostControler.BaseDalControl.GetTopListByCondition<BookFolderViewInfo>(new BookFolderViewInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", Global.LoginUser.ID), " CreateTime asc ");
        rpBookFolder.DataSource = list;
        rpBookFolder.DataBind();

        // Read back by rpList_ItemDataBound for every row, so it has to be stored before the rows
        // are bound.
        this.ViewState["BookFolderViewInfo"] = list;
    }

    protected void LoadAwards()
    {

        string keyword = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        string startDate = this.txtStartDate.Text.Trim();
        string endDate = this.txtEndDate.Text.Trim();
        // The checkbox adds a Flag=0 condition; unchecked, no extra condition is passed.
        string strWhere = this.CheckBoxIsShowValid.Checked ? "Flag=0" : "";

        int totalCount = 0;
        // The pager supplies the start index and page size. totalCount comes back through the out
        // argument so the pager can size itself.
        IList<FlexPaperInfo> listFlexPaper = LogicLayer.BLL.FlexPaper.GetMark(strWhere, keyword, string.Empty, startDate, endDate, 1, int.Parse(HiddenFolderID.Value), Global.LoginUser.ID, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out totalCount);
        AspNetPager1.RecordCount = totalCount;
        rpAwards.DataSource = listFlexPaper;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new search restarts at page 1 so the index cannot point past the last page of a
        // smaller result.
        AspNetPager1.CurrentPageIndex = 1;
        this.LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        this.LoadAwards();
    }
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnFolderID = e.Item.FindControl("hdnFolderID") as HiddenField;
        // Rows without these controls, such as a header or footer, are left alone.
        if (ddlParent == null || hdnFolderID == null) return;

        IList<BookFolderViewInfo> listBookFolderViewInfo = (IList<BookFolderViewInfo>)this.ViewState["BookFolderViewInfo"];
        Common.ControlOperation.BindControl.BindList<BookFolderViewInfo>(ddlParent, listBookFolderViewInfo, "Name", "ID", true);
        // Preselects the row's current folder, which has to be one of the bound folder IDs.
        ddlParent.SelectedValue = hdnFolderID.Value.ToString();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // The argument is URL-decoded, then decoded back to an ID. Anything that does not parse
        // gives 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;


        // Removal updates the bookmark's Flag to 1 instead of deleting the row.
        if (e.CommandName == "del")
        {
            BookmarkInfo lty = new BookmarkInfo();
            lty.ID = ID;
            lty.Flag = 1;

            bool flag = HostControler.BaseDalControl.Update(lty);
            if (!flag)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }


    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        foreach (RepeaterItem it in this.rpAwards.Items)
        {
            HiddenField hdnID = it.FindControl("hdnID") as HiddenField;
            DropDownList ddlParent = it.FindControl("ddlParent") as DropDownList;
            HiddenField hdnFolderID = it.FindControl("hdnFolderID") as HiddenField;
            HiddenField HiddenMarkID = it.FindControl("HiddenMarkID") as HiddenField;
            int PDOCID = int.Parse(hdnID.Value);
            int FolderID = -1;
            // An empty selection keeps FolderID at -1, and such rows are skipped below.
            if (ddlParent.SelectedValue != string.Empty)
            {
                FolderID = int.Parse(ddlParent.SelectedValue);
            }
            int FolderID2 = int.Parse(hdnFolderID.Value);


            // A mark ID of "-1" means the document has no folder record yet, so one is inserted.
            // Otherwise the existing record is updated only when the folder changed. For example,
            // a row in folder 3 with mark 12 moved to 5 updates record 12, while keeping 3 does
            // nothing.
            if (HiddenMarkID.Value == "-1" && FolderID != -1)//修改文件夹
            {
                BookFavoritesInfo dm11 = new BookFavoritesInfo();
                dm11.UserID = Global.LoginUser.ID;
                dm11.DocID = PDOCID;
                dm11.FolderID = FolderID;
                dm11.CreateTime = DateTime.Now;
                dm11.Flag = 0;
                HostControler.BaseDalControl.Insert(dm11);
            }
            else if (FolderID != FolderID2 && FolderID != -1)//修改文件夹并且文件夹发生变化
            {
                BookFavoritesInfo dm11 = new BookFavoritesInfo();
                dm11.ID = int.Parse(HiddenMarkID.Value);
                dm11.FolderID = FolderID;
                dm11.Flag = 0;
                HostControler.BaseDalControl.Update(dm11);
            }
        }

        // Shown after the loop without checking the insert or update results.
        Common.Text.Tools.Alert("保存成功。");
        this.LoadBookFolder();
        this.LoadAwards();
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
        lty.UserID = Global.LoginUser.ID;

        lty.CreateTime = DateTime.Now;
        lty.Flag = 0;
        lty.IsDefault = 1;//用户自己添加

        int ID = HostControler.BaseDalControl.Insert(lty);
        // Insert returns 0 when the folder could not be added.
        if (ID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }
        Common.Text.Tools.Alert("添加成功！");
        txtAwardName.Text = "";
        txtAwardName.Focus();
        // Clearing the keyword makes the reload list rows without the earlier name filter.
        txtName.Text = "";
        this.LoadBookFolder();
        this.LoadAwards();
    }
}
