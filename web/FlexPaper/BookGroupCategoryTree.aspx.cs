/*
 * Builds a navigation tree of book group categories when the page is first loaded. A fixed root
 * node links to the category list. LoadFuncTree then adds child nodes recursively, using category
 * node codes that grow by five characters per level. The submit handler only removes the
 * "BookGroupCategoryInfo" entry from application state.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.Collections.Generic;
using LogicLayer;
using LogicLayer.Model;
using Common.Text;

public partial class FlexPaper_BookGroupCategoryTree : System.Web.UI.Page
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
        HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
    }

    protected void LoadFunctions()
    {
        TreeNode myNode = new TreeNode("专题分类");
        myNode.NavigateUrl = "BookGroupCategoryList.aspx";
        tvMenus.Nodes.Add(myNode);

        //获取分类
        IList<BookGroupCategoryInfo> categories = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1,false);

        // With no categories only the root node is shown, and the expand, image and line settings
        // below are not applied.
        if (categories == null || categories.Count == 0)
        { return; }
        // An empty prefix starts at the top level. For example, code "00001" is a top-level node
        // and "0000100002" is its child.
        LoadFuncTree(string.Empty, myNode.ChildNodes, categories);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;

    }
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookGroupCategoryInfo> list)
    {
        ArrayList functionbyparent = new ArrayList();
        string prefix = nodecode;
        
        foreach (BookGroupCategoryInfo func in list)
        {
            // Top-level categories are exactly the codes five characters long.
            if (nodecode == string.Empty && func.NodeCode.Length == 5)
            {//获取主功能
                functionbyparent.Add(func);
            }

            // A child must start with its parent's code and be exactly five characters longer, so
            // grandchildren are not picked up at this level.
            if (nodecode != string.Empty && func.NodeCode.IndexOf(prefix) == 0
                && func.NodeCode.Length == prefix.Length + 5)
                functionbyparent.Add(func);
        }

        // The recursion ends here, at any node whose code has no longer codes under it.
        if (functionbyparent.Count == 0) return;

        TreeNode myNode = null;
        foreach (BookGroupCategoryInfo func in functionbyparent)
        {
            myNode = new TreeNode(func.Title);
            // Codes shorter than 20 characters, which are the first three levels, link to the list
            // filtered by fid. Deeper nodes show as plain text.
            if (func.NodeCode.Length < 20)
            {
                myNode.NavigateUrl = "BookGroupCategoryList.aspx?fid=" + func.NodeCode;
            }
            nodes.Add(myNode);
            // Each recursive call scans the whole list again, with this node's code as the new
            // prefix.
            LoadFuncTree(func.NodeCode, myNode.ChildNodes, list);
        }
    }
}
