/*
 * Lets a logged-in user spend score to move to a higher user level. Guests are sent to the login
 * page. On the first load, the page lists the levels above the user's current VipLevel that users
 * may apply for, and keeps the current user in ViewState for later postbacks. On a postback,
 * btnQuery_Click checks the chosen level against the same list and compares its cost with a
 * freshly loaded score. It then writes a negative score record, the new level, and a notice
 * message, and refreshes the cached login data.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.Collections;
using Common.Text;
using System.Web.Services;
using HostControler;
using System.Data.SqlClient;
public partial class UserManage_UsersLevelUp : System.Web.UI.Page
{

    protected UsersInfo curUser;
    private double _ulscore;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect(url) ends the response, so a guest never reaches the code below.
        if (Global.LoginUser.IsGuest)
        {
            Session["currentUrl"] = Request.RawUrl;
            Response.Redirect("../Login.aspx");
        }

        if (!IsPostBack)
        {
            LoadCurUser();

            IList<UsersLevelInfo> lst = new List<UsersLevelInfo>();
            // Offers only levels with Flag 0, a VipLevel above the user's current one and
            // IsAllowUserApply set to 1, from the lowest level up.
            lst = BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersLevelInfo>(new UsersLevelInfo(), int.MaxValue,
                                        string.Format(" Flag=0  and VipLevel>'{0}'  and IsAllowUserApply = 1 ", Global.LoginUserLevel().VipLevel), " VipLevel asc ");
            rpAwards.DataSource = lst;
            rpAwards.DataBind();

        }
        // On postbacks LoadCurUser is not called, so curUser comes back from the copy that
        // LoadCurUser put in ViewState.
        if (ViewState["curUser"] != null)
        {
            curUser = (UsersInfo)ViewState["curUser"];
        }

        _ulscore = Global.LoginUserLevel().Score * ((double.Parse(Global.LoginUserLevel().ValidDays.ToString()) - (DateTime.Now - curUser.UsersLevelBeginDate).TotalDays) / double.Parse(Global.LoginUserLevel().ValidDays.ToString()));
    }

    private string DateDiff(DateTime DateTime1, DateTime DateTime2)
    {
        string dateDiff = null;
        TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        dateDiff = ts.Days.ToString() + "天" + ts.Hours.ToString() + "小时" + ts.Minutes.ToString() + "分钟" + ts.Seconds.ToString() + "秒";
        return dateDiff;
    }


    protected void btnQuery_Click(object sender, EventArgs e)
    {
        int id = int.Parse(HiddenLevelID.Value);

        // -1 in the hidden field means no level was picked.
        if (id == -1)
        {
            Tools.Alert("请先选择您要升级的用户级别！");
            return;
        }

        UsersLevelInfo selectedLevel = null;
        // Runs the same query as Page_Load, so a posted ID is accepted only if it names one of the
        // levels this user may apply for.
        IList<UsersLevelInfo> levels = BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersLevelInfo>(new UsersLevelInfo(), int.MaxValue,
                                    string.Format(" Flag=0  and VipLevel>'{0}'  and IsAllowUserApply = 1 ", Global.LoginUserLevel().VipLevel), " VipLevel asc ");
        foreach (UsersLevelInfo level in levels)
        {
            if (level.ID == id)
            {
                selectedLevel = level;
                break;
            }
        }

        if (selectedLevel == null)
        {
            Tools.Alert("请先选择您要升级的用户级别！");
            return;
        }

        double sco = Convert.ToDouble(selectedLevel.Score);

        // Reloads the user rather than using the ViewState copy, so the score check uses the
        // stored balance at the moment of the click.
        curUser = Users.GetUserViewInfoByID(Global.LoginUser.ID);

        if (curUser.Score < sco)
        {
            Tools.Alert("您的积分不足请先充值！");
            return;
        }

        try
        {
            //扣除相应用户积分
            UserScoreInfo usInfo = new UserScoreInfo();
            usInfo.UserID = Global.LoginUser.ID;
            usInfo.RelID = id;
            // The cost is stored as a negative amount; for a level that costs 500, the record
            // holds -500 with type 30.
            usInfo.Score = -sco;
            usInfo.CreateTime = DateTime.Now;
            usInfo.Type = 30;
            usInfo.Flag = 0;
            BaseDalControl.Insert<UserScoreInfo>(usInfo);


            //修改用户权限
            UsersInfo oUser = new UsersInfo();
            oUser.ID = curUser.ID;
            oUser.UsersLevelID = id;
            // Setting the start date to now starts the new level's validity period from the
            // upgrade.
            oUser.UsersLevelBeginDate = DateTime.Now;
            BaseDalControl.Update<UsersInfo>(oUser);

            //用户升级消息通知

            UsersLevelInfo oUserLevel = BaseDalControl.GetObjectByPK<UsersLevelInfo>(id);
            ///消息通知


            MessageInfo oMessage = new MessageInfo();
            oMessage.UserID = 1;
            oMessage.Subject = string.Format("{0}{1}{2}", "用户升级消耗", sco, Global.WebSite_ScoreName());
            // Global.LoginUserLevel() is read here, before Global.LoginUserReset runs, so {4}
            // gives the level the user is leaving, and {0} gives the new level from oUserLevel.
            oMessage.Content = string.Format("您在{3} 升级用户级别【{4}】至【{0}】消耗{1}{2}。", oUserLevel.Name, sco, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Global.LoginUserLevel().Name);
            oMessage.Flag = 0;
            oMessage.IsRead = 0;
            oMessage.ToUserIsRead = 1;
            oMessage.CreateTime = DateTime.Now;
            oMessage.Type = 1;
            oMessage.SysType = 2;
            oMessage.ToUserID = Global.LoginUser.ID;
            BaseDalControl.Insert<MessageInfo>(oMessage);

            //刷新用户信息缓存

            Global.GetUsersMsgInfo(true);
            //刷新个人中心顶部用户级别显示
            Global.LoginUserReset();

            Tools.AlertAndRedirect("升级成功！", "UserDefault.aspx");
        }
        catch
        {
            // Any exception sends the user back to this page with a failure notice.
            Tools.AlertAndRedirect("升级失败，请重试！", "UsersLevelUp.aspx");
        }

    }



    /// <summary>
    /// Caches the user in ViewState so that Page_Load can restore curUser on postbacks.
    /// </summary>
    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(Global.LoginUser.ID);
        ViewState["curUser"] = curUser;
    }

}
