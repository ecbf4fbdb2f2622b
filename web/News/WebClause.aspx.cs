/*
 * Loads the content of the record with ID 2 into the editor on first load and saves edits back to
 * that record, always with the same fixed title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Text;
using LogicLayer.BLL;

public partial class News_WebClause : System.Web.UI.Page
{
    private int nid = 2;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindContent();
        }
    }
    private void BindContent()
    {
        LogicLayer.Model.NewsInfo news = LogicLayer.BLL.News.GetNewsInfo(nid);
        // With no matching record, the editor is left as the page renders it.
        if (news != null)
        {
            txtContent.Value = Server.HtmlDecode(news.NewsContent);
        }
    }
    protected void subbutton_Click(object sender, EventArgs e)
    {
        string newscontent = txtContent.Value;

        LogicLayer.Model.NewsInfo news = new LogicLayer.Model.NewsInfo();
        news.NewsID = nid;
        news.NewsContent = newscontent;
        // The title is rewritten to this fixed value on every save, whatever it held before.
        news.NewsTitle = "服务条款";

        bool hr = HostControler.BaseDalControl.Update<LogicLayer.Model.NewsInfo>(news);

        if (!hr)
        {
            Tools.Alert("设置失败！");
            return;
        }
        Tools.Alert("设置成功！");
    }
}
