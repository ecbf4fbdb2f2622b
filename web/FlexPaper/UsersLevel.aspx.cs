/*
 * Lists user levels one page at a time, filtered by a name keyword, and lets an admin delete a
 * level. LoadAwards passes the HTML-encoded keyword and the pager position to GetUserLevelInfo.
 * The query button resets to page one, and the pager re-runs the same load. Deletion is a soft
 * delete that sets Flag to 1 and then removes the application-level "UsersLevelInfo" entry.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

public partial class FlexPaper_UsersLevel : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
      
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }
    /// <summary>
    /// 加载用户级别列表
    /// </summary>
    protected void LoadAwards()
    {
        //搜索关键词
        string key = Server.HtmlEncode(txtName.Text.Trim());
        System.Collections.Generic.IList<LogicLayer.Model.UsersLevelInfo> Infos = new System.Collections.Generic.List<LogicLayer.Model.UsersLevelInfo>();
        int BookCount = 0;
        
        Infos= LogicLayer.BLL.FlexPaper.GetUserLevelInfo(key, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize,out BookCount);
        // The total count from the query lets the pager work out how many pages exist.
        AspNetPager1.RecordCount = BookCount;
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

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // Reverses EncryptID by URL-decoding and then decoding. Anything that does not parse to a
        // nonzero id stops here.
        Int32.TryParse(Common.Text.Encrypt.Decode(Server.UrlDecode("" + e.CommandArgument)), out ID);
        if (ID == 0)
        {
            return;
        }
        if (e.CommandName == "del")
        {
            // A fresh object carrying only ID and Flag. Flag 1 marks the level as removed, and the
            // add page's duplicate check counts only Flag=0 rows.
            LogicLayer.Model.UsersLevelInfo UsersLevel = new LogicLayer.Model.UsersLevelInfo();
            UsersLevel.ID = ID;
            UsersLevel.Flag = 1;
            bool flag = HostControler.BaseDalControl.Update<LogicLayer.Model.UsersLevelInfo>(UsersLevel);
            if (!flag)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            // Runs only after a successful update, so a failed delete leaves the application entry
            // in place.
            System.Web.HttpContext.Current.Application.Remove("UsersLevelInfo");
            LoadAwards();
        }
    }
    //加密
    protected String EncryptID(string ID)
    {
        return Server.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

}
