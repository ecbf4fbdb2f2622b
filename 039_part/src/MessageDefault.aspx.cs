/*
 * Page whose Page_Load is empty, so it renders only what its markup contains.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class MessageManage_MessageDefault : System.Web.UI.Page
{
    #region 生命周期

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion
}
