/*
 * Back-office master page. Init sends guests to Login.aspx, reads the optional f and cid query
 * values, and logs the first load of each page. Load builds a breadcrumb by walking from
 * PermValidator1.CurFunc up the ParentID chain of the user's functions. LoadFuncTree turns a flat
 * category list into a TreeNode hierarchy using five-character code segments.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Common.DataOperation;

using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Web;

public partial class Master_Normal2 : System.Web.UI.MasterPage
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    protected Global ApplicationInstance
    {
        get { return ((Global)(Context.ApplicationInstance)); }
    }
    
    /// <summary>
    /// Holds the numeric f query value; it stays 0 if f is missing or is not an integer.
    /// </summary>
    private int _flag;
    protected string _cid = "";
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
        Global.IsAdminLegal();

        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
            // Response.Redirect(string) ends the response, so the rest of Init does not run for
            // guests.
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
        }
        

        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }

        if (Request["cid"] != null)
        {
            try
            {
                _cid = Request["cid"].Trim();
            }
            catch { }
        }

        if (!Page.IsPostBack)
        {
            string ip = IP.GetIPAddress();
            string operatedetail = Request.RawUrl.ToString();
            if (operatedetail.Length > 120)
            {
                operatedetail = operatedetail.Substring(0, 120);
            }
            OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", operatedetail, ip);
        }
        LiteralCss.Text = Global.SiteCss();
    }

    protected void LoadFunctions()
    {
       
    }

    private void LoadFuncTree(string nodecode, System.Web.UI.WebControls.TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        System.Collections.ArrayList ary = new System.Collections.ArrayList();
        string pnode = nodecode;
        foreach (BookCategoryInfo func in list)
        {
            // Top-level categories have five-character codes, and a child's code is its parent's
            // code plus five characters; for example, parent "00001" has child "0000100003".
            if (nodecode == string.Empty && func.NodeCode.Length == 5)
            {
                ary.Add(func);
            }
            if (nodecode != string.Empty && func.NodeCode.IndexOf(pnode) == 0 && func.NodeCode.Length == pnode.Length + 5)
            {
                ary.Add(func);
            }
        }

        if (ary.Count == 0) return;

        TreeNode node = null;
        foreach (BookCategoryInfo func in ary)
        {
            node = new TreeNode(func.Title);
            node.NavigateUrl = Global.UrlRoot() + "flexpaper/BookList.aspx?f=" + _flag + "&cid=" + func.NodeCode;

            // If cid starts with this node's code, the selected category is this node or lies
            // beneath it, so the node is expanded.
            if (_cid.IndexOf(func.NodeCode) == 0)
            {
                node.Expand();
            }
            if (_cid == func.NodeCode)
            {
                node.Selected = true;
            }

            nodes.Add(node);
            // Recursing with the node's own code makes depth follow code length, and the whole
            // list is scanned again at every level.
            LoadFuncTree(func.NodeCode, node.ChildNodes, list);
        }

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LeftMenu1.CurFunc = PermValidator1.CurFunc;

        System.Collections.ArrayList funcNames = new System.Collections.ArrayList();
        getNavigation(PermValidator1.UserFunctions, PermValidator1.CurFunc, ref funcNames);
        // funcNames is already ordered root first, because getNavigation inserts each name at
        // index 0.
        Navigation1.FullFunctionName = string.Join(" <span style=' font-family:宋体'>></span> ", funcNames.ToArray("".GetType()) as string[]);
    }

    protected void getNavigation(IList<FunctionsInfo> funcs, FunctionsInfo curFunc, ref System.Collections.ArrayList funcNames)
    {
        if (funcs == null || funcs.Count == 0 || curFunc == null) return;

        funcNames.Insert(0, curFunc.FunctionName);
        IList<FunctionsInfo> list = ListHelper.GetListItemByFieldValue(funcs, "FunctionID", curFunc.ParentID);

        // Stops before adding a parent whose ParentID is 0. For example, with C under B, B under A
        // and A under 0, the result is "B > C".
        if (list == null || list.Count == 0 || list[0].ParentID == 0) return;

        getNavigation(funcs, list[0], ref funcNames);
    }
}
