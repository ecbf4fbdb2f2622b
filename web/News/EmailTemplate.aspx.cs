/*
 * Lets the user pick a record in ddlType, loads its title and content into the editor, and writes
 * edits back to the record whose ID is the dropdown's current value. Changing the dropdown reloads
 * the editor, and saving never changes the selection.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using Common.Text;

public partial class News_EmailTemplate : System.Web.UI.Page
{
    protected int nid = 3;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindContent(int.Parse(ddlType.SelectedValue));
        }
        // Runs on every request, postbacks included, so nid always matches the dropdown and its
        // initial 3 only lasts until Page_Load.
        nid = int.Parse(ddlType.SelectedValue);
    }

    private void BindContent(int id)
    {
        LogicLayer.Model.NewsInfo news = LogicLayer.BLL.News.GetNewsInfo(id);
        // When no record matches, the editor keeps what it already held, so switching to a missing
        // ID leaves the previous record's text showing.
        if (news != null)
        {
            txtContent.Value = Server.HtmlDecode(news.NewsContent);
            txtNewsTitle.Text = Server.HtmlDecode(news.NewsTitle);
        }
    }
    protected void subbutton_Click(object sender, EventArgs e)
    {
        string newstitle = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(newstitle))
        {
            Tools.Alert("请填写标题!");
            txtNewsTitle.Focus();
            return;
        }

        string newscontent = txtContent.Value.Trim();

        LogicLayer.Model.NewsInfo news = new LogicLayer.Model.NewsInfo();
        // The target ID is read from the dropdown at click time, so the save goes to whichever
        // record is selected then.
        news.NewsID = int.Parse(ddlType.SelectedValue);
        news.NewsTitle = newstitle;
        news.NewsContent = newscontent;

        bool hr = HostControler.BaseDalControl.Update<LogicLayer.Model.NewsInfo>(news);

        if (!hr)
        {
            Tools.Alert("设置失败！");
            return;
        }
        Tools.Alert("设置成功！");
    }
    protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindContent(int.Parse(ddlType.SelectedValue));
    }
}
