/*
 * Builds the top menu for the logged-in user on first load. It fetches the user's menu entries and
 * keeps those with ParentID 0, sorted by OrderID. A top entry with no URL takes the URL of its
 * first submenu, and the result is bound to rpTopMenu. The top entry whose URL equals the current
 * path is stored in session under currentTopUrl and exposed to the markup through currentUrl.
 * RoleId and UserId read Global.LoginUser and return 0 when nobody is logged in.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using Common.Text;
using Common.DataOperation;

	
public partial class UserControl_TopMenu : System.Web.UI.UserControl
{
    protected string serverPath=string.Empty;
    protected string currentUrl = string.Empty;
    protected int RoleId
    {
        get
        {
            UsersInfo user = Global.LoginUser;
            if (user != null)
                return user.RoleID;
            return 0;
        }
    }
    protected int UserId
    {
        get
        {
            UsersInfo user = Global.LoginUser;
            if (user != null)
                return user.ID;
            return 0;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {      
        if (!IsPostBack)
        {
            serverPath = Global.BackBaseUrl();
            // UserId is 0 without a login, and an empty or null menu list sends the user to
            // login.aspx; one-argument Response.Redirect ends the request, so the lines below do
            // not run then.
            IList<FunctionsInfo> allfunctions = LogicLayer.BLL.Functions.GetMenusByUserId(UserId);
            if (allfunctions == null || allfunctions.Count == 0)
            {
                Response.Redirect(Global.UrlRoot() + "login.aspx");
            }
            IList<FunctionsInfo> topFunctions = ListHelper.GetListItemByFieldValue(allfunctions, "ParentID", 0);
            ListHelper.SortList<FunctionsInfo>(topFunctions, "OrderID");
            // Gives the lower-cased path relative to the site root, without the query: with root
            // R, the request R + "Admin/List.aspx?id=3" becomes "admin/list.aspx".
            string r = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
            string urlstr = r.Split('?')[0];
            for (int i = 0; i < topFunctions.Count; i++)
            {
                // The borrowed URL is written into the list item itself, so the repeater shows it
                // and the match below can test it.
                if (string.IsNullOrEmpty(topFunctions[i].URL))
                {
                    FunctionsInfo menu = LogicLayer.BLL.Functions.GetFirstMenu(allfunctions, topFunctions[i].FunctionID);
                    if (menu != null)
                    {
                        topFunctions[i].URL = menu.URL;
                    }
                }
                //获取选择的一级菜单链接
                if (topFunctions[i].URL != null && topFunctions[i].URL.ToLower() == urlstr)
                {
                    Session["currentTopUrl"] = urlstr;
                }
            }
            // The session value outlives this request, so when the current path matches no top
            // entry, the last matched top entry is still reported.
            if (Session["currentTopUrl"] != null)
            {
                currentUrl = Session["currentTopUrl"].ToString();
            }
            this.rpTopMenu.DataSource = topFunctions;
            this.rpTopMenu.DataBind();
        }
    }
}
