/*
 * Code-behind for a page whose load handler is empty, so only its markup renders.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class FuncRoleManage_FuncRoleDefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {


    }
}
