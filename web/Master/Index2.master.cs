using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer;
using LogicLayer.Model;
using Common;
using Common.Web;
using Common.DataOperation;


///<summary>
///Index2 的母版页类。
///</summary>
public class Master_Index2 : PageBase {
    
    /// <summary>
    ///LiteralCss 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.Literal LiteralCss;
    
    /// <summary>
    ///Head 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;
    
    /// <summary>
    ///ContentPlaceHolder1 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    
    /// <summary>
    ///Head1 控件。
    ///</summary>
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    /// <summary>
    ///Head3 控件。
    ///</summary>
    protected global::UserControl_Head Head3;
    
    /// <summary>
    ///Content 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;
    
    /// <summary>
    ///AD4 控件。
    ///</summary>
    protected global::UserControl_AD AD4;
    
    /// <summary>
    ///Foot1 控件。
    ///</summary>
    protected global::UserControl_Foot Foot1;
    
    /// <summary>
    ///AD1 控件。
    ///</summary>
    protected global::UserControl_AD AD1;

    protected void Page_Init(object sender, EventArgs e) {
        // Takes the request path relative to the site root, lower-cased on both sides so that case
        // differences in the host or path do not stop the prefix from being removed.
        string relativeUrl = Request.Url.AbsoluteUri.ToLower().Replace(Global.UrlRoot().ToLower(), "");
        // Drops the query string, so "book/list.aspx?id=3" is stored as "book/list.aspx" under
        // "currentTopUrl".
        string path = relativeUrl.Split('?')[0];
        Session["currentTopUrl"] = path;
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        LiteralCss.Text = Global.SiteCss();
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
}
