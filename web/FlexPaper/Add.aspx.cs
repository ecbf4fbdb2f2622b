/*
 * Runs a page where a logged-in user files an uploaded document or image into a category and share
 * folder, sets its prices and rights, and saves it as a pending record. Page_Load has two jobs. A
 * POST with "pid" returns the child categories as plain text for the cascading lists. On first
 * load it fills the category lists, the optional extra columns and the share folders, and on every
 * request it checks the user's upload quota. InitBookCategory must run before GetBookCategory and
 * before any "pid" request, because it caches the category list in Session["BookCategoryInfo"] and
 * sets _rootCode. btnSubmit_Click checks the form and then takes one of two paths: a batch update
 * of records already uploaded, or building a FlexPaperInfo_Temp from one uploaded file, with cover
 * and preview images for picture formats, followed by an insert and the user's count and score
 * rewards.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using LogicLayer.DAL;
using Common.Text;
using HostControler;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Common.ControlOperation;
using System.Web.Profile;
using Common;

/// <summary>
/// Implements IRequiresSessionState so that Session is available, which the "pid" branch of
/// Page_Load and both category methods depend on.
/// </summary>
public class FlexPaper_Add : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.RadioButton RadioButtonType2;
    protected System.Web.UI.WebControls.RadioButton RadioButtonType;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdUpUpFile;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdUpUpFileName;
    protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenIDList;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdUpUpFileSize;
    protected System.Web.UI.WebControls.Literal ltlFile;
    protected System.Web.UI.WebControls.TextBox txtFlexPaperName;
    protected System.Web.UI.WebControls.TextBox TextBoxKeyWords;
    protected System.Web.UI.WebControls.TextBox TextBoxSecond;
    protected System.Web.UI.WebControls.TextBox TextBoxWidth;
    protected System.Web.UI.WebControls.TextBox TextBoxHeight;
    protected System.Web.UI.WebControls.RadioButton RadioButtonPicAuto;
    protected System.Web.UI.WebControls.RadioButton RadioButtonPic;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdUpUpFile2;
    protected System.Web.UI.WebControls.Literal ltlpicture;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdUpUpFileAttachment;
    protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenAttachmentPath;
    protected System.Web.UI.WebControls.ListBox ListBoxLevel1;
    protected System.Web.UI.WebControls.ListBox ListBoxLevel2;
    protected System.Web.UI.WebControls.ListBox ListBoxLevel3;
    protected System.Web.UI.WebControls.ListBox ListBoxLevel4;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenBookCID;
    protected System.Web.UI.WebControls.Literal e1_l;
    protected System.Web.UI.WebControls.RadioButtonList e1_d;
    protected System.Web.UI.HtmlControls.HtmlTableRow e1;
    protected System.Web.UI.WebControls.Literal e2_l;
    protected System.Web.UI.WebControls.RadioButtonList e2_d;
    protected System.Web.UI.HtmlControls.HtmlTableRow e2;
    protected System.Web.UI.WebControls.Literal e3_l;
    protected System.Web.UI.WebControls.RadioButtonList e3_d;
    protected System.Web.UI.HtmlControls.HtmlTableRow e3;
    protected System.Web.UI.WebControls.Literal e4_l;
    protected System.Web.UI.WebControls.RadioButtonList e4_d;
    protected System.Web.UI.HtmlControls.HtmlTableRow e4;
    protected System.Web.UI.WebControls.DropDownList ddlProvince;
    protected System.Web.UI.WebControls.DropDownList ddlCity;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.TextBox txtBrief;
    protected System.Web.UI.WebControls.TextBox TextBoxPageCount;
    protected System.Web.UI.WebControls.RadioButtonList ShareType;
    protected System.Web.UI.WebControls.DropDownList RadioButtonListShareFolder;
    protected System.Web.UI.WebControls.TextBox txtFolderName;
    protected System.Web.UI.WebControls.TextBox txtFolderDesc;
    protected System.Web.UI.WebControls.Label lableMsg;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.RadioButton RadioButtonNeed;
    protected System.Web.UI.WebControls.RadioButton RadioButton1;
    protected System.Web.UI.WebControls.RadioButton RadioButtonNo;
    protected System.Web.UI.WebControls.TextBox TextBoxFreePage;
    protected System.Web.UI.WebControls.TextBox TextBoxCostRead;
    protected System.Web.UI.WebControls.RadioButton RadioButtonDownload;
    protected System.Web.UI.WebControls.RadioButton RadioButtonDownloadNO;
    protected System.Web.UI.WebControls.TextBox TextBoxCost;
    protected System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected System.Web.UI.WebControls.Button btnSubmit;
    protected System.Web.UI.WebControls.Button benCancel;
    protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenID;
    protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenTempFileName;

    #region 定义变量
    /// <summary>
    /// NodeCode of the first top-level category found by InitBookCategory; GetBookCategory takes it
    /// on first load to fill the lower levels. It stays empty until InitBookCategory has run.
    /// </summary>
    private string _rootCode = string.Empty;
    /// <summary>
    /// btnSubmit_Click runs its upload checks and its insert only while this is 0.
    /// </summary>
    protected int _id; //电子书编号
    protected int _LimitSize;
    /// <summary>
    /// Set to -1 when the user's level has no upload limit (UpLoadCount 0), to 0 when the limit is
    /// reached, and otherwise to the remaining count. For example, a limit of 5 with 3 used gives
    /// 2.
    /// </summary>
    protected int _leftuploadcount;//用户还能当天还能上传的数量
    #endregion

    protected DefaultProfile Profile
    {
        get
        {
            // A direct cast, so it throws InvalidCastException if the configured profile is not a
            // DefaultProfile.
            return (DefaultProfile)Context.Profile;
        }
    }

    /// <summary>
    /// 应用程序
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Client-side call for the cascading category lists. It answers with text such as
        // "12|Math;15|Physics" and ends the response, so none of the page logic below runs for it.
        // A GET must have filled Session["BookCategoryInfo"] first.
        if (Request.HttpMethod == "POST" && Request["pid"] != null)
        {
            // int.Parse throws FormatException when pid is not numeric.
            int pid = int.Parse(Request["pid"].Trim());
            IList<BookCategoryInfo> list = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
            // Stays empty if no category has this ID. In that case the child test below matches
            // every 5-character code, because IndexOf("") is 0, and the top level comes back
            // instead.
            string nodecode = string.Empty;
            foreach (BookCategoryInfo item in list)
            {
                if (item.ID == pid)
                {
                    nodecode = item.NodeCode;
                    break;
                }
            }
            string res = string.Empty;
            foreach (BookCategoryInfo item in list)
            {
                // Node codes get 5 characters longer at each level. A child has exactly 5 more
                // characters than its parent and starts with the parent's code: parent "AAAAA"
                // matches "AAAAABBBBB" but not "AAAAABBBBBCCCCC".
                if (item.NodeCode.Length == nodecode.Length + 5 && item.NodeCode.IndexOf(nodecode) == 0)
                {
                    // The "|" and ";" characters inside titles are removed or replaced with "；",
                    // so a title cannot break the "id|title;" format the client splits on.
                    res = res + string.Format("{0}|{1};", item.ID, item.Title.Replace("|", "").Replace(";", "；"));
                }
            }
            if (res.Length > 0)
            {
                // Drops the final separator, so the text ends with the last title and not with
                // ";".
                res = res.TrimEnd(';');
            }
            Response.Write(res);

            // Ends the request at once, so the postback, quota and rendering code after this never
            // runs for a category request.
            Response.End();
        }
        if (!this.Page.IsPostBack)
        {
            // The default page count comes from the site setting when multi-page is allowed and is
            // "1" otherwise.
            if (Global.IsAllowMulityPage())
            {
                TextBoxPageCount.Text = Global.DefaultMulityPage();
            }
            else
            {
                TextBoxPageCount.Text = "1";
            }

            // Must come before GetBookCategory(_rootCode) below, because it stores the session
            // category list and sets _rootCode.
            InitBookCategory();

            // The first share type is selected before InitBookShareFolder, because that method
            // filters folders by ShareType.SelectedValue.
            ShareType.SelectedIndex = 0;
            InitBookShareFolder();

        }

        if (!this.Page.IsPostBack)
        {
            // Hides the RadioButtonType option and forces RadioButtonType2 when the user's level
            // has IsFreeRead 0 or GetHostBanben() returns less than 1. As a result btnSubmit_Click
            // always takes the single-file path for these users.
            if (Global.LoginUserLevel().IsFreeRead == 0 || HostControler.Hosts.GetHostBanben() < 1)
            {
                RadioButtonType.Checked = false;
                RadioButtonType.Visible = false;
                RadioButtonType2.Checked = true;
            }

            // Clears any "filesize" value left from an earlier upload; btnSubmit_Click removes the
            // same key after an insert attempt.
            Session.Remove("filesize");

            RadioButtonPicAuto.Checked = true;
            RadioButtonPic.Checked = false;
            #region 所属地区初始化
            BindProvinceCity(Global.LoginUser.ID);
            #endregion
            // Fills levels 2 to 4 under the first top-level category, to match level 1 being set
            // to its first item just below.
            GetBookCategory(_rootCode);
            // Each level in turn selects its first item and copies that ID into hiddenBookCID.
            // Setting SelectedIndex on an empty list throws, and the empty catch then leaves the
            // previous level's value in place. So if levels 1 and 2 have items and level 3 is
            // empty, hiddenBookCID holds level 2's first ID.
            try
            {
                ListBoxLevel1.SelectedIndex = 0;
                if (ListBoxLevel1.SelectedValue != null && ListBoxLevel1.SelectedValue != string.Empty)
                {
                    hiddenBookCID.Value = ListBoxLevel1.SelectedValue;
                }
                hiddenBookCID.Value = ListBoxLevel1.SelectedValue;
            }
            catch { }
            try
            {
                ListBoxLevel2.SelectedIndex = 0;
                if (ListBoxLevel2.SelectedValue != null && ListBoxLevel2.SelectedValue != string.Empty)
                {
                    hiddenBookCID.Value = ListBoxLevel2.SelectedValue;
                }
            }
            catch { }
            try
            {
                ListBoxLevel3.SelectedIndex = 0;
                if (ListBoxLevel3.SelectedValue != null && ListBoxLevel3.SelectedValue != string.Empty)
                {
                    hiddenBookCID.Value = ListBoxLevel3.SelectedValue;
                }
            }
            catch { }
            try
            {
                ListBoxLevel4.SelectedIndex = 0;
                if (ListBoxLevel4.SelectedValue != null && ListBoxLevel4.SelectedValue != string.Empty)
                {
                    hiddenBookCID.Value = ListBoxLevel4.SelectedValue;
                }
            }
            catch { }
        }

        // The GUID is created once and then travels with every postback in the hidden field. The
        // batch path of btnSubmit_Click refuses to run without it.
        if (HiddenID.Value == string.Empty)
        {
            HiddenID.Value = System.Guid.NewGuid().ToString();
        }
        #region 权限处理
        // Guests are sent to the site root with a "page not found" message.
        if (Global.LoginUser.IsGuest)
        {
            Tools.AlertAndRedirect("您访问的页面不存在！", string.Format("{0}", Global.UrlRoot()));
        }
        // Runs on every request, postbacks included, so a user who has reached the limit is
        // stopped again at submit time. A negative Space means the level may not upload at all,
        // and UpLoadCount 0 means no count limit. For example, UpLoadCount 10 with 10 uploads
        // counted blocks the user, while 7 counted leaves 3.
        _leftuploadcount = -1;
        if (Global.LoginUserLevel().Space < 0)
        {
            Tools.AlertAndRedirect("您当前所属用户级别不能上传资源！", "booklist.aspx");
            return;
        }
        else if (Global.LoginUserLevel().UpLoadCount != 0)
        {
            int tempcount = FlexPaper.GetUserUpLoadBookCount(Global.LoginUser.ID);
            if (Global.LoginUserLevel().UpLoadCount <= tempcount)
            {
                _leftuploadcount = 0;
                Tools.AlertAndRedirect("您的今日文档上传数量已经达到上限，不能继续上传资源了！", "booklist.aspx");
                return;
            }
            else
            {
                _leftuploadcount = Global.LoginUserLevel().UpLoadCount - tempcount;
            }
        }
        #endregion
    }
    private void InitBookShareFolder()
    {
        RadioButtonListShareFolder.Items.Clear();
        IList<BookShareFolderInfo> FolderList = new List<BookShareFolderInfo>();
        int openType;
        int.TryParse(ShareType.SelectedValue, out openType);
        FolderList = HostControler.BaseDalControl.GetTopListByCondition<BookShareFolderInfo>(
        "BookShareFolder", int.MaxValue,
        string.Format(" Flag=0 and UserID='{0}' and OpenType = '{1}'  ", Global.LoginUser.ID, openType),
        " IsDefault asc,Name asc ");

        RadioButtonListShareFolder.DataSource = FolderList;
        RadioButtonListShareFolder.DataTextField = "Name";
        RadioButtonListShareFolder.DataValueField = "ID";
        RadioButtonListShareFolder.DataBind();
    }

    private void InitBookCategory()
    {
        IList<BookCategoryInfo> bookcategorylist = Global.GetBookCategoryInfo();
        Session["BookCategoryInfo"] = bookcategorylist;
        IList<BookCategoryInfo> list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in bookcategorylist)
        {
            if (item.NodeCode.Length == 5)
            {
                if (_rootCode == string.Empty)
                {
                    _rootCode = item.NodeCode;
                }
                list.Add(item);
            }
        }
        ListBoxLevel1.DataSource = list;
        ListBoxLevel1.DataTextField = "Title";
        ListBoxLevel1.DataValueField = "ID";
        ListBoxLevel1.DataBind();

        // All four extra-column rows start hidden; only rows that get a group below are shown
        // again.
        e1.Visible = e2.Visible = e3.Visible = e4.Visible = false;

        // Loads up to 4 UserType groups (type 4). Each group becomes one row, e1 to e4 in ID
        // order, and that row's options are the type 5 entries whose url equals the group's ID,
        // sorted by sequence, at most 100 of them. With 2 groups only e1 and e2 are shown, and
        // btnSubmit_Click leaves ecid3 and ecid4 at 0.
        IList<UserTypeInfo> list_eg = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>(
        "UserType", 4,
        string.Format(" Flag=0 and type = 4  "),
        "id asc");

        for (int ii = 0; ii < list_eg.Count; ii++)
        {

            IList<UserTypeInfo> list_import = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>(
            "UserType", 100,
            string.Format(" Flag=0 and type = 5 and url='{0}'  ", list_eg[ii].ID),
            "sequence");

            if (ii == 0)
            {
                e1.Visible = true;
                e1_l.Text = list_eg[ii].Name;
                e1_d.DataSource = list_import;
                e1_d.DataTextField = "Name";
                e1_d.DataValueField = "ID";
                e1_d.DataBind();
            }
            if (ii == 1)
            {
                e2.Visible = true;
                e2_l.Text = list_eg[ii].Name;
                e2_d.DataSource = list_import;
                e2_d.DataTextField = "Name";
                e2_d.DataValueField = "ID";
                e2_d.DataBind();
            }
            if (ii == 2)
            {
                e3.Visible = true;
                e3_l.Text = list_eg[ii].Name;
                e3_d.DataSource = list_import;
                e3_d.DataTextField = "Name";
                e3_d.DataValueField = "ID";
                e3_d.DataBind();
            }
            if (ii == 3)
            {
                e4.Visible = true;
                e4_l.Text = list_eg[ii].Name;
                e4_d.DataSource = list_import;
                e4_d.DataTextField = "Name";
                e4_d.DataValueField = "ID";
                e4_d.DataBind();
            }
        }


    }

    private void GetBookCategory(string nodecode)
    {
        IList<BookCategoryInfo> bookcategorylist = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
        IList<BookCategoryInfo> list = new List<BookCategoryInfo>();
        string currentnode = nodecode;
        if (nodecode.Length > 5)
        {
            currentnode = nodecode.Substring(0, 5);
        }
        string firstnodecode = string.Empty;
        foreach (BookCategoryInfo item in bookcategorylist)
        {
            if (item.NodeCode.Length == 10 && item.NodeCode.IndexOf(currentnode) == 0)
            {
                // Remembers the first level-2 code, which picks level 3's contents when no deeper
                // code was given. If level 2 is empty this stays "", and since IndexOf("") is 0,
                // level 3 then lists every length-15 code.
                if (firstnodecode == string.Empty)
                {
                    firstnodecode = item.NodeCode;
                }
                list.Add(item);
            }
        }
        ListBoxLevel2.DataSource = list;
        ListBoxLevel2.DataTextField = "Title";
        ListBoxLevel2.DataValueField = "ID";
        ListBoxLevel2.DataBind();

        currentnode = nodecode;
        if (currentnode.Length < 10)
        {
            currentnode = firstnodecode;
        }
        else if (nodecode.Length > 10)
        {
            currentnode = nodecode.Substring(0, 10);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in bookcategorylist)
        {
            if (item.NodeCode.Length == 15 && item.NodeCode.IndexOf(currentnode) == 0)
            {
                list.Add(item);
            }
        }
        ListBoxLevel3.DataSource = list;
        ListBoxLevel3.DataTextField = "Title";
        ListBoxLevel3.DataValueField = "ID";
        ListBoxLevel3.DataBind();

        // Only a code longer than 15 characters narrows level 4 to a single level-3 parent;
        // otherwise the prefix chosen for level 3 is used again.
        if (nodecode.Length > 15)
        {
            currentnode = nodecode.Substring(0, 15);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in bookcategorylist)
        {
            if (item.NodeCode.Length == 20 && item.NodeCode.IndexOf(currentnode) == 0)
            {
                list.Add(item);
            }
        }
        ListBoxLevel4.DataSource = list;
        ListBoxLevel4.DataTextField = "Title";
        ListBoxLevel4.DataValueField = "ID";
        ListBoxLevel4.DataBind();

    }

    /// <summary>
    /// 绑定所属地区
    /// </summary>
    /// <param name="userid"></param>
    private void BindProvinceCity(int userid)
    {

    }



    protected void ddlProvince_SelectedChanged(object sender, EventArgs e)
    {
        // Reloads the city list for the newly chosen province.
        CityBind(ddlProvince.SelectedValue);
    }

    private void CityBind(string provinceID)
    {
        // "-1" is the prompt value, so the list is reset to just the prompt. btnSubmit_Click reads
        // this same "-1" as "no area chosen".
        if (provinceID == "-1")
        {
            ddlCity.Items.Clear();
            ddlCity.Items.Insert(0, new ListItem("请选择", "-1"));
            return;
        }
        IList<BookGroupMuluInfo> muluList = new List<BookGroupMuluInfo>();
        int groupId;
        // A value that does not parse gives groupId 0, so the query then looks for group 0.
        int.TryParse(provinceID, out groupId);
        muluList = HostControler.BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>(
        "BookGroupMulu", int.MaxValue,
        string.Format(" Flag=0 and groupid='{0}'  ", groupId),
        "Sequence asc");
        BindControl.BindList<BookGroupMuluInfo>(ddlCity,
                  muluList, "Name", "ID", false);
    }
    /// <summary>
    /// 创建新的分享文件夹
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        // Creates a folder under the current share type and makes it the selected folder. The same
        // OpenType is what InitBookShareFolder filters on, so the folder also shows up after the
        // list is reloaded. Insert returning 0 is treated as a failure.
        lableMsg.Text = string.Empty;
        string folderName = txtFolderName.Text.Trim();
        if (string.IsNullOrEmpty(folderName))
        {
            lableMsg.Text = "请填写文件夹名称！";
            txtFolderName.Focus();
            return;
        }
        BookShareFolderInfo folder = new BookShareFolderInfo();
        folder.Name = folderName;
        folder.UserID = Global.LoginUser.ID;
        folder.CreateTime = System.DateTime.Now;
        folder.Description = txtFolderDesc.Text.Trim();
        folder.Flag = 0;

        folder.IsDefault = 1;
        // int.Parse throws if no share type is selected; Page_Load selects the first one on first
        // load.
        folder.OpenType = int.Parse(ShareType.SelectedValue);
        int id = HostControler.BaseDalControl.Insert<BookShareFolderInfo>(folder);
        if (id == 0)
        {
            lableMsg.Text = "添加失败！";
            return;
        }
        txtFolderName.Text = "";
        txtFolderName.Focus();
        txtFolderDesc.Text = "";
        // The new folder goes to the top of the list and is selected, so btnSubmit_Click can read
        // its ID without the list being reloaded.
        RadioButtonListShareFolder.Items.Insert(0, new ListItem(folderName, id.ToString()));
        RadioButtonListShareFolder.SelectedIndex = 0;
    }

    #region psd
    //检测图片是否为CMYK格式
    public bool IsCMYK(System.Drawing.Image img)
    {
        // Returns true only when the text form of the image's PixelFormat equals the fixed text
        // below. The image branches of btnSubmit_Click use it to store "CMYK" in place of "RGB".
        bool isCMYK = false;
        PixelFormat p = img.PixelFormat;
        if (p.ToString() == "8207")
            isCMYK = true;
        return isCMYK;
    }
    #endregion
    /// <summary>
    /// 提交电子书信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        #region 权限处理
        // IsOnlineRead is 1 when RadioButtonNo is checked, and DownLoadType is 1 when
        // RadioButtonDownload is not checked. When both are 1, neither preview nor download is
        // allowed, and that check below rejects the form.
        int IsOnlineRead = RadioButtonNo.Checked == true ? 1 : 0;
        int DownLoadType = RadioButtonDownload.Checked == true ? 0 : 1;
        // Semicolons, the full-width "；" and the full-width comma all become ",". For example
        // "ab；cd，ef" becomes "ab,cd,ef".
        string keyWords = TextBoxKeyWords.Text.Trim().Replace(";", ",").Replace("；", ",").Replace("，", ",");
        // Keywords are required only on the single-file path, that is when RadioButtonType is not
        // checked.
        if (RadioButtonType.Checked == false && keyWords == string.Empty)
        {
            Tools.Alert("文档关键字不能为空！");
            TextBoxKeyWords.Focus();
            return;
        }
        #endregion
        string[] keyarr = keyWords.Split(',');
        foreach (string item in keyarr)
        {
            // Blank entries, for example from "ab,,cd", are skipped. Any other entry must be at
            // least 2 characters long, counted before trimming, so "a" is rejected but " a"
            // passes.
            if (item.Trim() != string.Empty && item.Length < 2)
            {
                Tools.Alert("文档关键字以英文逗号分隔，并且单个关键字不能少于2个字符！");
                TextBoxKeyWords.Focus();
                return;
            }
        }

        #region 基本验证
        if (IsOnlineRead == 1 && DownLoadType == 1)
        {
            Tools.Alert("资源在线预览和允许下载必选一项！");
            TextBoxCostRead.Focus();
            return;
        }
        // A free-page count that does not parse becomes 0 without a warning, and a negative count
        // is raised to 0.
        int free_pageCount = 0;
        try
        {
            free_pageCount = int.Parse(TextBoxFreePage.Text.Trim());
            free_pageCount = free_pageCount < 0 ? 0 : free_pageCount;
        }
        catch { }
        int pageCount = 0;
        try
        {
            pageCount = int.Parse(TextBoxPageCount.Text.Trim());
            pageCount = pageCount < 0 ? 0 : pageCount;
        }
        catch { }
        double price = 0;
        try
        {
            // The reading price, unlike the page counts, must parse; a non-numeric value stops the
            // submit with an alert.
            price = double.Parse(TextBoxCostRead.Text.Trim());
            price = price < 0 ? 0 : price;
        }
        catch
        {
            Tools.Alert("全文阅读售价请填写数字！");
            TextBoxCostRead.Focus();
            return;
        }
        if (price < 0)
        {
            Tools.Alert("全文阅读售价不能小于0！");
            TextBoxCostRead.Focus();
            return;
        }
        // A BookPriceLimit of 0 means no cap. With a limit of 50, a price of 60 is rejected and 50
        // is accepted.
        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < price)
        {
            Tools.Alert("全文阅读售价不能超过" + Global.LoginUserLevel().BookPriceLimit + "！");
            TextBoxCostRead.Focus();
            return;
        }
        double downloadprice = 0;
        try
        {
            // A download price that does not parse is silently stored as 0.
            downloadprice = double.Parse(TextBoxCost.Text.Trim());
            downloadprice = downloadprice < 0 ? 0 : downloadprice;
        }
        catch { }
        if (downloadprice < 0)
        {
            Tools.Alert("全文下载售价不能小于0！");
            TextBoxCost.Focus();
            return;
        }
        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < downloadprice)
        {
            Tools.Alert("全文下载售价不能超过" + Global.LoginUserLevel().BookPriceLimit + "！");
            TextBoxCost.Focus();
            return;
        }
        // With no free pages the reading price is forced to 0, so free 0 and price 10 saves a
        // price of 0.
        if (free_pageCount == 0)
        {
            price = 0;
        }
        int folderid = 0;
        try
        {
            // An empty folder list gives an empty SelectedValue, which fails to parse and shows
            // the same alert as folder ID 0.
            folderid = int.Parse(RadioButtonListShareFolder.SelectedValue);
        }
        catch
        {
            Tools.Alert("请选择分享文件夹");
            RadioButtonListShareFolder.Focus();
            return;
        }
        if (folderid == 0)
        {
            Tools.Alert("请选择分享文件夹");
            RadioButtonListShareFolder.Focus();
            return;
        }
        // 1 when downloads are turned off. This value, not DownLoadType, is what gets saved as the
        // record's DownLoadType.
        int txtjinyong = 0;

        if (RadioButtonDownloadNO.Checked == true)
        {
            txtjinyong = 1;
        }


        // Only users with RoleID 9 or an IsAutoPass level pick the flag from the dropdown;
        // everyone else gets -2. Only flag 0 triggers the book-count and score rewards further
        // down.
        int flag = -2;
        if (Global.LoginUser.RoleID == 9 || Global.LoginUserLevel().IsAutoPass == 1)
        {
            flag = int.Parse(DropDownListFlag.SelectedValue);
        }
        #endregion

        // An empty hidden value falls back to category 1. The category must exist, because its
        // NodeCode and Title are read on both paths without a check.
        int bookcid = int.Parse(hiddenBookCID.Value == string.Empty ? "1" : hiddenBookCID.Value);
        //取得图书分类节点
        BookCategoryInfo bookcategoryinfo = BaseDalControl.GetObjectByPK<BookCategoryInfo>(bookcid);

        #region 自定义栏目
        // Each extra column stays 0 when its row is hidden or has no selection, since int.Parse
        // fails and the empty catch keeps the default.
        int ecid1 = 0, ecid2 = 0, ecid3 = 0, ecid4 = 0;
        try
        {
            ecid1 = int.Parse(e1_d.SelectedValue);
        }
        catch { }
        try
        {
            ecid2 = int.Parse(e2_d.SelectedValue);
        }
        catch { }
        try
        {
            ecid3 = int.Parse(e3_d.SelectedValue);
        }
        catch { }
        try
        {
            ecid4 = int.Parse(e4_d.SelectedValue);
        }
        catch { }

        #endregion
        #region 所属地区
        // The city list must hold a number. "-1", the prompt value, means no area, and the reward
        // condition below tests for it.
        int provinceid = int.Parse(ddlCity.SelectedValue);
        #endregion

        #region 支持多文件格式上传
        // Batch path: the records are already uploaded, and HiddenIDList holds their IDs separated
        // by commas. "3,8,11," becomes "3,8,11" and gives msgcount 3. An empty list still splits
        // into one empty entry, giving 1.
        if (RadioButtonType.Checked == true)
        {
            if (string.IsNullOrEmpty(HiddenID.Value) || HiddenTempFileName.Value == "")
            {
                Tools.Alert("请上传文件！");
                return;
            }
            string brief = txtBrief.Text.Trim();
            int listbox1SelectedValue = int.Parse(ListBoxLevel1.SelectedValue == string.Empty ? "1" : ListBoxLevel1.SelectedValue);
            string msgids = HiddenIDList.Value.TrimEnd(',');
            string[] msgidarr = msgids.Split(',');
            int msgcount = msgidarr.Length;

            // The array carries no field names, so the order of its entries is the only thing that
            // ties each value to its field.
            FlexPaper.UpdateFlexPaper(new string[] { msgids, listbox1SelectedValue.ToString(),
                bookcid.ToString(),keyWords,brief,downloadprice.ToString() ,
                free_pageCount.ToString(),txtjinyong.ToString(),pageCount.ToString(),
                flag.ToString(),folderid.ToString(),price.ToString(),
                IsOnlineRead.ToString(),Global.LoginUser.UserName,bookcategoryinfo.NodeCode,bookcategoryinfo.Title,
                ecid1.ToString(),ecid2.ToString(),ecid3.ToString(),ecid4.ToString()
            });
            // For auto-passed batches the user's bookCount goes up by the number of IDs and not by
            // 1.
            if (flag == 0)
            {
                UsersInfo userinfo = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
                userinfo.ID = userinfo.ID;
                userinfo.bookCount = userinfo.bookCount + msgidarr.Length;
                BaseDalControl.Update<UsersInfo>(userinfo);
            }
            // && binds tighter than ||, and the inner test repeats the score condition, so a
            // chosen area alone gives no reward. The reward is the per-upload score times the file
            // count: a score of 2 with 3 files gives 6 in both the score row and the message.
            if (double.Parse(Global.Upload_GetScore()) > 0 && flag == 0 || provinceid != -1)
            {
                if (double.Parse(Global.Upload_GetScore()) > 0 && flag == 0)
                {
                    IList<UserScoreInfo> userscorelist = new List<UserScoreInfo>();
                    IList<MessageInfo> messagelist = new List<MessageInfo>();
                    UserScoreInfo userscore = new UserScoreInfo();
                    userscore.UserID = Global.LoginUser.ID;
                    userscore.RelID = 0;
                    userscore.Score = double.Parse(Global.Upload_GetScore()) * msgcount;
                    userscore.CreateTime = System.DateTime.Now;
                    userscore.Type = 12;
                    userscore.Flag = 0;
                    userscorelist.Add(userscore);

                    MessageInfo message = new MessageInfo();
                    message.UserID = 1;
                    message.Subject = string.Format("{0}获取{1}{2}", "批量上传资源", double.Parse(Global.Upload_GetScore()) * msgcount, Global.WebSite_ScoreName());
                    message.Content = string.Format("您在{3}批量上传资源审核通过获取{1}{2}", "", double.Parse(Global.Upload_GetScore()) * msgcount, Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    message.Flag = 0;
                    message.IsRead = 0;
                    message.ToUserIsRead = 1;
                    message.CreateTime = System.DateTime.Now;
                    message.Type = 1;
                    message.SysType = 2;
                    message.ToUserID = Global.LoginUser.ID;
                    messagelist.Add(message);

                    BaseDalControl.Inserts<UserScoreInfo>(userscorelist);
                    BaseDalControl.Inserts<MessageInfo>(messagelist);
                }
            }
            // Resets the user's cached used-space value after the upload. The confirm script then
            // reloads this page or goes to the list.
            Global.LoginUserUseSpaceReset();
            Tools.ExeScript("if(confirm('资源上传成功，等待审核中，是否继续上传资源？'))window.location.href='Add.aspx';else window.location.href='BookList.aspx';");
            return;
        }
        #endregion

        // Single-file path from here on. The title is passed through Tools.SqlNoHtml_Email and
        // must still be non-empty afterwards.
        string txtFlexPaperName = Tools.SqlNoHtml_Email(this.txtFlexPaperName.Text.Trim());
        if (string.IsNullOrEmpty(txtFlexPaperName))
        {
            Tools.Alert("请填写标题！");
            return;
        }
        // Duration, width and height that do not parse become 0 and negative values become 0.
        // These three values are saved only for .swf files.
        int txtSecond = 0;
        try
        {
            txtSecond = int.Parse(TextBoxSecond.Text.Trim());
            txtSecond = txtSecond < 0 ? 0 : txtSecond;
        }
        catch { }
        if (txtSecond < 0)
        {
            Tools.Alert("资源时长不能小于0！");
            TextBoxSecond.Focus();
            return;
        }
        int txtWidth = 0;
        try
        {
            txtWidth = int.Parse(TextBoxWidth.Text.Trim());
            txtWidth = txtWidth < 0 ? 0 : txtWidth;
        }
        catch { }
        if (txtWidth < 0)
        {
            Tools.Alert("资源宽度不能小于0！");
            TextBoxWidth.Focus();
            return;
        }
        int txtHeight = 0;
        try
        {
            txtHeight = int.Parse(TextBoxHeight.Text.Trim());
            txtHeight = txtHeight < 0 ? 0 : txtHeight;
        }
        catch { }
        if (txtHeight < 0)
        {
            Tools.Alert("资源高度不能小于0！");
            TextBoxHeight.Focus();
            return;
        }
        // The client-side uploader sets these hidden fields: the cover file name, the original
        // file name and the size in bytes.
        string fileName = hdUpUpFile2.Value;
        string fileNameAtt = hdUpUpFileName.Value;
        int fileSize = 0;
        if (hdUpUpFileSize.Value != string.Empty)
        {
            try
            {
                fileSize = int.Parse(hdUpUpFileSize.Value);
            }
            catch { }
        }
        #region 添加处理
        if (_id == 0)
        {
            // A cover upload is required only when the manual cover option (RadioButtonPic) is
            // chosen; automatic covers are made below for image formats.
            if (string.IsNullOrEmpty(fileName) && RadioButtonPic.Checked == true)
            {
                Tools.Alert("请上传封面！");
                return;
            }
            if (string.IsNullOrEmpty(fileNameAtt))
            {
                Tools.Alert("请上传文件！");
                return;
            }

        }
        #endregion
        FlexPaperInfo_Temp flexInfo = new FlexPaperInfo_Temp();

        //上传文件处理
        string tempFileName = HiddenTempFileName.Value.Replace("_", "\\");
        string tempFilePath = (Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot())
        + tempFileName.Replace("\\", "/") + "/";

        string pictureName = string.Empty;
        string LogoFileName = string.Empty;
        if (fileNameAtt.Length > 0)
        {
            // The stored file name is the size followed by the original extension. "report.DOCX"
            // at 20480 bytes becomes "20480.DOCX", and is lowercased to "20480.docx" below.
            LogoFileName = fileSize.ToString() + fileNameAtt.Substring(fileNameAtt.LastIndexOf('.'));
        }
        // Lowercase extension including the dot, used for every type test below. A name with no
        // dot makes LastIndexOf return -1, and Substring then throws.
        string fileattending = fileNameAtt.Substring(fileNameAtt.LastIndexOf('.')).ToLower();
        if (fileName.Length > 0)
        {
            pictureName = fileName;
        }
        flexInfo.Status = 0;
        // 14 digits of local time followed by 3 characters taken from the size: 20480 gives "204"
        // and 7 gives "007". Image branches also use FileNo to name the watermarked preview.
        flexInfo.FileNo = System.DateTime.Now.ToString("yyyyMMddHHmmss") + (fileSize.ToString().Length > 3 ? fileSize.ToString().Substring(0, 3) : fileSize.ToString().PadLeft(3, '0'));
        string path = LogoFileName.ToLower();
        // With the EncryptFilePath setting at 1, FilePath is saved encrypted with
        // RijndaelHelper.EncryptDES and IsCompress is 1; otherwise the plain lowercase name is
        // saved and IsCompress is 0.
        if (Global.EncryptFilePath() == 1)
        {
            flexInfo.FilePath = HostControler.RijndaelHelper.EncryptDES(path);
            flexInfo.IsCompress = 1;
        }
        else
        {
            flexInfo.FilePath = path;
            flexInfo.IsCompress = 0;
        }

        string savdFile = tempFilePath + path;
        string fileRoot = Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot();
        // Both the upload folder and the final file must resolve to a place inside the file root
        // once "..", separators and letter case are resolved, or the submit stops here.
        if (!IsUnderFolder(fileRoot, tempFilePath) || !IsUnderFolder(fileRoot, savdFile))
        {
            Tools.Alert("请上传文件！");
            return;
        }

        if (RadioButtonNo.Checked == false)
        {
            // If online preview is not switched off, IsOnline is 0 for formats that
            // Global.IsOnlineFileFormat accepts and 1 for the rest; switching preview off always
            // gives 1.
            flexInfo.IsOnline = Global.IsOnlineFileFormat(Global.GetFileFormat(fileNameAtt)) ? 0 : 1;
        }
        else
        {
            flexInfo.IsOnline = 1;
        }


        if (fileNameAtt.Substring(fileNameAtt.LastIndexOf('.')).ToLower() == ".pdf")
        {
            flexInfo.Status = 10;
        }
        else
        {
            flexInfo.Status = 0;
        }

        // Maps the extension to a file-type code, left at -1 when nothing matches. For .7z and .kz
        // it also changes Status, and both image branches set IsOnline and Status themselves. The
        // .pdf and image statuses are set again after this chain.
        int _fileType = -1;
        if (fileattending == ".doc" || fileattending == ".docx")
        {
            _fileType = 1;

        }
        else if (fileattending == ".ppt" || fileattending == ".pptx")
        {
            _fileType = 3;

        }
        else if (fileattending == ".xls" || fileattending == ".xlsx")
        {
            _fileType = 4;

        }
        else if (fileattending == ".txt")
        {
            _fileType = 5;

        }
        else if (fileattending == ".rar" || fileattending == ".zip")
        {
            _fileType = 12;
        }
        else if (fileattending == ".kz" || fileattending == ".7z")
        {
            _fileType = 12;
            flexInfo.Status = 1;
        }

        else if (fileattending == ".gif" || fileattending == ".png" || fileattending == ".jpg"
        || fileattending == ".bmp" || fileattending == ".tif" || fileattending == ".tiff")
        {
            #region  图片格式
            _fileType = 10;
            flexInfo.IsOnline = 1;
            flexInfo.Status = 1;

            flexInfo.Rgb = "RGB";
            flexInfo.dpi = 72;

            // Loaded outside the try, so a file that is missing or not an image makes the whole
            // click handler throw instead of reaching the empty catch.
            System.Drawing.Image imagesource = new System.Drawing.Bitmap(savdFile);

            try
            {
                string picfilepath = string.Empty;
                string picviewfilepath = string.Empty;
                string picviewfilepath_water = string.Empty;

                string pic = "pic.jpg";
                string pic_view_temp = "pic_view_temp.jpg";
                string pic_view = "pic_" + flexInfo.FileNo + ".jpg";

                // All generated files go next to the upload: pic.jpg as the cover,
                // pic_view_temp.jpg as the plain preview, and pic_<FileNo>.jpg as the watermarked
                // preview.
                picfilepath = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic;
                picviewfilepath = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic_view_temp;
                picviewfilepath_water = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic_view;
                flexInfo.Width = imagesource.Width;
                flexInfo.Height = imagesource.Height;
                flexInfo.dpi = (int)imagesource.HorizontalResolution;
                flexInfo.Rgb = "RGB";
                ImageFlags m_flags = (ImageFlags)imagesource.Flags;
                PixelFormat pixelFormat = imagesource.PixelFormat;
                if (IsCMYK(imagesource)) { flexInfo.Rgb = "CMYK"; }
                //生成图片封面图
                int m_width = 150;
                // The cover fits within 150×150 and keeps the aspect ratio: 600×400 becomes
                // 150×100, and 400×800 first gives a height of 300, which is then reduced to
                // 75×150.
                int m_height = (int)((double)m_width * (double)(imagesource.Height) / (double)imagesource.Width);
                if (m_height > 150)
                {
                    m_height = 150;
                    m_width = (int)((double)m_height * (double)(imagesource.Width) / (double)imagesource.Height);
                }
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(imagesource, m_width, m_height);
                if (_fileType == 10)
                    bmp.Save(picfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                else
                    bmp.Save(picfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);

                flexInfo.PictrueUrl = pic;
                //生成图片预览图
                if (imagesource.Width > 900 || imagesource.Height > 900)
                {
                    m_width = 900;
                    m_height = (int)((double)m_width * (double)(imagesource.Height) / (double)imagesource.Width);
                    // A preview is shrunk to fit 900×900. 1800×1200 becomes 900×600. 600×1200
                    // would first be widened to 900, so the width test switches to a 900 height
                    // and gives 450×900.
                    if ((m_width > imagesource.Width) || (m_height > 900))
                    {
                        m_height = 900;
                        m_width = (int)((double)m_height * (double)(imagesource.Width) / (double)imagesource.Height);
                    }
                    bmp.Dispose();
                    bmp = new System.Drawing.Bitmap(imagesource, m_width, m_height);
                    if (_fileType == 10)
                        bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    else
                        bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bmp.Dispose();
                    flexInfo.picview = pic_view_temp;
                    // Writes a watermarked copy from the temp preview to pic_<FileNo>.jpg, using
                    // the site watermark text plus " NO:" and the FileNo; the record then points
                    // at that copy.
                    ImagePsd.addWaterMark(picviewfilepath, picviewfilepath_water, Global.Picture_Shuiyin(), " NO:" + flexInfo.FileNo);
                    flexInfo.picview = pic_view;
                }
                else
                {
                    bmp.Dispose();
                    // Images within 900×900 keep their full size in the preview.
                    bmp = new System.Drawing.Bitmap(imagesource, imagesource.Width, imagesource.Height);
                    bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    flexInfo.picview = pic_view_temp;
                    ImagePsd.addWaterMark(picviewfilepath, picviewfilepath_water, Global.Picture_Shuiyin(), " NO:" + flexInfo.FileNo);
                    flexInfo.picview = pic_view;
                    bmp.Dispose();
                }


            }
            catch { }
            finally
            {
                imagesource.Dispose();
            }
            #endregion
        }

        else if (fileattending == ".psd" || fileattending == ".ai" || fileattending == ".eps" || fileattending == ".cdr" || fileattending == ".max" || fileattending == ".dwg")
        {
            #region 其他图片格式
            // Design formats get type 20 with fixed defaults. Only .psd, read through ImagePsd,
            // gets a cover and preview, using the same sizing and watermark steps as the image
            // branch.
            _fileType = 20;

            flexInfo.IsOnline = 1;
            flexInfo.Status = 1;
            flexInfo.Rgb = "RGB";
            flexInfo.dpi = 72;
            if (fileattending == ".psd")
            {
                #region 生成psd图形格式
                System.Drawing.Image imagesource = null;
                try
                {
                    ImagePsd psd = new ImagePsd(savdFile);
                    imagesource = psd.PSDImage;
                    string picfilepath = string.Empty;
                    string picviewfilepath = string.Empty;
                    string picviewfilepath_water = string.Empty;

                    string pic = "pic.jpg";
                    string pic_view_temp = "pic_view_temp.jpg";
                    string pic_view = "pic_" + flexInfo.FileNo + ".jpg";
                    picfilepath = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic;
                    picviewfilepath = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic_view_temp;
                    picviewfilepath_water = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic_view;
                    picfilepath = savdFile.Substring(0, savdFile.LastIndexOf('/') + 1) + pic;
                    flexInfo.PictrueUrl = pic;
                    flexInfo.Width = imagesource.Width;
                    flexInfo.Height = imagesource.Height;
                    flexInfo.dpi = (int)imagesource.HorizontalResolution;
                    flexInfo.Rgb = "RGB";
                    ImageFlags m_flags = (ImageFlags)imagesource.Flags;
                    PixelFormat pixelFormat = imagesource.PixelFormat;
                    if (IsCMYK(imagesource)) { flexInfo.Rgb = "CMYK"; }
                    //生成图片封面图
                    int m_width = 150;
                    int m_height = (int)((double)m_width * (double)(imagesource.Height) / (double)imagesource.Width);
                    if (m_height > 150)
                    {
                        m_height = 150;
                        m_width = (int)((double)m_height * (double)(imagesource.Width) / (double)imagesource.Height);
                    }
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(imagesource, m_width, m_height);
                    if (_fileType == 10)
                        bmp.Save(picfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    else
                        bmp.Save(picfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    flexInfo.PictrueUrl = pic;
                    //生成图片预览图
                    if (imagesource.Width > 900 || imagesource.Height > 900)
                    {
                        m_width = 900;
                        m_height = (int)((double)m_width * (double)(imagesource.Height) / (double)imagesource.Width);
                        if ((m_width > imagesource.Width) || (m_height > 900))
                        {
                            m_height = 900;
                            m_width = (int)((double)m_height * (double)(imagesource.Width) / (double)imagesource.Height);
                        }
                        bmp.Dispose();
                        bmp = new System.Drawing.Bitmap(imagesource, m_width, m_height);
                        if (_fileType == 10)
                            bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        else
                            bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        bmp.Dispose();
                        flexInfo.picview = pic_view_temp;
                        ImagePsd.addWaterMark(picviewfilepath, picviewfilepath_water, Global.Picture_Shuiyin(), " NO:" + flexInfo.FileNo);
                        flexInfo.picview = pic_view;
                    }
                    else
                    {
                        bmp.Dispose();
                        bmp = new System.Drawing.Bitmap(imagesource, imagesource.Width, imagesource.Height);
                        bmp.Save(picviewfilepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        flexInfo.picview = pic_view_temp;
                        ImagePsd.addWaterMark(picviewfilepath, picviewfilepath_water, Global.Picture_Shuiyin(), " NO:" + flexInfo.FileNo);
                        flexInfo.picview = pic_view;
                        bmp.Dispose();
                    }
                }
                catch { }
                finally
                {
                    // imagesource stays null if ImagePsd fails, so it is disposed only after it
                    // has been assigned.
                    if (imagesource != null)
                    {
                        imagesource.Dispose();
                    }
                }
                #endregion
            }
            #endregion
        }


        // This test is outside the else-if chain above, so .fla gets type 21 regardless of what
        // that chain did.
        if (fileattending == ".fla")
        {
            flexInfo.Status = 1;

            _fileType = 21;

            flexInfo.IsOnline = 1;
        }

        //文件状态

        if (fileattending == ".pdf")
        {
            flexInfo.Status = 10;
            _fileType = 2;
        }
        else if (_fileType == 10)
        {
            flexInfo.Status = 5;
        }

        flexInfo.FileType = _fileType;

        //如果ID==0，添加操作
        if (_id == 0)
        {
            flexInfo.Title = txtFlexPaperName;

            flexInfo.KeyWords = keyWords;
            flexInfo.CPID = int.Parse(ListBoxLevel1.SelectedValue == string.Empty ? "1" : ListBoxLevel1.SelectedValue);
            flexInfo.CID = bookcid;
            flexInfo.UserName = Global.LoginUser.UserName;
            flexInfo.NodeCode = bookcategoryinfo.NodeCode;
            flexInfo.CategoryTitle = bookcategoryinfo.Title;
            flexInfo.OpenType = 0;

            // A cover the user uploaded replaces the generated pic.jpg.
            if (pictureName.Length > 0)
            {
                flexInfo.PictrueUrl = pictureName;
            }
            // Keeps the backslash form of the temp name, not the "/" path built for the disk.
            flexInfo.TempFileName = tempFileName;

            flexInfo.FileName = fileNameAtt;
            flexInfo.Cost = downloadprice;
            flexInfo.PageCount = pageCount;
            flexInfo.CostRead = price;
            flexInfo.BookShareFolderID = folderid;
            if (hdUpUpFileAttachment.Value != "")
            {
                flexInfo.Attachment = hdUpUpFileAttachment.Value;
                // The attachment path is HiddenAttachmentPath plus the attachment's extension; an
                // attachment name with no dot makes Substring throw.
                flexInfo.AttachmentPath = HiddenAttachmentPath.Value + hdUpUpFileAttachment.Value.Substring(hdUpUpFileAttachment.Value.LastIndexOf("."));
            }

            flexInfo.FileSize = fileSize;
            // VirtualRoot and FileRoot are saved only when configured, so an empty setting leaves
            // the record's default.
            if (Global.UploadFile_VirtualRoot() != "")
            {
                flexInfo.VirtualRoot = Global.UploadFile_VirtualRoot();
            }
            if (Global.UploadFile_FileRoot() != "")
            {
                flexInfo.FileRoot = Global.UploadFile_FileRoot();
            }
            flexInfo.Flag = flag;
            //判断视音频格式
            if (Global.FileType_mp4().IndexOf("*" + fileattending) > -1)
            {
                flexInfo.Status = 4;
                _fileType = 7;
            }
            if (Global.FileType_mp3().IndexOf("*" + fileattending) > -1)
            {

                flexInfo.Status = 4;
                _fileType = 6;
            }
            // Only .swf saves the duration, width and height from the form, and these replace any
            // size read from an image.
            if (fileattending == ".swf")
            {
                flexInfo.Status = 1;
                _fileType = 8;
                flexInfo.Seconds = txtSecond;
                flexInfo.Width = txtWidth;
                flexInfo.Height = txtHeight;
            }

            // Set again because the video, audio and .swf checks above change _fileType after the
            // first assignment.
            flexInfo.FileType = _fileType;
            flexInfo.FileCount = 0;

            flexInfo.ReadCount = 0;
            flexInfo.UserID = Global.LoginUser.ID;
            flexInfo.FreePage = free_pageCount;
            flexInfo.DownLoadType = txtjinyong;
            flexInfo.Description = txtBrief.Text.Trim();
            flexInfo.ECID1 = ecid1;
            flexInfo.ECID2 = ecid2;
            flexInfo.ECID3 = ecid3;
            flexInfo.ECID4 = ecid4;

            flexInfo.CreateDate = System.DateTime.Now;
            // Insert returns the new ID, and 0 is treated as a failure with an alert.
            int id = BaseDalControl.Insert<FlexPaperInfo_Temp>(flexInfo);
            if (id != 0)
            {
                if (flag == 0)
                {
                    UsersInfo usersinfo = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
                    UsersInfo temp_usersinfo = new UsersInfo();
                    temp_usersinfo.ID = usersinfo.ID;
                    temp_usersinfo.bookCount = usersinfo.bookCount + 1;
                    // A single upload raises bookCount by 1, while the batch path raises it by the
                    // number of files.
                    BaseDalControl.Update<UsersInfo>(temp_usersinfo);
                    if (double.Parse(Global.Upload_GetScore()) > 0 && flexInfo.Flag == 0)
                    {
                        UserScoreInfo userscore = new UserScoreInfo();
                        userscore.UserID = flexInfo.UserID;
                        userscore.RelID = 0;
                        // Gives one per-upload score, with no multiplier. The message is addressed
                        // to the uploader through ToUserID, and its content carries the title and
                        // the current time.
                        userscore.Score = double.Parse(Global.Upload_GetScore());
                        userscore.CreateTime = System.DateTime.Now;
                        userscore.Type = 12;
                        userscore.Flag = 0;
                        BaseDalControl.Insert<UserScoreInfo>(userscore);

                        MessageInfo message = new MessageInfo();
                        message.UserID = 1;
                        message.Subject = string.Format("{0}获取{1}{2}", "上传资源", double.Parse(Global.Upload_GetScore()), Global.WebSite_ScoreName());
                        message.Content = string.Format("您在{3}上传资源【{0}】审核通过获取{1}{2}", flexInfo.Title, double.Parse(Global.Upload_GetScore()), Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        message.Flag = 0;
                        message.IsRead = 0;
                        message.ToUserIsRead = 1;
                        message.CreateTime = System.DateTime.Now;
                        message.Type = 1;
                        message.SysType = 2;
                        message.ToUserID = flexInfo.UserID;
                        BaseDalControl.Insert<MessageInfo>(message);
                    }
                }
                Global.LoginUserUseSpaceReset();
                Tools.ExeScript("if(confirm('资源上传成功，等待审核中，是否继续上传资源？'))window.location.href='Add.aspx';else window.location.href='BookList.aspx';");
            }
            else
            {
                Tools.Alert("新增资源失败，请重试！");
            }
            // Removes the cached "filesize" whether the insert succeeded or failed.
            Session.Remove("filesize");
        }
    }

    private static bool IsUnderFolder(string root, string target)
    {
        try
        {
            // The root gets exactly one trailing separator, so "C:\root" matches "C:\root\a\b.doc"
            // but not "C:\root2\x". A target equal to the root with no trailing separator does not
            // match. Any exception from GetFullPath, such as illegal characters, returns false.
            string fullRoot = System.IO.Path.GetFullPath(root).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            string fullTarget = System.IO.Path.GetFullPath(target);
            // The comparison ignores case, as Windows paths do.
            return fullTarget.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    protected void benCancel_Click(object sender, EventArgs e)
    {
        // Leaves without saving; whatever was uploaded to the temp folder stays there.
        Response.Redirect("BookList.aspx");
    }
    protected void RadioButton2_CheckedChanged(object sender, EventArgs e)
    {
        // The folder list depends on the share type, so it is rebuilt whenever the share type
        // changes, and the earlier folder selection is lost.
        InitBookShareFolder();
    }
}
