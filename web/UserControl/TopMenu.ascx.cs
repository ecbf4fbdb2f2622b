/*
 * Builds the logged-in user's top navigation bar on first load. It fetches the user's menu items
 * and sends the user to login when there are none. It then keeps the root entries (ParentID 0),
 * sorts them by OrderID, and gives any root with no URL the URL of the item returned by
 * Functions.GetFirstMenu. The root matching the current page is remembered in session as the
 * highlighted entry before the list is bound to the repeater.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.DataOperation;
using LogicLayer.BLL;
using LogicLayer.Model;

public class UserControl_TopMenu : System.Web.UI.UserControl
{
    protected Repeater rpTopMenu;

    protected string serverPath = string.Empty;
    protected string currentUrl = string.Empty;

    /// <summary>
    /// Falls back to 0 when nobody is logged in; UserId does the same.
    /// </summary>
    protected int RoleId
    {
        get
        {
            UsersInfo user = Global.LoginUser;
            if (user != null)
            {
                return user.RoleID;
            }
            return 0;
        }
    }
    protected int UserId
    {
        get
        {
            UsersInfo user = Global.LoginUser;
            if (user != null)
            {
                return user.ID;
            }
            return 0;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //根据user 获取菜单
            serverPath = Global.BackBaseUrl();
            IList<FunctionsInfo> allUserMenu = Functions.GetMenusByUserId(UserId);
            if (allUserMenu == null || allUserMenu.Count == 0)
            {
                //用户没有任何可见菜单项
                Response.Redirect(Global.UrlRoot() + "login.aspx");
            }

            IList<FunctionsInfo> topMenus = ListHelper.GetListItemByFieldValue(allUserMenu, "ParentID", 0);
            ListHelper.SortList(topMenus, "OrderID");

            //取一级菜单中没有url的，找一条点击后跳转的二级子菜单的url
            string urlNoRoot = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
            // For example, "admin/list.aspx?id=3" becomes "admin/list.aspx".
            string pageUrl = urlNoRoot.Split('?')[0];
            for (int i = 0; i < topMenus.Count; i++)
            {
                if (string.IsNullOrEmpty(topMenus[i].URL))
                {
                    FunctionsInfo info = Functions.GetFirstMenu(allUserMenu, topMenus[i].FunctionID);
                    if (info != null)
                    {
                        topMenus[i].URL = info.URL;
                    }
                }
                // Compared with the query string dropped, lower-cased, and with the site root
                // stripped. A top entry still without a URL is skipped here.
                if (!string.IsNullOrEmpty(topMenus[i].URL) && topMenus[i].URL.ToLower() == pageUrl)
                {
                    Session["currentTopUrl"] = pageUrl;
                }
            }

            // Session keeps the value across requests, so a page matching no top entry still
            // highlights the last matched one.
            if (Session["currentTopUrl"] != null)
            {
                currentUrl = Session["currentTopUrl"].ToString();
            }
            rpTopMenu.DataSource = topMenus;
            rpTopMenu.DataBind();

        }
    }
}
