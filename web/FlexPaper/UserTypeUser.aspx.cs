/*
 * Lists the users assigned to one user type, given by an encoded "id" query value, and lets an
 * admin detach a user from that type. Page_Load decodes the id into _id and shows the type's name.
 * On the first request it also picks a page size from Session, defaulting to 10, and then calls
 * LoadAwards. LoadAwards builds a where clause from _id and the optional name filter and reads one
 * page from the Users table. The query buttons, the pager and the row command all re-run it, so
 * _id must be set in Page_Load before any of them runs.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Common.Log;
using System.Collections.Generic;

public partial class FlexPaper_UserTypeUser : System.Web.UI.Page
{
    /// <summary>
    /// Decoded user type id from the query string. It stays 0 when decoding or parsing fails, which
    /// triggers the redirect in Page_Load.
    /// </summary>
    protected int _id = 0;
    /// <summary>
    /// Parsed from the "f" request value. A parse failure is swallowed and leaves it at 0.
    /// </summary>
    protected int _flag = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
            }
        }
      
        // Any exception in this block is swallowed. The label then keeps its markup value, and the
        // list below still loads with whatever _id holds.
        try
        {
            // TryParse leaves _id at 0 for a missing or undecodable id, so the check below covers
            // both cases.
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
            if (Session["PageSize"] != null)
            {
                try
                {
                    // FindByValue returns null when the stored size is not among the items. The
                    // resulting exception is swallowed and the dropdown keeps its default
                    // selection.
                    DropDownListPageSize.Items.FindByValue(Session["PageSize"].ToString()).Selected = true;
                }
                catch { }
            }
            else
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue("10").Selected = true;
                }
                catch { }
            }
            // The pager size must be set before LoadAwards, which reads StartRecordIndex and
            // PageSize from the pager.
            AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
            LoadAwards();
        }
    }
    #region 模糊查询
    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery1_Click(object sender, EventArgs e)
    {
        AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
        // Stores the chosen size so that later first loads of this page start with it.
        Session["PageSize"] = DropDownListPageSize.SelectedValue;
        // Goes back to the first page, because a new page size changes which rows each page holds.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    #endregion
    /// <summary>
    /// 加载用户列表
    /// </summary>
    protected void LoadAwards()
    {
        string key = Server.HtmlEncode(txtName.Text.Trim());
        IList<LogicLayer.Model.BookUserGroupUserInfo> Infos = new List<LogicLayer.Model.BookUserGroupUserInfo>();
        int UsersCount = 0;
        // Only rows with flag = 0 and this type are listed. For example, _id 5 gives " where flag
        // = 0 and usertypeid = '5'".
        string where = string.Format(" where flag = 0 and usertypeid = '{0}'", _id);
        // The key is HTML-encoded first, and its single quotes are doubled before it goes into the
        // LIKE pattern.
        if (key != "")
        {
            where += string.Format(" and UserName like '%{0}%'", key.Replace("'", "''"));
        }

        // Returns one page sorted by newest registration first. It also returns the total match
        // count through UsersCount so the pager can size itself.
        DataTable dtBook = LogicLayer.BLL.FlexPaper.GetDataTable(
               "[Users]",
               where,
               "Regdate desc",
               AspNetPager1.StartRecordIndex,
               AspNetPager1.PageSize,
               out UsersCount);
        AspNetPager1.RecordCount = UsersCount;
        rpAwards.DataSource = dtBook;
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

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // The command argument holds the id as produced by EncryptID, so it is URL-decoded and
        // then decoded. A value that does not parse to a nonzero number ends the handler.
        Int32.TryParse(Common.Text.Encrypt.Decode(Server.UrlDecode("" + e.CommandArgument)), out ID);
        if (ID == 0)
        {
            return;
        }
        if (e.CommandName == "del2")
        {
            //解除关联
            string cmStr = string.Format("update users set usertypeid = NULL where id = '{0}'", ID);
            // Sets usertypeid to NULL instead of deleting the row, so the user drops out of this
            // list but stays in Users. LoadAwards then redraws the current page.
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new System.Text.StringBuilder().Append(cmStr));

            LoadAwards();
        }
    }
    //加密
    protected String EncryptID(string ID)
    {
        // Encodes an id and then URL-encodes it for links and command arguments.
        // rpAwards_ItemCommand reverses both steps in the opposite order.
        return Server.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

}
