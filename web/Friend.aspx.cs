/*
 * Binds every published help article to rpFlexPaper2 on the first request; postbacks do not query
 * again.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Web.UI.WebControls;

public partial class Friend : System.Web.UI.Page
{
    /// <summary>
    /// 新闻id
    /// </summary>
    protected int _id;

    protected int _cid;
    protected new LogicLayer.Model.NewsInfo newsInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Reads newsview rows with newsflag 0 and newstype '帮助', ordered by sequence, with no
            // practical row cap (int.MaxValue).
            IList<NewsInfo> newslist = BaseDalControl.GetTopListByCondition2<NewsInfo>("newsview", int.MaxValue, " newsflag = 0 and newstype = '帮助'","sequence");
            this.rpFlexPaper2.DataSource = newslist;
            this.rpFlexPaper2.DataBind();
        }

    }
}
