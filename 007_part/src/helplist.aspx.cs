/*
 * Shows one help article picked by a numeric id in the query string. When the id is absent,
 * invalid or unknown, it falls back to the first active help item by sequence and creation date.
 * The list of active help items is bound only on the first request, while the title is set on
 * every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class HelpList : System.Web.UI.Page
{
    protected int _id;
    protected NewsInfo newsInfo;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // A non-numeric id leaves _id at 0, which skips the lookup.
            int.TryParse(Request.QueryString["id"], out _id);
            if (_id > 0)
            {
                newsInfo = LogicLayer.BLL.News.GetNewsInfo(_id);   
            }
        }
        if (newsInfo == null)
        {
            var list = HostControler.BaseDalControl.GetTopListByCondition2<NewsInfo>("newsview",1,"newsflag = 0 and newstype ='帮助' ","sequence,createdate");
            if(list.Count ==0)
            {
                // When there are no help items, the visitor goes to index.html; the redirect ends
                // the response before list[0] is read.
                Response.Redirect("index.html");
            }
            newsInfo = list[0];
        }
         
        if (!IsPostBack)
        {
            LoadNews();
        }
        this.Title = newsInfo.NewsTitle + "-帮助中心";
    }
    public void LoadNews()
    { 
         
        var list = HostControler.BaseDalControl.GetTopListByCondition2<NewsInfo>("newsview", int.MaxValue, " newsflag = 0 and newstype = '帮助'", "sequence"); 
        rpFlexPaper2.DataSource = list;
        rpFlexPaper2.DataBind();

    }
  
}
