/*
 * Admin page for a tree of book group categories, listing the direct children of the node given by
 * fid. Each row can be renamed, resequenced, moved under another parent or deleted. The full
 * category list is cached in ViewState on every load, and GetNodeCode and the per-row parent
 * dropdowns read it from there. Every change also removes the "BookGroupCategoryInfo" entry from
 * Application state and rebinds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using Common.Text;
using Common.ControlOperation;
using LogicLayer;

public partial class FlexPaper_BookGroupCategoryList : System.Web.UI.Page
{
    /// <summary>
    /// NodeCode of the category whose children are shown. An empty string means the top level.
    /// </summary>
    public string ParentID;
    private IList<BookGroupCategoryInfo> lstFunctions;
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (Request.QueryString["fid"] != null)
        {
            ParentID = Request.QueryString["fid"].Trim();
        }
        else
        {
            ParentID = string.Empty;
        }
        if (!IsPostBack)
        {
            LoadFunctionsByParentId(ParentID);
        }
    }
    /// <summary>
    /// 加载子功能
    /// </summary>
    /// <param name="nodecode"></param>
    protected void LoadFunctionsByParentId(string nodecode)
    {
        // Loads all categories. The same list also feeds the parent dropdowns and new-code
        // generation, so it is kept in ViewState across postbacks.
        lstFunctions = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
        ViewState["lstFunctions"] = lstFunctions;
        IList<BookGroupCategoryInfo> nodes = lstFunctions;
        IList<BookGroupCategoryInfo> list = new List<BookGroupCategoryInfo>();
        string code = nodecode;
        foreach (BookGroupCategoryInfo function in nodes)
        {
            // Direct children are codes exactly five characters longer than the parent code and
            // starting with it. With an empty parent, that means the codes of length 5.
            if (nodecode == string.Empty && function.NodeCode.Length == 5)
            {
                list.Add(function);
            }
            if (nodecode != string.Empty)
                if (function.NodeCode.IndexOf(code) == 0 && function.NodeCode.Length == code.Length + 5)
                {
                    list.Add(function);
                }
            
        }
        // Children are shown ordered by their sequence value.
        Common.DataOperation.ListHelper.SortList<BookGroupCategoryInfo>(list, "sequence");
        rpList.DataSource = list;
        rpList.DataBind();
    }
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList drdlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;
        HiddenField HiddenNodeCode = e.Item.FindControl("HiddenNodeCode") as HiddenField;
        // Rows without these controls, such as header or footer items, are skipped.
        if (drdlParent == null || hdnID == null) return;
        IList<BookGroupCategoryInfo> lstFunctions = (IList<BookGroupCategoryInfo>)ViewState["lstFunctions"];
        IList<BookGroupCategoryInfo> list = new List<BookGroupCategoryInfo>();
        BookGroupCategoryInfo modelNew = new BookGroupCategoryInfo();
        modelNew.NodeCode = string.Empty;
        modelNew.Title = "专题分类";
        // The first choice has an empty NodeCode and stands for the top level.
        list.Add(modelNew);
        for (int i = 0; i < lstFunctions.Count; i++)
        {
            // A row cannot be moved under itself or under any code starting with its own code, its
            // descendants. Only codes of up to 15 characters, three levels, are offered as
            // parents.
            if (lstFunctions[i].ID.ToString() != hdnID.Value && lstFunctions[i].NodeCode.IndexOf(HiddenNodeCode.Value) != 0 && lstFunctions[i].NodeCode.Length <= 15)
            {
                modelNew = new BookGroupCategoryInfo();
                // Each level is five characters, so a 10-character code has depth 2 and is
                // indented by getTreeLine(2).
                modelNew.Title = getTreeLine(lstFunctions[i].NodeCode.Length / 5) + lstFunctions[i].Title;
                modelNew.NodeCode = lstFunctions[i].NodeCode;
                list.Add(modelNew);
            }
        }
        BindControl.BindList<BookGroupCategoryInfo>(drdlParent, list, "Title", "nodecode", false);
        // Preselects the page's current parent and shows its text as the current category label.
        drdlParent.SelectedValue = ParentID.ToString();
        lblCurrentFunction.Text = drdlParent.SelectedItem.Text;
    }
    /// <summary>
    /// 根据深度得到树状的显示符号
    /// </summary>
    /// <param name="depth"></param>
    /// <returns></returns>
    private static string getTreeLine(int depth)
    {
        if (depth == 0)
        {
            return "";
        }
        else
        {
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            // Adds one " |" plus a non-breaking space per level above the last, then " |--". For
            // example, depth 3 gives two " |" segments followed by " |--".
            for (int i = 1; i < depth; i++)
            {
                stb.Append(" |" + HttpUtility.HtmlDecode("&nbsp;"));
            }
            stb.Append(" |--");
            return stb.ToString();
        }
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (txtFunctionName.Text.Trim() == string.Empty)
        {
            txtFunctionName.Focus();
            Tools.Alert("请填写分类名称！");
            return;
        }
        // An empty or non-numeric sequence falls back to 1.
        int sequence = 1;
        try
        {
            sequence = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch
        {
        }
        BookGroupCategoryInfo model = new BookGroupCategoryInfo();
        model.Title = txtFunctionName.Text.Trim();
        // Takes the next free code under the current parent from the ViewState list. Level is the
        // code length divided by five, so 0000100004 is level 2.
        model.NodeCode = GetNodeCode(ParentID);
        model.Sequence = sequence;
        model.Flag = 0;
        model.Level = model.NodeCode.Length / 5;
        string type = string.Empty;
        HostControler.BaseDalControl.Insert<BookGroupCategoryInfo>(model);
        // Drops the cached category data from Application state so later readers reload it.
        HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
        LoadFunctionsByParentId(ParentID);
        txtFunctionName.Text = string.Empty;
    }
    private string GetNodeCode(string parNodeCode)
    {
        lstFunctions = (IList<BookGroupCategoryInfo>)ViewState["lstFunctions"];
        string nodecode = string.Empty;
        int tempint = 0;
        foreach (BookGroupCategoryInfo function in lstFunctions)
        {
            
            // Finds the direct child of the parent with the highest numeric last segment.
            if (function.NodeCode.IndexOf(parNodeCode) == 0 && function.NodeCode.Length == parNodeCode.Length + 5)
            {
                string subNodeCode = function.NodeCode.Substring(function.NodeCode.Length - 5);
                int intNode = int.Parse(subNodeCode.TrimStart('0'));
                if (tempint < intNode)
                {
                    nodecode = function.NodeCode;
                    tempint = intNode;
                }
            }
        }
        if (nodecode == string.Empty)
        {
            nodecode = parNodeCode + ("00001");
        }
        else
        {
            // Keeps the parent prefix and writes max+1 padded to five digits. Children ending in
            // 00002 and 00007 under 00001 give 0000100008; with no children the result is parent +
            // 00001.
            nodecode = nodecode.Substring(0, nodecode.Length - 5) + (tempint + 1).ToString().PadLeft(5, '0');
        }
        return nodecode;
    }
    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            string nodecode = e.CommandArgument.ToString();
            // Deletes by NodeCode, taken from the row's command argument.
            LogicLayer.BLL.FlexPaper.DeleteBookGroupCategory(nodecode);
            LoadFunctionsByParentId(ParentID);
            HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem item in rpList.Items)
        {

            HiddenField hdnID = item.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName = item.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxSequence = item.FindControl("TextBoxSequence1") as TextBox;
            DropDownList ddlParent = item.FindControl("ddlParent") as DropDownList;
            HiddenField HiddenNodeCode = item.FindControl("HiddenNodeCode") as HiddenField;

            int squence = 1;
            try
            {
                squence = int.Parse(TextBoxSequence.Text.Trim());
            }
            catch
            {
            }
            string parentId = ParentID;
            BookGroupCategoryInfo model = new BookGroupCategoryInfo();
            model.ID = int.Parse(hdnID.Value);
            model.Title = txtFunctionName.Text.Trim();
            model.Sequence = squence;
            // A changed dropdown means the row moves. It gets a new code under the chosen parent,
            // and UpdateBookGroupCategory receives the old and new codes.
            if (ddlParent.SelectedValue != ParentID.ToString())
            {
                parentId = ddlParent.SelectedValue;
                model.NodeCode = GetNodeCode(parentId);
                model.Level = model.NodeCode.Length / 5;
                HostControler.BaseDalControl.Update<BookGroupCategoryInfo>(model);
                LogicLayer.BLL.FlexPaper.UpdateBookGroupCategory(HiddenNodeCode.Value, model.NodeCode);
                // Reloading the ViewState list after each move lets the next row's GetNodeCode see
                // the code just assigned, so two rows moved under the same parent get different
                // codes.
                lstFunctions = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
                ViewState["lstFunctions"] = lstFunctions;
            }
            else
            {
                HostControler.BaseDalControl.Update<BookGroupCategoryInfo>(model);
            }
        }
        HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
        LoadFunctionsByParentId(ParentID);
    }
}
