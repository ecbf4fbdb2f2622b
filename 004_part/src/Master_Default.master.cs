/*
 * Master page that runs Global initialisation, stores the requested page path relative to the site
 * root in session under currentTopUrl, and writes the site stylesheet into LiteralCss.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Common;
using Common.DataOperation;
using LogicLayer.BLL;
using LogicLayer.Model;


public partial class Master_Default : System.Web.UI.MasterPage
{

    #region head




    protected void Page_Init(object sender, EventArgs e)
    {

        Global.Init();

        string url =this.Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(),"");
        Session["currentTopUrl"] = url.Split('?')[0];

    }
    #endregion

    #region body

    protected void Page_Load(object sender, EventArgs e)
    {
        LiteralCss.Text = Global.SiteCss(); 


    }




    #endregion
}
