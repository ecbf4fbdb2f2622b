/*
 * Code-behind for the Services page. Its Page_Load handler is empty, so the page shows only what
 * its markup defines.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using HostControler;
using LogicLayer;
using LogicLayer.Model;
using Common.Text;
using Wuqi.Webdiyer;
using Common.Web;



public partial class Services : System.Web.UI.Page
{



    protected void Page_Load(object sender, EventArgs e)
    { 
    }
}
