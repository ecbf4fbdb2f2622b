/*
 * Edits an uploaded book resource. Page_Load takes the record from the encrypted id query value
 * and the f value, and fills the form from either the main table or book_temp; btnSubmit_Click
 * validates the form and writes it back to the same table. The category is chosen through four
 * list boxes fed from a category list held in Session. A POST carrying pid answers child-category
 * lookups with plain text. Share folders, extra classification groups, cover pictures and download
 * links are bound alongside, and handlers depend on the Session entries filled on the first GET.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LogicLayer.Model;

public partial class FlexPaper_Edit : System.Web.UI.Page
{
    /// <summary>
    /// Record ID decoded from the id query value; 0 when no record is given.
    /// </summary>
    protected int _id;
    /// <summary>
    /// Taken from the f query value. 0 or 4 selects the main table; any other value selects
    /// book_temp.
    /// </summary>
    protected int _flag;
    /// <summary>
    /// Record stored by LoadFlexPaperInfo and reread from Session on every request.
    /// </summary>
    protected FlexPaperInfo _editinfo;
    /// <summary>
    /// NodeCode of the first top-level category. InitBookCategory sets it, and the list boxes of a
    /// new record start from it.
    /// </summary>
    private string _rootCode = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        //返回指定分类的下级分类，格式：ID|标题;ID|标题
        if (Request.HttpMethod == "POST" && Request["pid"] != null)
        {
            // Reads the list that InitBookCategory put in Session on an earlier load. A pid that
            // is not found leaves parentCode empty, and the loop below then returns the top-level
            // categories.
            int parentId = int.Parse(Request["pid"].Trim());
            IList<BookCategoryInfo> categories = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
            string parentCode = string.Empty;
            foreach (BookCategoryInfo category in categories)
            {
                if (category.ID == parentId)
                {
                    parentCode = category.NodeCode;
                    break;
                }
            }
            string children = string.Empty;
            foreach (BookCategoryInfo category in categories)
            {
                if (category.NodeCode.Length == parentCode.Length + 5 && category.NodeCode.IndexOf(parentCode) == 0)
                {
                    // '|' is removed from titles and ';' is swapped for a full-width form so the
                    // reply can be split on both. IDs 12 and 13 give "12|A;13|B" once the trailing
                    // ';' is trimmed.
                    children += string.Format("{0}|{1};", category.ID, category.Title.Replace("|", "").Replace(";", "；"));
                }
            }
            if (children.Length > 0)
            {
                children = children.TrimEnd(';');
            }
            Response.Write(children);
            // Response.End stops the request here, so nothing else in Page_Load runs for a lookup.
            Response.End();
        }

        if (Request["f"] != null)
        {
            try
            {
                // A missing or non-numeric f leaves _flag at 0, which selects the main table.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
            }
        }

        if (!Page.IsPostBack)
        {
            // Must run before GetBookCategory and LoadFlexPaperInfo, which read the Session list
            // and _rootCode that it sets.
            InitBookCategory();
        }

        if (Request["id"] != null)
        {
            // A value that fails to decode or parse leaves _id at 0 and leads to the redirect
            // below.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookList.aspx");
                return;
            }
            if (!IsPostBack)
            {
                LoadFlexPaperInfo();
            }
        }
        else if (!Page.IsPostBack)
        {
            RadioButtonPicAuto.Checked = true;
            RadioButtonPic.Checked = false;
            // A new record opens the lists at the first top-level category. hiddenBookCID ends up
            // holding the deepest level whose first entry has a non-empty value.
            GetBookCategory(_rootCode);
            try
            {
                ListBoxLevel1.SelectedIndex = 0;
                hiddenBookCID.Value = ListBoxLevel1.SelectedValue;
            }
            catch
            {
            }
            SelectFirstCategory(ListBoxLevel2);
            SelectFirstCategory(ListBoxLevel3);
            SelectFirstCategory(ListBoxLevel4);
        }

        // A new GUID names the upload folder of a new record and is kept across postbacks in the
        // hidden field; existing records use their TempFileName instead.
        if (HiddenID.Value == string.Empty)
        {
            HiddenID.Value = Guid.NewGuid().ToString();
        }
        if (Global.LoginUser.IsGuest)
        {
            Common.Text.Tools.AlertAndRedirect("您访问的页面不存在！", string.Format("{0}{1}", Global.UrlRoot(), Global.DefaultUrl));
        }
        // Set by LoadFlexPaperInfo on the first load; it is null when no record was found.
        _editinfo = Session["_editinfo"] as FlexPaperInfo;
    }

    /// <summary>
    /// Selects the first entry and copies its value to hiddenBookCID only when that value is
    /// non-empty. Any exception is ignored.
    /// </summary>
    private void SelectFirstCategory(ListBox list)
    {
        try
        {
            list.SelectedIndex = 0;
            if (list.SelectedValue != null && list.SelectedValue != string.Empty)
            {
                hiddenBookCID.Value = list.SelectedValue;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Binds the share folders of the uploading user for the open type selected in ShareType,
    /// ordered by IsDefault and then Name. Values that do not parse become 0.
    /// </summary>
    private void InitBookShareFolder()
    {
        int uploadUserId;
        int.TryParse(HiddenUploadUserID.Value, out uploadUserId);
        int openType;
        int.TryParse(ShareType.SelectedValue, out openType);
        IList<BookShareFolderInfo> folders = HostControler.BaseDalControl.GetTopListByCondition<BookShareFolderInfo>("BookShareFolder", int.MaxValue, string.Format(" Flag=0 and UserID='{0}'    and OpenType = '{1}' ", uploadUserId, openType), " IsDefault asc,Name asc ");
        RadioButtonListShareFolder.DataSource = folders;
        RadioButtonListShareFolder.DataTextField = "Name";
        RadioButtonListShareFolder.DataValueField = "ID";
        RadioButtonListShareFolder.DataBind();
    }

    private void InitBookCategory()
    {
        // Keeps the list in Session for GetBookCategory, FindCategoryId and the pid lookup, then
        // binds the top-level categories (5-character codes) to the first list box.
        IList<BookCategoryInfo> categories = Global.GetBookCategoryInfo();
        Session["BookCategoryInfo"] = categories;
        IList<BookCategoryInfo> topCategories = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo category in categories)
        {
            if (category.NodeCode.Length == 5)
            {
                if (_rootCode == string.Empty)
                {
                    _rootCode = category.NodeCode;
                }
                topCategories.Add(category);
            }
        }
        ListBoxLevel1.DataSource = topCategories;
        ListBoxLevel1.DataTextField = "Title";
        ListBoxLevel1.DataValueField = "ID";
        ListBoxLevel1.DataBind();

        // All four rows start hidden; one is shown for each group found.
        e1.Visible = e2.Visible = e3.Visible = e4.Visible = false;
        HtmlTableRow[] rows = { e1, e2, e3, e4 };
        Literal[] labels = { e1_l, e2_l, e3_l, e4_l };
        RadioButtonList[] lists = { e1_d, e2_d, e3_d, e4_d };

        // Up to four type-4 UserType rows act as groups, in ID order. Each group's type-5 items,
        // whose url field holds the group ID, are bound into rows e1 to e4.
        IList<UserTypeInfo> groups = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", 4, " Flag=0 and type = 4  ", "id asc");
        for (int index = 0; index < groups.Count; index++)
        {
            IList<UserTypeInfo> items = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", 100, string.Format(" Flag=0 and type = 5 and url='{0}'  ", groups[index].ID), "sequence");
            if (index < rows.Length)
            {
                rows[index].Visible = true;
                labels[index].Text = groups[index].Name;
                lists[index].DataSource = items;
                lists[index].DataTextField = "Name";
                lists[index].DataValueField = "ID";
                lists[index].DataBind();
            }
        }
    }

    /// <summary>
    /// Fills list boxes two to four for a NodeCode. Level 2 lists 10-character codes under the
    /// code's first segment. Level 3 lists 15-character codes under the first two segments, or
    /// under the first level-2 entry when the code is shorter than 10. Level 4 lists 20-character
    /// codes under the first three segments when the code is longer than 15, and otherwise under
    /// the level-3 prefix. For example, "00001" lists the children of "00001" and then the children
    /// of the first of them.
    /// </summary>
    private void GetBookCategory(string nodecode)
    {
        IList<BookCategoryInfo> categories = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
        IList<BookCategoryInfo> list = new List<BookCategoryInfo>();
        string prefix = nodecode;
        if (nodecode.Length > 5)
        {
            prefix = nodecode.Substring(0, 5);
        }
        string firstCode = string.Empty;
        foreach (BookCategoryInfo category in categories)
        {
            if (category.NodeCode.Length == 10 && category.NodeCode.IndexOf(prefix) == 0)
            {
                if (firstCode == string.Empty)
                {
                    firstCode = category.NodeCode;
                }
                list.Add(category);
            }
        }
        ListBoxLevel2.DataSource = list;
        ListBoxLevel2.DataTextField = "Title";
        ListBoxLevel2.DataValueField = "ID";
        ListBoxLevel2.DataBind();

        prefix = nodecode;
        if (prefix.Length < 10)
        {
            prefix = firstCode;
        }
        else if (nodecode.Length > 10)
        {
            prefix = nodecode.Substring(0, 10);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo category in categories)
        {
            if (category.NodeCode.Length == 15 && category.NodeCode.IndexOf(prefix) == 0)
            {
                list.Add(category);
            }
        }
        ListBoxLevel3.DataSource = list;
        ListBoxLevel3.DataTextField = "Title";
        ListBoxLevel3.DataValueField = "ID";
        ListBoxLevel3.DataBind();

        if (nodecode.Length > 15)
        {
            prefix = nodecode.Substring(0, 15);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo category in categories)
        {
            if (category.NodeCode.Length == 20 && category.NodeCode.IndexOf(prefix) == 0)
            {
                list.Add(category);
            }
        }
        ListBoxLevel4.DataSource = list;
        ListBoxLevel4.DataTextField = "Title";
        ListBoxLevel4.DataValueField = "ID";
        ListBoxLevel4.DataBind();
    }

    private void BindProvinceCity(int userid)
    {
    }

    protected void ddlProvince_SelectedChanged(object sender, EventArgs e)
    {
        CityBind(ddlProvince.SelectedValue);
    }

    private void CityBind(string provinceID)
    {
        // -1 is the placeholder value; it clears the cities and leaves only the prompt item.
        if (provinceID == "-1")
        {
            ddlCity.Items.Clear();
            ddlCity.Items.Insert(0, new ListItem("请选择", "-1"));
            return;
        }
        // Loads the BookGroupMulu rows whose groupid equals the chosen value, ordered by Sequence.
        IList<BookGroupMuluInfo> list = HostControler.BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMulu", int.MaxValue, string.Format(" Flag=0 and groupid='{0}'  ", provinceID), "Sequence asc");
        Common.ControlOperation.BindControl.BindList<BookGroupMuluInfo>(ddlCity, list, "Name", "ID", true);
    }

    /// <summary>
    /// FindByValue returns null when the value is missing; the resulting exception is swallowed, so
    /// the current selection stays.
    /// </summary>
    private static void SelectByValue(ListControl list, string value)
    {
        try
        {
            list.Items.FindByValue(value).Selected = true;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Maps an exact NodeCode to its category ID through the Session list. Returns an empty string
    /// when nothing matches.
    /// </summary>
    private string FindCategoryId(string nodeCode)
    {
        IList<BookCategoryInfo> categories = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
        foreach (BookCategoryInfo category in categories)
        {
            if (category.NodeCode == nodeCode)
            {
                return category.ID.ToString();
            }
        }
        return string.Empty;
    }

    private void LoadFlexPaperInfo()
    {
        FlexPaperInfo info = null;
        // Same table choice as btnSubmit_Click: the main table for flag 0 or 4, otherwise the one
        // matching book_temp row.
        if (_flag == 0 || _flag == 4)
        {
            info = HostControler.BaseDalControl.GetObjectByPK<FlexPaperInfo>(_id);
        }
        else
        {
            IList<FlexPaperInfo> list = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>("book_temp", 1, string.Format("id = '{0}' ", _id), "");
            if (list.Count == 1)
            {
                info = list[0];
            }
        }
        // Stored even when null, so _editinfo on later requests reflects this load.
        Session["_editinfo"] = info;
        if (info == null)
        {
            Response.Redirect("BookList.aspx");
            return;
        }
        BindProvinceCity(Global.LoginUser.ID);
        // Only the uploader or a user with RoleID 9 may edit; anyone else is sent back to the
        // list.
        if (info.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
        {
            Response.Redirect("BookList.aspx");
            return;
        }

        HiddenFlag.Value = info.Flag.ToString();
        HiddenUploadUserID.Value = info.UserID.ToString();
        // Set before InitBookShareFolder, which reads ShareType and HiddenUploadUserID to choose
        // the folders.
        ShareType.SelectedIndex = info.OpenType;
        InitBookShareFolder();
        txtBrief.Text = Server.HtmlDecode(info.Description);
        txtFlexPaperName.Text = Server.HtmlDecode(info.Title);
        TextBoxKeyWords.Text = Server.HtmlDecode(info.KeyWords == null ? "" : info.KeyWords);
        TextBoxFreePage.Text = Server.HtmlDecode(info.FreePage.ToString());
        TextBoxPageCount.Text = Server.HtmlDecode(info.PageCount.ToString());
        TextBoxCost.Text = Server.HtmlDecode(info.Cost.ToString());
        SelectByValue(RadioButtonListShareFolder, info.BookShareFolderID.ToString());
        TextBoxCostRead.Text = info.CostRead.ToString();
        SelectByValue(ListBoxLevel1, info.CPID.ToString());
        SelectByValue(DropDownListFlag, info.Flag.ToString());
        SelectByValue(e1_d, string.Concat(info.ECID1));
        SelectByValue(e2_d, string.Concat(info.ECID2));
        SelectByValue(e3_d, string.Concat(info.ECID3));
        SelectByValue(e4_d, string.Concat(info.ECID4));

        // For IsOnline 0, RadioButton1 is checked when free pages exist and RadioButtonNeed
        // otherwise. RadioButtonNo is hidden when Status is 1 and Flag is 0.
        if (info.IsOnline == 0)
        {
            RadioButtonNo.Checked = false;
            if (info.FreePage > 0)
            {
                RadioButton1.Checked = true;
            }
            else
            {
                RadioButtonNeed.Checked = true;
            }
            if (info.Status == 1 && info.Flag == 0)
            {
                RadioButtonNo.Visible = false;
            }
        }
        else
        {
            RadioButtonNeed.Checked = false;
            RadioButton1.Checked = false;
            RadioButtonNo.Checked = true;
        }

        if (info.DownLoadType == 0)
        {
            RadioButtonDownload.Checked = true;
            RadioButtonDownloadNO.Checked = false;
        }
        else
        {
            RadioButtonDownload.Checked = false;
            RadioButtonDownloadNO.Checked = true;
        }

        // The list boxes are filled for the stored code. On each upper level, the entry for the
        // code's prefix is found through FindCategoryId, and the record's CID is selected on its
        // deepest level. Lookup failures are ignored.
        GetBookCategory(info.NodeCode);
        try
        {
            if (info.NodeCode.Length == 10)
            {
                ListBoxLevel2.Items.FindByValue(info.CID.ToString()).Selected = true;
            }
            else if (info.NodeCode.Length == 15)
            {
                ListBoxLevel2.Items.FindByValue(FindCategoryId(info.NodeCode.Substring(0, 10))).Selected = true;
                ListBoxLevel3.Items.FindByValue(info.CID.ToString()).Selected = true;
            }
            else if (info.NodeCode.Length == 20)
            {
                ListBoxLevel2.Items.FindByValue(FindCategoryId(info.NodeCode.Substring(0, 10))).Selected = true;
                ListBoxLevel3.Items.FindByValue(FindCategoryId(info.NodeCode.Substring(0, 15))).Selected = true;
                ListBoxLevel4.Items.FindByValue(info.CID.ToString()).Selected = true;
            }
        }
        catch
        {
        }

        hiddenBookCID.Value = info.CID.ToString();
        RadioButtonPicAuto.Checked = false;
        RadioButtonPic.Checked = true;
        HiddenID.Value = info.TempFileName;

        // Without a FileRoot, files are under ~/FlexPaper/FileRoot/<TempFileName>/.
        bool hasFileRoot = info.FileRoot != null && info.FileRoot != "";
        string picturePath = hasFileRoot ? info.FileRoot + info.TempFileName + "\\" + info.PictrueUrl : Server.MapPath("~/FlexPaper/FileRoot/" + info.TempFileName + "/" + info.PictrueUrl);
        string coverPath = hasFileRoot ? info.FileRoot + info.TempFileName + "\\0.jpg" : Server.MapPath("~/FlexPaper/FileRoot/" + info.TempFileName + "/0.jpg");
        // When the chosen picture exists but 0.jpg does not, the picture is copied to 0.jpg and
        // the record is pointed at 0.jpg, the name the custom-cover option below checks for.
        if (File.Exists(picturePath) && !File.Exists(coverPath))
        {
            File.Copy(picturePath, coverPath);
            FlexPaperInfo update = new FlexPaperInfo();
            update.ID = info.ID;
            update.PictrueUrl = "0.jpg";
            update.PicCount = info.PicCount;
            HostControler.BaseDalControl.Update<FlexPaperInfo>(update);
            info.PictrueUrl = "0.jpg";
        }

        Hiddenpic.Value = info.PictrueUrl ?? "";
        TextBoxSecond.Text = string.Concat(info.Seconds);
        TextBoxWidth.Text = string.Concat(info.Width);
        TextBoxHeight.Text = string.Concat(info.Height);
        TextBoxdpi.Text = string.Concat(info.dpi);
        TextBoxdesigntool.Text = info.designtools ?? "";
        SelectByValue(TextBoxRgb, info.Rgb ?? "");
        if (info.FileType == 6)
        {
            TextBoxSecond.Enabled = false;
        }
        if (info.FileType == 7)
        {
            TextBoxSecond.Enabled = false;
            TextBoxWidth.Enabled = false;
            TextBoxHeight.Enabled = false;
        }

        // Browser URLs start at VirtualRoot, or at "FileRoot" when it is empty, with backslashes
        // in TempFileName turned into slashes.
        string imageRoot = ((info.VirtualRoot ?? "") == "" ? "FileRoot" : info.VirtualRoot) + "/" + info.TempFileName.Replace("\\", "/") + "/";
        string url = imageRoot + info.PictrueUrl;
        // The first cell shows the current cover. It is checked when the cover is unset or is
        // 0.jpg, and picking it calls changepic('').
        ltlpicture.Text = string.Format("<table>\r\n                                <tr>\r\n                                    <td>\r\n                                        <a target='_blank' href='{0}'><img src=\"{0}\" onerror=\"this.src='../images/sc.gif'\" style=\"width: 80px\" /><br />\r\n                                        <div style=\"padding-top: 5px;\">\r\n                                            <input type=\"radio\" id=\"radio_0\" name=\"pic\" {1} onclick=\"changepic('')\" />\r\n                                            <label for=\"radio_0\"  onclick=\"changepic('')\">\r\n                                                自定义封面</label>\r\n                                        </div>\r\n                                    </td>", url, info.PictrueUrl == null || info.PictrueUrl == "0.jpg" ? "checked" : "");
        // Adds one cell per screenshot: PicCount 3 adds 1.jpg, 2.jpg and 3.jpg, each checked when
        // it is the current cover.
        for (int index = 0; index < info.PicCount; index++)
        {
            string picName = (index + 1).ToString() + ".jpg";
            url = imageRoot + picName;
            ltlpicture.Text += string.Format("<td>\r\n                                        <a target='_blank' href='{0}'><img src=\"{0}\" onerror=\"this.src='../images/sc.gif'\" style=\"width: 80px\" /><br />\r\n                                        <div style=\"padding-top: 5px;\">\r\n                                            <input type=\"radio\" id=\"radio_{3}\" name=\"pic\" {1} onclick=\"changepic('{2}')\" />\r\n                                            <label for=\"radio_{3}\"  onclick=\"changepic('{2}')\">\r\n                                                使用此截图</label>\r\n                                        </div>\r\n                                    </td>", url, info.PictrueUrl == picName ? "checked" : "", picName, index + 1);
        }
        ltlpicture.Text += "</tr></table>";

        url = "DownLoad.aspx?id=" + info.ID.ToString();
        ltlFile.Text = string.Format("<a target='_blank' href='{0}'>点击下载</a>", url);
        // The attachment row is shown only when Attachment is non-empty, and its link adds ad=1.
        if ((info.Attachment ?? "") != "")
        {
            trad.Visible = true;
            url = "DownLoad.aspx?ad=1&id=" + info.ID.ToString();
            LiteralAd.Text = string.Format("<a target='_blank' href='{0}'>点击下载</a>", url);
            return;
        }
        trad.Visible = false;
    }

    /// <summary>
    /// Creates a share folder for the logged-in user with the selected open type and IsDefault 1.
    /// It is then inserted at the top of the list and selected without a rebind. An ID of 0 from
    /// Insert counts as a failure.
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        lableMsg.Text = string.Empty;
        string name = txtFolderName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            lableMsg.Text = "请填写文件夹名称！";
            txtFolderName.Focus();
            return;
        }
        BookShareFolderInfo folder = new BookShareFolderInfo();
        folder.Name = name;
        folder.UserID = Global.LoginUser.ID;
        folder.CreateTime = DateTime.Now;
        folder.Description = txtFolderDesc.Text.Trim();
        folder.Flag = 0;
        folder.IsDefault = 1;
        folder.OpenType = int.Parse(ShareType.SelectedValue);
        int folderId = HostControler.BaseDalControl.Insert<BookShareFolderInfo>(folder);
        if (folderId == 0)
        {
            lableMsg.Text = "添加失败！";
            return;
        }
        txtFolderName.Text = "";
        txtFolderName.Focus();
        txtFolderDesc.Text = "";
        RadioButtonListShareFolder.Items.Insert(0, new ListItem(name, folderId.ToString()));
        RadioButtonListShareFolder.SelectedIndex = 0;
    }

    /// <summary>
    /// Rebinds the folders after the open type changes, since InitBookShareFolder filters by it.
    /// </summary>
    protected void RadioButton2_CheckedChanged(object sender, EventArgs e)
    {
        InitBookShareFolder();
    }

    /// <summary>
    /// Blank, non-numeric or negative text gives 0: " 12 " gives 12 and "-3" gives 0.
    /// </summary>
    private static int ParseNonNegative(string text)
    {
        int value = 0;
        try
        {
            value = int.Parse(text.Trim());
            value = value < 0 ? 0 : value;
        }
        catch
        {
        }
        return value;
    }

    /// <summary>
    /// Returns the selected value as an int, or 0 when nothing numeric is selected.
    /// </summary>
    private static int ParseSelected(ListControl list)
    {
        int value = 0;
        try
        {
            value = int.Parse(list.SelectedValue);
        }
        catch
        {
        }
        return value;
    }

    //生成封面缩略图和带水印的预览图
    private void MakeCover(string pictureFile, object fileNo, Action<string> setPicture, Action<string> setPicView)
    {
        // Writes pic.jpg, a thumbnail that fits 150x150, and a preview that fits 900x900 next to
        // the uploaded file, passing each new name to a callback. Exceptions are ignored, and the
        // source image is disposed in every case.
        System.Drawing.Image source = new Bitmap(pictureFile);
        try
        {
            try
            {
                string thumbName = "pic.jpg";
                string viewTempName = "pic_view_temp.jpg";
                string viewName = "pic_" + fileNo + ".jpg";
                string folder = pictureFile.Substring(0, pictureFile.LastIndexOf('\\') + 1);
                string thumbPath = folder + thumbName;
                string viewTempPath = folder + viewTempName;
                string viewPath = folder + viewName;

                // Width is set to 150 first. A 600x400 image gives 150x100; a 300x600 image first
                // gives a height of 300, so the height is capped at 150 and the width becomes 75.
                int width = 150;
                int height = (int)((double)width * (double)source.Height / source.Width);
                if (height > 150)
                {
                    height = 150;
                    width = (int)((double)height * (double)source.Width / source.Height);
                }
                Bitmap bitmap = new Bitmap(source, width, height);
                bitmap.Save(thumbPath, ImageFormat.Jpeg);
                setPicture(thumbName);

                // Images with a side over 900 are scaled to a width of 900, or to a height of 900
                // when that would exceed 900. 1800x1200 gives 900x600 and 1000x2000 gives 450x900.
                // Smaller images keep their size.
                if (source.Width > 900 || source.Height > 900)
                {
                    width = 900;
                    height = (int)((double)width * (double)source.Height / source.Width);
                    if (width > source.Width || height > 900)
                    {
                        height = 900;
                        width = (int)((double)height * (double)source.Width / source.Height);
                    }
                    bitmap.Dispose();
                    bitmap = new Bitmap(source, width, height);
                }
                else
                {
                    bitmap.Dispose();
                    bitmap = new Bitmap(source, source.Width, source.Height);
                }
                bitmap.Save(viewTempPath, ImageFormat.Jpeg);
                bitmap.Dispose();
                // The temporary name is reported first, so if the watermark step throws, the
                // record still gets the unwatermarked preview. On success the name is replaced by
                // pic_<fileNo>.jpg.
                setPicView(viewTempName);
                ImagePsd.addWaterMark(viewTempPath, viewPath, Global.Picture_Shuiyin(), " NO:" + fileNo);
                setPicView(viewName);
            }
            catch
            {
            }
        }
        finally
        {
            source.Dispose();
        }
    }

    /// <summary>
    /// Validates the form, then writes to the table chosen by _flag: a FlexPaperInfo for flag 0 or
    /// 4, otherwise a FlexPaperInfo_Temp for book_temp. Every failed check alerts and returns
    /// before any write.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string title = Common.Text.Tools.SqlNoHtml_Email(txtFlexPaperName.Text.Trim());
        if (string.IsNullOrEmpty(title))
        {
            Common.Text.Tools.Alert("请填写标题！");
            txtFlexPaperName.Focus();
            return;
        }
        int seconds = ParseNonNegative(TextBoxSecond.Text);
        int width = ParseNonNegative(TextBoxWidth.Text);
        int height = ParseNonNegative(TextBoxHeight.Text);

        // Semicolons and full-width separators become ASCII commas, so the keywords are split on
        // ',' only.
        string keyWords = TextBoxKeyWords.Text.Replace(";", ",").Replace("；", ",").Replace("，", ",");
        if (keyWords == string.Empty)
        {
            Common.Text.Tools.Alert("资源关键字不能为空！");
            TextBoxKeyWords.Focus();
            return;
        }
        foreach (string keyWord in keyWords.Split(','))
        {
            if (keyWord.Trim() != string.Empty && keyWord.Length < 2)
            {
                Common.Text.Tools.Alert("资源关键字以英文逗号分隔，并且单个关键字不能少于2个字符！");
                TextBoxKeyWords.Focus();
                return;
            }
        }

        string pictureName = Path.GetFileName(hdUpUpFile2.Value);
        string fileName = hdUpUpFile.Value;
        if (_id == 0)
        {
            if (string.IsNullOrEmpty(pictureName) && RadioButtonPic.Checked)
            {
                Common.Text.Tools.Alert("请上传封面！");
                return;
            }
            if (string.IsNullOrEmpty(fileName))
            {
                Common.Text.Tools.Alert("请上传文件！");
                return;
            }
        }

        int freePage = ParseNonNegative(TextBoxFreePage.Text);
        // RadioButtonNo sets IsOnline to 1, and an unchecked download option sets noDownload to 1;
        // having both at 1 is rejected.
        int isOnline = RadioButtonNo.Checked ? 1 : 0;
        int noDownload = RadioButtonDownload.Checked ? 0 : 1;
        if (isOnline == 1 && noDownload == 1)
        {
            Common.Text.Tools.Alert("资源在线预览和允许下载必选一项！");
            TextBoxCostRead.Focus();
            return;
        }

        double costRead = 0d;
        try
        {
            costRead = double.Parse(TextBoxCostRead.Text.Trim());
            costRead = costRead < 0d ? 0d : costRead;
        }
        catch
        {
            Common.Text.Tools.Alert("全文阅读售价请填写数字！");
            TextBoxCostRead.Focus();
            return;
        }
        // A BookPriceLimit of 0 skips this check; otherwise a price above the limit is refused.
        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < costRead)
        {
            Common.Text.Tools.Alert(string.Concat("全文阅读售价不能超过", Global.LoginUserLevel().BookPriceLimit, "！"));
            TextBoxCostRead.Focus();
            return;
        }

        // Unlike costRead, a non-numeric cost silently becomes 0.
        double cost = 0d;
        try
        {
            cost = double.Parse(TextBoxCost.Text.Trim());
            cost = cost < 0d ? 0d : cost;
        }
        catch
        {
        }
        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < cost)
        {
            Common.Text.Tools.Alert(string.Concat("全文下载售价不能超过", Global.LoginUserLevel().BookPriceLimit, "！"));
            TextBoxCost.Focus();
            return;
        }
        // With no free pages, costRead is cleared, after the limit check has already passed.
        if (freePage == 0)
        {
            costRead = 0d;
        }

        // A folder value that does not parse and a value of 0 are both rejected.
        int folderId = 0;
        try
        {
            folderId = int.Parse(RadioButtonListShareFolder.SelectedValue);
        }
        catch
        {
            Common.Text.Tools.Alert("请选择分享文件夹");
            RadioButtonListShareFolder.Focus();
            return;
        }
        if (folderId == 0)
        {
            Common.Text.Tools.Alert("请选择分享文件夹");
            RadioButtonListShareFolder.Focus();
            return;
        }

        int ecid1 = ParseSelected(e1_d);
        int ecid2 = ParseSelected(e2_d);
        int ecid3 = ParseSelected(e3_d);
        int ecid4 = ParseSelected(e4_d);

        FlexPaperInfo current = null;
        if (_flag == 0 || _flag == 4)
        {
            // Returns quietly when no record matches _id.
            current = HostControler.BaseDalControl.GetObjectByPK<FlexPaperInfo>(_id);
            if (current == null)
            {
                return;
            }
            FlexPaperInfo update = new FlexPaperInfo();
            update.ID = current.ID;
            string tempFileName = HiddenID.Value;
            if (_id != 0)
            {
                if (current == null)
                {
                    return;
                }
                if (current.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
                {
                    Response.Redirect("BookList.aspx");
                    return;
                }
                tempFileName = current.TempFileName;
            }
            int downLoadType = 0;
            if (RadioButtonDownloadNO.Checked)
            {
                downLoadType = 1;
            }
            // The same folder LoadFlexPaperInfo uses, rooted at the UploadFile_FileRoot setting
            // when that is non-empty.
            string folder = (Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot()) + tempFileName + "\\";
            // An uploaded picture becomes PictrueUrl first, and MakeCover then replaces it with
            // pic.jpg and sets picview. Without an upload, the screenshot picked on the page is
            // kept.
            if (pictureName.Length > 0)
            {
                update.PictrueUrl = pictureName;
                MakeCover(folder + pictureName, current.FileNo, url => update.PictrueUrl = url, view => update.picview = view);
            }
            else if (Hiddenpic.Value != string.Empty)
            {
                update.PictrueUrl = Hiddenpic.Value;
            }
            update.Title = title;
            update.Cost = cost;
            update.CostRead = costRead;
            update.BookShareFolderID = folderId;
            update.ECID1 = ecid1;
            update.ECID2 = ecid2;
            update.ECID3 = ecid3;
            update.ECID4 = ecid4;
            update.ShareType = 0;
            update.DownScoreType = 0;
            update.designtools = TextBoxdesigntool.Text.Trim();
            update.Seconds = seconds;
            update.Width = width;
            update.Height = height;
            if (TextBoxdpi.Text.Trim() != "")
            {
                try
                {
                    update.dpi = int.Parse(TextBoxdpi.Text.Trim());
                }
                catch
                {
                }
            }
            update.Rgb = TextBoxRgb.SelectedValue.Trim();
            update.KeyWords = keyWords;
            // An empty hidden category falls back to ID 1, and that category's NodeCode and title
            // are copied onto the book.
            int categoryId = int.Parse(hiddenBookCID.Value == string.Empty ? "1" : hiddenBookCID.Value);
            BookCategoryInfo category = HostControler.BaseDalControl.GetObjectByPK<BookCategoryInfo>(categoryId);
            update.CPID = int.Parse(ListBoxLevel1.SelectedValue == string.Empty ? "1" : ListBoxLevel1.SelectedValue);
            update.CID = categoryId;
            // CPID1 to CPID4 are rewritten only when the category changed, and then both
            // Application category caches are dropped.
            if (current.CID != categoryId)
            {
                update.CPID1 = int.Parse(ListBoxLevel1.SelectedValue);
                if (ListBoxLevel2.SelectedValue != "")
                {
                    update.CPID2 = int.Parse(ListBoxLevel2.SelectedValue);
                }
                if (ListBoxLevel3.SelectedValue != "")
                {
                    update.CPID3 = int.Parse(ListBoxLevel3.SelectedValue);
                }
                if (ListBoxLevel4.SelectedValue != "")
                {
                    update.CPID4 = int.Parse(ListBoxLevel4.SelectedValue);
                }
                HttpContext.Current.Application.Remove("BookCategoryInfo");
                HttpContext.Current.Application.Remove("BookCategoryInfo_Level1");
            }
            update.NodeCode = category.NodeCode;
            update.CategoryTitle = category.Title;
            // Only RoleID 9 can change Flag, and only when the picked value differs from the
            // stored one.
            if (Global.LoginUser.RoleID == 9 && current.Flag != int.Parse(DropDownListFlag.SelectedValue))
            {
                update.Flag = int.Parse(DropDownListFlag.SelectedValue);
            }
            update.FreePage = freePage;
            update.DownLoadType = downLoadType;
            update.Description = txtBrief.Text.Trim();
            update.IsOnline = isOnline;
            LogicLayer.BLL.FlexPaper.UpdateFlexPaper(update);
            // Runs the page's Success() script after saving.
            Common.Text.Tools.ExeScript("Success();");
            return;
        }

        // The book_temp path sets the same fields as above, except the share folder and CPID1 to
        // CPID4.
        IList<FlexPaperInfo> list = HostControler.BaseDalControl.GetTopListByCondition<FlexPaperInfo>("book_temp", 1, string.Format("id = '{0}' ", _id), "");
        if (list.Count == 1)
        {
            current = list[0];
        }
        if (current == null)
        {
            return;
        }
        FlexPaperInfo_Temp temp = new FlexPaperInfo_Temp();
        temp.ID = current.ID;
        string tempName = HiddenID.Value;
        if (_id != 0)
        {
            if (current == null)
            {
                return;
            }
            if (current.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
            {
                Response.Redirect("BookList.aspx");
                return;
            }
            tempName = current.TempFileName;
        }
        int tempDownLoadType = 0;
        if (RadioButtonDownloadNO.Checked)
        {
            tempDownLoadType = 1;
        }
        string tempFolder = (Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot()) + tempName + "\\";
        if (pictureName.Length > 0)
        {
            temp.PictrueUrl = pictureName;
            MakeCover(tempFolder + pictureName, current.FileNo, url => temp.PictrueUrl = url, view => temp.picview = view);
        }
        else if (Hiddenpic.Value != string.Empty)
        {
            temp.PictrueUrl = Hiddenpic.Value;
        }
        temp.Title = title;
        temp.Cost = cost;
        temp.CostRead = costRead;
        temp.ECID1 = ecid1;
        temp.ECID2 = ecid2;
        temp.ECID3 = ecid3;
        temp.ECID4 = ecid4;
        temp.ShareType = 0;
        temp.DownScoreType = 0;
        temp.designtools = TextBoxdesigntool.Text.Trim();
        temp.Seconds = seconds;
        temp.Width = width;
        temp.Height = height;
        if (TextBoxdpi.Text.Trim() != "")
        {
            try
            {
                temp.dpi = int.Parse(TextBoxdpi.Text.Trim());
            }
            catch
            {
            }
        }
        temp.Rgb = TextBoxRgb.SelectedValue.Trim();
        temp.KeyWords = keyWords;
        int tempCategoryId = int.Parse(hiddenBookCID.Value == string.Empty ? "1" : hiddenBookCID.Value);
        BookCategoryInfo tempCategory = HostControler.BaseDalControl.GetObjectByPK<BookCategoryInfo>(tempCategoryId);
        temp.CPID = int.Parse(ListBoxLevel1.SelectedValue == string.Empty ? "1" : ListBoxLevel1.SelectedValue);
        temp.CID = tempCategoryId;
        temp.NodeCode = tempCategory.NodeCode;
        temp.CategoryTitle = tempCategory.Title;
        if (Global.LoginUser.RoleID == 9 && current.Flag != int.Parse(DropDownListFlag.SelectedValue))
        {
            temp.Flag = int.Parse(DropDownListFlag.SelectedValue);
        }
        temp.FreePage = freePage;
        temp.DownLoadType = tempDownLoadType;
        temp.Description = txtBrief.Text.Trim();
        temp.IsOnline = isOnline;
        // When the stored Flag is -4 and the title changed, Flag becomes -2 for users other than
        // RoleID 9 and 0 for RoleID 9, replacing any value picked above.
        if (current.Flag == -4 && current.Title != temp.Title)
        {
            if (Global.LoginUser.RoleID != 9)
            {
                temp.Flag = -2;
            }
            else
            {
                temp.Flag = 0;
            }
        }
        LogicLayer.BLL.FlexPaper.UpdateFlexPaper_temp(temp);
        Common.Text.Tools.ExeScript("Success();");
    }

    /// <summary>
    /// Returns to the list without saving.
    /// </summary>
    protected void benCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("BookList.aspx");
    }
}
