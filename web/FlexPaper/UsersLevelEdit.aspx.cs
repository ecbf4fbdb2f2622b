/*
 * Loads one user-level record, chosen by an encoded id in the query string, into the edit form and
 * saves the edited values back. Page_Load resolves the id on every request but fills the form only
 * on the first one, so a postback keeps what the user typed. The save handler checks the fields in
 * form order and stops at the first failure, showing an alert and focusing that field. When all
 * checks pass, it builds a new model with the same ID, updates it, clears the application entry
 * keyed UsersLevelInfo and returns to the list page.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using Common.Text;
using LogicLayer.Model;
using System.Collections.Generic;

public partial class FlexPaper_UsersLevelEdit : System.Web.UI.Page
{
    /// <summary>
    /// Row ID of the level being edited. The save handler uses it to leave this row out of the
    /// duplicate VIP check and as the ID of the updated model.
    /// </summary>
    protected int _id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The id goes through Encrypt.Decode before parsing. Any result that is not an integer
        // leaves _id at 0, which is handled the same as a missing id.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
        if (_id == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "UsersLevel.aspx");
            return;
        }
        // The form is filled only on the first request because on a postback LoadInfo would
        // overwrite the submitted values before btnAddAward_Click reads them.
        if (!IsPostBack)
        {
            LoadInfo();
        }
    }
    protected void LoadInfo()
    {
        UsersLevelInfo model = HostControler.BaseDalControl.GetObjectByPK<UsersLevelInfo>(_id);
        // An id that decodes correctly but matches no row gets the same alert and redirect as a
        // bad id.
        if (model == null)
        {
            Tools.AlertAndRedirect("参数错误！", "UsersLevel.aspx");
            return;
        }
        // Name and Description are HTML-decoded for display. The save handler stores the trimmed
        // text as typed.
        this.txtAwardName.Text = Server.HtmlDecode(model.Name);
        this.txtBoxScorePrice.Text = model.ScorePrice.ToString();
        this.txtDesc.Text = Server.HtmlDecode(model.Description);
        this.txtDownLoadCount.Text = Server.HtmlDecode(model.DownLoadCount.ToString());
        this.txtScore.Text = Server.HtmlDecode(model.Score.ToString());
        this.txtUpLoadCount.Text = Server.HtmlDecode(model.UpLoadCount.ToString());
        this.TextBoxBookPriceLimit.Text = Server.HtmlDecode(model.BookPriceLimit.ToString());
        this.TextBoxFreeDownloadDays.Text = Server.HtmlDecode(model.IsFreeDownLoadDays.ToString());
        this.TextBoxFreeDownloadTotal.Text = Server.HtmlDecode(model.IsFreeDownLoadTotal.ToString());
        this.TextBoxSpace.Text = model.Space.ToString();
        this.TextBoxTotalDownLoadCount.Text = model.TotalDownLoadCount.ToString();
        this.TextBoxUserGroupLimit.Text = model.UserGroupLimit.ToString();
        this.TextBoxValidDays.Text = model.ValidDays.ToString();
        this.TextBoxVipLevel.Text = model.VipLevel.ToString();
        // Flags are stored as integers and only the value 1 checks a box. Any other stored value
        // shows unchecked and is saved back as 0.
        this.CheckBoxIsAllowUserApply.Checked = model.IsAllowUserApply == 1;
        this.CheckBoxIsAutoPass.Checked = model.IsAutoPass == 1;
        this.CheckBoxIsAutoPassGroup.Checked = model.IsAutoPassGroup == 1;
        this.CheckBoxIsFreeDownLoad.Checked = model.IsFreeDownLoad == 1;
        this.CheckBoxIsFreeRead.Checked = model.IsFreeRead == 1;
        this.CheckBoxIsNoAD.Checked = model.IsNoAd == 1;
    }
    /// <summary>
    /// Runs the ID through Encrypt.Encode and URL-encodes the result so it can go into a query
    /// string, such as the id this page reads.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string _id = HttpUtility.UrlEncode(Encrypt.Encode(ID));

        return _id;
    }
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string Name = this.txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(Name))
        {
            Tools.Alert("请填写用户级别！");
            this.txtAwardName.Focus();
            return;
        }
        string vip = this.TextBoxVipLevel.Text.Trim();
        if (string.IsNullOrEmpty(vip))
        {
            Tools.Alert("请填写VIP级别！");
            this.TextBoxVipLevel.Focus();
            return;
        }

        int VipLevel = -1;
        try
        {
            VipLevel = int.Parse(vip);
        }
        catch
        {
            Tools.Alert("VIP级别请填写正整数！");
            this.TextBoxVipLevel.Focus();
            return;
        }
        // The VIP level must be from 0 to 99 inclusive. For example, 100 or -1 is rejected here,
        // while text that int.Parse cannot read was already rejected above.
        if (VipLevel < 0 || VipLevel > 99)
        {
            Tools.Alert("VIP级别请填写0-99之间的正整数！");
            this.TextBoxVipLevel.Focus();
            return;
        }

        IList<UsersLevelInfo> lists = new List<UsersLevelInfo>();
        // No other active (Flag=0) level may have this VIP level. Leaving out ID _id lets a save
        // that keeps the current level pass.
        lists = HostControler.BaseDalControl.GetTopListByCondition<UsersLevelInfo>("UsersLevel", int.MaxValue, string.Format(" Flag=0 and VipLevel='{0}' and ID <> '{1}'  ", VipLevel, _id), "");
        if (lists.Count > 0)
        {
            Tools.Alert("此VIP级别已经存在！");
            this.TextBoxVipLevel.Focus();
            return;
        }
        string scorePrice = this.txtBoxScorePrice.Text.Trim();
        if (string.IsNullOrEmpty(scorePrice))
        {
            Tools.Alert("请填写资源收入分成比例！");
            this.txtBoxScorePrice.Focus();
            return;
        }
        double ScorePriceDouble = 0;
        try
        {
            ScorePriceDouble = double.Parse(scorePrice);
        }
        catch { }
        // The revenue share is a fraction from 0 to 1 inclusive. For example, 0.3 passes and 1.5
        // fails.
        if (ScorePriceDouble > 1 || ScorePriceDouble < 0)
        {
            Tools.Alert("资源收入分成比例请填写0-1之间的小数！");
            this.txtBoxScorePrice.Focus();
            return;
        }
        string validDays = TextBoxValidDays.Text.Trim();
        if (string.IsNullOrEmpty(validDays))
        {
            Tools.Alert("请填写有效期限！");
            this.TextBoxValidDays.Focus();
            return;
        }
        int ValidDays = 0;
        try
        {
            ValidDays = int.Parse(validDays);
        }
        catch { }
        if (ValidDays < 0)
        {
            Tools.Alert("有效期限请填写正整数！");
            this.TextBoxValidDays.Focus();
            return;
        }
        string space = TextBoxSpace.Text.Trim();
        if (string.IsNullOrEmpty(space))
        {
            Tools.Alert("请填写资源空间大小！");
            this.TextBoxSpace.Focus();
            return;
        }
        int _space = 0;
        try
        {
            _space = int.Parse(space);
        }
        catch { }
        // Space accepts -1 as well as 0 and positive integers, and only values below -1 are
        // rejected.
        if (_space < -1)
        {
            Tools.Alert("资源空间大小请填写-1、0或者正整数！");
            this.TextBoxSpace.Focus();
            return;
        }
        string score = this.txtScore.Text.Trim();
        if (string.IsNullOrEmpty(score))
        {
            Tools.Alert("请填写级别所需金额！");
            this.txtScore.Focus();
            return;
        }
        double _score = 0;
        try
        {
            _score = double.Parse(score);
        }
        catch
        {
            Tools.Alert("级别所需金额请填写数字！");
            this.txtScore.Focus();
            return;
        }
        string BookPriceLimit = TextBoxBookPriceLimit.Text.Trim();
        if (string.IsNullOrEmpty(BookPriceLimit))
        {
            Tools.Alert("请填写资源价格上限！");
            this.TextBoxBookPriceLimit.Focus();
            return;
        }
        int _bookprice = 0;
        try
        {
            _bookprice = int.Parse(BookPriceLimit);
        }
        catch { }
        if (_bookprice < 0)
        {
            Tools.Alert("资源价格上限请填写0或者正整数！");
            this.TextBoxBookPriceLimit.Focus();
            return;
        }
        string usergroup = TextBoxUserGroupLimit.Text.Trim();
        if (string.IsNullOrEmpty(usergroup))
        {
            Tools.Alert("请填写读者群上限！");
            this.TextBoxUserGroupLimit.Focus();
            return;
        }
        int _usergroup = 0;
        try
        {
            _usergroup = int.Parse(usergroup);
        }
        catch { }
        if (_usergroup < -1)
        {
            Tools.Alert("读者群上限请填写0或者正整数！");
            this.TextBoxUserGroupLimit.Focus();
            return;
        }
        // The upload, daily download and total download limits only have to be non-empty. The
        // parsed number is saved as it is.
        string uploadmax = txtUpLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(uploadmax))
        {
            Tools.Alert("请填写单日上传资源上限！");
            this.txtUpLoadCount.Focus();
            return;
        }
        int _uploadmax = 0;
        try
        {
            _uploadmax = int.Parse(uploadmax);
        }
        catch { }
        string downloadmax = txtDownLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(downloadmax))
        {
            Tools.Alert("请填写单日下载次数上限！");
            this.txtDownLoadCount.Focus();
            return;
        }
        int _downloadmax = 0;
        try
        {
            _downloadmax = int.Parse(downloadmax);
        }
        catch { }
        string totaldownloadmax = TextBoxTotalDownLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(totaldownloadmax))
        {
            Tools.Alert("请填写总下载次数上限！");
            this.TextBoxTotalDownLoadCount.Focus();
            return;
        }
        int _totaldownloadmax = 0;
        try
        {
            _totaldownloadmax = int.Parse(totaldownloadmax);
        }
        catch { }

        // Both free-download counts stay 0 unless the free-download box is checked, so an
        // unchecked box saves them as 0 whatever the text boxes hold.
        int _freeDownloadDays = 0;
        int _freeDownloadTotal = 0;
        string freeDownloadDays;
        string freeDownloadTotal;
        if (CheckBoxIsFreeDownLoad.Checked)
        {
            freeDownloadDays = this.TextBoxFreeDownloadDays.Text.Trim();
            if (string.IsNullOrEmpty(freeDownloadDays))
            {
                Tools.Alert("请填写单日免费下载次数！");
                this.TextBoxFreeDownloadDays.Focus();
                return;
            }
            try
            {
                _freeDownloadDays = int.Parse(freeDownloadDays);
            }
            catch { }
            // When the daily download limit is positive, the free daily count must be from 1 up to
            // that limit. With a limit of 10, 0 and 12 are rejected and 5 passes. A limit of 0 or
            // below accepts any count.
            if ((_downloadmax > 0 && _freeDownloadDays > _downloadmax) || (_downloadmax > 0 && _freeDownloadDays == 0))
            {
                Tools.Alert("单日免费下载次数不能超过“单日下载次数上限”！");
                this.TextBoxFreeDownloadDays.Focus();
                return;

            }
            freeDownloadTotal = this.TextBoxFreeDownloadTotal.Text.Trim();
            if (string.IsNullOrEmpty(freeDownloadTotal))
            {
                Tools.Alert("请填写总免费下载次数！");
                this.TextBoxFreeDownloadTotal.Focus();
                return;
            }
            try
            {
                _freeDownloadTotal = int.Parse(freeDownloadTotal);
            }
            catch { }
            // The same rule applies against the total limit. With a total of 100, a free total of
            // 0 or 150 is rejected.
            if ((_totaldownloadmax > 0 && _freeDownloadTotal > _totaldownloadmax) || (_totaldownloadmax > 0 && _freeDownloadTotal == 0))
            {
                Tools.Alert("总免费下载次数不能超过“总下载次数上限”！");
                this.TextBoxFreeDownloadTotal.Focus();
                return;
            }
        }

        int autoPass = CheckBoxIsAutoPass.Checked ? 1 : 0;
        int autoPassGroup = CheckBoxIsAutoPassGroup.Checked ? 1 : 0;
        int ApplyPass = CheckBoxIsAllowUserApply.Checked ? 1 : 0;
        int _IsNoAD = CheckBoxIsNoAD.Checked ? 1 : 0;
        int _IsFreeRead = CheckBoxIsFreeRead.Checked ? 1 : 0;
        int _IsFreeDownLoad = CheckBoxIsFreeDownLoad.Checked ? 1 : 0;

        // Every form value is copied into a fresh model keyed by _id, and Update then writes that
        // model.
        UsersLevelInfo model = new UsersLevelInfo();
        model.ID = _id;
        model.Name = Name;
        model.IsAllowUserApply = ApplyPass;
        model.IsAutoPass = autoPass;
        model.DownLoadCount = (int)_downloadmax;
        model.UpLoadCount = (int)_uploadmax;
        model.Score = _score;
        model.ScorePrice = ScorePriceDouble;
        model.Description = txtDesc.Text.Trim();
        model.IsNoAd = _IsNoAD;
        model.IsFreeDownLoad = _IsFreeDownLoad;
        model.IsFreeDownLoadDays = _freeDownloadDays;
        model.IsFreeDownLoadTotal = _freeDownloadTotal;
        model.IsFreeRead = _IsFreeRead;
        model.TotalDownLoadCount = (int)_totaldownloadmax;
        model.UserGroupLimit = _usergroup;
        model.ValidDays = ValidDays;
        model.VipLevel = VipLevel;
        model.Space = _space;
        model.BookPriceLimit = _bookprice;
        model.IsAutoPassGroup = autoPassGroup;
        bool b = HostControler.BaseDalControl.Update<UsersLevelInfo>(model);
        // On failure the page stays as it is with the user's input and shows an alert.
        if (!b)
        {
            Tools.Alert("编辑失败！");
            return;
        }
        else
        {
            //缓存管理
            HttpContext.Current.Application.Remove("UsersLevelInfo");
            // The cache entry has to be removed before this call, because Response.Redirect ends
            // the response and nothing after it would run.
            Response.Redirect("UsersLevel.aspx");
        }
    }
}
