/*
 * Frames signed-in user pages. Init sends guests to login, reads the f and cid query values, logs
 * the first request of each page and sets the site CSS. Load gives the permission control's
 * current function to the left menu. The category tree builder links to BookList.aspx using _flag
 * and _cid, which Page_Init sets, so it needs init to have run first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Generic;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common;
using Common.Web;
using Common.DataOperation;


/// <summary>
///Users 的母版页类。
///</summary>
public class Master_Users : System.Web.UI.MasterPage {
    
    /// <summary>
    ///LiteralCss 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
    
    /// <summary>
    ///Head 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;
    
    /// <summary>
    ///Head1 控件。
    ///</summary>
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    /// <summary>
    ///PermValidator1 控件。
    ///</summary>
    protected global::UserControl_PermValidator PermValidator1;
    
    /// <summary>
    ///Head3 控件。
    ///</summary>
    protected global::UserControl_Head Head3;
    
    /// <summary>
    ///LeftMenu1 控件。
    ///</summary>
    protected global::UserControl_LeftMenu LeftMenu1;
    
    /// <summary>
    ///hfMenuId 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.HiddenField hfMenuId;
    
    /// <summary>
    ///Content 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;
    
    /// <summary>
    ///LabelScript 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.Label LabelScript;
    
    /// <summary>
    ///form1 控件。
    ///</summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    ///Foot1 控件。
    ///</summary>
    protected global::UserControl_Foot Foot1;
    
    /// <summary>
    /// Value of the f query parameter; stays 0 when f is missing or cannot be parsed as an integer.
    /// </summary>
    private int _flag;
    
    /// <summary>
    ///Profile 属性。
    ///</summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    ///ApplicationInstance 属性。
    ///</summary>
    protected new global::System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    protected void Page_Init(object sender, EventArgs e) {
        Global.Init();
        // The one-argument Response.Redirect ends the response, so guests reach none of the later
        // steps; their requested URL is kept under currentUrl.
        if (Global.LoginUser.IsGuest) {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
        }
        if (Request["f"] != null) {
            try {
                _flag = int.Parse(Request["f"].Trim());
            } catch {
            }
        }
        if (Request["cid"] != null) {
            try {
                _cid = Request["cid"].Trim();
            } catch {
            }
        }
        // Postbacks are not logged. URLs longer than 120 characters are cut to that length before
        // OperateLog.Add.
        if (!Page.IsPostBack) {
            string ip = IP.GetIPAddress();
            string url = Request.RawUrl.ToString();
            if (url.Length > 120) {
                url = url.Substring(0, 120);
            }
            OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "后台访问", url, ip);
        }
        LiteralCss.Text = Global.SiteCss();
    }
    
    protected void LoadFunctions() {
    }
    
    /// <summary>
    /// Recursively turns a flat category list into tree nodes, where a child's NodeCode is its
    /// parent's code plus five characters. Roots are the five-character codes. For example, "00002"
    /// gets "0000200001" as a child, but not "00003" or "000020000100001".
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookCategoryInfo> list) {
        ArrayList children = new ArrayList();
        foreach (BookCategoryInfo category in list) {
            if (nodecode == string.Empty && category.NodeCode.Length == 5) {
                children.Add(category);
            }
            if (nodecode != string.Empty && category.NodeCode.IndexOf(nodecode) == 0 && category.NodeCode.Length == nodecode.Length + 5) {
                children.Add(category);
            }
        }
        foreach (BookCategoryInfo category in children) {
            TreeNode node = new TreeNode(category.Title);
            node.NavigateUrl = Global.UrlRoot() + "flexpaper/BookList.aspx?f=" + _flag.ToString() + "&cid=" + category.NodeCode;
            // A node is expanded when _cid starts with its code, so the whole path to the chosen
            // category opens; only the exact match is selected.
            if (_cid.IndexOf(category.NodeCode) == 0) {
                node.Expand();
            }
            if (_cid == category.NodeCode) {
                node.Selected = true;
            }
            nodes.Add(node);
            LoadFuncTree(category.NodeCode, node.ChildNodes, list);
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        LeftMenu1.CurFunc = PermValidator1.CurFunc;
    }
    
    /// <summary>
    /// Builds breadcrumb names from leaf to root by inserting each name at the front and following
    /// ParentID to the matching FunctionID. The walk stops at a missing parent or at one whose
    /// ParentID is 0, so for D under C under top-level B the list is C, D.
    /// </summary>
    protected void getNavigation(IList<FunctionsInfo> funcs, FunctionsInfo curFunc, ref ArrayList funcNames) {
        if (funcs == null || funcs.Count == 0 || curFunc == null) {
            return;
        }
        funcNames.Insert(0, curFunc.FunctionName);
        IList<FunctionsInfo> parents = ListHelper.GetListItemByFieldValue<FunctionsInfo>(funcs, "FunctionID", curFunc.ParentID);
        if (parents == null || parents.Count == 0 || parents[0].ParentID == 0) {
            return;
        }
        getNavigation(funcs, parents[0], ref funcNames);
    }
    
    /// <summary>
    /// Value of the cid query parameter, or empty when it is missing.
    /// </summary>
    protected string _cid = "";
}
