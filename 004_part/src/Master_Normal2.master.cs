/*
 * Master page for signed-in back-office pages. Page_Init sends guests to login, reads the f flag
 * and cid category code, logs the first non-postback visit and sets the stylesheet. Page_Load
 * hands PermValidator1's current function to LeftMenu1 and builds Navigation1's breadcrumb through
 * the recursive getNavigation. LoadFuncTree turns a flat category list into TreeView nodes and
 * uses _flag and _cid for their links, expansion and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.DataOperation;
using Common.Web;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections;
using Common;

public partial class Master_Normal2 : System.Web.UI.MasterPage
{

    int _flag = 0;
    protected string _cid = "";
    protected void Page_Init(object sender, EventArgs e)
    {
        Global.Init();
        // The raw URL is kept in session so login can return to it. The default Redirect overload
        // ends the response, so guests never reach the code below.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect("../Login.aspx");
        }

        #region
        // A non-numeric or overflowing f makes int.Parse throw; the empty catch then leaves _flag
        // at 0.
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



        // Only the first GET is logged, not each postback, with the raw URL cut to 200 characters.
        if (!Page.IsPostBack)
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
    /// Builds one tree level per call: each level's NodeCode adds 5 characters to its parent's, and
    /// an empty nodecode selects the 5-character roots. For example, under "00001" it picks
    /// "0000100002" but not "000010000200003". The whole list is scanned again for every node.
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
            // A prefix match expands every ancestor of the current category as well as the
            // category itself; only an exact match is selected.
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

        // Breadcrumb names are gathered from the current function upward and joined with a ">"
        // separator.
        LeftMenu1.CurFunc = PermValidator1.CurFunc;


        ArrayList funcNames = new ArrayList();
        getNavigation(PermValidator1.UserFunctions, PermValidator1.CurFunc, ref funcNames);

        Navigation1.FullFunctionName = string.Join(" <span style=' font-family:宋体'>></span> ", funcNames.ToArray("".GetType()) as string[]);



    }

    /// <summary>
    /// Prepends curFunc's name and recurses to the parent found by FunctionID == ParentID. It stops
    /// at a missing parent or one whose ParentID is 0, so that top node is left out. For A
    /// (ParentID 0) &gt; B &gt; C, starting at C gives [B, C].
    /// </summary>
    protected void getNavigation(IList<FunctionsInfo> funcs, FunctionsInfo curFunc, ref ArrayList funcNames)
    {
        if (funcs == null || funcs.Count == 0 || curFunc == null)
        {
            return;
        }

        funcNames.Insert(0, curFunc.FunctionName);
        IList<FunctionsInfo> parentnodes = ListHelper.GetListItemByFieldValue<FunctionsInfo>(funcs, "FunctionID", curFunc.ParentID);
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
