/*
 * Shows one MeetingUserInfo record, picked by an encrypted id, to a signed-in user, along with its
 * paged comments, up to six related records and a form to add a comment. Guests go to login.aspx
 * with the current URL saved in Session. An id that does not decode to a nonzero number, or
 * matches no record, leads to index.html. On first load the record's owner is fetched into
 * ViewState, and postbacks read it back as curUser, which ShareInfo depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using LogicLayer.Model;
using LogicLayer.BLL;

using HostControler;
using System.Collections;
using System.Text;
using Common.Text;
using System.Data.SqlClient;
using Common;
using Common.Web;
using System.Security.Cryptography;
using System.Data;
using System.DirectoryServices;


public partial class UserContributeView : System.Web.UI.Page
{
    protected int _id = 0;

    protected LogicLayer.Model.UsersInfo curUser;
    protected LogicLayer.Model.MeetingUserInfo minfo;
    protected Int32 recordNum = 0;
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect("login.aspx");
            return;
        }

        // A missing or non-numeric decoded value leaves _id at 0, which the next check redirects.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);

        if (_id == 0)
        {
            Response.Redirect("index.html");
            return;
        }

        minfo = BaseDalControl.GetObjectByPK<MeetingUserInfo>(_id);
        if (minfo == null)
        {
            Response.Redirect("index.html");
            return;
        }

        if (!this.IsPostBack)
        {
            LoadCurUser();
            BindFlexPapers();
            string sql = string.Format(@"select top 6 * from MeetingUserView where userid = '{0}' and type=2 and id<>'{1}'  order by CreateTime desc"
                    , minfo.UserID,
                    minfo.ID);
            // Institution accounts see records addressed to themselves (touserid) instead of other
            // records by the same owner; both queries exclude the current record.
            if (Global.LoginUser.IsInstitutions == 1)
            {                 
                sql = string.Format(@"select top 6 * from MeetingUserView where touserid = '{0}' and type=2 and id<>'{1}'  order by CreateTime desc"
                    , Global.LoginUser.ID,
                    minfo.ID);
            }
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text,
             new StringBuilder().Append(sql));
            Repeater2.DataSource = dt;
            Repeater2.DataBind();
        }

        if (ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (UsersInfo)ViewState["GetUserViewInfoByID"];
        }
    }
    protected bool ShareInfo(string sindex)
    {
        // Returns true when sindex equals one of the semicolon-separated entries of the owner's
        // ShareInfo; for "1;3", "3" matches and "2" does not. A null ShareInfo is treated as
        // empty.
        string myView = curUser.ShareInfo ?? "";
        string[] mv = myView.Split(';');
        bool flag = false;
        foreach (string k in mv)
        {
            if (k == sindex)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }


    protected string EncryptID(string ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str2;
    }

    /// <summary>
    /// Overload for values passed as object, such as data-bound fields; the value's ToString()
    /// result is what gets encrypted.
    /// </summary>
    protected string EncryptID(object ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString()));
        return str2;
    }

    protected void BindFlexPapers()
    {

        #region 搜索条件
        string order = "ID DESC";

        string where = string.Format("where Flag = 0  and RelID = '{0}' and type={1} ", _id, (int)MessageType.MeetingPai);
        #endregion

        // PageSize is set before StartRecordIndex is read because that index is derived from the
        // page size and the current page.
        AspNetPager1.PageSize = 10;
        int recordNum = 0;
        DataTable dt = LogicLayer.BLL.Message.GetTableInfo(where, "UserMessageView", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref recordNum);

        AspNetPager1.RecordCount = recordNum;
        this.DataList2.DataSource = dt;
        this.DataList2.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

    /// <summary>
    /// Load当前用户信息
    /// </summary>
    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(minfo.UserID);

        // A missing owner ends the request with a redirect before ViewState is written.
        if (curUser == null)
        {
            Response.Redirect("index.html");
        }
        ViewState["GetUserViewInfoByID"] = curUser;

    }

    //留言
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("login.aspx");
            return;
        }

        if (textareaComment.Value.Trim() == string.Empty) return;


        IList<UserMessageInfo> _list = new List<UserMessageInfo>();

        // Looks for a message from this user on this record with the same text, apostrophes
        // removed and HTML-encoded, created between today's date and tomorrow's date; if one
        // exists, nothing is inserted.
        _list = BaseDalControl.GetTopListByCondition<UserMessageInfo>("UserMessage"
            , 1
            , string.Format(@" Flag=0 and RelID='{0}' and FromUserID='{1}' and 
        Message = '{2}' and Type = {3} and CreateTime Between '{4}' and '{5}'  
                ", _id, Global.LoginUser.ID, Server.HtmlEncode(this.textareaComment.Value.Trim().Replace("'", "")), (int)MessageType.MeetingPai, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"))
            , "");

        if (_list.Count == 0)
        {
            UserMessageInfo model = new UserMessageInfo();

            // The viewer is stored as both UserID and FromUserID, and the stored text has
            // apostrophes removed but is not HTML-encoded.
            model.UserID = Global.LoginUser.ID;
            model.RelID = _id;
            model.FromUserID = Global.LoginUser.ID;
            model.CreateTime = DateTime.Now;
            model.Message = this.textareaComment.Value.Trim().Replace("'", "");
            model.Flag = 0;
            model.Type = (int)LogicLayer.Model.MessageType.MeetingPai;

            BaseDalControl.Insert(model);

            BindFlexPapers();
            this.textareaComment.Value = "";
        }
    }
}
