using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer;
using LogicLayer.Model;
using Common;
using Common.Web;
using Common.DataOperation;


/// <summary>
///Reg 的母版页类。
///</summary>
public class Master_Reg : System.Web.UI.MasterPage {
    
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
    ///Head3 控件。
    ///</summary>
    protected global::UserControl_Head Head3;
    
    /// <summary>
    ///Top 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Top;
    
    /// <summary>
    ///AD2 控件。
    ///</summary>
    protected global::UserControl_AD AD2;
    
    /// <summary>
    ///Content 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;
    
    /// <summary>
    ///LabelScript 控件。
    ///</summary>
    protected global::System.Web.UI.WebControls.Label LabelScript;
    
    /// <summary>
    ///AD4 控件。
    ///</summary>
    protected global::UserControl_AD AD4;
    
    /// <summary>
    ///form1 控件。
    ///</summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    ///Foot1 控件。
    ///</summary>
    protected global::UserControl_Foot Foot1;
    
    /// <summary>
    ///AD1 控件。
    ///</summary>
    protected global::UserControl_AD AD1;
    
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
    /// Calls Global.Init here without a guest check, so this layout serves pages open to visitors
    /// who are not signed in.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e) {
        Global.Init();
    }
    
    /// <summary>
    /// The site stylesheet is written in Load, unlike the member layouts that write it in Init;
    /// either way it is set before render.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        LiteralCss.Text = Global.SiteCss();
    }
}
