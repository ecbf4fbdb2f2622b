/*
 * Page that initialises Global, stores its own root-relative path without query string in session
 * under currentTopUrl, and writes the site stylesheet into LiteralCss.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.DataOperation;
using Common;
using LogicLayer.Model;
using LogicLayer.BLL;



public partial class View_Default : PageBase
{




    #region head


    

    protected void Page_Init(object sender, System.EventArgs e)
    {

        Global.Init();

        // Lower-casing both URL and root lets the root be removed whatever its casing. Splitting
        // on '?' then drops any query string.
        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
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
