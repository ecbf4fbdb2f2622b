/*
 * Adds users to the user group whose encrypted id arrives as the id query value. Page_Load decodes
 * that id into _id on every request, and both LoadAwards and btnConfirm_Click depend on it.
 * LoadAwards pages through users with flag 0 who are not yet in the group, optionally narrowed by
 * name. btnConfirm_Click turns the comma list in hiddenSelect into membership rows, reloads, and
 * then either offers to continue or goes to the group's member page.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;

/// <summary>
///用户页面逻辑类 FlexPaper
/// </summary>
public partial class FlexPaper_BookUserSelect : System.Web.UI.Page
{
    protected int _id;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs on postbacks too, because _id is an instance field and is not kept between
            // requests; a value that does not parse gives 0 and a redirect.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);

            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookUserGroup.aspx");
                return;
            }
            BookUserGroupInfo book = HostControler.BaseDalControl.GetObjectByPK<BookUserGroupInfo>(_id);
            labelName.Text = book.Name;
        }
        catch { }
    }

    /// <summary>
    /// 加载用户数据
    /// </summary>
    protected void LoadAwards()
    {
        String Name = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        // The subquery drops users already linked to this group in BookUserGroupUser.
        string whereSql = string.Format(" flag = 0 and id not in (select userid from BookUserGroupUser where UserGroupID='{0}')", _id);
        if (Name != string.Empty)
        {
            // Single quotes become a full-width comma before the LIKE, so o'b is searched as o，b.
            whereSql += string.Format(" and UserName like '%{0}%'", Name.Replace("'", "，"));
        }

        IList<UsersInfo> users = new List<UsersInfo>();
        int recordCount = 0;
        // This call takes the page number, not a start index.
        users = LogicLayer.BLL.FlexPaper.GetUsersInfo(whereSql, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out recordCount);

        this.AspNetPager1.RecordCount = recordCount;
        this.rpAwards.DataSource = users;
        this.rpAwards.DataBind();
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

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        string strResult = string.Empty;
        DateTime date = DateTime.Now;
        ArrayList ar = new ArrayList();
        IList<BookUserGroupUserInfo> userList = new List<BookUserGroupUserInfo>();
        if (hiddenSelect.Value.Trim() != "")
        {
            // The last character, expected to be a trailing comma, is cut before splitting;
            // "12,7,12," yields 12, 7 and 12, and the ar check below queues 12 only once.
            string userIDs = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1);
            foreach (string u in userIDs.Split(','))
            {
                int userID = int.Parse(u);
                if (!ar.Contains(userID))
                {
                    BookUserGroupUserInfo bookUserGroupUserInfo = new BookUserGroupUserInfo();
                    bookUserGroupUserInfo.UserGroupID = _id;
                    // All rows from one submission share the same CreateTime.
                    bookUserGroupUserInfo.CreateTime = date;
                    bookUserGroupUserInfo.UserID = userID;
                    bookUserGroupUserInfo.Flag = 0;
                    ar.Add(userID);
                    userList.Add(bookUserGroupUserInfo);
                }
            }
        }
        // Cleared so the next postback does not resubmit the same users.
        hiddenSelect.Value = "";
        if (userList.Count > 0)
            HostControler.BaseDalControl.Inserts<BookUserGroupUserInfo>(userList);
        LoadAwards();
        // If non-member users remain after reloading, a confirm asks whether to keep adding and
        // cancelling goes to the member page; an empty list redirects there at once.
        if (rpAwards.Items.Count > 0)
            Common.Text.Tools.ExeScript("if(!confirm('用户添加成功！是否继续添加？'))window.location.href='BookUserGroupuser.aspx?id=" + _id.ToString() + "';");
        else
        {
            Response.Redirect("BookUserGroupuser.aspx?id=" + _id.ToString());
        }
    }
}
