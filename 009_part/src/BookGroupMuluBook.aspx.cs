/*
 * Lists, pages and removes the books attached to one group directory entry. Page_Load decodes the
 * entry id, shows the entry's and its group's names and keeps the group id in gid. LoadAwards
 * fetches one page of books for the entry, and the delete command removes a link and stamps the
 * group's UpdateTime.
 */
using Common.Text;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LogicLayer;
using LogicLayer.Model;
using LogicLayer.BLL;
using Wuqi.Webdiyer;

public partial class FlexPaper_BookGroupMuluBook : System.Web.UI.Page
{
    protected int _id ;
    protected int gid;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so gid is set before rpAwards_ItemCommand
        // uses it; any exception is swallowed, leaving labels empty and gid at 0 when a lookup
        // fails.
        try
        {
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }
            LogicLayer.Model.BookGroupMuluInfo obj = HostControler.BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(_id);
            labelName.Text = obj.Name;
            gid = obj.GroupID;
            LogicLayer.Model.BookGroupInfo obj2 = HostControler.BaseDalControl.GetObjectByPK<BookGroupInfo>(gid);
            labelGroupName.Text = obj2.Name;
        }
        catch { }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // The search text is filtered by SqlNoHtml and then HTML-encoded before it reaches the
        // query.
        string search = Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(txtName.Text.Trim()));
        IList<FlexPaperInfo> objs = new List<FlexPaperInfo>();
        int totalRecord=0;
        // Returns one page ordered newest first and fills totalRecord through ref, which drives
        // the pager's page count.
        objs = BLL.FlexPaper.GetBookGroupMuluBookInfo(-1,this._id,search, "CreateTime desc", AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, ref totalRecord);
        AspNetPager1.RecordCount = totalRecord;
        rpAwards.DataSource = objs;
        rpAwards.DataBind();
    }
   
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new search restarts at page 1 so the current index cannot point past the filtered
        // result.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

   
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int eid = 0;
        // Command arguments are URL-encoded encrypted ids as produced by EncryptID; anything that
        // does not decode to a non-zero integer is ignored.
        int.TryParse(Encrypt.Decode(HttpUtility.UrlDecode("" + e.CommandArgument)), out eid);
        if (eid == 0) return;
        if (e.CommandName == "del")
        {
            BookGroupMuluBookInfo model = new BookGroupMuluBookInfo();
            model.ID = eid;
            bool rs = HostControler.BaseDalControl.Delete<BookGroupMuluBookInfo>(model);
            if (!rs)
            {
                Common.Text.Tools.Alert("移除失败！");
                return;
            }

            // Only after a successful removal is the group's UpdateTime set to now.
            BookGroupInfo model2 = new BookGroupInfo();
            model2.ID = gid;
            model2.UpdateTime = DateTime.Now;
            HostControler.BaseDalControl.Update<BookGroupInfo>(model2);
            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }
}
