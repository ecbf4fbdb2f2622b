/*
 * Shows a member page. The id query value is decrypted to a user ID, and the user view is loaded
 * once on the first request and kept in ViewState. Every later postback restores curUser from
 * there, and ShareInfo tests whether a key appears in the user's semicolon-separated ShareInfo
 * list.
 */
using System;
using LogicLayer.Model;
using LogicLayer;

using Common.Text;
using HostControler;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
/// <summary>
/// 会员查看页面
/// </summary>
public partial class UserBase : System.Web.UI.Page
{
    protected int _id;
    protected LogicLayer.Model.UsersInfo curUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or undecodable id leaves _id at 0 through TryParse, which is treated as an
        // unknown user.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
        if (_id == 0)
        {
            Tools.AlertAndRedirect("用户不存在！", "index.html");
            return;
        }

        if (!IsPostBack)
        {
            LoadCurUser();
        }

        // On postbacks this restores curUser; on the first load it reads back the object
        // LoadCurUser has just stored.
        if (this.ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (LogicLayer.Model.UsersInfo)this.ViewState["GetUserViewInfoByID"];
        }

    }

    protected bool ShareInfo(string sindex)
    {
        string shareinfo = curUser.ShareInfo == null ? "" : curUser.ShareInfo;

        string strInfo = shareinfo;

        // Items are matched exactly, so "1;13" contains "13" but not "3"; a null ShareInfo becomes
        // a single empty item.
        string[] strInfos = strInfo.Split(';');

        bool _exists = false;
        foreach (string idd in strInfos)
        {
            if (idd == sindex)
            {
                _exists = true;

                break;

            }
        }
        return _exists;
    }


    /// <summary>
    /// 加载
    /// </summary>
    protected void LoadCurUser()
    {
        curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(_id);
        // ViewState keeps the user across postbacks without another database read.
        this.ViewState["GetUserViewInfoByID"] = curUser;
    }
}
