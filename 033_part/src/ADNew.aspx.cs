/*
 * Code-behind for a page that creates one ad record in the ad column given by the "typeid" query
 * value. The value defaults to "1" and is re-read on every request. On first load it fills the
 * user-type list, a category tree with every node checked, the ad-kind options allowed for that
 * column, and the column's size defaults. On Add it validates the title and the image or code, and
 * gathers the checked categories and the selected user types into semicolon-terminated strings. It
 * then inserts an EU_ADInfo row, removes an application-wide cache entry, logs the action and
 * redirects to the list page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.DataOperation;
using Common.Web;
using Common.Text;

public partial class SystemManage_ADNew : Page
{
    /// <summary>
    /// Column id for the current request, compared as a string in LoadAdType and btnAdd_Click and
    /// parsed with Convert.ToInt32 where an int is needed.
    /// </summary>
    protected string adVipPicType = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before btnAdd_Click on a postback, so the click handler also sees the
        // typeid from the query string.
        if (Request["typeid"] != null)
        {
            adVipPicType = Request["typeid"].Trim();
        }
        if (!IsPostBack)
        {
            IList<UserTypeInfo> userTypeList = BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue,
                " Flag=0  and type = 1  ", " sequence asc ");
            DropDownListType1.DataSource = userTypeList;
            DropDownListType1.DataTextField = "Name";
            DropDownListType1.DataValueField = "ID";
            DropDownListType1.DataBind();
            // Item 0 with value "0" is the catch-all choice; btnAdd_Click checks it by index and
            // turns it into "0;".
            DropDownListType1.Items.Insert(0, new ListItem("全部", "0"));
            DropDownListType1.Items[0].Selected = true;
            LoadFunctions();
            LoadAdType();
            LoadAdDesc();
        }
    }

    protected void LoadFunctions()
    {
        tvMenus.ShowCheckBoxes = TreeNodeTypes.All;
        TreeNode rootNode = new TreeNode("全部", "0");
        rootNode.NavigateUrl = "";
        rootNode.SelectAction = TreeNodeSelectAction.Expand;
        rootNode.ExpandAll();
        rootNode.Checked = true;
        tvMenus.Nodes.Add(rootNode);

        // If no categories are returned, the tree keeps only the checked root, and saving stores
        // "0;".
        IList<BookCategoryInfo> categoryList = Global.GetFirstBookCategoryInfo();
        if (categoryList == null || categoryList.Count == 0)
        {
            return;
        }
        // An empty code starts the recursion at the top-level categories.
        LoadFuncTree(string.Empty, rootNode.ChildNodes, categoryList);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }

    /// <summary>
    /// Builds the tree from codes that grow 5 characters per level: the children of "00010" are
    /// codes that start with it and are 10 characters long. Each call rescans the whole list, then
    /// recurses into every child it adds.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        List<BookCategoryInfo> children = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo category in list)
        {
            // At the top level, only codes of exactly 5 characters count.
            if (nodecode == string.Empty && category.NodeCode.Length == 5)
            {
                children.Add(category);
            }
            if (nodecode != string.Empty && category.NodeCode.IndexOf(nodecode) == 0 && category.NodeCode.Length == nodecode.Length + 5)
            {
                children.Add(category);
            }
        }

        foreach (BookCategoryInfo child in children)
        {
            TreeNode node = new TreeNode(child.Title, child.NodeCode);
            node.SelectAction = TreeNodeSelectAction.Expand;
            node.Checked = true;
            nodes.Add(node);
            LoadFuncTree(child.NodeCode, node.ChildNodes, list);
        }
    }

    /// <summary>
    /// Walks the tree depth-first and appends each checked node's code to HiddenCateList.
    /// Descendants of a checked node are skipped because the parent already covers them. For
    /// example, with A unchecked, its child B checked and its other child C unchecked with C's
    /// child D checked, the result is "B;D;".
    /// </summary>
    private void GetFuncTree(TreeNode pnode)
    {
        if (pnode.Checked)
        {
            HiddenCateList.Value = HiddenCateList.Value + pnode.Value + ";";
            return;
        }
        foreach (TreeNode child in pnode.ChildNodes)
        {
            GetFuncTree(child);
        }
    }

    private void LoadAdType()
    {
        // For columns 10, 20 and 100 no kind is offered. SelectedValue is then empty, so
        // btnAdd_Click skips image/code validation and stores the content text.
        if (adVipPicType == "10" || adVipPicType == "20" || adVipPicType == "100")
        {
            return;
        }
        if (adVipPicType == "50")
        {
            DropDownListType.Items.Add(new ListItem("图片", "0"));
            return;
        }
        if (adVipPicType == "11")
        {
            DropDownListType.Items.Add(new ListItem("代码", "1"));
            return;
        }
        // Values used elsewhere: "0" is image, "2" is Flash and "1" is code.
        DropDownListType.Items.Add(new ListItem("图片", "0"));
        DropDownListType.Items.Add(new ListItem("Flash", "2"));
        DropDownListType.Items.Add(new ListItem("代码", "1"));
    }

    private void LoadAdDesc()
    {
        EU_AdColumnInfo column = BL_AD.GetAdDesc(Convert.ToInt32(adVipPicType));
        if (column != null)
        {
            lblColumn.Text = column.ColumnName;
            lblAdDesc.Text = "<font color='red'>（广告尺寸：" + column.ADWidth + "*" + column.ADHeight + "）</font>";
            // Pre-fills the size boxes from the column's defaults. The user can still edit them,
            // and btnAdd_Click reads the boxes rather than the column.
            TextBoxHeight.Text = column.ADHeight.ToString();
            TextBoxWidth.Text = column.ADWidth.ToString();
        }
    }

    private string GetADLogo(FileUpload File1)
    {
        string allowedTypes = ".jpg/.gif/.bmp/.png/.swf";
        // MapPath("") gives the current request's directory. Cutting at the last backslash moves
        // up one level, so "D:\site\SystemManage" becomes "D:\site\FileUpload\Images\".
        string path = HttpContext.Current.Server.MapPath("");
        int index = path.LastIndexOf("\\");
        path = path.Substring(0, index);
        string savePath = path + "\\FileUpload\\Images\\";
        Label messageLabel = new Label();
        // The extension list becomes {"jpg","gif","bmp","png","swf"}. The label only receives the
        // upload message, which this method discards.
        string fileName = FileOperation.UploadFile(File1, messageLabel, allowedTypes.Replace(".", "").Split('/'), savePath);
        if (string.IsNullOrEmpty(fileName))
        {
            // An empty file name from the upload is passed on as "", which the caller treats as a
            // rejected file.
            return "";
        }
        return "FileUpload/Images/" + fileName;
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string columnId = adVipPicType;
        string title = Convert.ToString(txtTitle.Text.Trim());
        string url = Convert.ToString(txtUrl.Text.Trim());
        string lowerUrl = url.ToLower();
        if (lowerUrl.IndexOf("http:") == -1 && lowerUrl.IndexOf("https:") == -1)
        {
            url = "http://" + url;
        }
        string content = Convert.ToString(txtContent.Text.Trim());

        // A checked root stores only "0;". Otherwise each top-level branch contributes the codes
        // of its highest checked nodes.
        if (tvMenus.Nodes[0].Checked)
        {
            HiddenCateList.Value = tvMenus.Nodes[0].Value + ";";
        }
        else
        {
            foreach (TreeNode node in tvMenus.Nodes[0].ChildNodes)
            {
                GetFuncTree(node);
            }
        }

        string userTypes = "";
        if (DropDownListType1.Items[0].Selected)
        {
            userTypes = "0;";
        }
        else
        {
            // Starts at 1 to skip the catch-all item; selecting the item with ID 3, for example,
            // yields "3;".
            for (int i = 1; i < DropDownListType1.Items.Count; i++)
            {
                if (DropDownListType1.Items[i].Selected)
                {
                    userTypes = userTypes + DropDownListType1.Items[i].Value + ";";
                }
            }
        }

        string imagePath = "";
        if (string.IsNullOrEmpty(title))
        {
            lblAlert.Text = "<script>alert('请填写广告名称!');</script>";
            txtTitle.Focus();
            return;
        }
        if (adVipPicType != "10" && adVipPicType != "20" && adVipPicType != "100")
        {
            if (DropDownListType.SelectedValue == "0" || DropDownListType.SelectedValue == "2")
            {
                // A chosen upload takes priority. If the upload fails, the handler stops instead
                // of falling back to the typed path.
                if (FU1.FileName != "")
                {
                    imagePath = GetADLogo(FU1);
                    if (string.IsNullOrEmpty(imagePath))
                    {
                        lblAlert.Text = "<script>alert('上传文件的格式不正确!');</script>";
                        return;
                    }
                }
                if (string.IsNullOrEmpty(imagePath))
                {
                    imagePath = Convert.ToString(txtImagePath.Text.Trim());
                }
                if (string.IsNullOrEmpty(imagePath))
                {
                    lblAlert.Text = "<script>alert('请上传广告图片/Flash或填写地址!');</script>";
                    return;
                }
            }
            else if (string.IsNullOrEmpty(content))
            {
                lblAlert.Text = "<script>alert('请填写广告代码!');</script>";
                txtContent.Focus();
                return;
            }
        }

        int width;
        // TryParse leaves 0 in any box that is empty or not a number.
        int.TryParse(TextBoxWidth.Text.Trim(), out width);
        int height;
        int.TryParse(TextBoxHeight.Text.Trim(), out height);
        int playTime;
        int.TryParse(TextBoxPlayTime.Text.Trim(), out playTime);
        int playTime2;
        int.TryParse(TextBoxPlayTime2.Text.Trim(), out playTime2);

        EU_ADInfo ad = new EU_ADInfo();
        ad.AdColumnID = Convert.ToInt32(columnId);
        ad.AdName = title;
        ad.Url = url;
        ad.ImagePath = imagePath;
        ad.OrderID = 0;
        ad.Flag = 0;
        ad.Width = width;
        ad.Height = height;
        ad.ADplayTime = playTime;
        ad.UserType = userTypes;
        ad.BookCategory = HiddenCateList.Value;
        if (DropDownListType.SelectedValue == "0")
        {
            // Image ads store no content; every other kind, including an empty kind, keeps the
            // typed text.
            ad.Content = null;
        }
        else
        {
            ad.Content = content;
        }
        // For code ads, the second play-time box replaces the first only when hidID holds "12".
        if (DropDownListType.SelectedValue == "1" && hidID.Value == "12")
        {
            ad.ADplayTime = playTime2;
        }
        ad.RegTime = DateTime.Now;
        ad.CompanyID = Global.GetCompanyID();

        int result = BaseDalControl.Insert<EU_ADInfo>(ad);
        if (result > 0)
        {
            // After a successful insert, this discards whatever value was cached under this key
            // before the new ad existed.
            Application.Remove("GetPrefixADList");
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "新增广告", IP.GetIPAddress());
            // The column id is passed to the list page through ShareUrl.IDEncryTo, not as plain
            // text.
            lblAlert.Text = "<script>window.location.href='ADList.aspx?typeid=" + ShareUrl.IDEncryTo(columnId) + "'</script>";
            return;
        }
        lblAlert.Text = "<script>alert('提交失败！');</script>";
    }
}
