/*
 * Maintains the book category tree one level at a time. The fid query value picks the level, and
 * its direct children are listed in an editable repeater where rows can be renamed, resequenced,
 * moved under another parent or deleted, and new children can be added. Each NodeCode is the
 * parent's code followed by a 5-character segment, so depth is NodeCode.Length / 5 and every
 * descendant starts with its ancestor's code. LoadFunctionsByParentId keeps the full list in
 * ViewState, and row binding and GetNodeCode read it back on later postbacks. After each change
 * the Application caches are removed and the list is reloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Common.ControlOperation;
using Common.Text;
using LogicLayer;
using LogicLayer.BLL;
using BLL = LogicLayer.BLL;
using System.Web.UI.WebControls;
using Common.DataOperation;

public partial class FlexPaper_CategoryList : System.Web.UI.Page
{
    /// <summary>
    /// 父节点编码
    /// </summary>
    public string ParentID;

    /// <summary>
    /// Full category list from the last load; on postbacks methods reread it from ViewState,
    /// because this field is empty at the start of each request.
    /// </summary>
    IList<LogicLayer.Model.BookCategoryInfo> lstFunctions;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        // Read on every request, including postbacks, so add and move handlers work relative to
        // the level in the URL; with no fid the top level is used.
        if (Request.QueryString["fid"] != null)
        {
            ParentID = Request.QueryString["fid"].Trim();
        }
        else
        {
            ParentID = string.Empty;
        }
        // On postbacks the repeater is rebuilt from view state; reloading here would discard the
        // row edits before btnSubmit_Click reads them.
        if (!IsPostBack)
        {
            LoadFunctionsByParentId(ParentID);
        }
    }

    protected void LoadFunctionsByParentId(string nodecode)
    {
        // Loads every category, keeping one copy in ViewState for later postbacks and one in
        // Application under "BookCategoryInfo".
        lstFunctions = BLL.FlexPaper.GetBookCategory(-1,false);
        ViewState["lstFunctions"] = lstFunctions;
        System.Web.HttpContext.Current.Application["BookCategoryInfo"] = lstFunctions;
        IList<LogicLayer.Model.BookCategoryInfo> lstFunctionsTemp = lstFunctions;
        IList<LogicLayer.Model.BookCategoryInfo> objs = new List<LogicLayer.Model.BookCategoryInfo>(); ;
        string code = nodecode;
        foreach (LogicLayer.Model.BookCategoryInfo entity in lstFunctionsTemp)
        {
            // An empty code selects top-level entries, whose codes are 5 characters. Otherwise a
            // direct child starts with the code and is exactly one segment longer: under "00002",
            // "0000200007" matches but "000020000700001" does not.
            if (nodecode == string.Empty && entity.NodeCode.Length == 5)//父
            {
                objs.Add(entity);
            }
            else if (nodecode != string.Empty && entity.NodeCode.IndexOf(code) == 0 && entity.NodeCode.Length== code.Length + 5)
            {
                objs.Add(entity);
            }
        }
        ListHelper.SortList(objs, "sequence");
        
        rpList.DataSource = objs;
        rpList.DataBind();
    }


    /// <summary>
    /// Builds each row's parent drop-down from the ViewState list. A root entry with an empty
    /// NodeCode comes first, followed by every category the row may be moved under, indented by
    /// depth.
    /// </summary>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;
        HiddenField HiddenNodeCode = e.Item.FindControl("HiddenNodeCode") as HiddenField;
        // Items that lack these controls are skipped.
        if (ddlParent == null || hdnID == null)
        {
            return;
        }
        IList<LogicLayer.Model.BookCategoryInfo> lstFunctionsTmp = (IList<LogicLayer.Model.BookCategoryInfo>)ViewState["lstFunctions"];
        IList<LogicLayer.Model.BookCategoryInfo> tempFunctions = new List<LogicLayer.Model.BookCategoryInfo>();
        LogicLayer.Model.BookCategoryInfo fn = new LogicLayer.Model.BookCategoryInfo();
        fn.NodeCode = string.Empty;
        fn.Title = "资源分类";
        tempFunctions.Add(fn);
        for (int i = 0; i < lstFunctionsTmp.Count; i++)
        {
            if (lstFunctionsTmp[i].ID.ToString() == hdnID.Value)  //自身节点不能做父节点
            {
                continue;
            }
            // A prefix match on the row's own NodeCode excludes the row and all of its
            // descendants, so a category cannot be moved beneath itself.
            if (lstFunctionsTmp[i].NodeCode.IndexOf(HiddenNodeCode.Value) == 0) //子节点不能做父节点
            {
                continue;
            }
            // Codes longer than 15 characters are at the fourth level or deeper; leaving them out
            // keeps a moved row at most at the fourth level.
            if (lstFunctionsTmp[i].NodeCode.Length > 15)
            {
                continue;
            }
            fn = new LogicLayer.Model.BookCategoryInfo();
            // Depth is the code length divided by 5, so a 15-character code gets depth 3.
            fn.Title = getTreeLine(lstFunctionsTmp[i].NodeCode.Length / 5) + lstFunctionsTmp[i].Title;
            fn.NodeCode = lstFunctionsTmp[i].NodeCode;
            tempFunctions.Add(fn);
        }
        BindControl.BindList(ddlParent, tempFunctions, "Title", "nodecode", false);
        // Every row shares the current level as its parent, so each drop-down starts at ParentID
        // and the label shows that level's title.
        ddlParent.SelectedValue = ParentID.ToString();
        lblCurrentFunction.Text = ddlParent.SelectedItem.Text;
    }


    /// <summary>
    /// Builds the indent prefix. Depth 0 gives "", depth 1 gives " |--", and depth 3 gives two " |"
    /// pieces, each followed by a non-breaking space, and then " |--".
    /// </summary>
    static string getTreeLine(int depth)
    {
        if (depth == 0) return "";
        StringBuilder sb = new StringBuilder();
        for (int i = 1; i < depth; i++)
        {
            sb.Append(" |" + System.Web.HttpUtility.HtmlDecode("&nbsp;"));
        }
        sb.Append(" |--");
        return sb.ToString();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (txtFunctionName.Text.Trim() == string.Empty)
        {
            txtFunctionName.Focus();
            Tools.Alert("请填写分类名称！");
            return;
        }
        // Sequence falls back to 1 when the box is empty or does not hold a number.
        int seq = 1;
        try
        {
            seq = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch { }
        LogicLayer.Model.BookCategoryInfo info = new LogicLayer.Model.BookCategoryInfo();
        info.Title = txtFunctionName.Text.Trim();
        info.NodeCode = GetNodeCode(ParentID);
        info.Sequence = seq;
        info.Flag = 0;
        // Level is the segment count, so "0000300002" gives 2.
        info.Level = info.NodeCode.Length / 5;
        HostControler.BaseDalControl.Insert<LogicLayer.Model.BookCategoryInfo>(info);
        System.Web.HttpContext.Current.Application.Remove("BookCategoryInfo_Level1");//顶级菜单重新生成
        // The reload refreshes the repeater and the ViewState list, so the next GetNodeCode sees
        // the new code.
        LoadFunctionsByParentId(ParentID);
        txtFunctionName.Text = string.Empty;
    }

    /// <summary>
    /// Returns the next child code under parNodeCode, taken from the ViewState list. It adds one to
    /// the largest last segment among the direct children: children "0000100001" and "0000100003"
    /// give "0000100004". With no children the result is parNodeCode + "00001".
    /// </summary>
    private string GetNodeCode(string parNodeCode)
    {
        lstFunctions = (IList<LogicLayer.Model.BookCategoryInfo>)ViewState["lstFunctions"];
        string newCode = string.Empty;
        int max =  0;
        foreach (LogicLayer.Model.BookCategoryInfo entity in lstFunctions)
        {
            if (entity.NodeCode.IndexOf(parNodeCode) == 0 && entity.NodeCode.Length == parNodeCode.Length + 5)
            {
                string temp = entity.NodeCode.Substring(entity.NodeCode.Length - 5);
                int i = int.Parse(temp.TrimStart('0'));
                if(max<i)
                {
                    newCode = entity.NodeCode;
                    max = i;
                }
            }
        }
        if (newCode == string.Empty)
        {
            newCode = parNodeCode + "00001";
        }
        else
        {
            // Keeps the parent part of the highest child code and appends the next number, padded
            // to five digits.
            newCode = newCode.Substring(0, newCode.Length - 5) +  (max+1).ToString().PadLeft(5, '0');
        }
        return newCode;
    }

    /// <summary>
    /// The command argument is passed to DeleteBookCategory unchanged, and the list is then
    /// reloaded.
    /// </summary>
    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            string itemValue = e.CommandArgument.ToString();
            BLL.FlexPaper.DeleteBookCategory(itemValue);
            LoadFunctionsByParentId(ParentID);
            System.Web.HttpContext.Current.Application.Remove("BookCategoryInfo_Level1");//顶级菜单重新生成
        }
    }

    /// <summary>
    /// Saves every repeater row. Title and sequence are always written. For a row whose parent
    /// drop-down changed, a new NodeCode under the chosen parent is also assigned, and the Book and
    /// Book_temp rows of that category are updated to match.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem ri in rpList.Items)
        {
            HiddenField hdnID = ri.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName1 = ri.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxSequence1 = ri.FindControl("TextBoxSequence1") as TextBox;
            DropDownList ddlParent = ri.FindControl("ddlParent") as DropDownList;
            HiddenField hdnNodeCode = ri.FindControl("HiddenNodeCode") as HiddenField;
            HiddenField HiddenTitle = ri.FindControl("HiddenTitle") as HiddenField;
            int seq = 1;
            try
            {
                seq = int.Parse(TextBoxSequence1.Text.Trim());
            }
            catch { }
            string parentID = ParentID;
            LogicLayer.Model.BookCategoryInfo function = new LogicLayer.Model.BookCategoryInfo();
            function.ID = int.Parse(hdnID.Value);
            function.Title = txtFunctionName1.Text.Trim();
            function.Sequence = seq;
            // Single quotes are doubled because the title is placed inside the SQL string literals
            // below.
            string safeTitle = function.Title.Replace("'", "''");
            if (ddlParent.SelectedValue != ParentID.ToString()) //父节点有变化
            {
                parentID = ddlParent.SelectedValue;
                // The new code comes from the ViewState list, which is reloaded at the end of this
                // branch. A second row moved under the same parent then gets the following number
                // instead of the same one.
                function.NodeCode = GetNodeCode(parentID);
                function.Level = function.NodeCode.Length / 5;
                HostControler.BaseDalControl.Update<LogicLayer.Model.BookCategoryInfo>(function);
                BLL.FlexPaper.UpdateBookCategory(hdnNodeCode.Value, function.NodeCode);


                //修改所有子类  nodecode
                StringBuilder sb = new StringBuilder();
                // Books whose CID is this category get the new code and the current title, in both
                // Book and Book_temp.
                sb.Append("update Book set  nodecode='" + function.NodeCode + "',CategoryTitle='" + safeTitle + "' where CID = '" + function.ID+ "'");
                HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sb);
                sb = new StringBuilder();
                sb.Append("update Book_temp set  nodecode='" + function.NodeCode + "',CategoryTitle='" + safeTitle + "' where CID = '" + function.ID + "'");
                HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sb);
                lstFunctions = BLL.FlexPaper.GetBookCategory(-1, false);
                ViewState["lstFunctions"] = lstFunctions;
            }
            else
            {
                HostControler.BaseDalControl.Update<LogicLayer.Model.BookCategoryInfo>(function);
                // When the row is not moved, book rows are updated only if the title differs from
                // the value the row was bound with.
                if (HiddenTitle.Value != function.Title)
                {
                    //修改所有子类  nodecode
                    StringBuilder sb = new StringBuilder();
                    sb.Append("update Book set CategoryTitle='" + safeTitle + "' where CID = '" + function.ID + "'");
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sb);
                    sb = new StringBuilder();
                    sb.Append("update Book_temp set CategoryTitle='" + safeTitle + "' where CID = '" + function.ID + "'");
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, sb);
                }
            }
        }
        // Both cached category lists are dropped before the reload, which then stores a fresh
        // "BookCategoryInfo" entry in Application.
        System.Web.HttpContext.Current.Application.Remove("BookCategoryInfo_Level1");//顶级菜单重新生成
        System.Web.HttpContext.Current.Application.Remove("BookCategoryInfo");
        LoadFunctionsByParentId(ParentID);
    }
}
