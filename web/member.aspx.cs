/*
 * Activates the account named by the encrypted uid query value and rewards the user recorded as
 * its TuiguangUserID. On first load, a user with Flag -1 gets Flag 0 and fresh login data, becomes
 * Global.LoginUser, and t is set to "1". If TuiguangUserID names an existing user, that user gets
 * a random score as a UserScoreInfo row and a system message. Once Flag is 0, a repeat visit with
 * the same uid grants nothing. url holds the session's remembered page, defaulting to index.html.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class member : System.Web.UI.Page
{
    protected UsersInfo curUser;
    protected int uid;

    /// <summary>
    /// "1" once an activation happened on this request, otherwise "-1".
    /// </summary>
    protected string t = "-1";

    protected string url = "index.html";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["currentUrl"] != null)
        {
            url = Session["currentUrl"].ToString();
        }

        if (Request["uid"] != null)
        {
            // uid stays 0 when the value does not decode to an integer, and then nothing is done.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["uid"]), out this.uid);
        }

        if (!IsPostBack)
        {
            if (uid != 0)
            {
                curUser = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(this.uid);
                if (curUser != null && curUser.Flag == -1 )
                {
                    //首次验证邮箱时，增加金币
                    string ip = Common.Web.IP.GetIPAddress();
                    UsersInfo user= new UsersInfo();
                    user.Flag = 0;
                    user.ID = curUser.ID;
                    user.LoginCount = 1;
                    user.LastLoginTime = DateTime.Now;
                    user.LastLoginIP = ip;
                    user.SessionID = System.Web.HttpContext.Current.Session.SessionID;
                    HostControler.BaseDalControl.Update<UsersInfo>(user);

                    // Reloaded through Users.GetUserViewInfoByID so Global.LoginUser gets the
                    // view's fuller data.
                    curUser = Users.GetUserViewInfoByID(this.uid);
                    LogicLayer.Model.UsersInfo UserInfo_Cookie = curUser;
                    Global.LoginUser = UserInfo_Cookie;
                    t = "1";
                    int tuiguang = curUser.TuiguangUserID;
                    string name="";
                    LogicLayer.Model.UsersInfo TuiguangUserInfo = HostControler.BaseDalControl.GetObjectByPK<UsersInfo>(curUser.TuiguangUserID);
                    if (TuiguangUserInfo != null)
                    {
                        // Falls back to UserName when Name is null or blank.
                        name = ((TuiguangUserInfo.Name ?? "").Trim() == "" ? TuiguangUserInfo.UserName : TuiguangUserInfo.Name);

                        
                        var str = Global.Tuiguan_Reg_GetScore();

                       

                        // The setting is "min" or "min-max", and a single value gives equal
                        // bounds. Both bounds are scaled by 1000: "0.5-1.2" gives Min 500 and Max
                        // 1200, and Next returns 500 to 1199, so 873 becomes 0.873. With equal
                        // bounds, Next returns Min.
                        var score1 = str.Split('-')[0];
                        var score2 = score1;
                        if (str.Split('-').Length == 2)
                        {
                            score2 = str.Split('-')[1];

                        }
                        int Min = (int)(decimal.Parse(score1) * 1000);
                        int Max = (int)(decimal.Parse(score2) * 1000);
                        Random random = new Random();
                        int result = random.Next(Min, Max);
                        double score = result / 1000.0;

                        // Unless the score unit is "元", the score is truncated to a whole number,
                        // so 0.873 becomes 0.
                        if (Global.WebSite_ScoreName() != "元")
                        {
                            score = (int)score;
                        }

                        UserScoreInfo  userScoreInfo = new UserScoreInfo();
                        userScoreInfo.UserID = TuiguangUserInfo.ID;
                        userScoreInfo.RelID = curUser.ID;
                        userScoreInfo.Score = score;
                        userScoreInfo.CreateTime = DateTime.Now;
                        userScoreInfo.Type = 16;

                        // The request IP is stored in transaction_id.
                        userScoreInfo.transaction_id = ip;
                        HostControler.BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);

                        MessageInfo message = new MessageInfo();
                        // A system message from user 1 to the rewarded user; the link in Content
                        // carries that user's own ID and UserName.
                        message.UserID = 1;
                        message.Subject = string.Format("{0}获取{1}{2}", "注册推广", score, Global.WebSite_ScoreName());
                        message.Content = string.Format("您的朋友【{0}】在{3}进行了注册，您因为注册推广获取{1}{2}", string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>", TuiguangUserInfo.ID, TuiguangUserInfo.UserName), score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        message.Flag = 0;
                        message.IsRead = 0;
                        message.ToUserIsRead = 1;
                        message.CreateTime = DateTime.Now;
                        message.Type = 1;
                        message.SysType = 2; 
                        message.ToUserID = TuiguangUserInfo.ID;
                        HostControler.BaseDalControl.Insert<MessageInfo>(message);

                    }
                }
            }
        }
    }
}
