/*
 * Lets a user list, add, edit, re-parent and delete the table-of-contents entries of one document,
 * one tree level at a time. The document ID comes encrypted in the query string and the parent
 * node code comes in fid, and each tree level adds five characters to a node code.
 * LoadFunctionsByParentId reads all the document's entries, keeps them in ViewState and binds only
 * the direct children of the current parent to the repeater. The repeater's ItemDataBound then
 * fills each row's parent picker from that saved list, and the add, save and delete handlers write
 * to the database, drop the application-level BookDirectoryInfo entry and rebind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using Common.ControlOperation;
using Common.Text;
using LogicLayer;
using LogicLayer.BLL;
using BLL = LogicLayer.BLL;

public partial class FlexPaper_BookDirectoryList : System.Web.UI.Page
{
    /// <summary>
    /// 父节点编码
    /// </summary>
    public string ParentID;
    /// <summary>
    /// 文档ID
    /// </summary>
    protected int _id;

    /// <summary>
    /// Filled by LoadFunctionsByParentId, but it does not survive a postback, so later handlers
    /// read the copy saved in ViewState.
    /// </summary>
    IList<LogicLayer.Model.BookDirectoryInfo> lstFunctions;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // An undecodable or zero id sends the user back to the book list; when no id parameter
            // is given at all, _id stays 0 and the page continues.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookList.aspx");
                return;
            }
        }
        if (Request.QueryString["fid"] != null)
        {
            // Node code of the level being shown, where empty means the top level; the add and
            // save handlers and the rebinds all work relative to it.
            ParentID = Request.QueryString["fid"].Trim();
        }
        else
        {
            ParentID = string.Empty;
        }
        if (!IsPostBack)
        {
            // Only the first request loads here; each handler reloads after it changes data.
            LoadFunctionsByParentId(ParentID);
        }
    }

    protected void LoadFunctionsByParentId(string nodecode)
    {
        // All entries of this document with Flag=0, with NodeCode passed as the ordering, so
        // GetNodeCode meets the highest child code last.
        lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookDirectoryInfo>(new LogicLayer.Model.BookDirectoryInfo(), int.MaxValue, string.Format(" Flag=0 and docid='{0}'  ",_id), " NodeCode ");
        ViewState["lstFunctions"] = lstFunctions;
        IList<LogicLayer.Model.BookDirectoryInfo> lstFunctionsTemp = lstFunctions;
        ArrayList objs = new ArrayList();
        string code = nodecode;
        foreach (LogicLayer.Model.BookDirectoryInfo entity in lstFunctionsTemp)
        {
            // Direct children start with the parent code and are five characters longer: parent
            // 00001 matches 0000100002 but not 00002 or 000010000100001. With an empty parent only
            // 5-character codes qualify.
            if (nodecode == string.Empty && entity.NodeCode.Length == 5)//父
            {
                objs.Add(entity);
            }
            else if (nodecode != string.Empty && entity.NodeCode.IndexOf(code) == 0 && entity.NodeCode.Length== code.Length + 5)
            {
                objs.Add(entity);
            }
        }
        rpList.DataSource = objs;
        rpList.DataBind();
    }


    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;
        HiddenField HiddenNodeCode = e.Item.FindControl("HiddenNodeCode") as HiddenField;
        if (ddlParent == null || hdnID == null)
        {
            return;
        }
        // The whole document tree that LoadFunctionsByParentId saved just before binding the
        // repeater.
        IList<LogicLayer.Model.BookDirectoryInfo> lstFunctionsTmp = (IList<LogicLayer.Model.BookDirectoryInfo>)ViewState["lstFunctions"];
        IList<LogicLayer.Model.BookDirectoryInfo> tempFunctions = new List<LogicLayer.Model.BookDirectoryInfo>();
        LogicLayer.Model.BookDirectoryInfo fn = new LogicLayer.Model.BookDirectoryInfo();
        fn.NodeCode = string.Empty;
        fn.Title = "资源目录";
        tempFunctions.Add(fn);
        for (int i = 0; i < lstFunctionsTmp.Count; i++)
        {
            if (lstFunctionsTmp[i].ID.ToString() == hdnID.Value)  //自身节点不能做父节点
            {
                continue;
            }
            // The prefix test also matches the row's own code, so this skips the row and its whole
            // subtree.
            if (lstFunctionsTmp[i].NodeCode.IndexOf(HiddenNodeCode.Value) == 0) //子节点不能做父节点
            {
                continue;
            }
            // Only first- and second-level entries (5 or 10 characters) are offered as parents, so
            // a moved entry lands at most three levels deep.
            if (lstFunctionsTmp[i].NodeCode.Length > 10)
            {
                continue;
            }
            fn = new LogicLayer.Model.BookDirectoryInfo();
            // Depth is code length divided by 5, so a 10-character code gets depth 2 and a two-bar
            // prefix.
            fn.Title = getTreeLine(lstFunctionsTmp[i].NodeCode.Length / 5) + lstFunctionsTmp[i].Title;
            fn.NodeCode = lstFunctionsTmp[i].NodeCode;
            tempFunctions.Add(fn);
        }
        BindControl.BindList(ddlParent, tempFunctions, "Title", "nodecode", false);
        // Preselects the level being shown; when ParentID is empty it matches the root entry added
        // above.
        ddlParent.SelectedValue = ParentID.ToString();
        lblCurrentFunction.Text = ddlParent.SelectedItem.Text;
    }


    /// <summary>
    /// Builds the indent shown before a title: one " |" plus a non-breaking space for each level
    /// above the first, then " |--". Depth 1 gives " |--", and depth 0 gives an empty string.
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
            Tools.Alert("请填写目录名称！");
            return;
        }
        if (TextBoxPageNo.Text.Trim() == string.Empty)
        {
            TextBoxPageNo.Focus();
            Tools.Alert("请填写页数！");
            return;
        }
        int pageno = 0;
        try
        {
            pageno = int.Parse(TextBoxPageNo.Text.Trim());
        }
        catch { Tools.Alert("页数请填写整数！"); return; }
        LogicLayer.Model.BookDirectoryInfo function = new LogicLayer.Model.BookDirectoryInfo();
        function.Title = txtFunctionName.Text.Trim();
        function.PageNo = pageno;
        function.DocID =_id ;
        // The new entry becomes the next child of the level being shown.
        function.NodeCode = GetNodeCode(ParentID);
        function.Flag = 0;
        HostControler.BaseDalControl.Insert<LogicLayer.Model.BookDirectoryInfo>(function);
        System.Web.HttpContext.Current.Application.Remove("BookDirectoryInfo");
        // Reloading also refreshes the ViewState list, so the next insert's GetNodeCode sees the
        // code just used.
        LoadFunctionsByParentId(ParentID);
        txtFunctionName.Text = string.Empty;
        Common.Text.Tools.Alert("目录添加成功。");
    }

    /// <summary>
    /// Returns the next child code under parNodeCode from the ViewState list, taking the last
    /// direct child found and incrementing its final five digits. Children 0000100001 and
    /// 0000100002 give 0000100003, and a parent with no children gets parNodeCode + 00001.
    /// </summary>
    private string GetNodeCode(string parNodeCode)
    {
        lstFunctions = (IList<LogicLayer.Model.BookDirectoryInfo>)ViewState["lstFunctions"];
        string newCode = string.Empty;
        foreach (LogicLayer.Model.BookDirectoryInfo entity in lstFunctions)
        {
            if (entity.NodeCode.IndexOf(parNodeCode) == 0 && entity.NodeCode.Length == parNodeCode.Length + 5)
            {
                newCode = entity.NodeCode;
            }
        }
        if (newCode == string.Empty)
        {
            newCode = parNodeCode + "00001";
        }
        else
        {
            string temp = newCode.Substring(newCode.Length - 5);
            // Leading zeros are dropped before parsing, so the suffix 00002 becomes 2 and then 3,
            // and is padded back to 00003.
            int i = int.Parse(temp.TrimStart('0')) + 1;
            newCode = newCode.Substring(0, newCode.Length - 5) + i.ToString().PadLeft(5, '0');
        }
        return newCode;
    }

    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            System.Web.HttpContext.Current.Application.Remove("BookDirectoryInfo");
            string itemValue = e.CommandArgument.ToString();
            lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookDirectoryInfo>(new LogicLayer.Model.BookDirectoryInfo(), int.MaxValue, string.Format(" Flag=0 and docid='{0}'  ", _id), " NodeCode ");
            BLL.FlexPaper.DeleteBookDirectory(itemValue, _id);
            LoadFunctionsByParentId(ParentID);
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem ri in rpList.Items)
        {
            HiddenField hdnID = ri.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName1 = ri.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxPageNo1 = ri.FindControl("TextBoxPageNo1") as TextBox;
            DropDownList ddlParent = ri.FindControl("ddlParent") as DropDownList;
            HiddenField hdnNodeCode = ri.FindControl("HiddenNodeCode") as HiddenField;
            // Starts as the level being shown and is replaced only when the row's picker holds
            // another parent.
            string parentID = ParentID;
            LogicLayer.Model.BookDirectoryInfo function = new LogicLayer.Model.BookDirectoryInfo();
            function.ID = int.Parse(hdnID.Value);
            function.Title = txtFunctionName1.Text.Trim();
            try
            {
                // If the text does not parse, PageNo is left at the model's default.
                function.PageNo = int.Parse(TextBoxPageNo1.Text.Trim());
            }
            catch
            {
            }
            // A new parent gets a fresh code under it, and UpdateBookDirectory receives both the
            // entry's old and new codes.
            if (ddlParent.SelectedValue != ParentID.ToString()) //父节点有变化
            {
                parentID = ddlParent.SelectedValue;
                function.NodeCode = GetNodeCode(parentID);
                HostControler.BaseDalControl.Update<LogicLayer.Model.BookDirectoryInfo>(function);
                BLL.FlexPaper.UpdateBookDirectory(hdnNodeCode.Value, function.NodeCode, _id);
                // Reloading after each move lets the next row's GetNodeCode see the code just
                // taken, so two rows moved under the same parent get different codes.
                lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.BookDirectoryInfo>(new LogicLayer.Model.BookDirectoryInfo(), int.MaxValue, string.Format(" Flag=0 and docid='{0}'  ", _id), " NodeCode ");
                ViewState["lstFunctions"] = lstFunctions;
            }
            else
            {
                HostControler.BaseDalControl.Update<LogicLayer.Model.BookDirectoryInfo>(function);
            }
        }
        Common.Text.Tools.Alert("目录更新成功。");
        System.Web.HttpContext.Current.Application.Remove("BookDirectoryInfo");
        // Rebinding reruns ItemDataBound, which rebuilds each row's parent list from the reloaded
        // tree.
        LoadFunctionsByParentId(ParentID);
    }
}
