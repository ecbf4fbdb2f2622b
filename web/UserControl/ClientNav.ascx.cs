/*
 * Renders a breadcrumb for the client page whose function ID is in FuncID. NavStr walks up from
 * that function through the ParentID links, builds one anchor per level in navFormat, and joins
 * them root-first with " » ". FuncID and CssClass live in ViewState, so values the host page sets
 * persist across postbacks. The breadcrumb is written to litNav only on the first load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LogicLayer.BLL;
using LogicLayer.Model;

using Common.Text;
using Common.DataOperation;

public partial class UserControl_ClientNav : System.Web.UI.UserControl
{
    string navFormat = "<a href='{0}' title='{1}' class='{2}'>{3}</a>";
    public int FuncID
    {
        get
        {
            int funcId = 0;
            // A missing or non-numeric ViewState value gives 0.
            int.TryParse(ViewState["CurPageFuncID"] + "", out funcId);
            return funcId;
        }
        set
        {
            ViewState["CurPageFuncID"] = value;
        }
    }
    public string CssClass
    {
        get
        {
            return ViewState["CurNavBarCssClass"] + "";
        }
        set
        {
            ViewState["CurNavBarCssClass"] = value;
        }
    }
    protected string NavStr//导航条字符串
    {
        get
        {
            IList<ClientFunctionInfo> funcs = ClientFunction.GetAllFuncs();//缓存功能列表
            ArrayList arr = new ArrayList();
            getNavStr(funcs, this.FuncID, ref arr);//生成导航条数据

            // The ArrayList holds only strings, so it converts to string[] for string.Join.
            return string.Join(" &raquo; ", arr.ToArray(typeof(string)) as string[]);
        }
    }

    /// <summary>
    /// Recurses upward, inserting each found level at the front before visiting its parent, and
    /// stops at the first ID not in the list. For page 7 under 3 under 1, the result is [1, 3, 7].
    /// </summary>
    private void getNavStr(IList<ClientFunctionInfo> sList, int funcId, ref ArrayList arr)
    {
        IList<ClientFunctionInfo> ls = ListHelper.GetListItemByFieldValue(sList, "ID", funcId);

        if (ls.Count == 0)
        {
            return;//没找到，直接返回
        }

        string tmp = string.Format(navFormat, ls[0].Url, ls[0].Description, this.CssClass,ls[0].Name);
        arr.Insert(0, tmp);
        getNavStr(sList, ls[0].ParentID, ref arr);//递归===================>>>>>>
    }
    protected void Page_Load(object sender, EventArgs e)
    {
     
        if (!this.IsPostBack)
        {
            this.litNav.Text = this.NavStr;
        }
    }
}
