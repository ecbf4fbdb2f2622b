/*
 * Popup master that saves the root-relative request path in session at Init. On each page's first
 * load it logs the user ID, or -1 for a guest, together with the URL and client IP.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using Common.Web;

public partial class Master_PopDefault : System.Web.UI.MasterPage
{

    protected void Page_Init(object sender, EventArgs e)
    {
        string url = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string currentTopUrl = url.Split('?')[0];
        Session["currentTopUrl"] = currentTopUrl;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string ip = IP.GetIPAddress();
            // The URL here is logged whole, whereas Master_Normal2 cuts its logged URL to 120
            // characters.
            OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", Request.Url.ToString (), ip);
        }
    
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    protected Global ApplicationInstance
    {
        get { return ((Global)(Context.ApplicationInstance)); }
    }

}
