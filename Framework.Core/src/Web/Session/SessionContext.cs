/*
 * Keeps the logged-in UserContext in ASP.NET session state under one key, and redirects to a
 * configured page when a request has no user. TimeOutHandler reads through the UserContext getter,
 * so a missing session and a missing user are both treated as a time-out.
 */
using System.Configuration;
using System.Web;

namespace Framework.Core.Web.Session
{
    /// <summary>
    /// 会话上下文
    /// </summary>
    public class SessionContext
    {
        private const string USER_CONTEXT_KEY = "UserContext";

        /// <summary>
        /// 当前登录用户，保存在Session中
        /// </summary>
        public static UserContext UserContext
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null || context.Session == null)
                    return null;
                // Returns null outside a request, when session state is off, or when the stored
                // value is not a UserContext.
                return context.Session[USER_CONTEXT_KEY] as UserContext;
            }
            set
            {
                // Unlike the getter, the setter has no null checks and needs a current request
                // with session state.
                HttpContext.Current.Session[USER_CONTEXT_KEY] = value;
            }
        }

        /// <summary>
        /// 会话超时（没有用户上下文）时转到 SessionTimeOutPage 设置的页面
        /// </summary>
        public static void TimeOutHandler()
        {
            string timeOutPage = ConfigurationManager.AppSettings["SessionTimeOutPage"];
            HttpContext context = HttpContext.Current;
            // Only the file name of the configured page is compared. For example, '~/Login.aspx'
            // gives 'Login.aspx', so a request already for that page is not redirected again,
            // which prevents a redirect loop.
            if (UserContext == null && !string.IsNullOrEmpty(timeOutPage) && context != null
                && !context.Request.Path.EndsWith(VirtualPathUtility.GetFileName(timeOutPage), System.StringComparison.OrdinalIgnoreCase))
            {
                context.Response.Redirect(timeOutPage);
            }
        }
    }
}
