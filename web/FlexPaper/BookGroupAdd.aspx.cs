/*
 * Lets the signed-in user create a book group with its category, image, tags, directory entries
 * and contact details. On first load it fills the category list and pre-fills the contact boxes
 * from the user's stored record. On submit it reads any extra directory rows the browser posted,
 * validates the fields in a fixed order and stores the image. It then inserts the group and, only
 * if that insert returns an ID, its directory entries and the user's contact changes. When the
 * final flag is 0 it can also grant score and send a message, then asks where to go next.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer;
using LogicLayer.Model;
using System.Collections.Generic;
using Common.Text;
using LogicLayer.BLL;
using HostControler;

/// <summary>
/// 功能描述:新闻专题添加
/// </summary>
public partial class FlexPaper_BookGroupAdd : System.Web.UI.Page
{
    /// <summary>
    /// Read from the "f" query value on every request; a missing or non-numeric value leaves 0. It
    /// is only used in the return link after a successful add.
    /// </summary>
    protected int _flag;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        // Runs on first load only, so contact text the user edited is not replaced by stored
        // values on postback.
        if (!IsPostBack)
        {
            IList<BookGroupCategoryInfo> list = new List<BookGroupCategoryInfo>();
            list = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);

            // Binds Title as the shown text and ID as the value; btnAdd_Click later parses the
            // selected value as an integer and treats -1 as no category.
            Common.ControlOperation.BindControl.BindList<BookGroupCategoryInfo>(this.ddlcategory, list, "Title", "ID", true);
            UsersInfo _UsersInfo = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);

            if (_UsersInfo != null)
            {
                // Stored values are HTML-decoded for display, and a null field shows as empty. The
                // Phone field fills the QQ box, and btnAdd_Click writes that box back to Phone.
                TextBoxEmail.Text = Server.HtmlDecode(_UsersInfo.Email ?? "");
                TextBoxMobile.Text = Server.HtmlDecode(_UsersInfo.Mobile ?? "");
                TextBoxQQ.Text = Server.HtmlDecode(_UsersInfo.Phone ?? "");
                TextBoxRealName.Text = Server.HtmlDecode(_UsersInfo.Name ?? "");


            }
        }
     
    }
    /// <summary>
    /// Start at 2 and "#" and are overwritten on each add click with the posted row count and the
    /// '#'-joined row names.
    /// </summary>
    protected int _muluCount = 2;
    protected string _mulu = "#";
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        //目录信息
        int count = 0;
        try
        {
            // "tmc" is the number of extra directory rows posted as tm1..tmN. A missing or
            // non-numeric value leaves 0, so no extra rows are read.
            count = int.Parse(Request["tmc"]);
        }
        catch
        { }
        _muluCount = count;
        _mulu = "";
        for (int i = 0; i < count; i++)
        {

            // Each name is trimmed and stripped of '#' so the separator stays unambiguous, and a
            // missing field adds an empty entry. For example, tmc=2, tm1=" A#b " and no tm2 give
            // "Ab##".
            _mulu += string.Format("{0}#", Request["tm" + (i + 1)] == null ? "" : Request["tm" + (i + 1)].Trim().Replace("#", ""));


        }

        string CID = ddlcategory.SelectedValue;


        string Name = this.txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(Name))
        {
            Tools.Alert("请输入专题名称！");
            txtNewsTitle.Focus();
            return;
        }
        string Description = this.txtDescription.Text.Trim();

        if (string.IsNullOrEmpty(Description))
        {
            Tools.Alert("请输入专题描述！");
            txtDescription.Focus();
            return;
        }

        //上传logo
        HttpPostedFile File = this.fulAccessories.PostedFile;
        if (string.IsNullOrEmpty(File.FileName))
        {
            Tools.Alert("请上传专题图片！");
            fulAccessories.Focus();
            return;
        }

        string dir = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/BookGroup/");

        string msg = string.Empty;
        string[] fileExt = { ".png", ".jpg", ".bmp", ".gif" };
        // The FileSize setting is in megabytes and becomes bytes: 2 gives 2*1024*1024 = 2097152. A
        // missing or non-numeric setting throws.
        int fileSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
        string outFileName = "";

        // On success, msg returns the stored file name, which is saved as the group's picture. On
        // failure it holds the error text shown to the user. Checks after this point run once the
        // file is already stored.
        bool result = Common.DataOperation.FileOperation.UploadFile(File, fileExt, fileSize, dir, ref msg);
        if (result)
        {
            outFileName = msg;
        }
        else
        {
            Tools.Alert("上传专题图片失败！" + msg);
            fulAccessories.Focus();
            return;
        }


        // ASCII semicolons, full-width semicolons and full-width commas all become ASCII commas,
        // so "a；b，c;d" becomes "a,b,c,d". The empty check runs after the replacement.
        string Tag = TextBoxTag.Text.Trim().Replace(";", ",").Replace("；", ",").Replace("，", ",");
        if (string.IsNullOrEmpty(Tag))
        {
            Tools.Alert("请填写标签！");
            TextBoxTag.Focus();
            return;
        }


        // Only the first directory is required; the second and third are added only when
        // non-empty.
        string Mulu1 = TextBoxMulu1.Text.Trim();
        string Mulu2 = TextBoxMulu2.Text.Trim();
        string Mulu3 = TextBoxMulu3.Text.Trim();
        if (string.IsNullOrEmpty(Mulu1))
        {
            Tools.Alert("请填写专题目录1！");
            TextBoxMulu1.Focus();
            return;
        }

        int flag = int.Parse(this.ddlflag.SelectedValue);
        // Users whose level has IsAutoPassGroup equal to 1, and whose RoleID is not 9, get flag 0
        // whatever the dropdown says.
        if (Global.LoginUserLevel().IsAutoPassGroup == 1 && Global.LoginUser.RoleID != 9)
        {
            flag = 0;//审核通过
        }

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


        int cid = int.Parse(ddlcategory.SelectedValue);



        BookGroupInfo _BookGroupInfo = new BookGroupInfo();
        // With -1 the CID property keeps its default.
        if (cid != -1)
        {
            _BookGroupInfo.CID = cid;
        }

        _BookGroupInfo.Name = Name;
        _BookGroupInfo.Pic = outFileName;
        _BookGroupInfo.Tag = Tag;

        _BookGroupInfo.Description = Description;
        _BookGroupInfo.CreateTime = DateTime.Now;
        _BookGroupInfo.UserID = Global.LoginUser.ID;
        // A flag of -1 is stored as -2; any other value is stored as chosen.
        _BookGroupInfo.Flag = flag == -1 ? (-2) : flag;
        _BookGroupInfo.IsTop = 0;
        _BookGroupInfo.UpdateTime = DateTime.Now;

        int ID = HostControler.BaseDalControl.Insert<BookGroupInfo>(_BookGroupInfo);
        // Directory rows, the user update, score and message all depend on the insert returning a
        // positive ID.
        if (ID > 0)
        {
            IList<BookGroupMuluInfo> _BookGroupMuluInfoList = new List<BookGroupMuluInfo>();

            BookGroupMuluInfo _BookGroupMuluInfo = new BookGroupMuluInfo();

            _BookGroupMuluInfo.Name = Mulu1;
            _BookGroupMuluInfo.GroupID = ID;
            _BookGroupMuluInfo.Flag = 0;
            // The three fixed boxes take sequences 1 to 3, and a skipped box leaves a gap: an
            // empty second box gives 1 and 3.
            _BookGroupMuluInfo.Sequence = 1;

            _BookGroupMuluInfoList.Add(_BookGroupMuluInfo);

            if (Mulu2 != string.Empty)
            {
                _BookGroupMuluInfo = new BookGroupMuluInfo();
                _BookGroupMuluInfo.Name = Mulu2;
                _BookGroupMuluInfo.GroupID = ID;
                _BookGroupMuluInfo.Flag = 0;
                _BookGroupMuluInfo.Sequence = 2;

                _BookGroupMuluInfoList.Add(_BookGroupMuluInfo);
            }
            if (Mulu3 != string.Empty)
            {
                _BookGroupMuluInfo = new BookGroupMuluInfo();
                _BookGroupMuluInfo.Name = Mulu3;
                _BookGroupMuluInfo.GroupID = ID;
                _BookGroupMuluInfo.Flag = 0;
                _BookGroupMuluInfo.Sequence = 3;

                _BookGroupMuluInfoList.Add(_BookGroupMuluInfo);
            }


            // Extra rows number from 4 and count only non-empty ones. For example, tmc=3 with tm2
            // blank gives tm1 sequence 4 and tm3 sequence 5. These names are stored as posted,
            // without the trim and '#' stripping used for _mulu.
            int sequence = 4;
            for (int i = 0; i < count; i++)
            {
                if (Request["tm" + (i + 1)] != null && Request["tm" + (i + 1)].Trim() != string.Empty)
                {
                    _BookGroupMuluInfo = new BookGroupMuluInfo();
                    _BookGroupMuluInfo.Name = Request["tm" + (i + 1)];
                    _BookGroupMuluInfo.GroupID = ID;
                    _BookGroupMuluInfo.Flag = 0;
                    _BookGroupMuluInfo.Sequence = sequence;
                    sequence++;

                    _BookGroupMuluInfoList.Add(_BookGroupMuluInfo);
                }


            }

            // All directory rows are written in one call after the list is complete.
            HostControler.BaseDalControl.Inserts<BookGroupMuluInfo>(_BookGroupMuluInfoList);


            // Only the ID and the four contact fields are set, and these carry the values entered
            // on this form into the user's record.
            UsersInfo _UsersInfo = new UsersInfo();
            _UsersInfo.ID = Global.LoginUser.ID;
            _UsersInfo.Name = TextBoxRealName.Text.Trim();
            _UsersInfo.Mobile = TextBoxMobile.Text.Trim();
            _UsersInfo.Phone = TextBoxQQ.Text.Trim();
            _UsersInfo.Email = TextBoxEmail.Text.Trim();

            HostControler.BaseDalControl.Update<UsersInfo>(_UsersInfo);

            
            // Score is granted only when the final flag is 0 and the configured score parses to
            // more than 0. The setting is parsed again at each use below.
            if (flag == 0 && double.Parse(Global.BookGroup_GetScore()) > 0)
            {

                IList<UserScoreInfo> list1 = new List<UserScoreInfo>();
                list1 = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(" Type={2} and UserID='{0}' and RelID ='{1}'  ", _BookGroupInfo.UserID, ID, 24), "");
                // The score record and message are added only when no score record matching this
                // user, group ID and type is found.
                if (list1.Count == 0)
                {

                    UserScoreInfo userScoreInfo = new UserScoreInfo();//添加
                    userScoreInfo.UserID = _BookGroupInfo.UserID;
                    userScoreInfo.RelID = ID;
                    userScoreInfo.Score = double.Parse(Global.BookGroup_GetScore());
                    userScoreInfo.CreateTime = DateTime.Now;
                    userScoreInfo.Type =12;

                    Global.ModUserScore(userScoreInfo);


                    MessageInfo Message = new MessageInfo();
                    Message.UserID = 1;
                    Message.Subject = string.Format("{0}获取{1}{2}", "创建专题", double.Parse(Global.BookGroup_GetScore()), Global.WebSite_ScoreName());
                    // The message body links to the new group's page, z-{ID}.html, and states the
                    // score, the score name and the current time.
                    Message.Content = string.Format("您在{3}创建专题【{0}】审核通过获取{1}{2}", string.Format("<a href='../z-{0}.html' target='_blank'>{1}</a>", ID, _BookGroupInfo.Name), double.Parse(Global.BookGroup_GetScore()), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    Message.Flag = 0;
                    Message.IsRead = 0;
                    Message.ToUserIsRead = 1;
                    Message.CreateTime = DateTime.Now;
                    Message.Type = 1;
                    Message.SysType = 2;
                    Message.ToUserID = _BookGroupInfo.UserID;

                    HostControler.BaseDalControl.Insert<MessageInfo>(Message);


                }


            }

            // In the browser confirm, OK opens the directory page for the new group with its
            // encoded ID. Cancel returns to the list with the same "f" value this page received.
            Common.Text.Tools.ExeScript("if(confirm('添加成功，现在去专题目录？'))window.location.href='BookGroupMulu.aspx?id=" + EncryptID(ID.ToString()) + "';else window.location.href='BookGroup.aspx?f=" + _flag.ToString() + "';");

        }
        else
        { Common.Text.Tools.Alert(string.Format("添加失败！", Name)); }
    }

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {

        // The ID is encoded, then URL-encoded so the encoded text survives as a query-string
        // value.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
