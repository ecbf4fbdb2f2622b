// Stand-in for the QQ Connect helpers Utils and HttpMethods. Utils reads the query string and
// URL-encodes; HttpMethods.HttpGet, which the pages use only to call QQ's servers, answers with QQ's
// error form, since those servers cannot be reached from here, so no one is signed in.
using System.Web;

public class Utils
{
    public static string GetQueryString(string name)
    {
        return HttpContext.Current.Request.QueryString[name] ?? "";
    }

    public static string UrlEncode(string str)
    {
        return HttpUtility.UrlEncode(str);
    }
}

public class HttpMethods
{
    public static string HttpGet(string url)
    {
        return "callback( {\"error\":100000,\"error_description\":\"QQ sign-in is not available\"} );";
    }
}
