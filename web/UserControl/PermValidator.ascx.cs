/*
 * Guards a back-office page. In Page_Init it sends anonymous users to the login page and loads the
 * user's menu entries. It then checks that the current path matches one of them, by URL or by
 * ExpandURL. With no match it alerts and redirects to Global.DefaultUrl; a match is kept in
 * CurFunc. Page_Load checks that CurFunc's FunctionID is in the user's list; if not, it points
 * DefaultUrl at the user's first menu under ID 1 and redirects there. Setting IsCheck to false
 * skips both redirects.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.DataOperation;


	
public partial class UserControl_PermValidator : System.Web.UI.UserControl
{
    private IList<FunctionsInfo> userFunctions;
    public IList<FunctionsInfo> UserFunctions
    {
        get { return userFunctions; }
        set { userFunctions = value; }
    }

    private FunctionsInfo curFunc;
    public FunctionsInfo CurFunc
    {
        get { return curFunc; }
        set { curFunc = value; }
    }

    private bool isCheck = true;
    public bool IsCheck
    {
        get { return isCheck; }
        set { isCheck = value; }
    }

    protected void Page_Init(object sender,EventArgs e)
    {
        if (isCheck)
        {
            if (Global.LoginUser == null)
            {
                // The requested raw URL is saved in session under currentUrl, and one-argument
                // Response.Redirect ends the request.
                Session["currentUrl"] = Request.RawUrl;
                Response.Redirect("../Login.aspx");
            }
        }
        UsersInfo user = Global.LoginUser;

        userFunctions = LogicLayer.BLL.Functions.GetMenusByUserId(user.ID);

        // Gives the lower-cased path relative to the site root; the query string is cut off on the
        // next line.
        string r = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        string urlstr = r.Split('?')[0];

        // CheckIsPermission runs even when isCheck is false, so CurFunc is still set whenever a
        // match exists.
        if (!CheckIsPermission(urlstr) && isCheck)
        {
            Tools.AlertAndRedirect("您访问的页面不存在！", string.Format("{0}{1}", Global.UrlRoot(), Global.DefaultUrl));
        }
    }
    /// <summary>
    /// Matches when URL equals the path or ExpandURL (a comma-separated list) lists it, and the
    /// first match becomes CurFunc.
    /// </summary>
    protected bool CheckIsPermission(string url)
    {
        bool flag = false;
        if (userFunctions != null)
        {
            // Entries are tried in list order, so when several match, the earliest one becomes
            // CurFunc.
            foreach (FunctionsInfo fInfo in userFunctions)
            {
                // ExpandURL is matched entry by entry, so a short path does not match a longer entry.
                if ((fInfo.URL != null && fInfo.URL.ToLower() == url) || (fInfo.ExpandURL != null && ("," + fInfo.ExpandURL.ToLower() + ",").IndexOf("," + url + ",") > -1))
                {
                    flag = true;
                    curFunc = fInfo;
                    break;
                }
            }
        }

        return flag;
    }
    protected void Page_Load(object sender,EventArgs e)
    {
        if (isCheck)
        {
            if (curFunc != null)
            {
                //判断当前用户是否拥有该功能模块的访问权限
                IList<FunctionsInfo> permMenu = ListHelper.GetListItemByFieldValue(userFunctions, "FunctionID", curFunc.FunctionID);
                // CurFunc can also be assigned from outside, so its FunctionID is checked against
                // the user's list again here.
                if (permMenu == null || permMenu.Count == 0)
                {
                    IList<FunctionsInfo> menus = LogicLayer.BLL.Functions.GetMenusByUserId(Global.LoginUser.ID);
                    // If the user has no menu under ID 1, DefaultUrl keeps its previous value and
                    // the redirect uses that.
                    FunctionsInfo menu = LogicLayer.BLL.Functions.GetFirstMenu(menus, 1);
                    if (menu != null)
                    {
                        Global.DefaultUrl = menu.URL;
                    }
                    Tools.AlertAndRedirect("您没有权限访问该页面！", string.Format("{0}{1}", Global.UrlRoot(), Global.DefaultUrl));
                }
            }
        }
    }

}
