/*
 * Shows one news item by id, and on every request, postbacks included, writes back ReadCount plus
 * one. On first load it lists 10 items from the category titled "公告", ordered by orderid and then
 * newest CreateDate. An id that is 0 or fails to parse shows an alert and redirects to
 * news-1.html.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;

public partial class NewsView : System.Web.UI.Page
{
    protected int _id ;
    protected NewsInfo newsInfo;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            Int32.TryParse(Request.QueryString["id"], out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "news-1.html");
                return;
            }
            newsInfo = News.GetNewsInfo(_id);
            if (newsInfo == null)
            {
                Response.Redirect("news-1.html");
            }
            // newsInfo2 carries just NewsID and the incremented ReadCount, based on the value read
            // this request.
            NewsInfo newsInfo2 = new NewsInfo();
            newsInfo2.NewsID = newsInfo.NewsID;
            newsInfo2.ReadCount = newsInfo.ReadCount + 1;
            BaseDalControl.Update<NewsInfo>(newsInfo2);

            this.Title = newsInfo.NewsTitle;
            if (!Page.IsPostBack)
            {
                string CategoryTitle = "公告";
                string Title = string.Empty;
                string starttime = string.Empty;
                string CategoryID = "0";
                int rowCount = 0;
                IList<NewsInfo> newsList = News.GetQueryNews(Title, CategoryTitle, "orderid,CreateDate desc", "-1", -1, starttime, CategoryID, 1, 10, out rowCount);
               
                Repeater2.DataSource = newsList;
                Repeater2.DataBind();
            }
        }
    }
}
