/*
 * Activates an account from the uid link and rewards the user who referred it. Page_Load takes a
 * return URL from Session, decodes uid, and on the first load, if that user exists with Flag -1,
 * sets Flag to 0, LoginCount to 1 and LastLoginTime. It then logs the user in and sets t to "1".
 * If the user's TuiguangUserID matches an existing user, that user gets a random score record and
 * a system message.
 */
using System;
using LogicLayer.BLL;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer.Model;

public partial class member : System.Web.UI.Page
{
    protected string t = "-1";
    /// <summary>
    /// This default is kept when Session has no currentUrl.
    /// </summary>
    protected string url = "index.html";
    protected UsersInfo curUser;
    protected int uid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["currentUrl"] != null)
        {
            url = Session["currentUrl"].ToString();
            
        }

        if (Request["uid"] != null)
        {
            int.TryParse(Encrypt.Decode(Request.QueryString["uid"]), out uid);
        }
        // uid stays 0 when it is absent or does not decode to a number, and no activation happens
        // in that case.
        if (!IsPostBack && uid!=0)
        {
            curUser = BaseDalControl.GetObjectByPK<UsersInfo>(uid);

            if (curUser != null && curUser.Flag == -1)//同时判断flag<> -1防止误处理
            {//激活和数据处理

                // Only ID and the fields to change are set on a new object; curUser is then
                // reloaded from the view to get the full record.
                UsersInfo userInfo = new UsersInfo();
                userInfo.Flag = 0;
                userInfo.ID = curUser.ID;
                userInfo.LoginCount = 1;
                userInfo.LastLoginTime = System.DateTime.Now;
                BaseDalControl.Update(userInfo);


                curUser = Users.GetUserViewInfoByID(uid);
                Global.LoginUser = curUser;
                 t = "1";

                 //推广人
                 UsersInfo uppeer = BaseDalControl.GetObjectByPK<UsersInfo>(curUser.TuiguangUserID);
                 if (uppeer != null)
                 {

                     //加积分                         
                     string scoresNums = Global.Tuiguan_Reg_GetScore();// 100-120
                     // The setting is either "a-b" or a single "a"; for a single value, the start
                     // and the end are both a.
                     string[] numsArr = scoresNums.Split(new char[] { '-' });
                     string numsArrS = numsArr[0];
                     string numArrE = numsArrS;
                     if (numsArr.Length == 2)
                     {
                         numArrE = numsArr[1];
                     }

                     // Scaling by 1000 keeps three decimals for Random. With "100-120", Next
                     // returns 100000 to 119999, which is 100.0 to 119.999 after division, or 100
                     // to 119 when truncated because the score name is not 元. Equal bounds return
                     // the start.
                     int sScores = (int)(decimal.Parse(numsArrS) * 1000);
                     int eScores = (int)(decimal.Parse(numArrE) * 1000);

                     Random _rnd = new Random();
                     int _num = _rnd.Next(sScores, eScores);

                     double scores = _num / 1000.0;
                     if (Global.WebSite_ScoreName() != "元")
                     {
                         scores=(int)scores;
                     }
                     
                     UserScoreInfo scoreInfo = new UserScoreInfo();
                     scoreInfo.UserID = uppeer.ID;
                     scoreInfo.RelID = curUser.ID;
                     scoreInfo.Score = scores;
                     scoreInfo.CreateTime = System.DateTime.Now;
                     scoreInfo.Type = 16;

                     string clientIP = IP.GetIPAddress();
                     // The transaction_id field of this score record holds the client IP.
                     scoreInfo.transaction_id = clientIP;

                     BaseDalControl.Insert<UserScoreInfo>(scoreInfo);


                     //推广人消息通知
                     MessageInfo info = new MessageInfo();
                     // The message is sent from user 1 to the referrer, and its Type and SysType
                     // values are stored as given.
                     info.UserID = 1;
                     info.Subject = string.Format("{0}获取{1}{2}", "注册推广", scores, Global.WebSite_ScoreName());
                     // Placeholder {3} is filled with the current time, and {0} with a link to the
                     // new user's u-{ID}.html page.
                     info.Content = string.Format("您的朋友【{0}】在{3}进行了注册，您因为注册推广获取{1}{2}", string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>",
                     curUser.ID, curUser.UserName), scores, Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                     info.Flag = 0;
                     info.IsRead = 0;
                     info.ToUserIsRead = 1;
                     info.CreateTime = System.DateTime.Now;
                     info.Type = 1;
                     info.SysType = 2;

                     info.ToUserID = uppeer.ID;
                     BaseDalControl.Insert<MessageInfo>(info);
                 }

            }
            

            
        }
    }
}
