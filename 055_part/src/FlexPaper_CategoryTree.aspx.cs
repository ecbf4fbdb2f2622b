/*
 * Builds the topic-category tree under a fixed root that links to the category list. Categories
 * come from FlexPaper.GetBookGroupCategory and are nested by node code, with five characters per
 * level, just as in the directory tree. The submit handler removes the "BookGroupCategoryInfo"
 * entry from application state but does not rebuild the tree in the same call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class FlexPaper_CategoryTree : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadFunctions();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // This affects only shared application state; the TreeView already on the page keeps its
        // nodes.
        Context.Application.Remove("BookGroupCategoryInfo");
    }

    protected void LoadFunctions()
    {

        TreeNode tn = new TreeNode("专题分类");
        tn.NavigateUrl = "BookGroupCategoryList.aspx";
        tvMenus.Nodes.Add(tn);
        IList<BookGroupCategoryInfo> funcMenus = FlexPaper.GetBookGroupCategory(-1, false);
        // With no categories, only the root is shown, and the expand depth and display settings
        // below are skipped.
        if (funcMenus == null || funcMenus.Count == 0) { return; }
        //获取所有的菜单的树结构	

        LoadFuncTree(string.Empty, tn.ChildNodes, funcMenus);

        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;

    }

    /// <summary>
    /// Recursive nesting. Starting from an empty code it takes the 5-character codes. For a parent
    /// code it then takes the codes exactly five characters longer that begin with that parent.
    /// Each call walks the entire list again.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookGroupCategoryInfo> list)
    {
        System.Collections.ArrayList findedItems = new System.Collections.ArrayList();
        string nodecode2 = nodecode;
        foreach (BookGroupCategoryInfo item in list)
        {
            if (nodecode == string.Empty && item.NodeCode.Length == 5)
            {
                findedItems.Add(item);
                continue;
            }
            if (nodecode != string.Empty && item.NodeCode.IndexOf(nodecode2) == 0 && item.NodeCode.Length == nodecode2.Length + 5)
            {
                findedItems.Add(item);
                continue;
            }
        }
        TreeNode tn = null;
        if (findedItems.Count != 0)
        {
            tn = null;
            foreach (BookGroupCategoryInfo item in findedItems)
            {
                tn = new TreeNode(item.Title);

                // Codes shorter than 20 characters (levels one to three) link to the list filtered
                // by fid; a fourth-level node has no link.
                if (item.NodeCode.Length < 20)
                    tn.NavigateUrl = "BookGroupCategoryList.aspx?fid=" + item.NodeCode;
                nodes.Add(tn);
                LoadFuncTree(item.NodeCode, tn.ChildNodes, list);

            }

        }
    }
}
