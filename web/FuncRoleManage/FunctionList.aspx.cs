/*
 * Manages the direct children of one node in the function menu tree, where the node comes from the
 * "fid" query value passed through Encrypt.Decode into ParentID. Page_Load rejects a zero ParentID
 * and binds the children only on the first request. rpList_ItemDataBound gives each row a parent
 * drop-down that leaves out the row's own subtree. btnAdd_Click inserts a child under ParentID,
 * rpList_ItemCommand deletes a row together with its descendants and image files, and
 * btnSubmit_Click saves every row's edits, including moves and image changes. After a successful
 * change the page calls Functions.UpdateUserMenu and rebinds the list from ParentID.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.ControlOperation;
using Common.DataOperation;
using Common.Text;

public partial class FuncRoleManage_FunctionList : System.Web.UI.Page
{
    /// <summary>
    /// Set again on every request, postbacks included, because the button handlers use it as the
    /// current parent.
    /// </summary>
    public int ParentID;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        // TryParse leaves ParentID at 0 when the value is missing or not a number, and the check
        // below then redirects to the tree page.
        int.TryParse(Encrypt.Decode(Request.QueryString["fid"]), out ParentID);
        if (ParentID == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "FunctionTree.aspx");
            return;
        }
        // Binding only on the first load keeps the edited row values for the postback handlers;
        // rebinding here would overwrite them with stored data.
        if (!IsPostBack)
            LoadFunctionsByParentId(ParentID);
    }

    #region 功能目录列表

    /// <summary>
    /// 按功能ID加载子功能菜单
    /// </summary>
    /// <param name="parentID"></param>
    protected void LoadFunctionsByParentId(int parentID)
    {
        rpList.DataSource = Functions.GetFunctionsByParentId(parentID);
        rpList.DataBind();
    }

    /// <summary>
    /// 数据绑定时动态生成父节点下拉框
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddlParent = e.Item.FindControl("ddlParent") as DropDownList;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;
        if (ddlParent == null || hdnID == null)
            return;

        // The whole tree below function 1 is the candidate list; the loop then removes this row
        // and everything beneath it, so a node cannot be moved under itself or its descendants.
        IList<FunctionsInfo> list = Functions.GetFuncTreeByFunctionId(1);
        List<string> excluded = new List<string>();
        // excluded starts with the row's own ID, and every removed node's ID is added to it, so
        // later children of removed nodes match on ParentID.
        excluded.Add(hdnID.Value);
        bool removed = false;
        for (int i = 0; i < list.Count; i++)
        {
            // Drops the row itself and all its descendants so a node cannot be moved under itself
            // or any node below it. i-- keeps the loop on the item that shifted into the removed
            // slot; passes repeat until nothing more is removed.
            if ((list[i].FunctionID.ToString() == hdnID.Value) || excluded.Contains(list[i].ParentID.ToString()))
            {
                excluded.Add(list[i].FunctionID.ToString());
                list.RemoveAt(i--);
                removed = true;
            }
            // When a pass removed something, the loop restarts from the first item. Example for
            // row 5: with A(5, parent 1), B(7, parent 9), C(9, parent 5), the first pass removes A
            // and C, and the second pass removes B, whose parent C was listed after it.
            if (i == list.Count - 1 && removed)
            {
                removed = false;
                i = -1;
            }
        }

        BindControl.BindList(ddlParent, list, "FunctionName", "FunctionID", false);
        // Every row starts pointing at ParentID, so btnSubmit_Click treats any other selection as
        // a move.
        ddlParent.SelectedValue = ParentID.ToString();
        // Each row writes the same parent name to this label, so the last bound row decides it.
        lblCurrentFunction.Text = ddlParent.SelectedItem.Text;
    }

    /// <summary>
    /// 添加功能菜单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string errorMsg = string.Empty;
        string imagePath = string.Empty;
        // An image is handled only when a file name was posted; otherwise imagePath stays empty.
        if (!string.IsNullOrEmpty(fuUpload.PostedFile.FileName))
        {
            string[] fileExts = { ".jpg", ".gif", ".png" };
            // FileSize is read as megabytes: a setting of 2 gives 2 * 1024 * 1024 = 2097152 bytes.
            int maxSize = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
            string folder = Server.MapPath("../Upload/FuncRoleManage/");
            // On success the ref string carries the saved file name, which becomes imagePath; on
            // failure it carries the message shown. The insert below runs in both cases.
            bool isSuccess = FileOperation.UploadFile(fuUpload.PostedFile, fileExts, maxSize, folder, ref errorMsg);
            if (isSuccess)
                imagePath = errorMsg;
            else
            {
                Tools.Alert(errorMsg);
            }
        }
        string result = string.Empty;
        bool flag = Functions.Insert(txtFunctionName.Text, txtDescription.Text, txtURL.Text, hdnExpand.Value, imagePath, ParentID.ToString(), txtOrder.Text, chkIsDisplay.Checked, ref result);
        if (flag)
        {
            // The role links of ParentID are removed after it gains a child; FunctionRoleConfig
            // stores links only for nodes returned by GetAllLeafNodes.
            FunctionRole.DeleteFuncRolesByFuncId(ParentID);
            Tools.Alert(result);
            // Only the text inputs are cleared; the order box and the display check box keep their
            // values.
            txtDescription.Text = txtFunctionName.Text = txtURL.Text = hdnExpand.Value = string.Empty;
            LoadFunctionsByParentId(ParentID);
            //更新主菜单配置文件
            Functions.UpdateUserMenu();
        }
        Tools.Alert(result);
    }

    /// <summary>
    /// 菜单功能项命令事件
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            Image img = e.Item.FindControl("img") as Image;
            int functionID = Convert.ToInt32(e.CommandArgument);
            // Descendants are removed first; this row's own image file is then deleted through the
            // URL shown in its Image control.
            DeleteFunctions(functionID);
            // A URL containing '.' is treated as an image file. Errors from File.Delete are
            // swallowed so the record deletion continues.
            if (img.ImageUrl.IndexOf('.') != -1)
            {
                try
                {
                    File.Delete(Server.MapPath(img.ImageUrl));
                }
                catch { }
            }
            FunctionsInfo menuFunc = new FunctionsInfo();
            menuFunc.FunctionID = functionID;
            // The success alert and the menu refresh depend on what this FunctionsInfo overload of
            // Delete returns.
            if (Functions.Delete(menuFunc))
            {
                Tools.Alert("删除成功！");
                //更新主菜单配置文件
                Functions.UpdateUserMenu();
            }
            LoadFunctionsByParentId(ParentID);
        }
    }

    /// <summary>
    /// Depth-first: for each child it first clears that child's subtree, then deletes the child's
    /// image file and role links. Only after that does it delete functionID. For A→B→C, called on
    /// A, C goes first, then B, then A.
    /// </summary>
    protected void DeleteFunctions(int functionID)
    {
        IList<FunctionsInfo> childs = Functions.GetFunctionsByParentId(functionID);
        foreach (FunctionsInfo child in childs)
        {
            DeleteFunctions(child.FunctionID);
            if (!string.IsNullOrEmpty(child.ImagePath))
            {
                try
                {
                    // Builds the path from the mapped upload folder plus the stored file name, the
                    // same folder the upload handlers save into.
                    File.Delete(Server.MapPath("../Upload/FuncRoleManage") + "/" + child.ImagePath);
                }
                catch { }
            }
            FunctionRole.DeleteFuncRolesByFuncId(child.FunctionID);
        }
        Functions.Delete(functionID);
    }

    /// <summary>
    /// 更新菜单节点
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Each row is saved separately and shows its own alert.
        foreach (RepeaterItem item in rpList.Items)
        {
            HiddenField hdnID = item.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName = item.FindControl("txtFunctionName") as TextBox;
            TextBox txtOrderID = item.FindControl("txtOrderID") as TextBox;
            TextBox txtDescription = item.FindControl("txtDescription") as TextBox;
            TextBox txtUrl = item.FindControl("txtUrl") as TextBox;
            FileUpload fileUpload = item.FindControl("fileUpload") as FileUpload;
            CheckBox chkDisplay = item.FindControl("chkDisplay") as CheckBox;
            DropDownList ddlParent = item.FindControl("ddlParent") as DropDownList;
            Image img = item.FindControl("img") as Image;
            CheckBox chkDel = item.FindControl("chkDel") as CheckBox;
            TextBox txtExpandUrl = item.FindControl("txtExpandUrl") as TextBox;

            // A drop-down value other than ParentID means the row was moved; int.Parse expects one
            // of the bound FunctionID values.
            int newParentId = ParentID;
            if (ddlParent.SelectedValue != ParentID.ToString())
                newParentId = int.Parse(ddlParent.SelectedValue);//如果修改了父节点，则修改节点的父节点到选定值

            string errorMsg = string.Empty;
            // Keeps the stored image file name unless it is deleted or replaced below.
            string imagePath = img.ImageUrl.IndexOf('.') != -1 ? Path.GetFileName(img.ImageUrl) : string.Empty;
            // Deleting clears the stored name, and an upload in the same save can then set a new
            // one.
            if (chkDel.Checked)
            {
                if (img.ImageUrl.IndexOf('.') != -1)
                {
                    File.Delete(Server.MapPath(img.ImageUrl));
                }
                imagePath = string.Empty;
            }
            // Reads this row's own upload control, so each row gets only its own new image.
            if (fileUpload != null && fileUpload.HasFile)
            {
                string[] fileExts = { ".jpg", ".gif", ".png" };
                int maxSize = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
                string folder = Server.MapPath("../Upload/FuncRoleManage/");
                bool isSuccess = FileOperation.UploadFile(fileUpload.PostedFile, fileExts, maxSize, folder, ref errorMsg);
                if (isSuccess)
                    imagePath = errorMsg;
                else
                {
                    Tools.Alert(errorMsg);
                }
            }
            string results = string.Empty;
            // hdnID holds the row's FunctionID; every field is written back whether or not it
            // changed.
            Functions.Update(int.Parse(hdnID.Value), txtFunctionName.Text, txtDescription.Text, txtUrl.Text, txtExpandUrl.Text, imagePath, newParentId.ToString(), txtOrderID.Text, chkDisplay.Checked, ref results);
            Tools.Alert(results);
        }
        //更新主菜单配置文件
        Functions.UpdateUserMenu();
        // Rebinds after the save, so moved rows drop out of this parent's list.
        LoadFunctionsByParentId(ParentID);
    }

    #endregion
}
