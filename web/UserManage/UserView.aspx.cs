/*
 * Shows one user's profile, chosen by the encrypted "id" query value. A missing or undecodable ID
 * alerts and redirects to the user list. On the first load the user and company are read and kept
 * in ViewState, and postbacks restore them from there. Every load then fetches the level record
 * for curUser.UsersLevelID. userLevelCount is set only on the first load, so it stays 0 on
 * postbacks.
 */
using System;
using System.Collections;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;

public partial class UserManage_UserView : System.Web.UI.Page
{
    protected UsersInfo curUser;
    protected UsersLevelInfo usersLevelInfo;
    protected int userLevelCount;
    protected CompanyInfo cinfo;
    protected int userId;


    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or garbled "id" leaves userId at 0.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out userId);
        if (userId == 0)
        {
            Common.Text.Tools.AlertAndRedirect("参数错误！", "UserList.aspx");
            return;
        }

        if (!IsPostBack)
        {
            LoadCurUser();

            IList<UsersLevelInfo> uLevelList = new List<UsersLevelInfo>();
            // int.MaxValue as the top count returns every level that has Flag 0, can be applied
            // for, and has a VipLevel above the logged-in user's.
            uLevelList = BaseDalControl.GetTopListByCondition<UsersLevelInfo>(new UsersLevelInfo(), int.MaxValue, string.Format(" Flag=0  and VipLevel>'{0}'  and IsAllowUserApply = 1 ", Global.LoginUserLevel().VipLevel), " VipLevel asc ");

            userLevelCount = uLevelList.Count;
        }
        // On postbacks these fields start out empty and are filled only from ViewState.
        if (this.ViewState["curUser"] != null)
        {
            curUser = (UsersInfo)ViewState["curUser"];
        }
        if (this.ViewState["cinfo"] != null)
        {
            cinfo = (CompanyInfo)ViewState["cinfo"];
        }
        usersLevelInfo = HostControler.BaseDalControl.GetObjectByPK<UsersLevelInfo>(curUser.UsersLevelID);
    }
    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(userId);
        // A user ID with no matching user sends the browser to the login page.
        if (curUser == null) Response.Redirect("../login.aspx");

        // CompanyID + "" turns null into "", so only users with a company ID cause a lookup.
        if (curUser.CompanyID + "" != "")
        {
            IList<CompanyInfo> cList = new List<CompanyInfo>();

            cList = BaseDalControl.GetTopListByCondition<CompanyInfo>(new CompanyInfo(), 1, string.Format(" Flag=0  and id='{0}'  ", curUser.CompanyID), "");
            if (cList.Count > 0)
                cinfo = cList[0];
        }

        // Both objects are kept in ViewState so postbacks do not query them again. cinfo may still
        // be null here.
        this.ViewState["curUser"] = curUser;
        this.ViewState["cinfo"] = cinfo;
    }

}
