/*
 * Finds the client IP of the current HTTP request, preferring the first address in X-Forwarded-For
 * and falling back to the connection address.
 */
using System.Net;
using System.Web;

namespace Common.Web
{
    /// <summary>
    /// 客户端IP
    /// </summary>
    public class IP
    {
        /// <summary>
        /// 当前请求的客户端IP：经代理时取 X-Forwarded-For 的第一个地址，否则取连接的地址
        /// </summary>
        public static string GetIPAddress()
        {
            // This needs a current HTTP request; without one HttpContext.Current is null.
            HttpRequest request = HttpContext.Current.Request;
            string ip = request.Headers["X-Forwarded-For"];
            if (!string.IsNullOrEmpty(ip))
            {
                ip = ip.Split(',')[0].Trim();
                IPAddress address;
                if (IPAddress.TryParse(ip, out address))
                    return ip;
            }
            // Also reached when the first forwarded entry is not a valid IP address.
            return request.UserHostAddress;
        }
    }
}
