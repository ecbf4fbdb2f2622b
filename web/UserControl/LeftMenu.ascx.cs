/*
 * Builds the left menu for the logged-in user. LoadLeftMenu fetches the user's menu entries and
 * binds the first-level items (ParentID 1, sorted by OrderID) to rpFlexPaper. It also sets
 * _curFunc to the first second-level item whose URL or ExpandURL list matches the current path,
 * falling back to the first first-level item. For each bound row, rpSubMenu_ItemDataBound binds
 * that item's children to the nested rpThirdMenu from the functions field, which must already be
 * loaded. LoadLeftMenu runs on first load and again whenever CurFunc is set to a non-null value.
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

using LogicLayer.BLL;
using LogicLayer.Model;

using Common.Text;
using Common.DataOperation;


	
public partial class UserControl_LeftMenu : System.Web.UI.UserControl
{
    protected System.Collections.Generic.IList<LogicLayer.Model.FunctionsInfo> functions;

    protected string serverPath=string.Empty;
    private LogicLayer.Model.FunctionsInfo curFunc;
    /// <summary>
    /// Computed by LoadLeftMenu and kept apart from curFunc, which only holds what was assigned to
    /// CurFunc.
    /// </summary>
    public LogicLayer.Model.FunctionsInfo _curFunc;
    public LogicLayer.Model.FunctionsInfo CurFunc
    {
        get { return curFunc; }
        // Assigning a non-null value reloads and rebinds the whole menu.
        set 
        { 
        curFunc = value;
        if (value != null)
        {
            LoadLeftMenu();
        }
        }
    }
    protected int UserId
    {
        get
        {
            if (Global.LoginUser != null)
                return Global.LoginUser.ID;
            return 0;
        }
    }

    protected void LoadLeftMenu()
    {
        serverPath = Global.BackBaseUrl();

        //提挑出所有菜单数据到functions列表
        functions = LogicLayer.BLL.Functions.GetMenusByUserId(UserId);
        // With no data the repeater stays unbound.
        if (functions == null)
        {
            return;
        }

        IList<FunctionsInfo> firstList = new List<FunctionsInfo>();

        //获取一级菜单（父ID为1的菜单）到firstList功能列表
        IList<FunctionsInfo> fmenu = ListHelper.GetListItemByFieldValue(functions, "ParentID", 1);
        ListHelper.SortList<FunctionsInfo>(fmenu, "OrderID");

        foreach (FunctionsInfo info in fmenu)
        {
            firstList.Add(info);
        }

        // Null if the user has no first-level menus; otherwise the first one is the default.
        this._curFunc = fmenu.Count > 0 ? fmenu[0] : null;

        // Gives the lower-cased path relative to the site root; the query string is cut off on the
        // next line.
        string r = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");


        string urlstr = r.Split('?')[0];

        int isBreak = 0;
        foreach (FunctionsInfo info in fmenu)
        {
            IList<FunctionsInfo> secondList = ListHelper.GetListItemByFieldValue(functions, "ParentID", info.FunctionID);
            ListHelper.SortList<FunctionsInfo>(secondList, "OrderID");//一级的子列表===>所有二级列表；
            foreach (LogicLayer.Model.FunctionsInfo info2 in secondList)
            {
             
                // ExpandURL is wrapped in commas so whole entries match: ",a.aspx,b.aspx,"
                // contains ",b.aspx," but not ",a,".
                if (info2.URL.ToLower() == urlstr || ("," + (info2.ExpandURL ?? "").ToLower() + ",").IndexOf("," + urlstr + ",") > -1)
                {
                    this._curFunc = info2;
                  
                    // The flag also breaks the outer loop, so the first match in menu order wins.
                    isBreak = 1;
                    break;
                }

            }
            if (isBreak == 1)
            {
                break;
            }
        }
        this.rpFlexPaper.DataSource = firstList;
        this.rpFlexPaper.DataBind();
    }


    protected void Page_Load(object sender, EventArgs e)
    {
   
        if (!this.Page.IsPostBack)
        {
            LoadLeftMenu();
        }
    }

    protected void rpSubMenu_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator rows carry no FunctionsInfo, so only item rows get
        // submenus.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;
        FunctionsInfo fInfo = e.Item.DataItem as FunctionsInfo;
        IList<FunctionsInfo> menus = new List<FunctionsInfo>();
        // Reads the functions list filled by LoadLeftMenu instead of querying again.
        IList<FunctionsInfo> thirdMenus = ListHelper.GetListItemByFieldValue(functions, "ParentID", fInfo.FunctionID);
        ListHelper.SortList<FunctionsInfo>(thirdMenus, "OrderID");
        foreach (FunctionsInfo info in thirdMenus)
        {
            menus.Add(info);
        }
        Repeater rp = e.Item.FindControl("rpThirdMenu") as Repeater;
        // Rows whose template has no rpThirdMenu are left as they are.
        if (rp == null)
            return;
        rp.DataSource = menus;
        rp.DataBind();
    }
}
