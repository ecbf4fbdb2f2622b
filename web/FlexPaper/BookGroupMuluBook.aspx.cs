/*
 * Shows the books in one directory of a book group, paged and filtered by name, and lets them be
 * removed. Every request decodes the encrypted "id" query value into _id and redirects to
 * BookGroup.aspx when the result is 0. It then looks up the directory and its group to fill the
 * labels and set gid. Removing a book deletes its link row and then stamps the group's UpdateTime,
 * which relies on gid having been set earlier in the same request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Common.Text;
using LogicLayer.Model;
using Common.ControlOperation;
using Common.DataOperation;
using System.Collections;
using LogicLayer.BLL;

public partial class FlexPaper_BookGroupMuluBook : System.Web.UI.Page
{
    protected int _id;
    /// <summary>
    /// Set in Page_Load from the directory's GroupID on every request, because rpAwards_ItemCommand
    /// needs it on postback. It stays 0 if the lookup throws.
    /// </summary>
    protected int gid;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            // A value of 0 covers both a missing id and one that fails to decode to a number.
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }

            BookGroupMuluInfo model = HostControler.BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(_id);
            labelName.Text = model.Name;

            gid = model.GroupID;
            BookGroupInfo gmodel = HostControler.BaseDalControl.GetObjectByPK<BookGroupInfo>(gid);
            labelGroupName.Text = gmodel.Name;
        }
        catch
        { }

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    /// <summary>
    /// 加载目录书本列表
    /// </summary>
    protected void LoadAwards()
    {
        // The name is cleaned with SqlNoHtml first and HTML-encoded second.
        string Name = Server.HtmlEncode(Tools.SqlNoHtml(txtName.Text.Trim()));

        IList<FlexPaperInfo> awardList = new List<FlexPaperInfo>();
        int recordCount = 0;
        // Paging uses the pager's current page index, with _id selecting the directory.
        awardList = FlexPaper.GetBookGroupMuluBookInfo(-1, _id, Name, "sequence", AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out recordCount);
        AspNetPager1.RecordCount = recordCount;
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
        // Resets to page 1 so a new filter starts on its first page.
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

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        #region 移除

        if (e.CommandName == "del")
        {
            BookGroupMuluBookInfo du_Award = new BookGroupMuluBookInfo();
            du_Award.ID = id;
            // This removes the link row outright instead of setting a Flag.
            if (!HostControler.BaseDalControl.Delete(du_Award))
            {
                Tools.Alert("移除失败！");
                return;
            }
            // Only ID and UpdateTime are set, which marks the group as changed after a book leaves
            // one of its directories.
            BookGroupInfo ggmodel = new BookGroupInfo();
            ggmodel.ID = gid;
            ggmodel.UpdateTime = DateTime.Now;
            HostControler.BaseDalControl.Update(ggmodel);
   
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
}
