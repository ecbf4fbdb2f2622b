/*
 * On init, runs Global.Init and records the current page path without the site root or query
 * string in Session under currentTopUrl; Page_Load does nothing.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Master_View2 : System.Web.UI.MasterPage
{

    protected void Page_Init(object sender, EventArgs e)
    {
        //初始化全局变量
        Global.Init();

        //URL
        string url = this.Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        url = url.Split('?')[0];
        // The stored value is lowercased, so code reading currentTopUrl should compare it against
        // lowercase paths.
        Session["currentTopUrl"] = url;


    }


    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
