/*
 * Lists the logged-in user's reader groups that are not yet linked to one share folder, and
 * batch-links the groups the user selects to that folder. Page_Load decodes the folder id on every
 * request, including postbacks, so every handler can rely on _id. LoadAwards fetches every
 * matching group and then cuts out the current page in memory. btnConfirm_Click reads the
 * comma-separated ids in hiddenSelect and inserts one link row per distinct id. It then reloads
 * the list and either offers to continue or redirects to the folder's group list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.ControlOperation;
using Common.DataOperation;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using LogicLayer;

public partial class FlexPaper_BookUserGroupSelect : System.Web.UI.Page
{
    protected int _id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception from decoding or from the folder lookup is swallowed, including a null
        // model when no folder has that id, so the list below still loads.
        try
        {

            // TryParse leaves _id at 0 when the decoded text is not a number, and 0 sends the user
            // back to the folder list.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);

            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookShareFolder.aspx");
                return;
            }
            BookShareFolderInfo model = HostControler.BaseDalControl.GetObjectByPK<BookShareFolderInfo>(_id);
            labelName.Text = model.Name;
        }
        catch
        {
        }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }
    protected void LoadAwards()
    {
        string Name = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        IList<BookUserGroupInfo> bookUserGroupInfoList = new List<BookUserGroupInfo>();
        // The NOT IN subquery leaves out groups already linked to folder _id, so groups disappear
        // from this list once they have been inserted.
        bookUserGroupInfoList = HostControler.BaseDalControl.GetTopListByCondition<BookUserGroupInfo>("BookUserGroupView"
            , int.MaxValue
            , string.Format(" Flag=0 and UserID='{0}' and id not in (select usergroupid from BookShareFolderUserGroup where ShareFolderID='{1}') ", Global.LoginUser.ID, _id)
                + (Name != "" ? string.Format(" and Name like '%{0}%' ", Name) : "")
            , " CreateTime asc ");

        // RecordCount is the full filtered count, and the page is sliced locally; for example,
        // page 3 with size 10 skips 20 rows and takes 10.
        AspNetPager1.RecordCount = bookUserGroupInfoList.Count;
        rpAwards.DataSource = bookUserGroupInfoList.Skip((AspNetPager1.CurrentPageIndex - 1) * AspNetPager1.PageSize).Take(AspNetPager1.PageSize).ToList();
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
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    #region 批量添加授权的读者群
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        string exeString = string.Empty;
        DateTime current = System.DateTime.Now;
        ArrayList lstID = new ArrayList();
        IList<BookShareFolderUserGroupInfo> batchSharedFolderList = new List<BookShareFolderUserGroupInfo>();
        if (hiddenSelect.Value.Trim() != "")
        {
            // Drops the final character, expecting a trailing separator; for example, "5,7,5,"
            // becomes "5,7,5".
            hiddenSelect.Value = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1);
            foreach (string Id in hiddenSelect.Value.Trim().Split(','))
            {
                // int.Parse throws on any non-numeric or empty segment.
                int ID = int.Parse(Id);

                // lstID removes duplicates, so "5,7,5" yields two link rows, for 5 and 7.
                if (!lstID.Contains(ID))
                {
                    BookShareFolderUserGroupInfo model = new BookShareFolderUserGroupInfo();
                    model.ShareFolderID = _id;
                    model.CreateTime = current;
                    model.UserGroupID = ID;
                    
                    lstID.Add(ID);

                    batchSharedFolderList.Add(model);
                }
            }
            // 批量Insert
            if (batchSharedFolderList.Count > 0)
            {
                HostControler.BaseDalControl.Inserts(batchSharedFolderList);
            }
        }
        hiddenSelect.Value = "";
        LoadAwards();
        // After the reload, remaining rows mean more groups can still be added, so the user is
        // asked whether to continue; with none left, the user goes straight to the folder's group
        // list.
        if (rpAwards.Items.Count > 0)
        {
            Tools.ExeScript(@"if(!confirm('读者群添加成功！是否继续添加？'))window.location.href='BookShareFolderUserGroup.aspx?id=" + _id.ToString() + "';");
        }
        else
        {
            Response.Redirect("BookShareFolderUserGroup.aspx?id=" + _id.ToString());
            return;
        }
    }
    #endregion
}
