/*
 * Shows one news item chosen by the "id" query value and adds one to its read count on every
 * request, postbacks included. On first load it also lists the first ten announcement items in
 * Repeater2.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class NewsView : System.Web.UI.Page
{
    protected int _id;
    protected NewsInfo newsInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // TryParse leaves _id at 0 for a non-numeric id, so that case takes the same error
            // redirect as id=0.
            int.TryParse(Request.QueryString["id"], out _id);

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

            // The update object holds only NewsID and the new count; e.g. ReadCount 41 is stored
            // as 42.
            NewsInfo newsinfo2 = new NewsInfo();
            newsinfo2.NewsID = newsInfo.NewsID;
            newsinfo2.ReadCount = newsInfo.ReadCount + 1;
            HostControler.BaseDalControl.Update<NewsInfo>(newsinfo2);

            this.Title = newsInfo.NewsTitle;

            if (!Page.IsPostBack)
            {
                string cn = "公告";
                string keyword = string.Empty;
                string groupbyclientname = string.Empty;
                string newsflag = "0";
                int count = 0;

                // Announcements ("公告") of type -1, rows 1 to 10, sorted by orderid then newest
                // CreateDate.
                IList<NewsInfo> lst = News.GetQueryNews(keyword, cn, "orderid,CreateDate desc", "-1", -1, groupbyclientname, newsflag, 1, 10, ref count);

                Repeater2.DataSource = lst;
                Repeater2.DataBind();
            }
        }
    }
}
