// Stand-in for the QQ Connect helper QQOAuth: the application's id and key come from the site's
// appSettings (Login_QQ_appid, Login_QQ_appkey). QQ's servers cannot be reached from here, so the
// token and user-information calls answer with QQ's error form and no one is signed in.
using System.Collections;
using System.Configuration;

public class QQOAuth
{
    public static string appid
    {
        get { return ConfigurationManager.AppSettings["Login_QQ_appid"] ?? ""; }
    }

    public static string appkey
    {
        get { return ConfigurationManager.AppSettings["Login_QQ_appkey"] ?? ""; }
    }

    public static string GetAccessToken(string oauth_token, string oauth_vericode, string oauth_token_secret)
    {
        return "error_code=108&error=oauth_param_error&error_description=QQ%20sign-in%20is%20not%20available";
    }

    public static string GetQQUserInfo(string oauth_token, string openid, string oauth_token_secret)
    {
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?><data><ret>1</ret><msg>QQ sign-in is not available</msg></data>";
    }

    /// <summary>把 "a=1&amp;b=2" 拆成键值表</summary>
    public static Hashtable Str2Hash(string str)
    {
        Hashtable hash = new Hashtable();
        foreach (string pair in str.Split('&'))
        {
            int i = pair.IndexOf('=');
            if (i > 0)
            {
                hash[pair.Substring(0, i)] = pair.Substring(i + 1);
            }
        }
        return hash;
    }
}
