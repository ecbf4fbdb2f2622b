/*
 * Page code-behind with an empty load handler, so everything the page shows comes from its markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
public partial class FlexPaper_BookDefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
