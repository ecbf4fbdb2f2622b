/*
 * Runs Global.Init at init and writes the site CSS into LiteralCss on load, without saving the
 * current path in session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


public partial class Master_Reg : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.LiteralCss.Text = Global.SiteCss();
    }
}
