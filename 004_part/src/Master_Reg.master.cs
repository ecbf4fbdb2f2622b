/*
 * Master page that runs Global initialisation on Init and writes the site stylesheet into
 * LiteralCss on Load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Master_Reg : System.Web.UI.MasterPage
{

    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        LiteralCss.Text = Global.SiteCss(); 



    }
}
