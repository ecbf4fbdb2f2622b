/*
 * Builds an admin navigation tree of book categories whose hierarchy is encoded in NodeCode, each
 * level adding five characters to its parent's code. Page_Load builds the tree only on first load,
 * under a fixed root that links to the category list. The submit button removes the
 * "BookCategoryInfo" entry from Application state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using HostControler;
using Common.Text;

using LogicLayer.BLL;
using LogicLayer;
using LogicLayer.Model;

/// <summary>
/// 功能描述:书库分类
/// </summary>
public partial class FlexPaper_CategoryTree : System.Web.UI.Page
{
    #region Event

    protected void Page_Load(object sender, EventArgs e)
    {
        // Called on every request, postbacks included, before any tree building or cache removal.
        Global.IsAdminLegal_Nav();
         
        if (!IsPostBack)
        {
            LoadFunctions();
        }
         
    }

    /// <summary>
    /// 删除缓存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        HttpContext.Current.Application.Remove("BookCategoryInfo");
        
    }
    
    #endregion

   
    #region Method

    /// <summary>
    /// 加载菜单
    /// </summary>
    protected void LoadFunctions()
    {
        TreeNode node = new TreeNode("资源分类");
        node.NavigateUrl = "CategoryList.aspx";
        tvMenus.Nodes.Add(node);

        IList<BookCategoryInfo> list ;
        list = LogicLayer.BLL.FlexPaper.GetBookCategory(-1, false);
        if (list == null || list.Count == 0)
        {
            return;
        }

        // An empty code starts the recursion at the roots, whose NodeCode is exactly five
        // characters long.
        LoadFuncTree(string.Empty, node.ChildNodes, list);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;   
        
    }

    /// <summary>
    /// Adds each category whose code is nodecode plus exactly five characters, then recurses into
    /// it. For example, parent "00001" picks "0000100002" but not "000010000200003", which is added
    /// one level deeper. Every call rescans the whole list.
    /// </summary>
    private void LoadFuncTree(string nodecode,TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        ArrayList tempList = new ArrayList();
        string _Parentcode = nodecode;
        foreach (BookCategoryInfo temp1 in list)
        {

            if (nodecode == string.Empty && temp1.NodeCode.Length == 5)
            {
                tempList.Add(temp1);
            }

            if (nodecode != string.Empty && temp1.NodeCode.IndexOf(_Parentcode) == 0 && temp1.NodeCode.Length == (_Parentcode.Length + 5))
            {
                tempList.Add(temp1);
            }
            
        }

        if (tempList.Count == 0)
        {

            return;
        }

        TreeNode tNode = null;
        foreach (BookCategoryInfo temp2 in tempList)
        {

            tNode = new TreeNode(temp2.Title);

            // Codes of 20 or more characters, meaning the fourth level and deeper, get no link and
            // render as plain text.
            if (temp2.NodeCode.Length < 20)
            {
                tNode.NavigateUrl = "CategoryList.aspx?fid=" + temp2.NodeCode;
            }
            nodes.Add(tNode);

               LoadFuncTree(temp2.NodeCode, tNode.ChildNodes, list);

        }

    }



    #endregion
}
