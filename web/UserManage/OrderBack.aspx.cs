/*
 * Handles the payment result returned by Tenpay. It verifies the signature with the caifutong_key
 * setting, and on a paid result either completes a score order (session value aplipayFrom absent
 * or "0") or updates a meeting registration ("1"). For a score order it finds the unfinished
 * UserScore row for the transaction and marks it finished. It then either sends a recharge notice
 * (RelID 0) or records the score spent on a level upgrade, sets the user's level and sends an
 * upgrade notice (RelID above 0). Each step is logged through WriteLog, and database failures are
 * logged and then rethrown.
 */
using System;
using System.Collections.Generic;
using LogicLayer.Model;
using UserScoreType = Common.EnumManager.UserScoreType;

public class OrderBack : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected int total;
    protected double totalprice;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    private string idlist = "-1";

    /// <summary>
    /// Logging failures are swallowed so that an error while logging never interrupts the payment
    /// handling.
    /// </summary>
    private void WriteLog(string type, string message, string content)
    {
        try
        {

            Common.Log.WebLogs.Add(type, "",message, content, Common.Web.IP.GetIPAddress(), "", "", "");
        }
        catch
        {
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // Precondition: the caifutong_key appSettings entry must exist, since Trim is called on it
        // before any signature check.
        string key = System.Configuration.ConfigurationManager.AppSettings["caifutong_key"].Trim();
        string FromUrl = "0";
        // The session value records which flow started the payment; with no session value the
        // score-order flow "0" is assumed. Any other value skips both business branches but still
        // reaches the end page.
        if (Session["aplipayFrom"] != null)
        {
            FromUrl = Session["aplipayFrom"].ToString();
        }
        //创建PayResponseHandler实例
        tenpay.ResponseHandler resHandler = new tenpay.PayResponseHandler(this.Context);
        //密钥
        resHandler.setKey(key);

        //判断签名
        if (resHandler.isTenpaySign())
        {
            //通知id
            string transaction_id = resHandler.getParameter("transaction_id");

            //金额,以分为单位
            string total_fee = resHandler.getParameter("total_fee");
            //支付结果
            string pay_result = resHandler.getParameter("pay_result");

            // pay_result "0" means paid; any other value goes to the plain-text failure message.
            if ("0".Equals(pay_result))
            {
                //------------------------------
                //处理业务开始
                //------------------------------

                //这里处理交易成功的代码
                //查询订单信息
                if (FromUrl == "0")
                {
                    WriteLog("财付通", "步骤1", "支付成功");
                    IList<UserScoreInfo> UserScoreInfoList = new List<UserScoreInfo>();
                    // Only unfinished rows match. Once a transaction's row is marked finished, a
                    // repeated notification for the same transaction_id finds nothing and is not
                    // applied twice. Single quotes are doubled because the id sits inside a SQL
                    // string literal, and the concatenation with "" turns null into an empty id.
                    UserScoreInfoList = HostControler.BaseDalControl.GetTopListByCondition(new UserScoreInfo(), "UserScore", 1,
                        string.Format(" Flag={0} and   transaction_id='{1}'", (int)UserScoreFlag.未完成, (transaction_id + "").Replace("'", "''")),
                    "");
                    // An unknown or already finished transaction skips all updates; the user reset
                    // and the end page still follow.
                    if (UserScoreInfoList.Count > 0)
                    {


                        try
                        {


                            //更改订单信息
                            UserScoreInfo info = new UserScoreInfo();
                            // Only ID and Flag are set on this object before it is passed to
                            // Update for the found row.
                            info.Flag = (int)UserScoreFlag.已完成;
                            info.ID = UserScoreInfoList[0].ID;
                            HostControler.BaseDalControl.Update(info);
                            // RelID 0 is a plain recharge and gets a notice here; RelID above 0 is
                            // a level purchase, handled after this try block.
                            if (UserScoreInfoList[0].RelID == 0)
                            {
                                // The notice is sent from user ID 1 to the order's user, as a
                                // displayed system message of the website type.
                                MessageInfo info2 = new MessageInfo();
                                //消息来自管理员
                                info2.UserID = 1;
                                //修改信息的标题
                                info2.Subject = string.Format("{0}", string.Format("在线充值积分获取{0}{1}", UserScoreInfoList[0].Score, Global.WebSite_ScoreName()));
                                //修改信息的内容
                                info2.Content = string.Format(
                                    "您在{3}{0}{1}{2}。", "在线充值获取", UserScoreInfoList[0].Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                info2.Flag = (int)MessageFlag.显示;
                                info2.IsRead = (int)MessageIsRead.未读;//未读
                                info2.ToUserIsRead = (int)MessageIsRead.已读;
                                info2.CreateTime = DateTime.Now;
                                info2.Type = (int)MessageType.系统消息;
                                info2.SysType = (int)SysType.网站消息;//网站消息
                                info2.ToUserID = UserScoreInfoList[0].UserID;

                                HostControler.BaseDalControl.Insert(info2);
                                Global.GetUsersMsgInfo(true);
                            }
                            WriteLog("财付通", "步骤2", "更新订单成功");
                        }
                        catch (Exception ex)
                        {
                            // Rethrowing after logging ends the request, so the level step and the
                            // end page are not reached when marking the order fails.
                            WriteLog("财付通", "步骤2", ex.ToString());
                            throw;
                        }
                        //进行用户级别处理
                        if (UserScoreInfoList[0].RelID > 0)
                        {
                            //将用户级别修改到数据库
                            try
                            {
                                // Example: an order with Score 200 and RelID 3 inserts a completed
                                // 兑换 row with Score -200 and RelID 3 for that user. It then sets
                                // the user's level to 3, starting now.
                                UserScoreInfo info2 = new UserScoreInfo();
                                info2.UserID = UserScoreInfoList[0].UserID;
                                info2.RelID = UserScoreInfoList[0].RelID;
                                info2.Score = -UserScoreInfoList[0].Score;
                                info2.CreateTime = DateTime.Now;
                                info2.Type = (int)UserScoreType.兑换;
                                //0表示成功
                                info2.Flag = (int)UserScoreFlag.已完成;
                                HostControler.BaseDalControl.Insert(info2);

                                UsersInfo usersinfo = new UsersInfo();
                                usersinfo.ID = UserScoreInfoList[0].UserID;
                                usersinfo.UsersLevelID = UserScoreInfoList[0].RelID;
                                usersinfo.UsersLevelBeginDate = System.DateTime.Now;
                                HostControler.BaseDalControl.Update(usersinfo);
                                // The level record is read only for its Name, which is used in the
                                // upgrade message.
                                UsersLevelInfo info = HostControler.BaseDalControl.GetObjectByPK<UsersLevelInfo>(UserScoreInfoList[0].RelID);

                                //记录用户升级信息
                                MessageInfo info3 = new MessageInfo();
                                //消息来自管理员
                                info3.UserID = 1;
                                //修改信息的标题
                                info3.Subject = string.Format("{0}{1}{2}", "用户升级消耗", UserScoreInfoList[0].Score, Global.WebSite_ScoreName());
                                //修改信息的内容
                                info3.Content = string.Format(
                                    "您在{3} 在线充值升级到用户级别【{0}】消耗{1}{2}。", info.Name, UserScoreInfoList[0].Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                info3.Flag = (int)MessageFlag.显示;
                                info3.IsRead = (int)MessageIsRead.未读;//未读
                                info3.ToUserIsRead = (int)MessageIsRead.已读;
                                info3.CreateTime = DateTime.Now;
                                info3.Type = (int)MessageType.系统消息;
                                info3.SysType = (int)SysType.网站消息;//网站消息
                                info3.ToUserID = UserScoreInfoList[0].UserID;

                                HostControler.BaseDalControl.Insert(info3);
                                Global.GetUsersMsgInfo(true);

                                WriteLog("财付通", "步骤3", "更新用户级别成功");
                            }
                            catch (Exception ex)
                            {
                                // As in the order step, the error is logged and rethrown, so the
                                // end page is not shown.
                                WriteLog("财付通", "步骤3", ex.ToString());
                                throw;
                            }

                        }

                    }
                    // Runs after every paid score order, whether or not a matching row was found.
                    Global.LoginUserReset();
                    //----------------------------
                    //处理业务完毕
                    //----------------------------
                }
                else if (FromUrl == "1")
                {
                    //处理会议报名
                    LogicLayer.BLL.FlexPaper.UpdateMeetingUser(transaction_id);
                }

                // Both business branches end here; doShow receives the absolute address of
                // orderend.aspx, built from Global.UrlRoot().
                resHandler.doShow(Global.UrlRoot() + "UserManage/orderend.aspx");

            }
            else
            {
                WriteLog("财付通", "步骤11", "支付失败");
                // Failure outcomes are answered with plain text rather than a redirect.
                Response.Write("支付失败");
            }
        }
        else
        {
            WriteLog("财付通", "步骤11", "认证签名失败");
            Response.Write("认证签名失败");
        }
    }

    /// <summary>
    /// Typed accessors for the current profile and for the application instance cast to Global.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected Global ApplicationInstance
    {
        get
        {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }
}
