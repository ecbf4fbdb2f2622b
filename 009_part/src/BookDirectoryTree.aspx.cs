/*
 * Builds a tree of one book's directory entries for the document whose id comes encrypted in the
 * query string. Page_Load decodes the id. On the first load, LoadFunctions fetches every entry
 * with Flag 0 for that document, ordered by NodeCode, and adds a fixed root node. LoadFuncTree
 * then nests the entries under that root by matching each child's NodeCode to its parent's code
 * plus five characters.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using System.Collections;
using Common.Text;

public partial class FlexPaper_BookDirectoryTree : System.Web.UI.Page
{
    /// <summary>
    /// Decoded document id. It stays 0 when no id parameter is sent, and LoadFunctions then queries
    /// with 0.
    /// </summary>
    protected int _id;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
                // A value that fails to decode or parse leaves _id at 0, which the next check
                // rejects.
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
        IList<BookDirectoryInfo> lstFunctions = new List<BookDirectoryInfo>();
        lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<BookDirectoryInfo>(new BookDirectoryInfo(), int.MaxValue, string.Format(" Flag=0 and docid='{0}'  ", _id), " NodeCode ");

        
        // Root node linking to the list of top-level entries. The recursion hangs every loaded
        // entry below it.
        TreeNode tn = new TreeNode("目录（不显示在播放器中）");
        tn.NavigateUrl = "BookDirectoryList.aspx?id=" + _id.ToString();
        tvMenus.Nodes.Add(tn);

        LoadFuncTree(string.Empty, tn.ChildNodes, lstFunctions);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }
    /// <summary>
    /// 递归加载功能树状列表
    /// </summary>
    /// <param name="nodecode"></param>
    /// <param name="nodes"></param>
    /// <param name="list"></param>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookDirectoryInfo> list)
    {
        ArrayList li = new ArrayList();

        string code = nodecode;
        foreach (BookDirectoryInfo function in list)
        {
            // A child's code is its parent's code plus five characters, so the top level is every
            // code of length 5. For parent 00001, the code 0000100003 matches but 000010000300002
            // does not.
            if (nodecode == string.Empty && function.NodeCode.Length == 5)
            {
                li.Add(function);
            }
            if (nodecode != string.Empty)
                if (function.NodeCode.IndexOf(code) == 0 && function.NodeCode.Length == code.Length + 5)
                {
                    li.Add(function);
                }

        }

        if (li.Count != 0)
        {
            TreeNode tmpNode = null;
            foreach (BookDirectoryInfo function in li)
            {


                tmpNode = new TreeNode(function.Title);
                // Only codes shorter than 15 characters, the first two levels, get a link to
                // BookDirectoryList.aspx. Deeper entries show as plain text.
                if (function.NodeCode.Length < 15)
                {
                    tmpNode.NavigateUrl = "BookDirectoryList.aspx?fid=" + function.NodeCode + "&id=" + _id.ToString();
                }
                nodes.Add(tmpNode);
                // Each call rescans the whole list for its children. Siblings keep the NodeCode
                // order the query returned.
                LoadFuncTree(function.NodeCode, tmpNode.ChildNodes, list);

            }

        }
    }
}
