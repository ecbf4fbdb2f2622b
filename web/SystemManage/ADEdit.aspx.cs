/*
 * Loads one existing advertisement record, identified by the "id" value in the URL, into an edit
 * form and writes the edited values back. On first load, Page_Load binds the user-type list.
 * LoadContent then reads the record and sets the column ID, the media-type options and the
 * category string. LoadFunctions builds the checkbox category tree from that string, and
 * LoadAdDesc shows the column's size. On postback, btnEdit_Click checks the input, may upload a
 * file through GetADLogo, gathers the checked categories and user types into ";"-terminated lists,
 * and updates the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.DataOperation;
using HostControler;
public partial class SystemManage_ADEdit : System.Web.UI.Page
{
    /// <summary>
    /// Raw "id" value read from the request URL on every load; LoadContent and btnEdit_Click parse
    /// it as the record's key.
    /// </summary>
    private string ListID;
    /// <summary>
    /// Column ID as a string; set by LoadContent and restored from HiddenType on every request, it
    /// decides which media types are offered and which checks btnEdit_Click runs.
    /// </summary>
    protected string adVipPicType = "1";
    protected string _type = "0";
    /// <summary>
    /// Stored category list with a ";" added in front, so every code, the first included, is
    /// wrapped as ";code;" for IndexOf lookups; e.g. "A;B;" becomes ";A;B;". It is filled only
    /// inside LoadContent.
    /// </summary>
    protected string _categorylist = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        lblAlert.Text = "";
        // An id of exactly "0" sends the user back to the list page.
        ListID = Common.Text.ShareUrl.UrlPro("id", Request.Url.ToString());
        if (ListID == "0")
            Response.Redirect("ADList.aspx?typeid=1");
        lblShow.Text = "";
        lblAlert.Text = "";
        if (!IsPostBack)
        {
            // The list is bound only on first load; on postback its items come back through view
            // state, so btnEdit_Click can read the selections.
            IList<UserTypeInfo> list = new List<UserTypeInfo>();
            list = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue, string.Format(" Flag=0  and type = 1  "), " sequence asc ");
            DropDownListType1.DataSource = list;
            DropDownListType1.DataTextField = "Name";
            DropDownListType1.DataValueField = "ID";
            DropDownListType1.DataBind();
            // The entry at index 0 has value "0" and stands for every user type; btnEdit_Click
            // stores it as "0;".
            DropDownListType1.Items.Insert(0, new ListItem("全部", "0"));
            // LoadContent must run first: LoadFunctions reads the _categorylist it fills, and
            // LoadAdDesc reads the hidID it sets.
            LoadContent();
            LoadFunctions();
            LoadAdDesc();
        }

        // Fields do not survive between requests, so the column ID set by LoadContent is read back
        // from the hidden field for postbacks.
        adVipPicType = HiddenType.Value;
    }

    protected void LoadFunctions()
    {
        this.tvMenus.ShowCheckBoxes = TreeNodeTypes.All;
        TreeNode root = new TreeNode("全部", "0");
        // The root has value "0" and is checked when the stored list contains ";0;".
        if (_categorylist.IndexOf(";0;") > -1)
        { 
            root.Checked = true;
        }
        root.SelectAction = TreeNodeSelectAction.Expand;

        root.ExpandAll();

        root.NavigateUrl = "";

        this.tvMenus.Nodes.Add(root);

        var list = Global.GetFirstBookCategoryInfo();
        // With no categories the tree keeps only the root, and the display settings below are not
        // applied.
        if (list == null || list.Count == 0)
        {
            return;
        }
        // An empty parent code makes LoadFuncTree pick the top-level categories.
        LoadFuncTree(string.Empty, root.ChildNodes, list);

        this.tvMenus.ExpandDepth = 1;

        this.tvMenus.ImageSet = TreeViewImageSet.BulletedList;

        this.tvMenus.ShowLines = true;
    }

    /// <summary>
    /// Category hierarchy is encoded in NodeCode: each level adds five characters to its parent's
    /// code. Each call scans the whole list for the direct children of nodecode, adds them, and
    /// recurses into each one; e.g. under "ABCDE" it takes "ABCDEFGHIJ" but not a longer code that
    /// also starts with "ABCDE".
    /// </summary>
    private void LoadFuncTree(string nodecode, System.Web.UI.WebControls.TreeNodeCollection nodes, IList<BookCategoryInfo> list)
    {
        ArrayList arrayList = new ArrayList();
        string s = nodecode;

        foreach (var info in list)
        {
            // Top level: codes of exactly five characters.
            if (nodecode == string.Empty && info.NodeCode.Length == 5)
            {
                arrayList.Add(info);

            }

            // A child must start with the parent code and be exactly five characters longer, so
            // deeper descendants wait for the recursive call.
            if (nodecode != string.Empty && info.NodeCode.IndexOf(s) == 0 && info.NodeCode.Length == s.Length + 5)
            {
                arrayList.Add(info);
            }
        }
        if (arrayList.Count != 0)
        {
            TreeNode node = null;
            foreach (BookCategoryInfo info in arrayList)
            {
                node = new TreeNode(info.Title, info.NodeCode);

                // A node is checked when the stored list holds "0" or its own code between
                // semicolons.
                if (_categorylist.IndexOf(";0;") > -1 || _categorylist.IndexOf(";" + info.NodeCode + ";") > -1)
                {
                    node.Checked = true;
                }

                node.SelectAction = TreeNodeSelectAction.Expand;
                nodes.Add(node);

                LoadFuncTree(info.NodeCode, node.ChildNodes, list);

            }
        }
    }
    /// <summary>
    /// Appends the values of checked nodes to HiddenCateList. A checked node is recorded alone and
    /// its descendants are not visited, so a checked branch is stored as its top code only.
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
    /// Adds media-type options by column ID: "10", "20" and "100" add none, "50" adds only "0",
    /// "11" adds only "1", and any other value adds "0", "2" and "1". It runs only on first load,
    /// so the options reach postbacks through view state.
    /// </summary>
    private void LoadAdType()
    {
        if (adVipPicType == "10" || adVipPicType == "20")
        {
            return;
        }
        else if (adVipPicType == "100")
        {
            return;
        }
        else if (adVipPicType == "50")
        {
            DropDownListType.Items.Add(new ListItem("图片", "0"));
        }
        else if (adVipPicType == "11")
        {
            DropDownListType.Items.Add(new ListItem("代码", "1"));
        }
        else
        {
            DropDownListType.Items.Add(new ListItem("图片", "0"));
            DropDownListType.Items.Add(new ListItem("Flash", "2"));
            DropDownListType.Items.Add(new ListItem("代码", "1"));
        }
    }

    #region 加载广告内容
    /// <summary>
    /// 加载广告内容
    /// </summary>
    private void LoadContent()
    {
        EU_ADInfo eu_ad = new EU_ADInfo();
        eu_ad = HostControler.BaseDalControl.GetObjectByPK<EU_ADInfo>(int.Parse(ListID));

        // The form is filled only for a record that exists and has a positive ListID.
        if (eu_ad != null && eu_ad.ListID > 0)
        {
            adVipPicType = eu_ad.AdColumnID.ToString();
            //查询广告管理类型说明
            EU_AdColumnInfo adColumnInfo = new EU_AdColumnInfo();
            adColumnInfo = BL_AD.GetAdDesc(Int32.Parse(adVipPicType));
            if (adColumnInfo != null)
            {
                lblColumn.Text = adColumnInfo.ColumnName;
            }
            HiddenType.Value = adVipPicType;
            hiddenadtype.Value = (eu_ad.AdTypeID.ToString() == "0" || eu_ad.AdTypeID.ToString() == "") ? "" : eu_ad.AdTypeID.ToString();
            // Must come after adVipPicType is set, since LoadAdType reads it.
            LoadAdType();
            // hidID keeps the column ID for LoadAdDesc and btnEdit_Click.
            hidID.Value = System.Convert.ToString(eu_ad.AdColumnID);
            txtTitle.Text = System.Convert.ToString(eu_ad.AdName);
            txtUrl.Text = System.Convert.ToString(eu_ad.Url);
            txtContent.Text = (Server.HtmlDecode(eu_ad.Content) ?? "");
            TextBoxWidth.Text = Server.HtmlDecode(eu_ad.Width.ToString());
            TextBoxHeight.Text = Server.HtmlDecode(eu_ad.Height.ToString());
            TextBoxPlayTime.Text = Server.HtmlDecode(eu_ad.ADplayTime.ToString());
            // Both play-time boxes show the same stored value; btnEdit_Click decides which one is
            // saved.
            TextBoxPlayTime2.Text = Server.HtmlDecode(eu_ad.ADplayTime.ToString());
            _categorylist = ";" + (Server.HtmlDecode(eu_ad.BookCategory) ?? "");
            string ViewImagePath = System.Convert.ToString(eu_ad.ImagePath);
            string usertype = ";" + Server.HtmlDecode(eu_ad.UserType) ?? "";

            // Selects each user type whose value appears as ";value;" in the stored list.
            for (int i = 0; i < DropDownListType1.Items.Count; i++)
            {
                if (usertype.IndexOf(";" + DropDownListType1.Items[i].Value + ";") > -1)
                {
                    DropDownListType1.Items[i].Selected = true;
                }
            }
            // Empty content preselects type "0"; any content preselects "1".
            _type = (eu_ad.Content ?? "") == "" ? "0" : "1";
            try
            {
                // FindByValue returns null when LoadAdType added no matching option; the empty
                // catch swallows the resulting exception and leaves the default selection.
                DropDownListType.Items.FindByValue(_type).Selected = true;
            }
            catch { }
            try
            {

                int start = ViewImagePath.LastIndexOf(".");
                // A path with no dot, or a dot only at index 0, is shown as text without a
                // preview.
                if (start > 0)
                {
                    string ViewImagePathType = ViewImagePath.Substring(start).ToLower();
                    txtImagePath.Text = ViewImagePath;
                    string ViewImagePathType2 = ".jpg/.gif/.bmp/.png/.swf";
                    // The extension is looked up in the "/"-joined list; a match produces a
                    // preview.
                    if (ViewImagePathType2.IndexOf(ViewImagePathType) >= 0)
                    {
                        txtImagePath.Text = ViewImagePath;
                        string prefix = Global.UrlRoot();
                        // Absolute URLs are used as they are; relative paths get the site root in
                        // front.
                        if (ViewImagePath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || ViewImagePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                        {
                            prefix = "";
                        }
                        string viewUrl = HttpUtility.HtmlEncode(prefix + ViewImagePath);
                        // Images get an img tag with a size cap; ".swf" files get a lazyload span
                        // with type '2' instead.
                        if (ViewImagePath.ToLower().IndexOf(".swf") == -1)
                        {
                            lblShow.Text = "<a href='" + viewUrl + "' target='_blank'><img src='" + viewUrl + "' style='max-width:700px;max-height:100px;'/></a>";
                        }
                        else
                        {
                            lblShow.Text = "<a href='" + viewUrl + "' target='_blank'><span class='lazyload'  src='" + viewUrl + "' type='2'/></a>";
                        }
                    }
                }
                else
                {
                    txtImagePath.Text = ViewImagePath;
                }
            }
            catch { }
        }
    }
    #endregion

    #region 加载类型描述
    /// <summary>
    /// 获得类型描述
    /// </summary>
    private void LoadAdDesc()
    {
        string AdColComlumnID = hidID.Value;

        //查询广告管理类型说明
        EU_AdColumnInfo adColumnInfo = new EU_AdColumnInfo();
        adColumnInfo = BL_AD.GetAdDesc(System.Convert.ToInt32(AdColComlumnID));
        if (adColumnInfo != null)
        {
            lblColumn.Text = adColumnInfo.ColumnName;
            // Shows the column's size as width*height.
            lblAdDesc.Text = "<font color='red'>（广告尺寸：" + adColumnInfo.ADWidth + "*" + adColumnInfo.ADHeight + "）</font>";
        }
    }
    #endregion
    /// <summary>
    /// Checks run in order: name, then media input (unless the column is "10", "20" or "100"), then
    /// play time. Each failure writes a script alert into lblAlert and returns before anything is
    /// saved.
    /// </summary>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        string AdColComlumnID = hidID.Value;
        //广告名称
        string AdName = System.Convert.ToString(txtTitle.Text.Trim());
        //链接地址
        string AdUrl = System.Convert.ToString(txtUrl.Text.Trim());
        if (AdUrl.ToLower().IndexOf("http:") == -1 && AdUrl.ToLower().IndexOf("https:") == -1)
        {
            AdUrl = "http://" + AdUrl;
        }

        string AdCode = System.Convert.ToString(txtContent.Text.Trim());
        //图片路径
        string ImagePath = "";

        if (string.IsNullOrEmpty(AdName))
        {
            lblAlert.Text = "<script>alert('请填写广告名称!');</script>";
            txtTitle.Focus();
            return;
        }

        // For the skipped columns ImagePath stays "".
        if (adVipPicType != "10" && adVipPicType != "20" && adVipPicType != "100")
        {
            // Types "0" and "2" need an image path; an upload takes priority over the text box.
            if (DropDownListType.SelectedValue == "0" || DropDownListType.SelectedValue == "2")
            {
                if (FU1.FileName != "")
                {
                    ImagePath = GetADLogo(FU1);
                    // GetADLogo returns "" when the upload is rejected.
                    if (string.IsNullOrEmpty(ImagePath))
                    {
                        lblAlert.Text = "<script>alert('上传文件的格式不正确!');</script>";
                        return;
                    }
                }

                if (string.IsNullOrEmpty(ImagePath))
                {
                    ImagePath = System.Convert.ToString(txtImagePath.Text.Trim());
                }
                if (string.IsNullOrEmpty(ImagePath))
                {
                    lblAlert.Text = "<script>alert('请上传广告图片/Flash或填写地址!');</script>";
                    return;
                }
            }
            else
            {
                // Any other type requires ad code instead.
                if (string.IsNullOrEmpty(AdCode))
                {
                    lblAlert.Text = "<script>alert('请填写广告代码!');</script>";
                    txtContent.Focus();
                    return;
                }
            }
            // Type "1" in column "12" also requires the second play-time box.
            if (DropDownListType.SelectedValue == "1" && hidID.Value == "12")//如果是视频广告，必须填写广告播放时长
            {
                if (string.IsNullOrEmpty(TextBoxPlayTime2.Text.Trim()))
                {
                    lblAlert.Text = "<script>alert('请填写广告播放时长!');</script>";
                    TextBoxPlayTime2.Focus();
                    return;
                }
            }
        }

        // Empty or non-numeric values fall back to 0, because the parse exception is swallowed.
        int AdWidth = 0; try { AdWidth = Int32.Parse(TextBoxWidth.Text.Trim()); }
        catch { }
        int AdHeight = 0; try { AdHeight = Int32.Parse(TextBoxHeight.Text.Trim()); }
        catch { }
        int ADplayTime = 0; try { ADplayTime = Int32.Parse(TextBoxPlayTime.Text.Trim()); }
        catch { }
        int ADplayTime2 = 0; try { ADplayTime2 = Int32.Parse(TextBoxPlayTime2.Text.Trim()); }
        catch { }

        // A checked root stores "0;", meaning all categories; otherwise each branch is walked.
        if (tvMenus.Nodes[0].Checked)
        {
            HiddenCateList.Value = tvMenus.Nodes[0].Value + ";";
        }
        else
        {
            HiddenCateList.Value = "";
            foreach (TreeNode pnode in tvMenus.Nodes[0].ChildNodes)
            {
                GetFuncTree(pnode);
            }
        }
        string UserType = "";
        // Likewise, selecting item 0 stores "0;" and ignores the rest.
        if (DropDownListType1.Items[0].Selected)
        {
            UserType = "0" + ";";
        }
        else
        {
            for (int i = 1; i < DropDownListType1.Items.Count; i++)
            {
                if (DropDownListType1.Items[i].Selected)
                {
                    UserType = UserType + DropDownListType1.Items[i].Value + ";";

                }
            }
        }
        // A new object is built from the form, so Flag is reset to 0 and RegTime is set to now on
        // every edit.
        EU_ADInfo _ad = new EU_ADInfo();
        _ad.AdName = AdName;
        _ad.Url = AdUrl;
        _ad.ImagePath = ImagePath;
        _ad.Flag = 0;
        _ad.RegTime = DateTime.Now;
        _ad.ListID = System.Convert.ToInt32(ListID);
        _ad.Width = AdWidth;
        _ad.Height = AdHeight;
        // Type "0" clears Content; types "1" and "2" keep the code text.
        if (DropDownListType.SelectedValue == "0")
        {
            _ad.Content = null;
        }
        else
        {
            _ad.Content = AdCode;
        }
        _ad.ADplayTime = ADplayTime;
        _ad.UserType = UserType;
        _ad.BookCategory = HiddenCateList.Value;
        // For type "1" in column "12" the second play time replaces the first.
        if (DropDownListType.SelectedValue == "1" && hidID.Value == "12")//如果是视频广告，必须填写广告播放时长
        {
            _ad.ADplayTime = ADplayTime2;
        }
        bool bl = HostControler.BaseDalControl.Update<EU_ADInfo>(_ad);
        if (bl)
        {
            //清除前台缓存
            Application.Remove("GetPrefixADList");

            //在此写入操作日志
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "修改广告", Common.Web.IP.GetIPAddress());
            // On success a script sends the user to the list for the encoded column ID;
            // JavaScriptStringEncode keeps it inside the quoted literal.
            lblAlert.Text = "<script>window.location.href='ADList.aspx?typeid=" + HttpUtility.JavaScriptStringEncode(Common.Text.ShareUrl.IDEncryTo(AdColComlumnID)) + "'</script>";
        }
        else
        {
            lblAlert.Text = "<script>alert('修改失败！');</script>";
        }
    }


    /// <summary>
    /// Saves the upload under FileUpload/Images through FileOperation.UploadFile and returns the
    /// relative path, or "" when UploadFile returns nothing.
    /// </summary>
    private string GetADLogo(FileUpload File1)
    {
        string strAllowFileType = ".jpg/.gif/.bmp/.png/.swf";
        string appPath = "";
        // MapPath("") is the current page's folder. Cutting at the last "/" gives its parent, so
        // files land in FileUpload/Images under that parent.
        string FileAllPath = HttpContext.Current.Server.MapPath("");
        int Temp = FileAllPath.LastIndexOf("/");
        FileAllPath = FileAllPath.Substring(0, Temp);
        appPath = FileAllPath + "/" + "FileUpload/Images/";

        // A new label, not the page's lblAlert, is passed, so whatever UploadFile writes to it is
        // not displayed.
        Label lblAlert = new Label();
        // Removing the dots and splitting on '/' turns the list into "jpg", "gif", "bmp", "png"
        // and "swf".
        string file = FileOperation.UploadFile(File1, lblAlert, strAllowFileType.Replace(".", "").Split("//".ToCharArray()), appPath);

        if (string.IsNullOrEmpty(file))
        {
            return "";
        }

        return "FileUpload/Images/" + file;
    }
}
