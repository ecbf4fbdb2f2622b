/*
 * On init, runs Global.Init and stores the request path, relative to the site root, in Session
 * under currentTopUrl; on load it writes the site CSS into LiteralCss.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Master_Common : System.Web.UI.MasterPage
{



    protected void Page_Init(object sender, EventArgs e)
    {
        //初始化全局变量
        Global.Init();


        //URL
        string url = this.Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        url = url.Split('?')[0];
        Session["currentTopUrl"] = url;

    }



    protected void Page_Load(object sender, EventArgs e)
    {


        LiteralCss.Text = Global.SiteCss();

    }





}
