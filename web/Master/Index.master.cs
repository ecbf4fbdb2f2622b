/*
 * Records the page path relative to the site root in session as currentTopUrl during init, then
 * fills LiteralCss from Global.SiteCss on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.DataOperation;
using LogicLayer.Model;
using LogicLayer.BLL;


public partial class Master_Index : PageBase
{

    #region head


    

    protected void Page_Init(object sender, EventArgs e)
    {

        Global.Init();

        // Both the address and the root are lowercased, so the root is stripped whatever its case.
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
