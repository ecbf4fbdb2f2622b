/*
 * Handles the payment notification posted by Alipay for a recharge order. Page_Load copies every
 * form field into a sorted dictionary and has Notify.Verify check it against notify_id and sign.
 * Only a verified post touches the database. It finds the pending UserScore row (Flag=-1) whose
 * transaction_id equals out_trade_no and stores trade_no on it. For TRADE_FINISHED or
 * TRADE_SUCCESS it marks the row paid, and when RelID names a user level it records the spend and
 * moves the user to that level. Only TRADE_FINISHED also sends a system message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Com.Alipay;
using Common.Log;

public partial class notify_url : System.Web.UI.Page
{
    /// <summary>
    /// Logging failures are swallowed, so a failing log store cannot interrupt notification
    /// handling. Each entry also records the client IP.
    /// </summary>
    private void WriteLog(string type,string message,string content)
    {
        try
        {
            WebLogs.Add(type, "", message, content, Common.Web.IP.GetIPAddress(),"","","");
        }
        catch
        {
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The dictionary is empty when the request has no form fields, which sends the handler to
        // the final else.
        SortedDictionary<string, string> sPara = GetRequestPost();
        if (sPara.Count > 0)//判断是否有带返回参数
        {
          
            Notify aliNotify = new Notify();
            // A false result skips all database work and only logs and redirects.
            bool verifyResult = aliNotify.Verify(sPara, Request.Form["notify_id"], Request.Form["sign"]);

            if (verifyResult)//验证成功
            {
                //商户订单号
                string out_trade_no = Request.Form["out_trade_no"];

                //支付宝交易号
                string trade_no = Request.Form["trade_no"];

                //交易状态
                string trade_status = Request.Form["trade_status"];
                //获取订单信息
                IList<LogicLayer.Model.UserScoreInfo> Infos = new List<LogicLayer.Model.UserScoreInfo>();
                // Matches at most one row, and only a pending one with Flag=-1. Once an order is
                // marked Flag 0, a repeated notification finds nothing and changes no order.
                // Quotes are doubled, and a null out_trade_no becomes an empty string.
                Infos = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(
                        new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", (out_trade_no ?? "").Replace("'", "''")), "");
                //保存支付宝交易单号
                if (Infos.Count > 0)
                {
                    try
                    {
                        //修改订单状态
                        LogicLayer.Model.UserScoreInfo orderspayModel = new LogicLayer.Model.UserScoreInfo();
                        // A fresh object carrying only ID and trade_no. Exceptions here are
                        // swallowed so the status handling still runs.
                        orderspayModel.ID = Infos[0].ID;
                        orderspayModel.trade_no = trade_no;
                        HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(orderspayModel);
                        WriteLog("支付宝", "步骤4", "更新交易号成功");
                    }
                    catch
                    {
                    }
                }

                // Reads the status from the form again, the same value as trade_status.
                if (Request.Form["trade_status"] == "TRADE_FINISHED")
                {
                    if (Infos.Count > 0)
                    {
                        
                        try
                        {
                            //更新充值记录
                            LogicLayer.Model.UserScoreInfo ScoreInfo = new LogicLayer.Model.UserScoreInfo();
                            // Flag 0 takes the row out of the Flag=-1 lookup above, so later
                            // notifications for the same order skip the upgrade.
                            ScoreInfo.Flag = 0;
                            ScoreInfo.ID = Infos[0].ID;
                            HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(ScoreInfo);
                            WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + out_trade_no);

                            // A positive RelID is the user level bought with this payment. Zero or
                            // less means a plain recharge, which gets only the flag change.
                            if (Infos[0].RelID > 0)
                            {
                                try
                                {
                                    //插入消耗记录
                                    LogicLayer.Model.UserScoreInfo UserScore = new LogicLayer.Model.UserScoreInfo();
                                    UserScore.UserID = Infos[0].UserID;
                                    UserScore.RelID = Infos[0].RelID;
                                    // The negative of the paid amount, stored with Type 30, so the
                                    // recharge and this spend cancel out. For example, a 50
                                    // recharge adds a -50 row.
                                    UserScore.Score = -Infos[0].Score;
                                    UserScore.CreateTime = DateTime.Now;
                                    UserScore.Type = 30;
                                    UserScore.Flag = 0;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(UserScore);
                                    
                                    //更新用户级别
                                    LogicLayer.Model.UsersInfo UsersInfo = new LogicLayer.Model.UsersInfo();
                                    UsersInfo.ID = Infos[0].UserID;
                                    // The user's new level starts at the current server time.
                                    UsersInfo.UsersLevelID = Infos[0].RelID;
                                    UsersInfo.UsersLevelBeginDate = DateTime.Now;
                                    HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(UsersInfo);

                                    //获取用户级别
                                    LogicLayer.Model.UsersLevelInfo ULevelInfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(Infos[0].RelID); 

                                    //插入系统消息，通知用户，已操作
                                    LogicLayer.Model.MessageInfo mInfo = new LogicLayer.Model.MessageInfo();
                                    // UserID is fixed at 1 as the sender, and ToUserID is set to
                                    // the buyer.
                                    mInfo.UserID = 1;
                                    mInfo.Subject = "用户升级消耗" + Infos[0].Score + Global.WebSite_ScoreName();
                                    LogicLayer.Model.MessageInfo messageInfo = mInfo;
                                    // Placeholders: {0} is the level name, {1} the amount, {2} the
                                    // site's score name and {3} the current time. If the level
                                    // lookup gives no object, the Name access throws and the catch
                                    // below logs a failed upgrade.
                                    messageInfo.Content = string.Format("您在{3} 在线充值升级到用户级别【{0}】消耗{1}{2}。" , ULevelInfo.Name, Infos[0].Score,Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); ;
                                    mInfo.Flag = 0;
                                    mInfo.IsRead = 0;
                                    mInfo.ToUserIsRead = 1;
                                    mInfo.CreateTime = DateTime.Now;
                                    mInfo.Type = 1;
                                    mInfo.SysType = 2;
                                    mInfo.ToUserID = Infos[0].UserID;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(mInfo);
                                    Global.GetUsersMsgInfo(true);

                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch (Exception ex)
                                {
                                    // When this fails, the order is already marked paid, because
                                    // that update ran first in the outer block.
                                    WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + out_trade_no + "，" + ex.Message);
                                }
                            }
                        }
                        catch
                        {
                            WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + out_trade_no);
                        } 
                    }
                    // Called whether or not a pending order matched.
                    Global.LoginUserReset();
                }
                 else if (Request.Form["trade_status"] == "TRADE_SUCCESS")
                {
                    // Repeats the TRADE_FINISHED steps but inserts no system message.
                    try
                    {
                        if (Infos.Count > 0)
                        {
                            try
                            {
                                //更新充值记录
                                LogicLayer.Model.UserScoreInfo ScoreInfo = new LogicLayer.Model.UserScoreInfo();
                                ScoreInfo.Flag = 0;
                                ScoreInfo.ID = Infos[0].ID;
                                HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(ScoreInfo);
                                WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + out_trade_no);

                                if (Infos[0].RelID > 0)
                                {
                                    try
                                    {
                                        //插入消耗记录
                                        LogicLayer.Model.UserScoreInfo UserScore = new LogicLayer.Model.UserScoreInfo();
                                        UserScore.UserID = Infos[0].UserID;
                                        UserScore.RelID = Infos[0].RelID;
                                        UserScore.Score = -Infos[0].Score;
                                        UserScore.CreateTime = DateTime.Now;
                                        UserScore.Type = 30;
                                        UserScore.Flag = 0;
                                        HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(UserScore);

                                        //更新用户级别
                                        LogicLayer.Model.UsersInfo UsersInfo = new LogicLayer.Model.UsersInfo();
                                        UsersInfo.ID = Infos[0].UserID;
                                        UsersInfo.UsersLevelID = Infos[0].RelID;
                                        UsersInfo.UsersLevelBeginDate = DateTime.Now;
                                        HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(UsersInfo);

                                        //获取用户级别
                                        LogicLayer.Model.UsersLevelInfo ULevelInfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(Infos[0].RelID);

                                        WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + out_trade_no + "，" + ex.Message);
                                    }
                                }
                            }
                            catch
                            {
                                WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + out_trade_no);
                            }
                        }
                       
                        // Logged after the block whether or not an order matched.
                        WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + out_trade_no);
                    }
                    catch
                    {
                        WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + out_trade_no);
                    }
                    Global.LoginUserReset();
                }
                else
                {
                    // Any other status only logs and shows the failure alert with a redirect to
                    // Recharge.aspx.
                    WriteLog("支付宝", "步骤5", "付款失败");
                    Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
                }
                // The gateway reads this plain reply as the sign that the notification was
                // received.
                Response.Write("success");  //请不要修改或删除
            }
            else//验证失败
            {
                WriteLog("支付宝", "步骤6", "付款失败");
                Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
            }
        }
        else
        {
            WriteLog("支付宝", "步骤7", "付款失败");
            Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
        }
    }
    /// <summary>
    /// Copies every posted form field into a SortedDictionary, which keeps the keys in sorted order
    /// for Verify.
    /// </summary>
    public SortedDictionary<string, string> GetRequestPost()
    {
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        NameValueCollection coll;
        //Load Form variables into NameValueCollection variable.
        coll = Request.Form;

        // Get names of all forms into a string array.
        String[] requestarr = coll.AllKeys;
        for (i = 0; i < requestarr.Length; i++)
        {
            // For a key posted more than once, the NameValueCollection indexer returns the values
            // joined by commas.
            sArray.Add(requestarr[i], Request.Form[requestarr[i]]);
        }

        return sArray;
    }
}
