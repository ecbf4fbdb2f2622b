/*
 * Master page for signed-in user pages. Page_Init redirects guests to login, reads the f flag and
 * cid category code, logs the first non-postback visit and sets the stylesheet, and Page_Load
 * passes PermValidator1's current function to LeftMenu1. LoadFuncTree builds category TreeView
 * nodes from NodeCode prefixes, and getNavigation gathers breadcrumb names up the function
 * hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.DataOperation;
using Common.Web;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections;
using Common;

public partial class Master_Users : System.Web.UI.MasterPage
{

    int _flag = 0;
    protected string _cid = "";
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();


        // Session keeps the requested URL for return after login. Redirect with its default
        // overload ends the response, so guests stop here.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect("../Login.aspx");
        }


        #region
        // If int.Parse fails on f, the empty catch leaves _flag at its default 0.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {

            }

        }
        if (Request["cid"] != null)
        {
            try
            {
                _cid = Request["cid"].Trim();
            }
            catch
            {

            }

        }
        
        #endregion

        // Postbacks are not logged. The raw URL is truncated to 200 characters before it is stored
        // with the client IP.
        if(!Page.IsPostBack)
        {
            string IP = Common.Web.IP.GetIPAddress();
            string MenuName = Request.RawUrl;
            if (MenuName.Length > 200)
            {
                MenuName = MenuName.Substring(0, 200);
            }
            OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", MenuName, IP);
        }

        LiteralCss.Text = Global.SiteCss(); 

    }

    protected void LoadFunctions()
    {
       
    }

    /// <summary>
    /// Recursively adds child nodes whose NodeCode begins with nodecode and is exactly 5 characters
    /// longer, or the 5-character roots when nodecode is empty. Each node links to BookList with
    /// the current f and its own code as cid.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        ArrayList funcArrayList = new ArrayList();
        #region
        string Pnodecode = nodecode;

        foreach (BookCategoryInfo func in list)
        {
            if (nodecode == string.Empty && func.NodeCode.Length == 5)
            {
                funcArrayList.Add(func);
            }

            if (nodecode != string.Empty && func.NodeCode.IndexOf(Pnodecode) == 0 && func.NodeCode.Length == Pnodecode.Length + 5)//5是NodeCode 长度
            {
                funcArrayList.Add(func);
            }
        }
        #endregion
        if (funcArrayList.Count == 0)
        {
            return;
        }
        TreeNode node = null;
        foreach (BookCategoryInfo func in funcArrayList)
        {
            node = new TreeNode(func.Title);
            node.NavigateUrl = Global.UrlRoot() + "flexpaper/BookList.aspx?f=" + _flag + "&cid=" + func.NodeCode;
            // Since _cid starts with the codes of all its ancestors, the branch leading to the
            // current category opens and only the exact code is selected.
            if (_cid.IndexOf(func.NodeCode) == 0)
            {
                node.Expand();
            }
            if (_cid == func.NodeCode)
            {
                node.Selected = true;
            }

            nodes.Add(node);
            LoadFuncTree(func.NodeCode, node.ChildNodes, list);
        }
    }



    protected void Page_Load(object sender, EventArgs e)
    {

        LeftMenu1.CurFunc = PermValidator1.CurFunc;

    }

    /// <summary>
    /// Names are inserted at the front, so the list runs from the top toward curFunc. Recursion
    /// ends when a parent is missing or its ParentID is 0, and that parent's name is never added.
    /// </summary>
    protected void getNavigation(IList<FunctionsInfo> funcs, FunctionsInfo curFunc, ref ArrayList funcNames)
    {
        if (funcs == null || funcs.Count == 0 || curFunc == null)
        {
            return;
        }

        funcNames.Insert(0, curFunc.FunctionName);
        IList<FunctionsInfo> parentnodes = ListHelper.GetListItemByFieldValue<FunctionsInfo>(funcs, "FunctionID", curFunc.ParentID) ;
        if (parentnodes == null || parentnodes.Count == 0 || parentnodes[0].ParentID == 0)
        {
            return;
        }
        else
        {
            this.getNavigation(funcs, parentnodes[0], ref funcNames);
        }

    }





}
