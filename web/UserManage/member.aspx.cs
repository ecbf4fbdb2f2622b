/*
 * Signs in the user whose ID arrives encoded in "uid". On the first request for an existing user,
 * it writes the decoded email, LoginCount 1 and the current time to that user's row. It then
 * reloads the full user view, stores it as Global.LoginUser and sets the single sign-on login
 * cookie. t becomes "1" only on that path.
 */
using System;
using System.Web.UI;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;

public partial class UserManage_member : System.Web.UI.Page
{
    protected UsersInfo curUser = null;
    protected int uid = 0;
    protected string t = "-1";

    protected string url = "UserDefault.aspx";

    protected string email = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["currentUrl"] != null)
        {
            url = Session["currentUrl"].ToString();
        }

        if (Request["uid"] != null)
        {
            // If the decoded text does not parse, uid stays 0 and the whole sign-in step is
            // skipped.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["uid"]), out uid);
        }

        if (Request["email"] != null)
        {
            email = Common.Text.Encrypt.Decode(Request["email"].Trim());
        }

        if(!IsPostBack)
        {
            if (uid != 0)
            {
                curUser = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(uid);
                if (curUser != null)
                {
                    // Builds a new object holding only the ID, email and login fields to pass to
                    // Update.
                    UsersInfo uinfo = new UsersInfo();
                    uinfo.Email = email;
                    uinfo.ID = curUser.ID;
                    uinfo.LoginCount = 1;
                    uinfo.LastLoginTime = DateTime.Now;
                    HostControler.BaseDalControl.Update<UsersInfo>(uinfo);

                    // Reloaded after the update so Global.LoginUser holds the full view, not the
                    // partial object.
                    curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(uid);

                    Global.LoginUser = curUser;

                    DateTime time = DateTime.MinValue;
                    //----设置cookies
                    SSOCookieManager.AddLoginCookieToCurrent(Global.LoginUser.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), time);
                    t = "1";
                }
            }
        }
    }
}
