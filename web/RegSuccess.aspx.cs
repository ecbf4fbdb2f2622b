/*
 * Shows the post-registration page to a signed-in user, and guests are sent to Login.aspx. On
 * first load the user's record is fetched into ViewState, and the user levels above the current
 * VipLevel that users may apply for are listed in ascending order. On postbacks curUser is
 * restored from ViewState instead of being fetched again. Helpers format relative times and write
 * a persistent cookie.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Collections.Generic;
using Common;
using HostControler;

public partial class RegSuccess : System.Web.UI.Page
{
    protected LogicLayer.Model.UsersInfo curUser;
    protected int userLevelCount;//系统免费开通会员个数
    protected double score;//增加积分
    protected string t = "0";
    protected string username = "";
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Global.LoginUser.IsGuest)
        {
            // Response.Redirect with one argument ends the response, so nothing below runs for
            // guests.
            Response.Redirect("Login.aspx");
        }


        if (!this.IsPostBack)
        {
            LoadCurUser();

            //显示系统免费提供级别
            IList<UsersLevelInfo> list =
                BaseDalControl.GetTopListByCondition<UsersLevelInfo>(
                    new UsersLevelInfo(),
                    int.MaxValue,
                    string.Format(@" Flag=0  and VipLevel>'{0}'  and IsAllowUserApply = 1 ", Global.LoginUserLevel().VipLevel),
                    " VipLevel asc ");

            userLevelCount = list.Count;

            rpAwards.DataSource = list;
            rpAwards.DataBind();
        }

        if (ViewState["curUser"] != null)
        {
            curUser = (UsersInfo)ViewState["curUser"];
        }
    }

    protected void WriteCookie(string cookieName, string type)
    {
        // Creates a cookie named cookieName holding the key "tuiguang" plus type with the value
        // type; for example, type "2" gives tuiguang2=2. The DateTime.MaxValue expiry keeps it
        // persistent.
        HttpCookie cookie = new HttpCookie(cookieName);
        cookie.HttpOnly = true;
        cookie.Values.Add("tuiguang" + type, type);
        cookie.Expires = DateTime.MaxValue;
        HttpContext.Current.Response.Cookies.Add(cookie);
    }

    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(Global.LoginUser.ID);
        ViewState["curUser"] = curUser;
    }

    protected string GetDateString(object date)
    {
        string str2 = "1天前";
        // Returns the largest nonzero unit: 2 hours 30 minutes ago gives "2小时前" and 3 days gives
        // "3天前". A span under one second, or a future date whose components are all negative,
        // gives "1秒钟".
        TimeSpan span = (TimeSpan)(DateTime.Now - DateTime.Parse(date.ToString()));
        if (span.Days > 0)
        {
            return string.Format("{0}天前", span.Days);
        }
        if (span.Hours > 0)
        {
            return string.Format("{0}小时前", span.Hours);
        }
        if (span.Minutes > 0)
        {
            return string.Format("{0}分钟前", span.Minutes);
        }
        if (span.Seconds > 0)
        {
            str2 = string.Format("{0}秒钟前", span.Seconds);
        }
        else
        {
            str2 = string.Format("1秒钟", span.Days);
        }
        return str2;
    }

    protected string EncryptID(string ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str2;
    }
}
