/*
 * Manages a tree of book group categories whose node codes grow by five characters per level,
 * showing the direct children of the node given by the "fid" query value. Page_Load fixes the
 * parent code on every request and binds the list only on the first one. LoadFunctionsByParentId
 * caches the full category list in ViewState, and later postbacks read that copy. ItemDataBound
 * reads the cached list to build each row's parent dropdown, and GetNodeCode reads it to assign
 * new codes. Adding, deleting and saving rows each write through the data layer, clear the
 * "BookGroupCategoryInfo" application entry and rebind the repeater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Common.ControlOperation;
using Common.Text;
using Common.DataOperation;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
public partial class FlexPaper_BookGroupCategoryList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing "fid" means the top level, shown by an empty parent code; the handlers below
        // use this value, so it is set on every request, postbacks included.
        if (Request.QueryString["fid"] != null)
        {
            ParentID = Request.QueryString["fid"].Trim();
        }
        else
        {
            ParentID = string.Empty;
        }

        // Postbacks keep the repeater from its own state; the event handlers rebind after they
        // change data.
        if (!IsPostBack)
        {
            LoadFunctionsByParentId(ParentID);
        }
    }

    public string ParentID = string.Empty;

    //缓存在page级别的永久分类
    private IList<BookGroupCategoryInfo> lstFunctions;

    protected void LoadFunctionsByParentId(string nodecode)
    {
        // The full list is stored in ViewState so that GetNodeCode and the row binding on later
        // postbacks can work without loading it again.
        lstFunctions = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
        this.ViewState["lstFunctions"] = lstFunctions;

        IList<BookGroupCategoryInfo> lstTemp = lstFunctions;
        IList<BookGroupCategoryInfo> lstTemp2 = new List<BookGroupCategoryInfo>();
        string tempNodeCode = nodecode;
        // Keeps only direct children: with an empty parent, codes of length 5; otherwise codes
        // that start with the parent and are exactly 5 characters longer, so "00001" yields
        // "0000100003" but not "000010000300002".
        foreach (BookGroupCategoryInfo infoTemp in lstTemp)
        {
            if (nodecode == string.Empty && infoTemp.NodeCode.Length == 5)
            {
                lstTemp2.Add(infoTemp);
            }
            if (nodecode != string.Empty && infoTemp.NodeCode.IndexOf(tempNodeCode) == 0 && infoTemp.NodeCode.Length == tempNodeCode.Length + 5)
            {
                lstTemp2.Add(infoTemp);
            }
        }
        Common.DataOperation.ListHelper.SortList<BookGroupCategoryInfo>(lstTemp2, "sequence");
        rpList.DataSource = lstTemp2;
        rpList.DataBind();
    }

    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // The row's node code is read from HiddenNodeCode, which is used below to leave out the
        // row itself and its descendants.
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;
        HiddenField hdnNodeCode = e.Item.FindControl("HiddenNodeCode") as HiddenField;
        if (ddlParent == null || hdnID == null)
        {
            return;
        }
        IList<BookGroupCategoryInfo> lstTemp = (IList<BookGroupCategoryInfo>)this.ViewState["lstFunctions"];
        IList<BookGroupCategoryInfo> lstTemp2 = new List<BookGroupCategoryInfo>();

        // The first option has an empty node code and stands for the top level.
        BookGroupCategoryInfo infoTemp = new BookGroupCategoryInfo();
        infoTemp.NodeCode = string.Empty;
        infoTemp.Title = "专题分类";
        lstTemp2.Add(infoTemp);
        for (int i = 0; i < lstTemp.Count; i++)
        {
            // Leaves out the row's own ID and every code starting with the row's code, so a
            // category cannot be placed under itself or its subtree; the length limit of 15 keeps
            // parents to the first three levels.
            if (lstTemp[i].ID.ToString() != hdnID.Value && lstTemp[i].NodeCode.IndexOf(hdnNodeCode.Value) != 0 && lstTemp[i].NodeCode.Length <= 15)
            {
                infoTemp = new BookGroupCategoryInfo();
                // Depth is the code length divided by 5, so a 10-character code gets a depth-2
                // tree prefix.
                infoTemp.Title = getTreeLine(lstTemp[i].NodeCode.Length / 5) + lstTemp[i].Title;
                infoTemp.NodeCode = lstTemp[i].NodeCode;
                lstTemp2.Add(infoTemp);
            }
        }
        BindControl.BindList<BookGroupCategoryInfo>(ddlParent, lstTemp2, "Title", "nodecode", false);
        // The dropdown starts on the current parent; btnSubmit_Click treats any other selection as
        // a move.
        ddlParent.SelectedValue = ParentID.ToString();

        lblCurrentFunction.Text = ddlParent.SelectedItem.Text;
    }

    /// <summary>
    /// Depth 0 gives an empty prefix, and depth d gives d-1 copies of " |" plus a non-breaking
    /// space, followed by " |--"; for example, depth 1 gives " |--" and depth 2 gives " |" + nbsp +
    /// " |--".
    /// </summary>
    private static string getTreeLine(int depth)
    {
        if (depth == 0)
        {
            return "";
        }
        StringBuilder build = new StringBuilder();
        for (int index = 1; index < depth; index++)
        {
            build.Append(" |" + HttpUtility.HtmlDecode("&nbsp;"));
        }
        build.Append(" |--");
        return build.ToString();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (txtFunctionName.Text.Trim() == string.Empty)
        {
            txtFunctionName.Focus();
            Tools.Alert("请填写分类名称！");
            return;
        }

        // An empty or non-numeric sequence leaves the default of 1.
        int iSeq = 1;
        try
        {
            iSeq = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch
        {
        }

        BookGroupCategoryInfo info = new BookGroupCategoryInfo();
        info.Title = txtFunctionName.Text.Trim();
        info.NodeCode = GetNodeCode(ParentID);
        info.Sequence = iSeq;
        info.Flag = 0;
        // Level follows from the code length, so a new child of "00001" (code length 10) gets
        // level 2.
        info.Level = info.NodeCode.Length / 5;
        string status = string.Empty;
        BaseDalControl.Insert<BookGroupCategoryInfo>(info);
        // The application-state entry under this key is cleared after every change to categories.
        HttpContext.Current.Application.Remove("BookGroupCategoryInfo");

        LoadFunctionsByParentId(ParentID);
        txtFunctionName.Text = string.Empty;
    }

    //获得新增加的功能节点号
    private string GetNodeCode(string parNodeCode)
    {
        // Relies on the list that LoadFunctionsByParentId put into ViewState on an earlier
        // request.
        lstFunctions = (IList<BookGroupCategoryInfo>)this.ViewState["lstFunctions"];
        string tempStr = string.Empty;
        int tempNo = 0;
        foreach (BookGroupCategoryInfo info in lstFunctions)
        {
            // Among the direct children of the parent, finds the highest numeric last-5-character
            // suffix.
            if (info.NodeCode.IndexOf(parNodeCode) == 0 && info.NodeCode.Length == parNodeCode.Length + 5)
            {
                string str = info.NodeCode.Substring(info.NodeCode.Length - 5);
                int num = int.Parse(str.TrimStart('0'));
                if (tempNo < num)
                {
                    tempStr = info.NodeCode;
                    tempNo = num;
                }
            }
        }
        if (tempStr == string.Empty)
        {
            // With no children, numbering starts at 00001; for parent "00002" the result is
            // "0000200001".
            tempStr = parNodeCode + "00001";
        }
        else
        {
            // Otherwise the highest suffix plus one is zero-padded to 5; with children ending in
            // 00001 and 00004, the new code ends in 00005.
            tempStr = tempStr.Substring(0, tempStr.Length - 5) + (tempNo + 1).ToString().PadLeft(5, '0');
        }
        return tempStr;
    }
    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            string id = e.CommandArgument.ToString();
            FlexPaper.DeleteBookGroupCategory(id);
            // The list is reloaded so that the deleted row disappears and the ViewState copy is
            // refreshed.
            LoadFunctionsByParentId(ParentID);
            HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Saves every row in the repeater at once, taking its title, its sequence and any change
        // of parent.
        foreach (RepeaterItem item in rpList.Items)
        {
            HiddenField hdnID = item.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName = item.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxSequence = item.FindControl("TextBoxSequence1") as TextBox;
            DropDownList ddlParent = item.FindControl("ddlParent") as DropDownList;
            HiddenField hdnNodeCode = item.FindControl("HiddenNodeCode") as HiddenField;
            int iSeq = 1;
            try
            {
                iSeq = int.Parse(TextBoxSequence.Text.Trim());
            }
            catch
            {
            }

            string sNodeCode = ParentID;
            BookGroupCategoryInfo info = new BookGroupCategoryInfo();
            info.ID = int.Parse(hdnID.Value);
            info.Title = txtFunctionName.Text.Trim();
            info.Sequence = iSeq;
            if (ddlParent.SelectedValue != ParentID.ToString())
            {
                sNodeCode = ddlParent.SelectedValue;
                // A moved row gets a new code under the chosen parent, and Level is recomputed
                // from that code.
                info.NodeCode = GetNodeCode(sNodeCode);
                info.Level = info.NodeCode.Length / 5;
                BaseDalControl.Update<BookGroupCategoryInfo>(info);
                // The row's old code from HiddenNodeCode and its new code are both passed on
                // together.
                FlexPaper.UpdateBookGroupCategory(hdnNodeCode.Value, info.NodeCode);
                // The list is reloaded after each move so that the next moved row's GetNodeCode
                // sees this code; without it, two rows moved under the same parent would get the
                // same code.
                lstFunctions = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1,false);
                this.ViewState["lstFunctions"] = lstFunctions;
            }
            else
            {
                BaseDalControl.Update<BookGroupCategoryInfo>(info);
            }
        }
        HttpContext.Current.Application.Remove("BookGroupCategoryInfo");
        LoadFunctionsByParentId(ParentID);
    }
}
