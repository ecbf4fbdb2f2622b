/*
 * On first load only, binds every news item from newsview with flag 0 and type 帮助, ordered by
 * sequence, to the repeater; postbacks rebind nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common;
using Common.Text;

public partial class Friend : System.Web.UI.Page
{
    protected NewsInfo newsInfo;
    protected int _id;
    protected int _cid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // int.MaxValue as the top count means no row limit.
            IList<NewsInfo> list = BaseDalControl.GetTopListByCondition2<NewsInfo>("newsview", int.MaxValue, " newsflag = 0 and newstype = '帮助'", "sequence");
            rpFlexPaper2.DataSource = list;
            rpFlexPaper2.DataBind();
        }
    }
}
