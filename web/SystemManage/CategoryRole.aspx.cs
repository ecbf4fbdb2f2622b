/*
 * Edits which book categories each user with RoleID 9 may access. Choosing a user in
 * DropDownListType1 loads that user's BookCategory string, a semicolon-separated list of category
 * NodeCodes, into _categorylist. It then rebuilds tvMenus as a check-box tree under a root node 全部
 * with value 0. Category nesting comes from NodeCode, where each level adds five characters to its
 * parent's code. btnEdit_Click walks the tree and writes the checked codes back to the selected
 * user.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;

/// <summary>
/// 分类页面逻辑类
/// </summary>
public partial class SystemManage_CategoryRole : System.Web.UI.Page
{
    protected string adVipPicType = "1";
    protected string _type = "0";
    protected string _categorylist = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
        {
            IList<UsersInfo> uib = new List<UsersInfo>();
            // Only users with Flag=0 and RoleID 9, ordered by user name.
            uib = HostControler.BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), int.MaxValue, string.Format(" Flag=0  and RoleID = 9  "), " username asc ");

            DropDownListType1.DataSource = uib;
            DropDownListType1.DataTextField = "UserName";
            DropDownListType1.DataValueField = "ID";
            DropDownListType1.DataBind();
            // Calls the change handler directly so the first user's tree shows on first load; with
            // no users the tree is never built.
            if (DropDownListType1.Items.Count > 0)
                DropDownListType1_SelectedIndexChanged(DropDownListType1, EventArgs.Empty);
        }
    }


    /// <summary>
    /// 加载菜单
    /// </summary>
    protected void LoadFunctions()
    {
        tvMenus.Nodes.Clear();
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
        tvMenus.ShowCheckBoxes = TreeNodeTypes.All;
        TreeNode node = new TreeNode("全部", "0");
        // ;0; in the list stands for all categories, so the root and every node below it are
        // checked.
        if (_categorylist.IndexOf(";0;") > -1)
            node.Checked = true;
        node.SelectAction = TreeNodeSelectAction.Expand;
        node.ExpandAll();
        node.NavigateUrl = "";
        tvMenus.Nodes.Add(node);

        IList<BookCategoryInfo> funcs = LogicLayer.BLL.FlexPaper.GetBookCategory(-1, false);

        // With no categories the tree holds only the root.
        if (funcs == null || funcs.Count == 0)
        {
            return;
        }
        LoadFuncTree(string.Empty, node.ChildNodes, funcs);
    }
    //查询出一级菜单
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        ArrayList arraylist = new ArrayList();
        string code = nodecode;
        //查询一级菜单
        foreach (BookCategoryInfo menus in list)
        {
            // Top-level codes are 5 characters long; a child must start with the parent code and
            // be exactly 5 characters longer, so under 00001 the code 0000100003 matches but
            // 000010000300002 does not.
            if (nodecode == string.Empty && menus.NodeCode.Length == 5)
            {

                arraylist.Add(menus);
            }
            if (nodecode != string.Empty && menus.NodeCode.IndexOf(code) == 0 && menus.NodeCode.Length == code.Length + 5)
            {
                arraylist.Add(menus);
            }

        }
        if (arraylist.Count != 0)
        {

            TreeNode tn = null;
            foreach (BookCategoryInfo menu in arraylist)
            {

                tn = new TreeNode(menu.Title, menu.NodeCode);
                if (_categorylist.IndexOf(";0;") > -1 || _categorylist.IndexOf(";" + menu.NodeCode + ";") > -1)
                    tn.Checked = true;
                tn.SelectAction = TreeNodeSelectAction.Expand;
                nodes.Add(tn);
                // Recurses with the child's code, rescanning the whole flat list at each level.
                LoadFuncTree(menu.NodeCode, tn.ChildNodes, list);
            }
        }
    }

    /// <summary>
    /// A checked node adds its code and stops descending, so only the top-most checked node of a
    /// branch is saved; a checked parent 00001 with a checked child 0000100002 stores just 00001;.
    /// </summary>
    private void GetFuncTree(TreeNode pnode)
    {
        //如果选中

        if (pnode.Checked)
        {
            HiddenCateList.Value += pnode.Value + ";";
        }
        else
            foreach (TreeNode tn in pnode.ChildNodes)
                GetFuncTree(tn);
    }

    /// <summary>
    /// 编辑
    /// </summary>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        // A checked root saves only 0;, which the loader reads as all categories.
        if (tvMenus.Nodes[0].Checked)
            HiddenCateList.Value = tvMenus.Nodes[0].Value + ";";
        else
        {
            HiddenCateList.Value = "";
            foreach (TreeNode tn in tvMenus.Nodes[0].ChildNodes)
                GetFuncTree(tn);
        }
        UsersInfo u = new UsersInfo();
        u.ID = int.Parse(DropDownListType1.SelectedValue);
        // Codes are stored without a leading semicolon; DropDownListType1_SelectedIndexChanged
        // adds it when reading back.
        u.BookCategory = HiddenCateList.Value;
        // Update receives an object with only ID and BookCategory set.
        bool boolResult = HostControler.BaseDalControl.Update<UsersInfo>(u);
        if(boolResult)
            Common.Text.Tools.Alert("保存权限成功！");
        else
        {
            Common.Text.Tools.Alert("保存权限失败！");
        }
    }

    protected void DropDownListType1_SelectedIndexChanged(object sender, EventArgs e)
    {
        UsersInfo u = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(int.Parse(DropDownListType1.SelectedValue));
        if (u != null)
        {
            // The leading semicolon lets the first code also match as ;code;, so stored
            // 00001;00003; becomes ;00001;00003;. A null value gives just ;, which checks nothing.
            _categorylist = ";" + Server.HtmlDecode(u.BookCategory ?? "");
            LoadFunctions();
        }
    }
}
