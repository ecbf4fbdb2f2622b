/*
 * Shows the function menu as a TreeView and lets the root be renamed. LoadFunctions puts the first
 * node with parent 0 at the top and recursively adds children, starting from function 1. Each node
 * links to FunctionList.aspx with its ID passed through Encrypt.Encode and URL-encoded.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;

public partial class FuncRoleManage_FunctionTree : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
            LoadFunctions();
    }
    /// <summary>
    /// 加载功能树
    /// </summary>
    protected void LoadFunctions()
    {
        IList<FunctionsInfo> roots = Functions.GetFunctionsByParentId(0);
        if (roots == null || roots.Count == 0)
            return;

        // Only the first parent-0 row is shown, and children are always loaded from ID 1, the ID
        // its link also uses.
        txtRootName.Text = roots[0].FunctionName;
        TreeNode rootNode = new TreeNode(HttpUtility.HtmlEncode(roots[0].FunctionName));
        rootNode.NavigateUrl = "FunctionList.aspx?fid=" + HttpUtility.UrlEncode(Encrypt.Encode("1"));
        tvMenus.Nodes.Add(rootNode);
        LoadFuncTree(1, rootNode.ChildNodes);
        // Depth 1 opens the root only, so its direct children are visible.
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }

    /// <summary>
    /// Depth-first recursion that stops at a node with no children and builds the same nesting as
    /// the stored parent IDs.
    /// </summary>
    private void LoadFuncTree(int parentId, TreeNodeCollection nodes)
    {
        IList<FunctionsInfo> childs = Functions.GetFunctionsByParentId(parentId);
        if (childs == null || childs.Count == 0)
            return;
        TreeNode node = null;
        for (int i = 0; i < childs.Count; i++)
        {
            node = new TreeNode(HttpUtility.HtmlEncode(childs[i].FunctionName));
            node.NavigateUrl = "FunctionList.aspx?fid=" + HttpUtility.UrlEncode(Encrypt.Encode(childs[i].FunctionID.ToString()));
            nodes.Add(node);
            LoadFuncTree(childs[i].FunctionID, node.ChildNodes);
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string rootName = txtRootName.Text.Trim();
        if (string.IsNullOrEmpty(rootName))
        {
            Tools.Alert("请填写根节点名称！");
            txtRootName.Focus();
            return;
        }
        bool result = Functions.UpdateRoot(rootName);
        if (result)
        {
            Tools.Alert("修改成功！");
            // The tree is not rebuilt on postback, so the root text is updated in place.
            tvMenus.Nodes[0].Text = HttpUtility.HtmlEncode(rootName);
        }
        else
            Tools.Alert("修改失败！");
    }
}
