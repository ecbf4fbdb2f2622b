/*
 * Shows one document's directory entries as a tree. Page_Load decodes the document id from the
 * query string. LoadFunctions loads every active entry for that document, ordered by NodeCode,
 * under a fixed root node that links to the list page. LoadFuncTree then attaches the entries
 * level by level through their NodeCode prefixes.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using Common;
using Common.Text;
using Common.Web;
using HostControler;


public partial class FlexPaper_BookDirectoryTree : System.Web.UI.Page
{
    /// <summary>
    /// With no "id" in the request this stays 0, and the tree is built from entries whose docid is
    /// 0.
    /// </summary>
    protected int _id = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {

            // The id arrives encoded; a value that fails to decode or parse leaves _id at 0 and
            // redirects.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookList.aspx");
                return;
            }

        }

        if (!IsPostBack)
        {
            LoadFunctions();
        }
    }
    protected void LoadFunctions()
    {
        IList<BookDirectoryInfo> list = new List<BookDirectoryInfo>();
        //获取所有的菜单的树结构	
        list = BaseDalControl.GetTopListByCondition<BookDirectoryInfo>(new BookDirectoryInfo(), int.MaxValue, string.Format(" Flag=0 and docid='{0}'  ", _id), " NodeCode ");
        // The root node always exists, even when the document has no entries.
        TreeNode tn = new TreeNode("目录（不显示在播放器中）");
        tn.NavigateUrl = "BookDirectoryList.aspx?id=" + this._id;
        tvMenus.Nodes.Add(tn);
        // An empty code starts the recursion at the top level.
        LoadFuncTree(string.Empty, tn.ChildNodes, list);

        // Only the root level starts expanded, so top-level entries are visible and deeper ones
        // stay collapsed.
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;

    }

    /// <summary>
    /// Each call scans the whole list, so n entries cost about n full scans. For example, under
    /// "00001" the call finds "0000100002" (length 10) but not "000010000200003", which is found
    /// one level deeper.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookDirectoryInfo> list)
    {
        System.Collections.ArrayList findedItems = new System.Collections.ArrayList();
        string nodecode2 = nodecode;
        foreach (BookDirectoryInfo item in list)
        {
            // Same five-character-per-level rule as the category tree: empty nodecode picks
            // top-level entries, otherwise children exactly five characters longer.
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
            foreach (BookDirectoryInfo item in findedItems)
            {
                tn = new TreeNode(item.Title);

                // Only the first two levels (codes under fifteen characters) link to the list
                // page, which also carries the document id.
                if (item.NodeCode.Length < 15)
                    tn.NavigateUrl = "BookDirectoryList.aspx?fid=" + item.NodeCode + "&id=" + this._id;

                nodes.Add(tn);
                // The recursion stops at an entry that has no longer codes under its prefix.
                LoadFuncTree(item.NodeCode, tn.ChildNodes, list);

            }

        }
    }

}
