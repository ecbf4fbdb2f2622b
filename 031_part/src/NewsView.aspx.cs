/*
 * Loads the news item with ID 2 into newsInfo on every request; _id is never read from the
 * request.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Data.SqlClient;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Web.UI.WebControls;

public partial class NewsView : System.Web.UI.Page
{
    /// <summary>
    /// 新闻id
    /// </summary>
    protected int _id = 2;
    protected new LogicLayer.Model.NewsInfo newsInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
       newsInfo = LogicLayer.BLL.News.GetNewsInfo(_id);
    }
}
