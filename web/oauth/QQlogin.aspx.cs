/*
 * Starts QQ login: it stores a random state in session and redirects to the graph.qq.com authorize
 * page, naming GetRightQQTonken.aspx as the callback that compares the state it gets back.
 */
using System;
using System.Web;
using System.Web.UI;

public partial class oauth_QQlogin : System.Web.UI.Page
{
  
    protected void Page_Load(object sender, EventArgs e)
    {
        // When GetHostBanben() is below 1, the page returns without setting state or redirecting.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            return;
        }
        //state参数用于保持请求和回调的状态，在授权请求和后续的回调程序中会原样带回。
        //最大的作用及可用来防止CSRF攻击。建议开发者将其设置为一个session值
        //ASP.NET开发者可以这样设置 state：
        string newguid = Guid.NewGuid().ToString().Replace("-", "");
        HttpContext.Current.Session["state"] = newguid;
        //CSRF（Cross-site request forgery）跨站请求伪造攻击
        //1.登录QQ -> 2.授权 -> 3.回调第三方网站
        //QQ互联在按照上述第3步把用户及其授权信息回调给第三方网站时，会把第二步传入的state原样带回第三方网站
        //故可以将state设置成为用户身份信息的散列值，第三方网站在回调（第3步）时验证该值和用户传入的值是否相同则可知用户是否已认证
        //拼接URL
        string url = "https://graph.qq.com/oauth2.0/authorize?response_type=code&client_id=" + QQOAuth.appid
            + "&state=" + newguid
            + "&redirect_uri=" + UrlEncode(Global.UrlRoot() + "oauth/GetRightQQTonken.aspx")
            + "&scope=get_user_info,get_info,get_other_info";
        //返回用户授权
        Response.Redirect(url);
    }

    /// <summary>
    /// Encodes with Encoding.Default, the system's ANSI code page, before escaping.
    /// </summary>
    public static string UrlEncode(string strHtml)
    {
        return System.Web.HttpUtility.UrlEncode(strHtml, System.Text.Encoding.Default); 
    }
}
