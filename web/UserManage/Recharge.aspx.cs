/*
 * Shows the recharge page only to logged-in users and redirects guests to the login page. "f" is
 * clamped to 0 or 1 and defaults to 1. On the first request with 0, rpAwards lists the user levels
 * users may apply for that lie above the user's current VipLevel, in ascending order. url falls
 * back to UserDefault.aspx unless the session holds "currentUrl_r".
 */
using System;
using System.Web.UI;
using LogicLayer.Model;
using System.Collections.Generic;
using HostControler;
using System.Web.UI.WebControls;
using System.Web;

public partial class Recharge : System.Web.UI.Page
{
    protected int _flag = 1;
    protected string url = "UserDefault.aspx";
    /// <summary>
    /// Read each time a page instance is created; a missing Recharege_Min setting makes the page
    /// fail.
    /// </summary>
    protected double Recharege_Min = double.Parse(System.Configuration.ConfigurationManager.AppSettings["Recharege_Min"].ToString().ToLower());
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("../login.aspx");
            return;
        }
        if (Session["currentUrl_r"] != null)
        {
            url = Session["currentUrl_r"].ToString();
        }
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch (Exception ex)
            { }
        }
        // Clamps out-of-range values: "f=5" becomes 1 and "f=-3" becomes 0.
        if (_flag > 1)
        {
            _flag = 1;
        }
        if (_flag < 0)
        {
            _flag = 0;
        }
        if (!IsPostBack)
        {
            if (_flag == 0)
            {

                IList<UsersLevelInfo> ListUsersLevel = new List<UsersLevelInfo>();
                ListUsersLevel = HostControler.BaseDalControl.GetTopListByCondition<UsersLevelInfo>("UsersLevel", int.MaxValue, string.Format(" Flag=0 and  IsAllowUserApply=1 and viplevel > {0} ", Global.LoginUserLevel().VipLevel), " viplevel asc ");



                rpAwards.DataSource = ListUsersLevel;
                rpAwards.DataBind();
            }
        }
    }
}
