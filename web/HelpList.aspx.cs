/*
 * Shows one help article, with the page title built from its headline. The article is chosen by
 * the numeric "id" query value, or else it is the first help entry by sequence and creation date.
 * On the first request rpFlexPaper2 lists every help entry.
 */
using System;
using System.Collections.Generic;
using System.Web;
using LogicLayer.BLL;
using Common.Text;
using HostControler;
using LogicLayer.Model;



/// <summary>
///HelpList 的摘要说明
/// </summary>
public class HelpList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
  
    /// <summary>
    ///rpFlexPaper2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper2;

    protected int _id;
    protected LogicLayer.Model.NewsInfo newsInfo;

    /// <summary>
    ///HelpList 构造函数。
    /// </summary>
    public HelpList()
    {
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // Presence is checked on Request["id"], but the number is read from the query string
            // alone. A missing or non-numeric value leaves _id at 0, and the fallback below is
            // used.
            Int32.TryParse(Request.QueryString["id"], out _id);
            if (_id > 0)
            {
                newsInfo = News.GetNewsInfo(_id);
            }
        }
        if(newsInfo == null)
        {
            IList< NewsInfo > newsInfos = BaseDalControl.GetTopListByCondition2<LogicLayer.Model.NewsInfo>("newsview", 1, "newsflag = 0 and newstype ='帮助' ", "sequence,createdate");
            if (newsInfos.Count == 0)
            {
                // Response.Redirect ends the response here, so newsInfos[0] is not read from an
                // empty list.
                Response.Redirect("index.html");
            }
            newsInfo = newsInfos[0];
        }

        if (!IsPostBack)
        {
            LoadNews();
        }
        this.Title = this.newsInfo.NewsTitle + "-帮助中心";

    }

    public void LoadNews()
    {
        // Passing Int32.MaxValue as the count takes every help entry.
        IList<NewsInfo> newsInfos = BaseDalControl.GetTopListByCondition2<LogicLayer.Model.NewsInfo>("newsview", Int32.MaxValue, " newsflag = 0 and newstype = '帮助'", "sequence");

        rpFlexPaper2.DataSource = newsInfos;
        rpFlexPaper2.DataBind();
    }

   
}
