/*
 * Handles the browser's return from Alipay after payment and applies the result to the pending
 * UserScore row. Page_Load copies every query parameter into a sorted dictionary via GetRequestGet
 * and verifies it with Notify2 against notify_id and sign. It then looks up the row still at Flag
 * -1 whose transaction_id equals out_trade_no. The trade number is stored, and on a finished or
 * successful status the row is set to Flag 0. When the row carries a level ID, the user is also
 * charged, moved to that level and sent a message. Each step goes to the web log, and every
 * failure path alerts and redirects to Recharge.aspx.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using Com.Alipay;

public partial class OrderBackAlipay : System.Web.UI.Page
{
    /// <summary>
    /// Logging errors are swallowed, so a failing log store never interrupts payment handling.
    /// </summary>
    private void WriteLog(string type, string message, string content)
    {
        try
        {
            Common.Log.WebLogs.Add(type, "", message, content, Common.Web.IP.GetIPAddress(), "", "", "");
        }
        catch
        {
            
        }
    }

    /// <summary>
    /// Alipay's synchronous return: verify the signature, store the trade number, and on success
    /// mark the row paid and grant a purchased level, then go on to orderend.aspx.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.LoginUserReset();

        WriteLog("支付宝", "步骤1", "开始准本获取参数");

        SortedDictionary<string, string> sArray = GetRequestGet();
        // An empty query string, as on a direct visit to the page, goes straight to the last
        // failure branch.
        if (sArray.Count > 0)
        {
            WriteLog("支付宝", "步骤2", "有返回值");

            bool verifyResult;
            Com.Alipay.Notify2 notify = new Com.Alipay.Notify2();
            // Verify gets the whole parameter set plus notify_id and sign read separately; only a
            // true result lets any database write happen.
            verifyResult = notify.Verify(sArray,Request.QueryString["notify_id"], Request.QueryString["sign"]);
            if (verifyResult)//验证成功
            {

                WriteLog("支付宝", "步骤3", "验证成功");

                //获取支付宝的通知返回参数，可参考技术文档中页面跳转同步通知参数列表

                //商户订单号

                string trade_no = Request.QueryString["trade_no"];            //支付宝交易号

                string order_no = Request.QueryString["out_trade_no"];	//获取订单号
                string total_fee = Request.QueryString["total_fee"];	    //获取总金额
                string subject = Request.QueryString["subject"];//商品名称、订单名称
                string body = Request.QueryString["body"];	        //商品描述、订单备注、描述
                string buyer_email = Request.QueryString["buyer_email"];	//买家支付宝账号
                string trade_status = Request.QueryString["trade_status"];	//交易状态

                WriteLog("支付宝", "步骤3", "参数：trade_no：" + trade_no + "   order_no："+order_no+"   total_fee：" +
                                         total_fee+ "   subject：" + subject + "   body：" + body + "   buyer_email：" + buyer_email + "   trade_status：" + trade_status);


                IList<LogicLayer.Model.UserScoreInfo> us = new List<LogicLayer.Model.UserScoreInfo>();
                // Only rows still pending (Flag -1) match, and single quotes in out_trade_no are
                // doubled before the value goes into the condition text. A repeat of the same
                // return after success finds no row, so the trade number, flag and level steps are
                // skipped, but the user still lands on orderend.aspx.
                us = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", (order_no ?? "").Replace("'", "''")));
                #region 更新交易表trade_no
                try
                {

                    // The trade number is recorded whatever the trade status, on a new object
                    // carrying just the row ID and trade_no; an exception here is ignored and
                    // processing goes on.
                    if (us.Count > 0)
                    {
                        LogicLayer.Model.UserScoreInfo us1 = new LogicLayer.Model.UserScoreInfo();
                        us1.ID = us[0].ID;
                        us1.trade_no = trade_no;
                        HostControler.BaseDalControl.Update(us1);
                        WriteLog("支付宝", "步骤4", "更新交易号成功");
                    }
                }
                catch
                {

                }
                #endregion

              


                if (Request.QueryString["trade_status"] == "TRADE_FINISHED" || Request.QueryString["trade_status"] == "TRADE_SUCCESS")
                {


#region 更新充值
if(us.Count>0)
{

   try
    {
     
                            LogicLayer.Model.UserScoreInfo us2 = new LogicLayer.Model.UserScoreInfo();
                            // Flag 0 marks the row as paid, which also takes it out of the Flag -1
                            // lookup above.
                            us2.Flag = 0; //充值成功
                            us2.ID = us[0].ID;
                            HostControler.BaseDalControl.Update(us2);

                            WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + order_no);

                            // A positive RelID means the payment bought a user level; the top-up
                            // pages insert 0 for plain point purchases.
                            if (us[0].RelID > 0) //会员费
                            {LogicLayer.Model.UserScoreInfo usihuiyuan = new LogicLayer.Model.UserScoreInfo();
                                try
                                {
                                    //记录消费
                                    usihuiyuan.UserID = us[0].UserID;
                                    usihuiyuan.RelID = us[0].RelID; //级别ID
                                    // The bought points are booked back out as a Type 30 entry of
                                    // the opposite sign; a row of 500 gives -500.
                                    usihuiyuan.Score = -us[0].Score;
                                    usihuiyuan.CreateTime = DateTime.Now;
                                    usihuiyuan.Type = 30;
                                    usihuiyuan.Flag = 0;
                                    HostControler.BaseDalControl.Insert(usihuiyuan);

                                    //如果购买会员费 则更新用户级别

                                    LogicLayer.Model.UsersInfo ui = new LogicLayer.Model.UsersInfo();
                                    ui.ID = us[0].UserID;
                                    ui.UsersLevelID = us[0].RelID;
                                    ui.UsersLevelBeginDate = DateTime.Now;
                                    HostControler.BaseDalControl.Update(ui);
                                    //发送消息通知
                                    LogicLayer.Model.UsersLevelInfo cl = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(us[0].RelID);
                                    LogicLayer.Model.MessageInfo mi = new LogicLayer.Model.MessageInfo();
                                    mi.UserID = 1;
                                    mi.Subject = "用户升级消耗" + us[0].Score + Global.WebSite_ScoreName();
                                    mi.Content = string.Format("您在{3} 在线充值升级到用户级别【{0}】消耗{1}{2}。", cl.Name, us[0].Score, Global.WebSite_ScoreName(),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    mi.Flag = 0;
                                    mi.IsRead = 0;
                                    mi.ToUserIsRead = 1;
                                    mi.CreateTime = DateTime.Now;
                                    mi.Type = 1;
                                    mi.SysType = 2;
                                    mi.ToUserID =us[0].UserID;
                                    HostControler.BaseDalControl.Insert(mi);
                                    Global.GetUsersMsgInfo(true);
                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch (Exception ex)
                                {
                                    WriteLog("支付宝", "步骤4_2", "更新用户级别失败，订单号：" + order_no + "   " + ex.Message);
                                }
                            }
   
    }
    catch
    {
        WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + order_no);
    }
}
#endregion







                    Global.LoginUserReset();
                    Response.Redirect("orderend.aspx");
                }
                else
                {
                    WriteLog("支付宝", "步骤5", "付款失败");
                    Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
                }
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
    /// 获取Get请求参数并以SortedDictionary类型存储
    /// </summary>
    /// <returns>参数队列</returns>
    public SortedDictionary<string, string> GetRequestGet()
    {
        // Every query key, sign and notify_id included, is copied into a dictionary that keeps
        // keys in sorted order for Verify.
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        NameValueCollection coll;
        //Load Form variables into NameValueCollection variable.
        coll = Request.QueryString;
        // Get names of all forms into a string array.
        String[] requestItem = coll.AllKeys;
        for (i = 0; i < requestItem.Length; i++)
        {
            sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);
        }
        return sArray;
    }
}
