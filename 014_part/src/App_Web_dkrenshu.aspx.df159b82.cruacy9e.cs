/*
 * Shows one user, chosen by the encrypted "id" query value. Page_Load decodes it, loads the user
 * into ViewState on the first request, and restores curUser from ViewState on every request, so
 * ShareInfo can read curUser on postbacks as well.
 */
using System;
using System.Security.Principal;
using System.Web.Security;
using LogicLayer.Model;
using System.Web.Caching;
using Common.Text;
using System.Web;
using LogicLayer.BLL;
public partial class UserBase : System.Web.UI.Page {
    protected int _id = 0;
    protected UsersInfo curUser;
    protected void Page_Load(object sender, EventArgs e) {
        // TryParse leaves _id at 0 when the decoded text is missing or not a number, which the
        // next check turns into a redirect.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
        if (_id == 0) {
            Tools.AlertAndRedirect("用户不存在！", "index.html");
            return;
        }
        if (!IsPostBack) {
            LoadCurUser();
        }

        // On a first request this reads back the value just stored by LoadCurUser.
        if (this.ViewState["GetUserViewInfoByID"] != null)
            curUser = (UsersInfo)this.ViewState["GetUserViewInfoByID"];
    }
    /// <summary>
    /// 是否推荐站内信息  
    /// </summary>
    /// <param name="sindex">推荐序号</param>
    protected bool ShareInfo(string sindex) {
        // A null ShareInfo counts as empty; for "1;3", sindex "3" gives true and "2" gives false.
        string str = curUser.ShareInfo == null ? "" : curUser.ShareInfo;
        string[] sharelist = str.Split(';');
        bool b = false;
        foreach (string s in sharelist) {
            if (s == sindex) {
                b = true;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// 加载当前用户
    /// </summary>
    protected void LoadCurUser() {

        curUser = Users.GetUserViewInfoByID(_id);
        this.ViewState["GetUserViewInfoByID"] = curUser;
    }

}
