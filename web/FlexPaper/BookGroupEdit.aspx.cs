/*
 * Edits an existing book group together with the contact details of the user who owns it. On first
 * load the encrypted id is decoded, the category list is bound, and BindContent fills the form
 * from the stored BookGroupInfo and the owner's UsersInfo. btnAdd_Click validates the fields and
 * stores an uploaded picture if one succeeds. It then updates the group and afterwards the owner
 * record. When the saved state is 0 and the configured score is positive, it adds a UserScoreInfo
 * row and a system message to the owner, but only if no matching score row exists yet.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using System.Collections.Generic;
using Common.DataOperation;
using LogicLayer.Helpers;
using Common.ControlOperation;

public partial class FlexPaper_BookGroupEdit : System.Web.UI.Page
{
    private int nid;
    /// <summary>
    /// Parsed from the "f" request value; stays 0 when the value is absent or not an integer.
    /// </summary>
    protected int _flag = 0;


    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]),out nid);

        if (nid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
            return;
        }
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        if (!IsPostBack)
        {
            IList<BookGroupCategoryInfo> _categorylist = new List<BookGroupCategoryInfo>();
            _categorylist = FlexPaper.GetBookGroupCategory(-1, false);
            // The category dropdown must be bound before BindContent, which selects the stored
            // category by its value.
            BindControl.BindList<BookGroupCategoryInfo>(ddlcategory, _categorylist, "Title", "ID", true);

            BindContent();

            BookGroupInfo _group = BaseDalControl.GetObjectByPK<BookGroupInfo>(nid);
            // The owner lookup is skipped when the group doesn't exist, so the contact boxes stay
            // empty.
            UsersInfo _user = _group == null ? null : BaseDalControl.GetObjectByPK<UsersInfo>(_group.UserID);
            if (_user != null)
            {
                TextBoxEmail.Text = Server.HtmlDecode(_user.Email);
                TextBoxMobile.Text = Server.HtmlDecode(_user.Mobile);
                TextBoxQQ.Text = Server.HtmlDecode(_user.Phone);
                TextBoxRealName.Text = Server.HtmlDecode(_user.Name);
            }
        }
    }


    private void BindContent()
    {
        BookGroupInfo _news = BaseDalControl.GetObjectByPK<BookGroupInfo>(nid);
        if (_news != null)
        {
            txtNewsTitle.Text = Server.HtmlDecode(_news.Name);
            TextBoxTag.Text = Server.HtmlDecode(_news.Tag);
            txtDescription.Text = Server.HtmlDecode(_news.Description);
            // The thumbnail link is built from the stored file name under FileUpload/BookGroup,
            // the same folder btnAdd_Click uploads into.
            lblFileUrl.Text = string.Format("<a href='{0}' target='_blank'><img src='{0}' style='border:solid 1px #ddd; padding:3px; width:100px;'/></a>", "../FileUpload/BookGroup/" + Server.HtmlDecode(_news.Pic));
            try
            {
                // FindByValue returns null when the stored value isn't in the list; the resulting
                // exception is swallowed and no item is selected.
                ddlcategory.Items.FindByValue(_news.CID.ToString()).Selected = true;
                 
            }
            catch { }

            try
            {
                ddlflag.Items.FindByValue(_news.Flag.ToString()).Selected = true;
            }
            catch { }
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string _title = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(_title))
        {
            Tools.Alert("请输入专题名称！");
            txtNewsTitle.Focus();
            return;
        }

        string _description = txtDescription.Text.Trim();
        if (string.IsNullOrEmpty(_description))
        {
            Tools.Alert("请输入专题描述！");
            txtDescription.Focus();
            return;
        }
        HttpPostedFile _file = fulAccessories.PostedFile;
        string _path = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/BookGroup/");
        string _fileName = string.Empty;
        string[] _acceptType =
        {
                    ".png",
                    ".jpg",
                    ".bmp",
                    ".gif"
                };
        // The setting is in megabytes: FileSize=2 gives 2*1024*1024 = 2097152 bytes. A missing or
        // non-numeric setting makes int.Parse throw.
        int _fileSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;

        string _FilePath = "";
        // The upload is optional: when UploadFile reports failure, _FilePath stays empty and Pic
        // is not assigned below.
        bool _isOk = FileOperation.UploadFile(_file, _acceptType, _fileSize, _path, ref _fileName);
        if (_isOk)
        {
            _FilePath = _fileName;
        }

         // Semicolons and the full-width semicolon and comma all become ASCII commas, so "a;b，c"
         // becomes "a,b,c".
         string _Tag = TextBoxTag.Text.Trim().Replace(";", ",").Replace("；", ",").Replace("，", ",");
        if (string.IsNullOrEmpty(_Tag))
        {
            Tools.Alert("请填写标签！");
            TextBoxTag.Focus();
            return;
        }

        int _state = int.Parse(ddlflag.SelectedValue);

        // Users whose level has IsAutoPassGroup set to 1 get state 0 regardless of the dropdown,
        // unless their role ID is 9.
        if (Global.LoginUserLevel().IsAutoPassGroup == 1 && Global.LoginUser.RoleID != 9)
            _state = 0;

        if (string.IsNullOrEmpty(TextBoxRealName.Text.Trim()))
        {
            Tools.Alert("请填写真实姓名！");
            TextBoxRealName.Focus();
            return;
        }

        if (string.IsNullOrEmpty(TextBoxEmail.Text.Trim()))
        {
            Tools.Alert("请填写常用邮箱！");
            TextBoxEmail.Focus();
            return;
        }

        if (string.IsNullOrEmpty(TextBoxMobile.Text.Trim()))
        {
            Tools.Alert("请填写联系电话！");
            TextBoxMobile.Focus();
            return;
        }

        if (string.IsNullOrEmpty(TextBoxQQ.Text.Trim()))
        {
            Tools.Alert("请填写QQ号码！");
            TextBoxQQ.Focus();
            return;
        }

        int _categoryID = int.Parse(ddlcategory.SelectedValue);

        BookGroupInfo _news = new BookGroupInfo();
        _news.ID = nid;
        // CID is assigned only when the selection isn't -1; otherwise it is left unset on the
        // update entity.
        if (_categoryID != -1)
        {
        _news.CID = _categoryID;
        }
     
        _news.Name = _title;
        
        if (_FilePath != string.Empty)
        {
            _news.Pic = _FilePath;
        }
        _news.Tag = _Tag;
        _news.Description = _description;
        // A dropdown state of -1 is stored as Flag -2; every other value is stored unchanged.
        _news.Flag = _state == -1 ? -2 : _state;
        _news.UpdateTime = System.DateTime.Now;

        bool _result = BaseDalControl.Update<BookGroupInfo>(_news);
        if (_result)
        {
            // The group is re-read to get its UserID, because the entity just updated was built
            // from the form and never had one set.
            BookGroupInfo b = BaseDalControl.GetObjectByPK<BookGroupInfo>(nid);

            UsersInfo _user = new UsersInfo();
            _user.ID = b.UserID;
            _user.Name = TextBoxRealName.Text.Trim();
            _user.Mobile = TextBoxMobile.Text.Trim();
            _user.Phone = TextBoxQQ.Text.Trim();
            _user.Email = TextBoxEmail.Text.Trim();
            // Only the ID and the four contact fields are set on this entity.
            BaseDalControl.Update<UsersInfo>(_user);


            if (_state == 0 && double.Parse(Global.BookGroup_GetScore()) > 0)
            {
                _news = BaseDalControl.GetObjectByPK<BookGroupInfo>(nid);
                IList<UserScoreInfo> _userScores = new List<UserScoreInfo>();
               
                // Fetches at most one score row for this user and group; the award below is
                // inserted only when none is found.
                _userScores = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(" Type={2} and UserID='{0}' and RelID ='{1}'  ", _news.UserID, _news.ID, (int)OutputWay.BookGroup),"");
                if (_userScores.Count == 0)
                {
                    UserScoreInfo _userScoreInfo = new UserScoreInfo();
                    _userScoreInfo.UserID = _news.UserID;
                    _userScoreInfo.RelID = _news.ID;
                    _userScoreInfo.Score = double.Parse(Global.BookGroup_GetScore()); ;
                    _userScoreInfo.CreateTime = DateTime.Now;
                    _userScoreInfo.Type = (int)OutputWay.Require;
                    BaseDalControl.Insert<UserScoreInfo>(_userScoreInfo);

                    MessageInfo _message = new MessageInfo();
                    _message.UserID = 1;
                    _message.Subject = string.Format("{0}获取{1}{2}","创建专题",double.Parse(Global.BookGroup_GetScore()),Global.WebSite_ScoreName());
                    _message.Content = string.Format("您在{3}创建专题【{0}】审核通过获取{1}{2}",string.Format("<a href='../z-{0}.html' target='_blank'>{1}</a>",_news.ID,_news.Name),double.Parse(Global.BookGroup_GetScore()), Global.WebSite_ScoreName(),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    _message.Flag = 0;
                    _message.IsRead = 0;
                    _message.ToUserIsRead = 1;
                    _message.CreateTime = System.DateTime.Now;
                    _message.Type = 1;
                    _message.SysType = 2;
                    _message.ToUserID = _news.UserID;
                    BaseDalControl.Insert<MessageInfo>(_message);
                }

            }



            Tools.ExeScript("Success();");
        }
        else
        {
            Tools.Alert(string.Format("编辑失败！"));
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }

}
