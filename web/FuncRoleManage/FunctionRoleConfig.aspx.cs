/*
 * Assigns menu functions to one role, taken from the "rid" query value passed through
 * Encrypt.Decode. On the first load, LoadRolePerm puts the role's function IDs into the fids field
 * and the loadFuncIds hidden field, then binds the children of function 1 to dlstConfig.
 * dlstConfig_ItemDataBound writes a check box for each module, and getNodeHTML nests tables of
 * check boxes for all descendants, checking those found in fids. Each check box uses the
 * FunctionID as its id and name, so btnSubmit_Click finds a ticked node by
 * Request.Form[FunctionID] and sends links for leaf nodes only to FunctionRole.Authorization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.ControlOperation;

public partial class FuncRoleManage_FunctionRoleConfig : System.Web.UI.Page
{
    protected int RoleID;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        // An unparsable or missing value leaves RoleID at 0, which triggers the redirect below.
        int.TryParse(Encrypt.Decode(Request.QueryString["rid"]), out RoleID);
        if (RoleID == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "FunctionRoleList.aspx");
            return;
        }
        if (!IsPostBack)
        {
            RoleInfo role = Role.GetRoleById(RoleID);
            if (role != null)
                litRoleName.Text = role.RoleName;

            LoadRolePerm();
        }
    }

    /// <summary>
    /// 加载角色权限
    /// </summary>
    protected void LoadRolePerm()
    {
        fids = Functions.GetFunctionsByRoleId(RoleID);
        if (fids != null && fids.Count > 0)
        {
            // The IDs are converted to a string array and joined, e.g. "3,7,12", for use by the
            // page's script.
            loadFuncIds.Value = string.Join(",", fids.ToArray("".GetType()) as string[]);
        }
        IList<FunctionsInfo> modules = Functions.GetFunctionsByParentId(1);
        dlstConfig.DataSource = modules;
        dlstConfig.DataBind();
    }

    /// <summary>
    /// 如果是系统管理员，则全选，否则根据权限设置的进行加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void dlstConfig_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Header, footer and separator items have no DataItem to render, so only data items are
        // processed.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;

        FunctionsInfo rootModule = e.Item.DataItem as FunctionsInfo;
        //父级节点
        Literal litFirstCheck = e.Item.FindControl("litFirstCheck") as Literal;
        Literal litCurChild = e.Item.FindControl("litCurChild") as Literal;
        if (rootModule != null && litFirstCheck != null && litCurChild != null)
        {
            // fids holds strings, so the ID is compared as text.
            if (fids != null && fids.Contains(rootModule.FunctionID.ToString()))
                litFirstCheck.Text = string.Format("<input id=\"{0}\" name=\"{0}\" type=\"checkbox\" checked=\"checked\" onclick=\"selectChkBox(this);\" />", rootModule.FunctionID);
            else
                litFirstCheck.Text = string.Format("<input id=\"{0}\" name=\"{0}\" type=\"checkbox\" onclick=\"selectChkBox(this);\" />", rootModule.FunctionID);
            StringBuilder sb = new StringBuilder();
            getNodeHTML(rootModule, ref sb);
            litCurChild.Text = sb.ToString();
        }
    }

    /// <summary>
    /// 生成某节点的所有子节点的功能菜单列表
    /// <param name="curFunction">父节点</param>
    /// </summary>
    ArrayList fids;
    /// <summary>
    /// Recursive: for each child it writes a row with a check box and the HTML-encoded name, then
    /// nests that child's own table in the same cell. Depth therefore shows as nesting, and
    /// recursion stops at nodes without children.
    /// </summary>
    private void getNodeHTML(FunctionsInfo curFunction, ref StringBuilder sb)
    {
        IList<FunctionsInfo> firstChilds = Functions.GetFunctionsByParentId(curFunction.FunctionID);
        if (firstChilds == null || firstChilds.Count == 0)
            return;
        sb.Append("<table border='0' cellpadding='0' cellspacing='0'><tbody>");
        string paddingLeft = "5", paddingTop = "13";
        for (int i = 0; i < firstChilds.Count; i++)
        {
            if (fids != null && fids.Contains(firstChilds[i].FunctionID.ToString()))
            {
                sb.Append(string.Format(@"<tr><td valign='top' style='padding-left:{0}px;padding-right:3px;*padding-right:1px;padding-top:{1}px;*padding-top:0px;'>
                    <input id='{2}' name='{2}' type='checkbox' checked='checked' onclick='selectChkBox(this);' /></td><td valign='top'style='padding-top:5px;'>{3}<br />", paddingTop, paddingLeft, firstChilds[i].FunctionID, HttpUtility.HtmlEncode(firstChilds[i].FunctionName)));
            }
            else
                sb.Append(string.Format(@"<tr><td valign='top' style='padding-left:{0}px;padding-right:3px;*padding-right:1px;padding-top:{1}px;*padding-top:0px;'>
                    <input id='{2}' name='{2}' type='checkbox' onclick='selectChkBox(this);' /></td><td valign='top'style='padding-top:5px;'>{3}<br />", paddingTop, paddingLeft, firstChilds[i].FunctionID, HttpUtility.HtmlEncode(firstChilds[i].FunctionName)));
            getNodeHTML(firstChilds[i], ref sb);
            sb.Append("</td></tr>");
        }
        sb.Append("</tbody></table>");
    }

    /// <summary>
    /// 赋予权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Only leaf nodes are checked against the posted form; a ticked module or branch check box
        // is not stored by itself.
        IList<FunctionsInfo> nodes = Functions.GetAllLeafNodes();
        IList<FunctionRoleInfo> list = new List<FunctionRoleInfo>();
        FunctionRoleInfo rolePerm = null;
        for (int i = 0; i < nodes.Count; i++)
        {
            // Browsers post only ticked check boxes, so a null form value means the box was
            // unticked.
            if (Request.Form[nodes[i].FunctionID.ToString()] != null)//如果页面返回结果不为空，则表明此节点已选中
            {
                rolePerm = new FunctionRoleInfo();
                rolePerm.FunctionID = nodes[i].FunctionID;
                rolePerm.RoleID = RoleID;
                list.Add(rolePerm);
            }
        }
        // The list holds the full selection for this role and is empty when nothing is ticked.
        bool result = FunctionRole.Authorization(list);
        if (result)
        {
            Tools.AlertAndRedirect("角色权限分配成功！", "FunctionRoleList.aspx");
            //更新主菜单配置文件
            Functions.UpdateUserMenu();
        }
        else
            Tools.Alert("角色权限分配失败！");
    }

    /// <summary>
    /// 返回角色权限列表
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnGoBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("FunctionRoleList.aspx");
    }
}
