/*
 * Master page that calls Global.Init during Page_Init and sets LiteralCss to the site CSS during
 * Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Master_Reg : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        //初始化全局变量
        Global.Init();
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss();
    }
}
