/*
 * Starts the Weibo OAuth2 login: after the host check it stores a fresh random state in session
 * and redirects to the Weibo authorize endpoint with the app id, scope and sinacallback.aspx as
 * redirect URI.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Com.Alipay;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;

public partial class api_auth_sinalogin : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //判断是否安装
        if (Hosts.GetHostBanben() < 1)
        {
            return;
        }
        string appid = ConfigurationManager.AppSettings["Login_Weibo_appid"].ToString();
        string backurl = Global.UrlRoot() + "oauth/sinacallback.aspx";

        // A dashless GUID, 32 hex characters, which sinacallback.aspx compares with the returned
        // state.
        Session["requeststate"] = Guid.NewGuid().ToString().Replace("-", "");
        string scope = "all";
        string url = "https://api.weibo.com/oauth2/authorize?response_type=code&client_id=" + appid + "&scope=" + scope + "&redirect_uri=" + Server.UrlEncode(backurl) + "&state=" + Session["requeststate"];
        Response.Redirect(url);
    }
}
