/*
 * Lists and removes the user groups linked to one book share folder. Page_Load decodes the
 * encrypted folder id from the query string into _id and shows the folder name. LoadAwards fetches
 * one page of groups filtered by the name box. The search button, the pager and the repeater's
 * delete command all call LoadAwards again, so the list follows the current filter and page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using System.Collections.Generic;
using Common.ControlOperation;
using LogicLayer.Helpers;

public partial class FlexPaper_BookShareFolderUserGroup : System.Web.UI.Page
{
    /// <summary>
    /// Folder id decoded on every request; stays 0 when the query value is absent or doesn't decode
    /// to a number.
    /// </summary>
    protected int _id;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception in this block is swallowed, so a folder that can't be loaded leaves
        // labelName empty while the list still binds on first load.
        try
        {
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            // A zero id redirects back to the folder list, and the return also skips the
            // first-load binding below.
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookShareFolder.aspx");
                return;
            }

            BookShareFolderInfo _bookshareinfo = BaseDalControl.GetObjectByPK<BookShareFolderInfo>(_id);
            labelName.Text = _bookshareinfo.Name;
            
        }
        catch
        { }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    /// <summary>
    /// 绑定用户组列表.
    /// </summary>
    protected void LoadAwards()
    {
        // The name filter is trimmed, HTML-encoded and then passed through Tools.SqlNoHtml_Email
        // before it is used as the search term.
        string _strName = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        
        IList<BookShareFolderUserGroupInfo> _bookShareFolderUserGrouplist = new List<BookShareFolderUserGroupInfo>();
        int _PageCount = 0;
        _bookShareFolderUserGrouplist = FlexPaper.GetBookShareFolderUserGroupInfo(_id, _strName, AspNetPager1.CurrentPageIndex
            , AspNetPager1.PageSize, out _PageCount);
         
        // The out value from the query becomes the pager's RecordCount, which the pager uses to
        // work out how many pages to offer.
        AspNetPager1.RecordCount = _PageCount;
        rpAwards.DataSource = _bookShareFolderUserGrouplist;
        rpAwards.DataBind();
      
    }

    /// <summary>
    /// 关键字查询.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Back to page 1 so a narrower filter doesn't leave the pager on a page beyond the new
        // results.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    /// <summary>
    /// 用户组列表的页面转向.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int _newsID = 0;
        // Reverses EncryptID by URL-decoding first and then decrypting; anything that doesn't
        // parse gives 0 and the command is ignored.
        int.TryParse(Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out _newsID);
        if (_newsID == 0)
        {
            return;
        }
        if (e.CommandName == "del")
        {
            BookShareFolderUserGroupInfo _bookShareFolderUserGroupInfo = BaseDalControl.GetObjectByPK<BookShareFolderUserGroupInfo>(_newsID);
            _bookShareFolderUserGroupInfo.ID = _newsID;

            // On success the list is rebound so the removed group disappears; on failure an alert
            // is shown and the list is left as it was.
            bool _deleteResult = BaseDalControl.Delete<BookShareFolderUserGroupInfo>(_bookShareFolderUserGroupInfo);
            if (_deleteResult)
            {
                LoadAwards();
            }
            else
            {
                Tools.Alert("移除失败！");
                return;
            }
        }
    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }
}
