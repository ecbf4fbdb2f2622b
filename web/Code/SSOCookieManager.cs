/*
 * Writes the login cookie to the current response, holding "userId|ssoId" passed through
 * Encrypt.Encode.
 */
using System;
using System.Web;
using Common.Text;

/// <summary>
/// 单点登录 Cookie：登录（或修改站点设置）后给当前用户写入，值为加密的“用户ID|站点标识”，Global.Logout 时清除
/// </summary>
public class SSOCookieManager
{
    /// <summary>
    /// 写入登录 Cookie；expires 为 DateTime.MinValue 时为会话 Cookie，cookieName 为空时不写
    /// </summary>
    public static void AddLoginCookieToCurrent(string userId, string ssoId, string cookieName, string cookieDomain, DateTime expires)
    {
        if (string.IsNullOrEmpty(cookieName))
        {
            return;
        }
        HttpCookie cookie = new HttpCookie(cookieName, Encrypt.Encode(userId + "|" + ssoId));
        // Leaving Expires unset makes this a session cookie, dropped when the browser closes.
        if (expires != DateTime.MinValue)
        {
            cookie.Expires = expires;
        }
        if (!string.IsNullOrEmpty(cookieDomain))
        {
            cookie.Domain = cookieDomain;
        }
        // Needs a current request context, because the cookie is written to the response of
        // HttpContext.Current.
        HttpContext.Current.Response.Cookies.Add(cookie);
    }
}
