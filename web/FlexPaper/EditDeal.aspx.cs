/*
 * Backs a page that edits a document's details: title, keywords, description, category, share
 * folder, prices, preview and download options. Page_Load also answers a POST that carries "pid"
 * by writing the child categories of that ID and ending the response. On the first request,
 * InitBookCategory stores the full category list in Session, where the child-category request and
 * GetBookCategory read it. Then either LoadFlexPaperInfo fills the form for an encrypted "id", or
 * the first entry of each category list is preselected. btnSubmit_Click checks the form, rechecks
 * ownership, and writes the record, its description row and, in one case, a score row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;

using HostControler;
using LogicLayer.Model;
using LogicLayer;
using LogicLayer.BLL;
using Common;
using Common.Text;

public class FlexPaper_EditDeal : System.Web.UI.Page
 
{
    //产品ID
    protected int _id;

    /// <summary>
    /// Read on submit as the uploaded document; a new item is refused while it is empty.
    /// </summary>
    protected HtmlInputHidden hdUpUpFile;
    protected Literal ltlFile;
    protected TextBox txtFlexPaperName;
    protected RadioButton RadioButtonPicAuto;
    protected RadioButton RadioButtonPic;
    /// <summary>
    /// Read on submit as the cover picture; when it is non-empty it replaces the stored PictrueUrl.
    /// </summary>
    protected HtmlInputHidden hdUpUpFile2;
    protected Literal ltlpicture;
    protected HtmlTableCell Td1;
    protected Literal LiteralAd;
    protected HtmlTableCell Td2;
    protected HtmlTableRow trad;
    protected TextBox TextBoxKeyWords;
    protected ListBox ListBoxLevel1;
    protected ListBox ListBoxLevel2;
    protected ListBox ListBoxLevel3;
    protected ListBox ListBoxLevel4;
    /// <summary>
    /// Holds the ID of the deepest category picked so far; btnSubmit_Click saves it as CID, or 1
    /// when it is empty.
    /// </summary>
    protected HtmlInputHidden hiddenBookCID;
    protected TextBox txtBrief;
    protected TextBox TextBoxPageCount;
    protected DropDownList RadioButtonListShareFolder;
    protected RadioButton RadioButtonNeed;
    protected RadioButton RadioButtonNo;
    protected TextBox TextBoxFreePage;
    protected TextBox TextBoxCostRead;
    protected RadioButton RadioButtonDownload;
    protected RadioButton RadioButtonDownloadNO;
    protected TextBox TextBoxCost;
    protected DropDownList DropDownListFlag;
    protected Button btnSubmit;
    protected Button benCancel;
    /// <summary>
    /// Folder name for the item's files. It is a fresh GUID for a new item and the stored
    /// TempFileName when editing, and it is kept across postbacks.
    /// </summary>
    protected HtmlInputHidden HiddenID;
    

    /// <summary>
    /// Order matters: the category request is answered before anything else, the Session list is
    /// built before any list box is filled, and the guest check runs last.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //选择商品类别（二级联动）
        if (Request.HttpMethod == "POST" && Request["pid"] != null)
        {

            // This branch needs the category list that InitBookCategory put in Session on an
            // earlier request; without it the loop below has nothing to read.
            int pid = int.Parse(Request["pid"].Trim());
            IList<BookCategoryInfo> alllist = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
            string nodecode = string.Empty;
            // Finds the node code of the requested ID. If no ID matches, nodecode stays empty, and
            // the next loop then returns every 5-character (top-level) code.
            foreach (BookCategoryInfo item in alllist)
            {
                if (item.ID == pid)
                {
                    nodecode = item.NodeCode;
                    break;
                }
            }

            string jsonOption = string.Empty;
            foreach (BookCategoryInfo item in alllist)
            {
                // A child's code is its parent's code plus exactly 5 more characters, so both the
                // length and the prefix must match.
                if (item.NodeCode.Length == nodecode.Length + 5 && item.NodeCode.IndexOf(nodecode) == 0)
                    jsonOption += string.Format("{0}|{1};",
                        item.ID, item.Title.Replace("|", "").Replace(";", "；"));
            }

            if (jsonOption.Length > 0)
                jsonOption = jsonOption.TrimEnd(';');
            Response.Write(jsonOption);
            // Response.End stops the request here, so the page's normal rendering never runs for
            // this call.
            Response.End();
        }



        if (!this.Page.IsPostBack)//如果不是回传则进行静态页面的初始化
        {
            InitBookCategory();
        }

        if (Request["id"] != null)//修改
        {
            // A missing or undecodable id leaves _id at 0, which the next check treats as an
            // error.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);

            if (_id == 0)//参数错误
            {
                Tools.AlertAndRedirect("参数错误！", "BookList.aspx");
                return;
            }
            
            if (!IsPostBack)//如果不是回传则进行静态页面的初始化
            {
                LoadFlexPaperInfo();   
            }
        }
        else//新增
        {
            if (!this.Page.IsPostBack)//如果不是回传则进行静态页面的初始化
            {
                // New items default to the automatic cover option; btnSubmit_Click only demands an
                // uploaded cover when RadioButtonPic is checked.
                RadioButtonPicAuto.Checked = true;
                RadioButtonPic.Checked = false;

                // _rootCode is only set by InitBookCategory on this same first request, so this
                // fills levels 2 to 4 under the first top-level category.
                GetBookCategory(_rootCode);
                try
                {
                    // Each level is selected in turn, so hiddenBookCID ends with the deepest level
                    // that has an entry. Setting SelectedIndex on an empty list throws; the catch
                    // then leaves the value from the level above.
                    this.ListBoxLevel1.SelectedIndex = 0;
                    if (ListBoxLevel1.SelectedValue != null && ListBoxLevel1.SelectedValue != string.Empty)
                    {
                        hiddenBookCID.Value = ListBoxLevel1.SelectedValue;
                    }
                    hiddenBookCID.Value = ListBoxLevel1.SelectedValue;
                }
                catch { }
                try
                {
                    this.ListBoxLevel2.SelectedIndex = 0;
                    if (ListBoxLevel2.SelectedValue != null && ListBoxLevel2.SelectedValue != string.Empty)
                    {
                        hiddenBookCID.Value = ListBoxLevel2.SelectedValue;
                    }
                }
                catch { }
                try
                {
                    this.ListBoxLevel3.SelectedIndex = 0;
                    if (ListBoxLevel3.SelectedValue != null && ListBoxLevel3.SelectedValue != string.Empty)
                    {
                        hiddenBookCID.Value = ListBoxLevel3.SelectedValue;
                    }
                }
                catch { }
                try
                {
                    this.ListBoxLevel4.SelectedIndex = 0;
                    if (ListBoxLevel4.SelectedValue != null && ListBoxLevel4.SelectedValue != string.Empty)
                    {
                        hiddenBookCID.Value = ListBoxLevel4.SelectedValue;
                    }
                }
                catch { }
            }
            
        }

        // On the first edit load, LoadFlexPaperInfo has already set this to TempFileName, so a
        // GUID is only made for new items.
        if (HiddenID.Value == string.Empty)
            HiddenID.Value = Guid.NewGuid().ToString();
        if (Global.LoginUser.IsGuest)
            Tools.AlertAndRedirect("您访问的页面不存在！", string.Format("{0}{1}", Global.UrlRoot(), Global.DefaultUrl));
    }

    /// <summary>
    /// Fills the share folder drop-down with the given user's folders that have Flag=0, ordered by
    /// IsDefault and then Name. The value is the folder ID and the text is the name. It is only
    /// called from LoadFlexPaperInfo, with the document owner's ID.
    /// </summary>
    private void InitBookShareFolder(int userid)
    {
        IList<BookShareFolderInfo> list = new List<BookShareFolderInfo>();
        list = BaseDalControl.GetTopListByCondition<BookShareFolderInfo>("BookShareFolderView", int.MaxValue,
            string.Format(" Flag=0 and UserID='{0}'  ", userid), " IsDefault asc,Name asc ");

        this.RadioButtonListShareFolder.DataSource = list;
        this.RadioButtonListShareFolder.DataTextField = "Name";
        this.RadioButtonListShareFolder.DataValueField = "ID";
        this.RadioButtonListShareFolder.DataBind();
    }
    
    //绑定类别
    string _rootCode = string.Empty;
    /// <summary>
    /// Loads all categories, caches them in Session for GetBookCategory, LoadFlexPaperInfo and the
    /// child-category request, and binds the 5-character (top-level) codes to level 1. _rootCode
    /// becomes the first such code in list order. It is only set on the request that calls this
    /// method.
    /// </summary>
    private void InitBookCategory()
    {
        IList<BookCategoryInfo> alllist = Global.GetBookCategoryInfo();
        Session["BookCategoryInfo"] = alllist;

        IList<BookCategoryInfo> list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in alllist)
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
        this.ListBoxLevel1.DataSource = list;
        this.ListBoxLevel1.DataTextField = "Title";
        this.ListBoxLevel1.DataValueField = "ID";
        this.ListBoxLevel1.DataBind();
    }


    /// <summary>
    /// Fills levels 2 to 4 along the path given by nodecode, one 5-character segment per level. For
    /// a 20-character code: level 2 lists the children of its first 5 characters, level 3 the
    /// children of its first 10, and level 4 the children of its first 15.
    /// </summary>
    private void GetBookCategory(string nodecode)
    {
        IList<BookCategoryInfo> alllist = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];

        IList<BookCategoryInfo> list = new List<BookCategoryInfo>();


        string tmpnodecode = nodecode;
        // Level 2 always uses the top-level prefix, so a deeper code still shows its level-2
        // siblings.
        if (nodecode.Length > 5)
        {
            tmpnodecode = nodecode.Substring(0, 5);
        }
        string firstsecondcode = string.Empty;
        foreach (BookCategoryInfo item in alllist)
        {
            if (item.NodeCode.Length == 10 && item.NodeCode.IndexOf(tmpnodecode) == 0)
            {
                if (firstsecondcode == string.Empty)
                    firstsecondcode = item.NodeCode;
                list.Add(item);
            }
        }
        ListBoxLevel2.DataSource = list;
        ListBoxLevel2.DataTextField = "Title";
        ListBoxLevel2.DataValueField = "ID";
        ListBoxLevel2.DataBind();


        tmpnodecode = nodecode;
        // For a top-level code there is no level-2 choice yet, so level 3 follows the first
        // level-2 entry found above.
        if (tmpnodecode.Length < 10)
        {
            tmpnodecode = firstsecondcode;
        }
        else if (nodecode.Length > 10)
        {
            tmpnodecode = nodecode.Substring(0, 10);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in alllist)
        {
            if (item.NodeCode.Length == 15 && item.NodeCode.IndexOf(tmpnodecode) == 0)
            {
                list.Add(item);
            }
        }
        ListBoxLevel3.DataSource = list;
        ListBoxLevel3.DataTextField = "Title";
        ListBoxLevel3.DataValueField = "ID";
        ListBoxLevel3.DataBind();

        // For codes of 15 characters or fewer, the prefix used for level 3 is kept. At exactly 15
        // characters, level 4 therefore lists that node's children.
        if (nodecode.Length > 15)
        {
            tmpnodecode = nodecode.Substring(0, 15);
        }
        list = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo item in alllist)
        {
            if (item.NodeCode.Length == 20 && item.NodeCode.IndexOf(tmpnodecode) == 0)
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
    /// Returns without filling anything if the record does not exist. Only the owner or a user with
    /// RoleID 9 may continue; anyone else is sent back to the list.
    /// </summary>
    private void LoadFlexPaperInfo() // 修改
    {
        FlexPaperInfo item = FlexPaper.GetFlexPaperViewById(_id);
        if (item == null)
            return;

        if (item.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
        {
            Response.Redirect("BookList.aspx");
            return;
        }

        // The folders listed are the owner's, not the current user's, so a role 9 user sees the
        // same choices the owner would.
        this.InitBookShareFolder(item.UserID);


        // Stored text is HTML-decoded before being shown in the text boxes.
        txtBrief.Text = Server.HtmlDecode(item.Description);
        
        txtFlexPaperName.Text = Server.HtmlDecode(item.Title);
        this.TextBoxKeyWords.Text = Server.HtmlDecode(item.KeyWords == null ? "" : item.KeyWords);

        this.TextBoxFreePage.Text = Server.HtmlDecode(item.FreePage.ToString());
        this.TextBoxPageCount.Text = Server.HtmlDecode(item.PageCount.ToString());
        this.TextBoxCost.Text = Server.HtmlDecode(item.Cost.ToString());
        try
        {
            // FindByValue returns null when no item matches, and the resulting exception is
            // swallowed. A stored value that is not in the list leaves the default selection.
            this.RadioButtonListShareFolder.Items.FindByValue(item.BookShareFolderID.ToString()).Selected = true;
        }
        catch { }
        this.TextBoxCostRead.Text = item.CostRead.ToString();
        try
        {
            this.ListBoxLevel1.Items.FindByValue(item.CPID.ToString()).Selected = true;
        }
        catch { }
        try
        {
            this.DropDownListFlag.Items.FindByValue(item.Flag.ToString()).Selected = true;
        }
        catch { }

        if (item.IsOnline == 0)
        {
            RadioButtonNeed.Checked = true;
            RadioButtonNo.Checked = false;
            // When IsOnline is 0 and the record has Status 1 and Flag 0, the alternative option is
            // hidden, so the online setting cannot be switched from the form.
            if (item.Status == 1 && item.Flag == 0)
            {
                RadioButtonNo.Visible = false;
            }
        }
        else
        {
            RadioButtonNeed.Checked = false;
            RadioButtonNo.Checked = true;
        }
        if (item.DownLoadType == 0)
        {
            RadioButtonDownload.Checked = true;
            RadioButtonDownloadNO.Checked = false;
        }
        else
        {
            RadioButtonDownload.Checked = false;
            RadioButtonDownloadNO.Checked = true;
        }

        // Rebinds levels 2 to 4 for the stored code before selecting in them. Selecting first
        // would target items that this call replaces.
        GetBookCategory(item.NodeCode);
        try
        {
            // The node code's length gives the item's depth. Each ancestor's ID is found by
            // looking up the code prefix of that length in the cached list. A 5-character code
            // needs nothing here, because level 1 was already chosen from CPID.
            if (item.NodeCode.Length == 10)
            {
                this.ListBoxLevel2.Items.FindByValue(item.CID.ToString()).Selected = true;

            }
            else if (item.NodeCode.Length == 15)
            {


                string firstpart = item.NodeCode.Substring(0, 10);
                string tmpcid = string.Empty;
                IList<BookCategoryInfo> alllist = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
                foreach (BookCategoryInfo info in alllist)
                {
                    if (info.NodeCode == firstpart)
                    {
                        tmpcid = info.ID.ToString();
                        break;
                    }
                }
                this.ListBoxLevel2.Items.FindByValue(tmpcid).Selected = true;



                this.ListBoxLevel3.Items.FindByValue(item.CID.ToString()).Selected = true;

            }
            else if (item.NodeCode.Length == 20)
            {
                string firstpart = item.NodeCode.Substring(0, 10);
                string tmpcid = string.Empty;

                IList<BookCategoryInfo> alllist = (IList<BookCategoryInfo>)Session["BookCategoryInfo"];
                foreach (BookCategoryInfo info in alllist)
                {
                    if (info.NodeCode == firstpart)
                    {
                        tmpcid = info.ID.ToString();
                        break;
                    }
                }
                this.ListBoxLevel2.Items.FindByValue(tmpcid).Selected = true;

                firstpart = item.NodeCode.Substring(0, 15);
                tmpcid = string.Empty;
                foreach (BookCategoryInfo info in alllist)
                {
                    if (info.NodeCode == firstpart)
                    {
                        tmpcid = info.ID.ToString();
                        break;
                    }
                }
                this.ListBoxLevel3.Items.FindByValue(tmpcid).Selected = true;

                this.ListBoxLevel4.Items.FindByValue(item.CID.ToString()).Selected = true;

            }

        }
        catch { }
        // Set after the try block, so the stored category is kept even if one of the ancestor
        // selections failed.
        hiddenBookCID.Value = item.CID.ToString();



        // An existing item already has a cover, so the manual option is shown as chosen.
        RadioButtonPicAuto.Checked = false;
        RadioButtonPic.Checked = true;

        HiddenID.Value = item.TempFileName;//不会改变


        // Builds the cover URL as root/TempFileName/PictrueUrl, with "FileRoot" as the root when
        // VirtualRoot is null or empty. For example, TempFileName "a\b" and PictrueUrl "c.jpg"
        // give "FileRoot/a/b/c.jpg". If the image fails to load, a fallback image is shown.
        string tmpfile = item.VirtualRoot == "" || item.VirtualRoot == null ? "FileRoot" : item.VirtualRoot;
        tmpfile = tmpfile + "/" + item.TempFileName.Replace("\\", "/") + "/" + item.PictrueUrl;
        ltlpicture.Text = string.Format("<a target='_blank' href='{0}'><img alt='' onerror=\"this.src='../images/sc.gif'\"  border='0' style='max-height:70px;max-width:70px;' src='{0}' /></a>", tmpfile);

        tmpfile = "DownLoad.aspx?id=" + item.ID.ToString();
        ltlFile.Text = string.Format("<a target='_blank' href='{0}'>点击下载</a>", tmpfile);


        // The attachment row and its ad=1 download link appear only when the record has a
        // non-empty Attachment.
        if ((item.Attachment == null ? "" : item.Attachment) != "")
        {
            trad.Visible = true;
            tmpfile = "DownLoad.aspx?ad=1&id=" + item.ID.ToString();
            LiteralAd.Text = string.Format("<a target='_blank' href='{0}'>点击下载</a>", tmpfile);
        }
        else
        { trad.Visible = false; }
    }

    // 保存（新增或修改）
    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        // Checks run in a fixed order, and each one stops the save with an alert and focus on the
        // failing field. Nothing is written until every check has passed.
        string flexpapername = Tools.SqlNoHtml_Email(txtFlexPaperName.Text.Trim());
        if (string.IsNullOrEmpty(flexpapername))
        {
            Tools.Alert("请填写标题！");
            txtFlexPaperName.Focus();
            return;
        }

        // Semicolons, full-width semicolons and full-width commas all become ASCII commas, and the
        // normalised string is what gets saved. "ab;cd" passes as "ab,cd". "ab;c" fails because
        // "c" is shorter than 2 characters, and a trailing separator also fails because it leaves
        // an empty piece.
        string keywords = this.TextBoxKeyWords.Text.Replace(";", ",").Replace("；", ",").Replace("，", ",");
        if (keywords == string.Empty)
        {
            Tools.Alert("资源关键字不能为空！");
            TextBoxKeyWords.Focus();
            return;
        }
        string[] arrayKeywords = keywords.Split(',');
        foreach (string item in arrayKeywords)
        {
            if (item.Length < 2)
            {
                Tools.Alert("资源关键字以英文逗号分隔，并且单个关键字不能少于2个字符！");
                TextBoxKeyWords.Focus();
                return;
            }
        }

        string fileTemp = hdUpUpFile2.Value;//封面图片
        string uploadFile = hdUpUpFile.Value;//文档

        // Uploads are only required when adding; an edit keeps the stored files when these fields
        // are empty.
        if (_id == 0)//新增
        {
            if (string.IsNullOrEmpty(fileTemp) && RadioButtonPic.Checked)
            {
                Tools.Alert("请上传封面！");
                return;
            }
            if (string.IsNullOrEmpty(uploadFile))
            {
                Tools.Alert("请上传文件！");
                return;
            }
        }

        int freepage = 0;
        try
        {
            // Text that is not a number becomes 0 free pages, and negative values are clamped to
            // 0.
            freepage = int.Parse(TextBoxFreePage.Text.Trim());
            freepage = freepage < 0 ? 0 : freepage;
        }
        catch { }

        int online = this.RadioButtonNeed.Checked ? 0 : 1;
        int downloadtype = this.RadioButtonDownload.Checked ? 0 : 1;

        // Online preview and download cannot both be turned off.
        if (online == 1 && downloadtype == 1)
        {
            Tools.Alert("资源在线预览和允许下载必选一项！");
            TextBoxCostRead.Focus();
            return;
        }

        double costread = 0;
        try
        {
            // Unlike free pages and the download price, a reading price that is not a number stops
            // the save. Negative values become 0.
            costread = double.Parse(TextBoxCostRead.Text.Trim());
            costread = costread < 0 ? 0 : costread;
        }
        catch
        {
            Tools.Alert("全文阅读售价请填写数字！");
            TextBoxCostRead.Focus();
            return;
        }

        if (costread < 0)
        {
            Tools.Alert("全文阅读售价不能小于0！");
            TextBoxCostRead.Focus();
            return;
        }
        // A BookPriceLimit of 0 means no cap. With a limit of 50, a price of 60 is rejected.
        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < costread)
        {
            Tools.Alert("全文阅读售价不能超过" + Global.LoginUserLevel().BookPriceLimit + "！");
            TextBoxCostRead.Focus();
            return;
        }

        double cost = 0;
        try
        {
            // A download price that is not a number is silently taken as 0.
            cost = double.Parse(TextBoxCost.Text.Trim());
            cost = cost < 0 ? 0 : cost;
        }
        catch
        {
        }

        if (cost < 0)
        {
            Tools.Alert("全文下载售价不能小于0！");
            TextBoxCost.Focus();
            return;
        }

        if (Global.LoginUserLevel().BookPriceLimit != 0 && Global.LoginUserLevel().BookPriceLimit < cost)
        {
            Tools.Alert("全文下载售价不能超过" + Global.LoginUserLevel().BookPriceLimit + "！");
            TextBoxCost.Focus();
            return;
        }

        // Without free pages the reading price is saved as 0. This happens after the limit check,
        // so a high reading price still has to pass that check first.
        if (freepage == 0)
            costread = 0;

        int sharefolderid = 0;
        if (!int.TryParse(this.RadioButtonListShareFolder.SelectedValue, out sharefolderid))
        {
            Tools.Alert("请选择分享文件夹");
            RadioButtonListShareFolder.Focus();
            return;
        }

        // The record is reloaded on the server, and ownership is checked again here rather than
        // relying on the first page load.
        FlexPaperInfo FlexPaperInfo = FlexPaper.GetFlexPaperById(_id);

        string temfileName = HiddenID.Value;
        if (_id != 0)
        {
            if (FlexPaperInfo == null)
                return;

            if (FlexPaperInfo.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
            {
                Response.Redirect("BookList.aspx");
                return;
            }
            else
                temfileName = FlexPaperInfo.TempFileName;
        }


        int downloadtypeN = 0;
        if (RadioButtonDownloadNO.Checked)
        {
            downloadtypeN = 1;
        }

        string filenameroot = Global.UploadFile_FileRoot() == "" ? Server.MapPath("~/FlexPaper/FileRoot/") : Global.UploadFile_FileRoot();
        string saveFoldPath = filenameroot + temfileName + "/";

        //图片
        string pictureFile = string.Empty;
        if (fileTemp.Length > 0)
        {
            pictureFile = fileTemp;
        }

        //附件
        string filename = string.Empty;
        if (uploadFile.Length > 0)
        {
            filename = temfileName.Substring(temfileName.LastIndexOf("\\") + 1) + uploadFile.Substring(uploadFile.LastIndexOf('.'));
        }

        if (FlexPaperInfo != null)
        {
            FlexPaperInfo.Title = flexpapername;
            FlexPaperInfo.Cost = cost;
            FlexPaperInfo.CostRead = costread;
            FlexPaperInfo.BookShareFolderID = sharefolderid;
            FlexPaperInfo.KeyWords = keywords;
            // An empty selection is saved as category 1.
            FlexPaperInfo.CPID = int.Parse(ListBoxLevel1.SelectedValue == string.Empty ? "1" : ListBoxLevel1.SelectedValue);
            FlexPaperInfo.CID = int.Parse(hiddenBookCID.Value == string.Empty ? "1" : hiddenBookCID.Value);

            // Only role 9 can change Flag. For role 9 saves, a record whose Status is not 1 gets
            // Status 10 if its file name ends in ".pdf" (case-insensitive), and 0 otherwise.
            if (Global.LoginUser.RoleID == 9)
            {
                if (FlexPaperInfo.Flag != int.Parse(DropDownListFlag.SelectedValue))
                    FlexPaperInfo.Flag = int.Parse(DropDownListFlag.SelectedValue);
                //重新编辑后需要重新审核
                if (FlexPaperInfo.Status != 1)
                {
                    if (FlexPaperInfo.FileName.Substring(FlexPaperInfo.FileName.LastIndexOf('.')).ToLower() == ".pdf")
                    {
                        FlexPaperInfo.Status = 10;
                    }
                    else
                    {
                        FlexPaperInfo.Status = 0;
                    }
                }
            }



            //如果是vip或贵宾增加资源，就给予相应的积分
            if (Global.LoginUser.RoleID == 9 && double.Parse(Global.Upload_GetScore()) > 0 && FlexPaperInfo.Flag == 0)
            {
                IList<UserScoreInfo> scorelist = new List<UserScoreInfo>();
                // One score row of type 12 is allowed per owner and record. The lookup stops
                // repeat saves from awarding the score again, and the score goes to the owner, not
                // to the user who is editing.
                scorelist = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1,
                    string.Format(" Type={2} and UserID='{0}' and RelID ='{1}'  ", FlexPaperInfo.UserID, FlexPaperInfo.ID, 12), "");
                if (scorelist.Count == 0)
                {
                    UserScoreInfo Info1 = new UserScoreInfo();
                    Info1.UserID = FlexPaperInfo.UserID;
                    Info1.RelID = FlexPaperInfo.ID;
                    Info1.Score = double.Parse(Global.Upload_GetScore());

                    Info1.CreateTime = DateTime.Now;

                    Info1.Type = 12;
                    BaseDalControl.Insert<UserScoreInfo>(Info1);
                }
            }




            FlexPaperInfo.FreePage = freepage;
            FlexPaperInfo.DownLoadType = downloadtypeN;

            if (RadioButtonNeed.Checked)
            {
                FlexPaperInfo.IsOnline = 0;
            }
            else
            {
                FlexPaperInfo.IsOnline = 1;
            }
            if (pictureFile != string.Empty)
            {
                FlexPaperInfo.PictrueUrl = pictureFile;
            }
            IList<BookDescriptionInfo> des = new List<BookDescriptionInfo>();
            // The description lives in its own table, keyed by the document ID. An existing row is
            // updated through its BID; otherwise a new row is inserted.
            des = BaseDalControl.GetTopListByCondition<BookDescriptionInfo>(new BookDescriptionInfo(), 1,
                string.Format(" ID='{0}'  ", _id), "");
            if (des.Count > 0)
            {
                BookDescriptionInfo b1 = new BookDescriptionInfo();
                b1.BID = des[0].BID;
                b1.Description = txtBrief.Text.Trim();
                BaseDalControl.Update<BookDescriptionInfo>(b1);
            }
            else
            {
                BookDescriptionInfo b1 = new BookDescriptionInfo();
                b1.ID = _id;
                b1.Description = txtBrief.Text.Trim();
                BaseDalControl.Insert<BookDescriptionInfo>(b1);
            }

            // The document record is written last, after the score and description rows. The
            // client-side Success() script then runs.
            FlexPaper.UpdateFlexPaper(FlexPaperInfo);
            Tools.ExeScript("Success();");
            return;

        }
    }

    /// <summary>
    /// Leaves without saving anything and returns to the list.
    /// </summary>
    protected void benCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("BookList.aspx");
    }
}
