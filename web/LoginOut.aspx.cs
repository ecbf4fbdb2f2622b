/*
 * Hands every load of this page to Global.Logout. The page has no other logic and no postback
 * handling.
 */
using System;
using System.Web;
using System.Web.UI;
using LogicLayer.Model;
using HostControler;
using LogicLayer.BLL;
using System.Web.Security;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model.Enum;
public partial class LoginOut : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.Logout();
    }
}
