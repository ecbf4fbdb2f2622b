/*
 * Creates a new ad in the column named by the typeid query value. The first request fills the
 * form: a user-type list, a checkable tree of book categories, the ad kinds the column allows, and
 * the column's size. On submit, btnAdd_Click gathers the checked categories and user types and
 * checks the name. Unless the column is 10, 20 or 100, it also needs an image or Flash file or
 * path, or else some code. It then inserts the record, clears the cached ad list and returns to
 * the list. adVipPicType is set again from typeid on every request, so the postback uses the same
 * column.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HostControler;
using System.Collections.Generic;
using System.Web.SessionState;
using LogicLayer.BLL;

public partial class SystemManage_ADNew : System.Web.UI.Page, IRequiresSessionState
{
    protected string adVipPicType = "1";
    protected void Page_Load(object sender, System.EventArgs e)
    {
       

        if (Request["typeid"] != null)
        {
            adVipPicType = Request["typeid"].Trim();
        }

        if (!IsPostBack)
        {
            IList<LogicLayer.Model.UserTypeInfo> roleList = new List<LogicLayer.Model.UserTypeInfo>();
            // User types with Flag 0 and type 1, in sequence order, are bound by Name and ID. A
            // "全部" item with value 0 is placed first and selected; btnAdd_Click reads it as "all
            // users".
            roleList = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 1  "), " sequence asc ");
            this.DropDownListType1.DataSource = roleList;
            this.DropDownListType1.DataTextField = "Name";
            this.DropDownListType1.DataValueField = "ID";
            this.DropDownListType1.DataBind();
            this.DropDownListType1.Items.Insert(0, new ListItem("全部", "0"));
            this.DropDownListType1.Items[0].Selected = true;
            LoadFunctions();

            LoadAdType();
            LoadAdDesc();
            
        }
    }
    /// <summary>
    /// Builds a tree under a checked root "全部" (value 0), with every category node checked by
    /// default. If no categories come back, it returns before the depth, image set and lines are
    /// set.
    /// </summary>
    protected void LoadFunctions()
    {
        tvMenus.ShowCheckBoxes = TreeNodeTypes.All;


        TreeNode rootnode = new TreeNode();
        rootnode = new TreeNode("全部", "0");
        rootnode.NavigateUrl = "";
        rootnode.SelectAction = TreeNodeSelectAction.Expand;
        rootnode.ExpandAll();
        rootnode.Checked = true;
        tvMenus.Nodes.Add(rootnode);
        IList<LogicLayer.Model.BookCategoryInfo> list = Global.GetFirstBookCategoryInfo();
        if (list == null || list.Count == 0)
        {
            return;
        }
        string nodecode = string.Empty;
        LoadFuncTree(nodecode, rootnode.ChildNodes, list);
        tvMenus.ExpandDepth = 1;
        tvMenus.ImageSet = TreeViewImageSet.BulletedList;
        tvMenus.ShowLines = true;
    }
    /// <summary>
    /// Category codes are nested in 5-character steps. With an empty parent code, only 5-character
    /// codes are taken. Otherwise a code must start with the parent and be exactly 5 characters
    /// longer: under "00001", "0000100002" is taken but "000010000200003" is not. Each match is
    /// added, then the method recurses on its code, so the tree follows the code prefixes.
    /// </summary>
    private void LoadFuncTree(string nodecode, TreeNodeCollection nodes, IList<LogicLayer.Model.BookCategoryInfo> list)
    {

        System.Collections.ArrayList al = new System.Collections.ArrayList();
        string stage = nodecode;
        foreach (LogicLayer.Model.BookCategoryInfo m in list)
        {
            if (nodecode == string.Empty && m.NodeCode.Length == 5)
            {
                al.Add(m);
            }
            if (nodecode != string.Empty && m.NodeCode.IndexOf(stage) == 0 && m.NodeCode.Length == stage.Length + 5)
            {
                al.Add(m);
            }
        }
        if (al.Count != 0)
        {
            TreeNode node = null;
            foreach (LogicLayer.Model.BookCategoryInfo m in al)
            {
                node = new TreeNode(m.Title, m.NodeCode);
                node.SelectAction = TreeNodeSelectAction.Expand;
                node.Checked = true;
                nodes.Add(node);
                LoadFuncTree(m.NodeCode, node.ChildNodes, list);
            }

        }
    }
    /// <summary>
    /// A checked node adds its value and stops there, standing for its whole subtree. An unchecked
    /// node passes the check down to its children. With A checked and B unchecked except for its
    /// child C, the field gets "A;C;".
    /// </summary>
    private void GetFuncTree(TreeNode pnode)
    {
        if (pnode.Checked)
        {
            HiddenCateList.Value += pnode.Value + ";";
        }
        else
        {
            foreach (TreeNode node in pnode.ChildNodes)
            {
                GetFuncTree(node);
            }
        }
    }
    /// <summary>
    /// Offers the ad kinds by column: none for 10, 20 and 100, picture ("0") only for 50, and code
    /// ("1") only for 11. Every other column gets picture, Flash ("2") and code.
    /// </summary>
    private void LoadAdType()
    {
        if ((adVipPicType == "10") || (adVipPicType == "20"))
        {
        }
        else if ((adVipPicType == "100"))
        {
            return;
        }
        else if (adVipPicType == "50")
        {
            this.DropDownListType.Items.Add(new ListItem("图片", "0"));
        }
        else if (adVipPicType == "11")
        {
            this.DropDownListType.Items.Add(new ListItem("代码", "1"));
        }
        else
        {
            this.DropDownListType.Items.Add(new ListItem("图片", "0"));
            this.DropDownListType.Items.Add(new ListItem("Flash", "2"));
            this.DropDownListType.Items.Add(new ListItem("代码", "1"));
        }
    }
    private void LoadAdDesc()
    {
        string adtypeid = adVipPicType;
        LogicLayer.Model.EU_AdColumnInfo adColumn = new LogicLayer.Model.EU_AdColumnInfo();
        // typeid must be numeric, or Convert.ToInt32 throws. A found column fills the column name
        // and size note, and prefills the width and height boxes from its stored size.
        adColumn = LogicLayer.BLL.BL_AD.GetAdDesc(System.Convert.ToInt32(adtypeid));
        if (adColumn != null)
        {
            lblColumn.Text = adColumn.ColumnName;
            this.lblAdDesc.Text = "<font color='red'>（广告尺寸：" + adColumn.ADWidth + "*" + adColumn.ADHeight + "）</font>";
            this.TextBoxHeight.Text = adColumn.ADHeight.ToString();
            this.TextBoxWidth.Text = adColumn.ADWidth.ToString();

        }
    }

    private string GetADLogo(FileUpload File1)
    {
        // Same as the edit page, but .swf is also allowed and files go to FileUpload/Images.
        string fileExtention = ".jpg/.gif/.bmp/.png/.swf";

        string SavePath = "";
        string FilePath = System.Web.HttpContext.Current.Server.MapPath("");
        // The path is cut at its last '/', so files go to FileUpload/Images one folder above the
        // page.
        int i = FilePath.LastIndexOf("/");
        FilePath = FilePath.Substring(0, i);
        SavePath = FilePath + "/FileUpload/Images/";
        Label lblMemo = new Label();
        string name = Common.DataOperation.FileOperation.UploadFile(File1, lblMemo, fileExtention.Replace(".", "").Split("//".ToCharArray()), SavePath);
        if (string.IsNullOrEmpty(name))
        {
            return "";
        }
        return "FileUpload/Images/" + name;
    }
    protected void btnAdd_Click(object sender, System.EventArgs e)
    {

        // The local copy holds the column id that Page_Load set from typeid on this postback.
        string adVipPicType = this.adVipPicType;
        string adname = System.Convert.ToString(txtTitle.Text.Trim());
        string url = System.Convert.ToString(txtUrl.Text.Trim());
        if (url.ToLower().IndexOf("http:") == -1 && url.ToLower().IndexOf("https:") == -1)
        {
            url = "http://" + url;
        }
        string content = System.Convert.ToString(txtContent.Text.Trim());
        // A checked root stores just "0;". Otherwise the field is rebuilt from the topmost checked
        // nodes below the root.
        if (tvMenus.Nodes[0].Checked)
        {
            HiddenCateList.Value = tvMenus.Nodes[0].Value + ";";
        }
        else
        {
            HiddenCateList.Value = "";
            foreach (TreeNode node in tvMenus.Nodes[0].ChildNodes)
            {
                // This appends to the hidden field's current value, which is cleared before the
                // loop.
                GetFuncTree(node);
            }
        }
        string usertype = "";
        // Item 0 ("全部") stands for every type and is stored as "0;". Otherwise the selected values
        // are joined with ';', giving "3;" for value 3.
        if (this.DropDownListType1.Items[0].Selected)
            usertype = "0;";
        else
        {
            for (int i = 1; i < this.DropDownListType1.Items.Count; i++)
            {
                if (this.DropDownListType1.Items[i].Selected)
                    usertype = usertype + this.DropDownListType1.Items[i].Value + ";";
            }
        }

        string imagePath = "";
        if (string.IsNullOrEmpty(adname))
        {
            lblAlert.Text = "<script>alert('请填写广告名称!');</script>";
            txtTitle.Focus();
            return;
        }
        // Columns 10, 20 and 100 skip the media checks. For picture or Flash, a new upload wins;
        // if the upload gives no name, the format alert ends the submit. Without an upload, the
        // typed path is used, and one of the two is required. For code, the content box is
        // required.
        if ((adVipPicType != "10") && (adVipPicType != "20") && (adVipPicType != "100"))
        {
            if ((DropDownListType.SelectedValue == "0") || (DropDownListType.SelectedValue == "2"))
            {
                if (FU1.FileName != "")
                {
                    imagePath = GetADLogo(FU1);
                    if (string.IsNullOrEmpty(imagePath))
                    {
                        this.lblAlert.Text = "<script>alert('上传文件的格式不正确!');</script>";
                        return;
                    }
                }
                if (string.IsNullOrEmpty(imagePath))
                {
                    imagePath = System.Convert.ToString(txtImagePath.Text.Trim());
                }
                if (string.IsNullOrEmpty(imagePath))
                {
                    this.lblAlert.Text = "<script>alert('请上传广告图片/Flash或填写地址!');</script>";
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(content))
                {
                    lblAlert.Text = "<script>alert('请填写广告代码!');</script>";
                    txtContent.Focus();
                    return;
                }
            }
        }

        int width = 0;

        // A blank or non-numeric box leaves its number at 0, because the parse exception is
        // swallowed. The same holds for height and both play times.
        try
        {
            width = int.Parse(this.TextBoxWidth.Text.Trim());

        }
        catch
        { }
        int hight = 0;

        try
        {
            hight = int.Parse(this.TextBoxHeight.Text.Trim());

        }
        catch
        { }
        int adplaytime = 0;

        try
        {
            adplaytime = int.Parse(this.TextBoxPlayTime.Text.Trim());

        }
        catch
        { }
        int adplaytime2 = 0;

        try
        {
            adplaytime2 = int.Parse(this.TextBoxPlayTime2.Text.Trim());

        }
        catch
        { }
        LogicLayer.Model.EU_ADInfo m = new LogicLayer.Model.EU_ADInfo();
        m.AdColumnID = System.Convert.ToInt32(adVipPicType);
        m.AdName = adname;
        m.Url = url;
        m.ImagePath = imagePath;
        m.OrderID = 0;
        m.Flag = 0;
        m.Width = width;
        m.Height = hight;
        m.ADplayTime = adplaytime;
        m.UserType = usertype;
        m.BookCategory = HiddenCateList.Value;
        // Picture ads store no content; Flash and code ads keep the content box text.
        if (DropDownListType.SelectedValue == "0")
        {
            m.Content = null;
        }
        else
        {
            m.Content = content;
        }
        // A code ad whose hidden field holds "12" uses the second play-time box instead of the
        // first.
        if (DropDownListType.SelectedValue == "1" && hidID.Value == "12")
        {
            m.ADplayTime = adplaytime2;
        }
        m.RegTime = System.DateTime.Now;
        m.CompanyID = Global.GetCompanyID();
        // Insert returns the new id. A value above 0 counts as success: the cached
        // "GetPrefixADList" list is cleared, the action is logged, and the browser goes to the
        // list with the column id encrypted.
        int ListID = HostControler.BaseDalControl.Insert<LogicLayer.Model.EU_ADInfo>(m);
        if (ListID > 0)
        {

            Application.Remove("GetPrefixADList");
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "新增广告", Common.Web.IP.GetIPAddress());
            lblAlert.Text = "<script>window.location.href='ADList.aspx?typeid=" + Common.Text.ShareUrl.IDEncryTo(adVipPicType) + "'</script>";

        }
        else
        {
            lblAlert.Text = "<script>alert('提交失败！');</script>";
        }
    }
}
