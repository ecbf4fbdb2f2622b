/*
 * Frames back-office pages: during init it checks the admin login, sends guests to login, reads
 * the f and cid query values, logs the first request of each page and sets the site CSS. On load
 * it passes the permission control's current function to the left menu and builds the navigation
 * breadcrumb by walking up function parents. The category tree builder reads _flag and _cid, which
 * Page_Init fills, so it only sees request values once init has run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common;
using Common.Web;
using Common.DataOperation;
using System.Collections.Generic;


/// <summary>
///Normal2 的母版页类。
///</summary>
public class Master_Normal2 : System.Web.UI.MasterPage {
    
    /// <summary>
    /// Value of the f query parameter, kept as 0 when f is missing or not an integer; every
    /// category link carries it.
    /// </summary>
    private int _flag;
    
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
    ///Navigation1 控件。
    ///</summary>
    protected global::UserControl_Navigation Navigation1;
    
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
    
    protected void Page_Init(object sender, EventArgs e) {
        Global.Init();
        Global.IsAdminLegal();
        // Guests are redirected to Login.aspx with the requested URL saved under currentUrl; the
        // one-argument Response.Redirect ends the response, so the steps below do not run for
        // them.
        if (Global.LoginUser.IsGuest) {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
        }
        // A non-numeric f makes int.Parse throw, and the empty catch leaves _flag at 0.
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
        // Only the first request of a page is logged, not its postbacks, and the URL is cut to its
        // first 120 characters.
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
    /// Builds a TreeNode hierarchy from a flat list in which each level adds five characters to
    /// NodeCode. An empty nodecode picks the five-character roots. With nodecode "00001",
    /// "0000100003" is a child but "000010000300007" is not; that code is only reached when the
    /// recursion runs with "0000100003".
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
            // Every node on the path to the chosen category is expanded because _cid starts with
            // its code; only the exact match is selected.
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
        ArrayList funcNames = new ArrayList();
        getNavigation(PermValidator1.UserFunctions, PermValidator1.CurFunc, ref funcNames);
        Navigation1.FullFunctionName = string.Join(" <span style=' font-family:宋体'>></span> ", (string[])funcNames.ToArray(typeof(string)));
    }
    
    /// <summary>
    /// Prepends the current function's name, finds its parent by matching ParentID to FunctionID,
    /// and recurses. It stops when no parent is found or the parent's ParentID is 0, so the
    /// top-level function is left out: for C under B under top-level A, the result is B, C.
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
    
    /// <summary>
    /// Value of the cid query parameter, empty when it is absent.
    /// </summary>
    protected string _cid = "";
}
