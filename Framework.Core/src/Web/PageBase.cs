/*
 * Base page that runs session timeout handling, the page access check, and culture and theme setup
 * before each page initializes. After loading, it applies per-role control settings from
 * PCCManage. It also offers helpers that register script and stylesheet includes, plus startup
 * scripts for alerts, navigation and closing windows. The access check asks PACConfigManage
 * whether a page is controlled, then checks the user's privilege table from SessionContext to
 * decide whether the page may be shown.
 */
using System;
using System.Linq;
using System.Configuration;
using System.Web;
using Framework.Core.Web.Session;
using Framework.Core.Util;
using Framework.Core.Web.PageAccessControl;
using System.Data;
using Framework.Core.Web.PageContentControl;
using Framework.Core;
using System.Web.SessionState;
using System.Web.UI;

namespace Framework.Core.Web
{
    public class PageBase : System.Web.UI.Page
    {
        #region 页面属性
        public string ThemePath
        {
            get
            {
                // For Theme "Blue" this gives "App_Themes/Blue/", a relative path with no leading
                // slash.
                return "App_Themes/" + Theme + "/";
            }
        }
        #endregion

        /// <summary>
        /// Hook for derived pages. It is called in OnPreInit, the last stage at which ASP.NET
        /// accepts a change to Page.Theme.
        /// </summary>
        protected virtual void SetTheme()
        {
        }

        protected override void OnPreInit(EventArgs e)
        {
            //检查是否超时并处理

            SessionContext.TimeOutHandler();

            //检查是否允许访问

            if (!IsEnableAccess())
            {
                // Redirect with one argument ends the response, so the rest of page processing is
                // skipped for a refused user.
                System.Web.HttpContext.Current.Response.Redirect(ConfigurationManager.AppSettings["AccessRefusePage"]);
            }
            InitializeCulture();
            SetTheme();
            base.OnPreInit(e);
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            // Runs after the base call so that all controls have loaded before their state is
            // changed.
            base.OnLoadComplete(e);
            
            //初始化页面控件

            if (SessionContext.UserContext != null && SessionContext.UserContext.Roles != null)
            {
                string[] userroles = SessionContext.UserContext.GetUserWFRoles();
                string size = HttpContext.Current.Request.Url.PathAndQuery;
                URLContent url = HttpRequestParser.ParseObject(size);
                if (userroles != null)
                {
                    foreach(string role in userroles)
                    {
                        int state;
                        // Each role whose configuration matches the URL triggers its own
                        // initialization pass, so several matching roles apply their states one
                        // after another.
                        if (PCCManage.Instance.IsConfig(url, role, out state))
                        {
                            PCCManage.Instance.InitializePageControls(this, size, state);
                        }
                    }
                }
            }
        }

        //检查Session中用户对当前访问页面的权限
        private bool IsEnableAccess()
        {
            // A controlled page is refused only when a privilege table exists and has no row whose
            // ResUrl equals the app-relative path, for example "~/a/b.aspx". A null table allows
            // access.
            if (PACConfigManage.Instance.IsNeedControl(Request.CurrentExecutionFilePath))
            {
                DSSession.ResourceDataTable table = SessionContext.UserContext.Privileges;
                if (table != null && table.Select("ResUrl = '" + this.Page.AppRelativeVirtualPath + "'").Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        #region "ShowError"

        public void ShowError(string errorText)
        {
        }
        #endregion

        #region "ShowMessage"

        public void ShowMessage(string message)
        {
        }
        #endregion

        public void RegisterJS(string jsFileName)
        {
            // A fresh GUID key on each call stops ASP.NET from dropping the block as a duplicate,
            // so registering the same file twice emits it twice.
            ClientScript.RegisterClientScriptBlock(this.GetType(), Guid.NewGuid().ToString(), "<script language=\"JavaScript\" src=\"" + jsFileName + "\"></script>\n");
        }

        public void RegisterCss(string cssFileName)
        {
            ClientScript.RegisterClientScriptBlock(this.GetType(), Guid.NewGuid().ToString(), "<LINK href=" + cssFileName + " type=\"text/css\" rel=\"stylesheet\">\n");
        }

        #region 格式化字符串ToHTML

        /// <summary>
        /// 格式化字符串到HTML形式，用于提示信息
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string FormatStringToHTML(string text)
        {
            // Example: "a'b\r\nc<d>" becomes "a b\\nc&lt;d&gt;". Line breaks turn into a literal
            // backslash-n pair for use inside a JavaScript string.
            text = text.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n").Replace("'", " ");
            text = text.Replace("<", "&lt;");
            text = text.Replace(">", "&gt;");
            text = text.Replace("'", "''");
            text = text.Replace("\n", "<br/>");
            text = text.Replace("\r\n", "<br/>");
            text = text.Trim();
            return text;
        }
        #endregion

        #region 显示Javascript提示
        /// <summary>
        /// 页面Alert窗口
        /// </summary>
        /// <param name="message"></param>
        /// <param name="control"></param>
        public static void ShowMessage(string message, System.Web.UI.Control control)
        {
            // The message is JavaScript-encoded first and then formatted. It is placed in a
            // double-quoted alert and registered through ScriptManager, so it also runs on partial
            // postbacks.
            message = FormatStringToHTML(HttpUtility.JavaScriptStringEncode(message));
            string script = "alert(\"" + message + "\");";
            ScriptManager.RegisterStartupScript(control, control.GetType(), Guid.NewGuid().ToString(), script, true);
        }
        /// <summary>
        /// 显示信息
        /// </summary>
        /// <param name="_jscrip"></param>
        public void ShowJavascript(string _jscrip)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), _jscrip, true);
        }
        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="strAlert"></param>
        public void ShowJavascriptAlert(string strAlert)
        {
            strAlert = "alert(\"" + HttpUtility.JavaScriptStringEncode(strAlert) + "\");";
            ShowJavascript(strAlert);
        }
        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="strAlert"></param>
        public void ShowJavascriptAlertAndBack(string strAlert)
        {
            // history.go(-1) runs after the alert is dismissed, returning the browser to the
            // previous page.
            strAlert = "alert(\"" + HttpUtility.JavaScriptStringEncode(strAlert) + "\");history.go(-1);  ";
            ShowJavascript(strAlert);
        }
        /// <summary>
        /// 历史记录返回
        /// </summary>
        public void ShowJavascriptBack()
        {
            string script = "history.back()";
            ShowJavascript(script);
        }
        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="strAlert"></param>
        public void ShowJavascriptAlertAndClose(string strAlert)
        {
            string javascript = "alert(\"" + HttpUtility.JavaScriptStringEncode(strAlert) + "\");close();";
            ShowJavascript(javascript);
        }
        /// <summary>
        /// 提示当前窗口并刷新父窗口
        /// </summary>
        /// <param name="strAlert"></param>
        public void ShowJavascriptAlertCloseAndFlashOpener(string strAlert)
        {
            // Reassigning the opener's href to itself reloads the parent window before this one
            // closes.
            string javascript = "alert(\"" + HttpUtility.JavaScriptStringEncode(strAlert) + "\");window.opener.location.href=window.opener.location.href; close();";
            ShowJavascript(javascript);
        }

        #endregion
    }
}
