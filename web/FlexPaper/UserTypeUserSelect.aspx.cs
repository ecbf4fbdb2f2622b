/*
 * Lets an admin pick users who are not in a given user type and assign them to it. Page_Load
 * decodes the type id into _id and shows the type's name. LoadAwards pages through users with flag
 * 0 whose usertypeid is null or differs from _id. The page fills hiddenSelect with a
 * comma-terminated list of user ids. btnConfirm_Click turns that list into UsersInfo updates and
 * reloads the list. It then either asks whether to continue or goes to the UserTypeUser page for
 * the same type.
 */
using System;
using Common.Log;
using System.Collections;
using System.Collections.Generic;

public partial class FlexPaper_UserTypeUserSelect : System.Web.UI.Page
{
    protected int _id = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // TryParse leaves _id at 0 for a missing or undecodable id. Any exception in this
            // block is swallowed, and the first-load listing still runs.
            Int32.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookUserGroup.aspx");
                return;
            }
            //获取用户组信息
            LogicLayer.Model.UserTypeInfo uginfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UserTypeInfo>(_id); 
            labelName.Text = uginfo.Name;

        }
        catch
        {
        }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }
    /// <summary>
    /// 加载用户列表
    /// </summary>
    protected void LoadAwards()
    {
        //搜索关键词
        string key = Server.HtmlEncode(txtName.Text.Trim());
        // For example, _id 5 excludes users already in type 5 but keeps users of other types, so
        // confirming moves those users into type 5.
        string condition = string.Format(" flag = 0 and (usertypeid is null or  usertypeid<>'{0}' )", _id);
        if (key != string.Empty)
        {
            // Single quotes in the key are replaced with a full-width comma rather than doubled.
            condition += string.Format(" and UserName like '%{0}%'", key.Replace("'","，"));
        }
        IList<LogicLayer.Model.UsersInfo> Infos = new List<LogicLayer.Model.UsersInfo>();
        int UsersCount = 0;

        // This query takes the current page index, not a start record index as the UserTypeUser
        // query does.
        Infos = LogicLayer.BLL.FlexPaper.GetUsersInfo(condition, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out UsersCount);
        AspNetPager1.RecordCount = UsersCount;
        rpAwards.DataSource = Infos;
        rpAwards.DataBind();

    }
    #region 分页控件
    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    #endregion
    //加密
    protected String EncryptID(string ID)
    {
        return Server.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        ArrayList arylist = new ArrayList();
        IList<LogicLayer.Model.UsersInfo> Infos = new List<LogicLayer.Model.UsersInfo>();
        if (hiddenSelect.Value.Trim() != "")
        {
            // Drops the last character, which is the trailing separator. For example, "3,7,3,"
            // becomes "3,7,3".
            string cStr = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1);
            string[] temp = cStr.Split(',');

            #region 遍历已选择的读者
            foreach (string user_id in temp)
            {
                // int.Parse throws on an empty or non-numeric entry, and that exception is not
                // caught here.
                int uid = int.Parse(user_id);
                // arylist tracks the ids already queued, so a repeated id, like the second 3
                // above, yields only one update.
                if (!arylist.Contains(uid))
                {
                    #region 保存读者
                    LogicLayer.Model.UsersInfo userinfo = new LogicLayer.Model.UsersInfo();
                    // Only ID and UserTypeID are set on each object before it is passed to
                    // Updates.
                    userinfo.ID = uid;
                    userinfo.UserTypeID = _id;
                    arylist.Add(uid);
                    Infos.Add(userinfo);
                    #endregion
                }
            }
            #endregion
        }
        //清空selectID
        hiddenSelect.Value = "";
        // The selection is cleared before this check so that a later postback does not resubmit
        // it. An empty selection skips the update but still reloads the list.
        if (Infos.Count > 0)
        {
            //保存到数据库
            HostControler.BaseDalControl.Updates<LogicLayer.Model.UsersInfo>(Infos);
        }
        LoadAwards();
        // If users remain in the list, more can be added, so the script asks before leaving. An
        // empty list redirects straight to the assigned-users page.
        if (rpAwards.Items.Count > 0)
        {
            Common.Text.Tools.ExeScript("if(!confirm('用户添加成功！是否继续添加？'))window.location.href='UserTypeuser.aspx?id=" + Server.UrlEncode(Common.Text.Encrypt.Encode(_id.ToString())) + "';");
        }
        else
        {
            Response.Redirect("UserTypeuser.aspx?id="+Server.UrlEncode(Common.Text.Encrypt.Encode(_id.ToString())));
        }
    }
}
