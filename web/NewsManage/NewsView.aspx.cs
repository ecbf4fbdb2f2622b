/*
 * Shows one news record read-only. The encrypted newsID query value is decrypted and parsed, and a
 * failure or 0 redirects to the news list. A found record fills the page title, heading, decoded
 * content and, when it has a file, an attachment link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class NewsManage_NewsView : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int newsID = 0;
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["newsID"]), out newsID);
        if (newsID == 0)
        {
            Common.Text.Tools.AlertAndRedirect("参数错误！", "../News/NewsList.aspx");
            return;
        }

        //查找信息
        LogicLayer.Model.NewsInfo news = LogicLayer.BLL.News.GetNewsInfo(newsID);
        if (news != null)
        {
            // The title and heading use the stored text as is; only the content is HTML-decoded.
            Title = news.NewsTitle;
            litNewsTitle.Text = news.NewsTitle;
            litNewsContent.Text = Server.HtmlDecode(news.NewsContent);
            if (!string.IsNullOrEmpty(news.NewsFile))
            {
                litNewsFile.Text = string.Format("<a href='../Upload/NewsManage/{0}' target='_blank'>附件</a>", news.NewsFile);
            }
        }
    }
}
