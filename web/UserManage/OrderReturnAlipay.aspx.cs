/*
 * Handles the browser's return from Alipay after a payment. GetRequestGet copies the query string
 * into a sorted dictionary, and the result is checked with Notify2 or Notify depending on the
 * "Aplipay_Type" setting. If the check passes, the page finds the pending UserScore row (Flag=-1)
 * whose transaction_id equals the merchant order number and stores the gateway trade number on it.
 * Then, by trade_status, it marks the row paid (Flag 0), applies a user level or posts a score
 * message, and redirects. Session "aplipayFrom" picks the success page and Session "show_url" the
 * failure page.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Com.Alipay;

public partial class OrderReturnAlipay : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Adds a web log row tagged with the client IP. Every exception is swallowed, so a logging
    /// failure never stops the payment handling.
    /// </summary>
    private void WriteLog(string type, string message, string content) 
    {
        try
        {
            Common.Log.WebLogs.Add(type, "", message, content, Common.Web.IP.GetIPAddress(), "", "", "");
        }
        catch { }
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted literal in the SQL condition
    /// strings below. Null passes through as null, which string.Format renders as an empty literal.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Runs the whole return flow on every request, postbacks included. Every outcome ends either
    /// in a redirect or an alert call, apart from an unrecognised aplipayFrom value.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing setting counts as "0" and selects the Notify2/Config2 branch, which includes
        // the shipment confirmation step. Any other value takes the else branch, which uses
        // Notify.
        string aplipaytype = System.Configuration.ConfigurationManager.AppSettings["Aplipay_Type"] == null ? "0" : System.Configuration.ConfigurationManager.AppSettings["Aplipay_Type"].Trim();
        // Defaults to "0", which leads to orderend.aspx on success.
        string aplipayFrom = "0";
        if (Session["aplipayFrom"] != null)
        {
            aplipayFrom = Session["aplipayFrom"].ToString();
        }

        //3.0支付宝商品付款
        if (aplipaytype == "0")
        {


            WriteLog("支付宝", "步骤1", "开始准本获取参数");
            // An empty query string means no return parameters were sent, and it ends at the step
            // 7 failure.
            SortedDictionary<string, string> sArray = GetRequestGet();
            if (sArray.Count > 0)//判断是否有带返回参数
            {
                WriteLog("支付宝", "步骤2", "有返回值");
                Com.Alipay.Notify2 aliNotify = new Com.Alipay.Notify2();
                // Verify receives the full sorted parameter set, with notify_id and sign also
                // passed separately. Order rows are touched only when it returns true.
                bool verifyResult = aliNotify.Verify(sArray, Request.QueryString["notify_id"], Request.QueryString["sign"]);

                if (verifyResult)//验证成功
                {
                    WriteLog("支付宝", "步骤3", "验证成功");
                    //支付宝交易号

                    string out_trade_no = Request.QueryString["trade_no"];

                    //商户订单号

                    string trade_no = Request.QueryString["out_trade_no"];

                    //交易金额

                    string total_fee = Request.QueryString["total_fee"];

                    // subject and body are read only for the log line below.
                    string subject = Request.QueryString["subject"];

                    string body = Request.QueryString["body"];

                    //买家支付宝账号

                    string buyer_email = Request.QueryString["buyer_email"];

                    string trade_status = Request.QueryString["trade_status"];
                    // out_trade_no holds the query's "trade_no" (the gateway number) and trade_no
                    // holds the query's "out_trade_no" (the merchant order number). The log labels
                    // follow that mapping.
                    WriteLog("支付宝", "步骤3", "参数：trade_no：" + out_trade_no + "   order_no：" + trade_no + "   total_fee：" + total_fee + "   subject：" + subject + "   body：" + body + "   buyer_email：" + buyer_email + "   trade_status：" + trade_status);
                    IList<LogicLayer.Model.UserScoreInfo> us = new List<LogicLayer.Model.UserScoreInfo>();
                    // Takes at most one row: the pending (Flag=-1) UserScore whose transaction_id
                    // is the merchant order number. Once that row has Flag 0, a repeated return
                    // for the same order matches nothing, us is empty, and every update block
                    // below is skipped.
                    us = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", EscapeSql(trade_no)), "");
                    // Any exception here is swallowed, so status handling still runs if saving the
                    // trade number fails.
                    try
                    {
                        if (us.Count > 0)
                        {
                            LogicLayer.Model.UserScoreInfo usUpdate = new LogicLayer.Model.UserScoreInfo();
                            // The update object carries only ID and trade_no, the gateway number.
                            usUpdate.ID = us[0].ID;
                            usUpdate.trade_no = out_trade_no;
                            HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(usUpdate);
                            WriteLog("支付宝", "步骤4", "更新交易号成功");
                        }
                        // Logged even when no pending row matched.
                        WriteLog("支付宝", "步骤4", "更新交易号成功，订单号：" + trade_no);
                    }
                    catch { }
                    // In this status the trade waits for the seller, so the page asks the gateway
                    // to confirm shipment before crediting anything.
                    if (Request.QueryString["trade_status"] == "WAIT_SELLER_SEND_GOODS")
                    {
                        string logistics_name = Global.WebSite_Name(); //物流公司名称格式
                        string invoice_no = ""; //物流单号格式
                        string transport_type = "EXPRESS"; //物流类型，"POST"（平邮）、"EXPRESS"（快递）、"EMS"（EMS）

                        // Request parameters for send_goods_confirm_by_platform. Partner and
                        // charset come from Config2, trade_no is the gateway number, and
                        // invoice_no is sent empty.
                        SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
                        sParaTemp.Add("partner", Com.Alipay.Config2.Partner);
                        sParaTemp.Add("_input_charset", Com.Alipay.Config2.Input_charset.ToLower());
                        sParaTemp.Add("service", "send_goods_confirm_by_platform");
                        sParaTemp.Add("trade_no", out_trade_no);
                        sParaTemp.Add("logistics_name", logistics_name);
                        sParaTemp.Add("invoice_no", invoice_no);
                        sParaTemp.Add("transport_type", transport_type);

                        // The returned text is parsed as XML below, and the inner text of its root
                        // "alipay" node decides the result.
                        string sHtmlText = Submit2.BuildRequest(sParaTemp);
                        System.Xml.XmlDocument myxml = new System.Xml.XmlDocument();
                        string message = "";
                        try
                        {
                            // A parse error or a missing node leaves message empty, which counts
                            // as a failed shipment.
                            myxml.LoadXml(sHtmlText); message = myxml.SelectSingleNode("/alipay").InnerText.ToLower();
                        }
                        catch (Exception)
                        {
                        }
                        // Only the first character of the lowercased text is checked. Text
                        // starting with "T" or "t" passes, and empty text fails.
                        if (message.Length > 0 && message.Substring(0, 1) == "t")
                        {
                            WriteLog("支付宝", "步骤4_0", "发货成功，订单号：" + trade_no);
                            if (us.Count > 0)
                            {
                                try
                                {
                                    LogicLayer.Model.UserScoreInfo usUpdate = new LogicLayer.Model.UserScoreInfo();
                                    // Flag 0 marks the row as paid, so the Flag=-1 lookup no
                                    // longer finds it.
                                    usUpdate.Flag = 0;
                                    usUpdate.ID = us[0].ID;
                                    HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(usUpdate);
                                    // A positive RelID is written to the user as UsersLevelID,
                                    // with the start date set to now. A failure is logged in its
                                    // own catch, so the outer success log still runs.
                                    if (us[0].RelID > 0)
                                    {
                                        try
                                        {
                                            LogicLayer.Model.UsersInfo u = new LogicLayer.Model.UsersInfo();
                                            u.ID = us[0].UserID;
                                            u.UsersLevelID = us[0].RelID;
                                            u.UsersLevelBeginDate = DateTime.Now;
                                            HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(u);
                                            WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                        }
                                        catch (Exception ex) { WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + trade_no + "，" + ex.Message); }

                                    }
                                    WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + trade_no);
                                }
                                catch
                                {
                                    WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + trade_no);
                                }
                            }
                            // Called whether or not a pending row matched, before any redirect.
                            Global.LoginUserReset();
                            // Response.Redirect(string) ends the response, so the "1" check runs
                            // only when aplipayFrom is not "0". Any value other than "0" or "1"
                            // gets no redirect and the page renders.
                            if (aplipayFrom == "0")
                            {
                                Response.Redirect("orderend.aspx");
                            }
                            if (aplipayFrom == "1")
                            {
                                //返回会议
                                Response.Redirect("../MeetingApplyOK.aspx");
                            }
                        }
                        else
                        {
                            // Shipment was not confirmed, so the row keeps Flag=-1 and the user is
                            // sent to UserScore.aspx?f=2.
                            WriteLog("支付宝", "步骤4_0", "发货失败，订单号：" + trade_no);
                            Common.Text.Tools.AlertAndRedirect("充值订单提交成功，我们会尽快处理！", "UserScore.aspx?f=2");
                        }

                    }
                    else if (Request.QueryString["trade_status"] == "TRADE_FINISHED")
                    {
                        // TRADE_FINISHED credits the row directly, without the shipment call.
                        if (us.Count > 0)
                        {
                            try
                            {
                                LogicLayer.Model.UserScoreInfo usUpdate = new LogicLayer.Model.UserScoreInfo();
                                usUpdate.Flag = 0;
                                usUpdate.ID = us[0].ID;
                                HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(usUpdate);
                                // RelID 0 is a plain score top-up, and the user receives a system
                                // message sent as UserID 1. For example, Score 100 gives the
                                // content "您在<now>在线充值获取100<score name>。".
                                if (us[0].RelID == 0)
                                {

                                    LogicLayer.Model.MessageInfo mInfo = new LogicLayer.Model.MessageInfo();
                                    mInfo.UserID = 1;
                                    mInfo.Subject = string.Format("{0}", string.Format("在线充值积分获取{0}{1}", us[0].Score, Global.WebSite_ScoreName()));
                                    mInfo.Content = string.Format("您在{3}{0}{1}{2}。", "在线充值获取", us[0].Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    mInfo.Flag = 0;
                                    mInfo.IsRead = 0;
                                    mInfo.ToUserIsRead = 1;
                                    mInfo.CreateTime = DateTime.Now;
                                    mInfo.Type = 1;
                                    mInfo.SysType = 2;
                                    mInfo.ToUserID = us[0].UserID;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(mInfo);
                                    // Called with true after each message insert in this file.
                                    Global.GetUsersMsgInfo(true);
                                }
                                WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + trade_no);
                            }
                            catch
                            {
                                WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + trade_no);
                            }
                            // Sits outside the try above, so the level is still applied if marking
                            // the row paid failed. us[0] is safe here because of the Count check
                            // at the top of the block.
                            if (us[0].RelID > 0)
                            {
                                try
                                {
                                    LogicLayer.Model.UsersInfo u = new LogicLayer.Model.UsersInfo();
                                    u.ID = us[0].UserID;
                                    u.UsersLevelID = us[0].RelID;
                                    u.UsersLevelBeginDate = DateTime.Now;
                                    HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(u);
                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch (Exception ex) { WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + trade_no + "，" + ex.Message); }

                            }
                        }
                        Global.LoginUserReset();
                        if (aplipayFrom == "0")
                        {
                            Response.Redirect("orderend.aspx");
                        }
                        if (aplipayFrom == "1")
                        {
                            //返回会议
                            Response.Redirect("../MeetingApplyOK.aspx");
                        }
                    }
                    else
                    {

                        // Any other status, including TRADE_SUCCESS in this branch, leaves the row
                        // at Flag=-1. The user goes to the session's show_url, or to
                        // Recharge.aspx.
                        WriteLog("支付宝", "步骤5", "付款失败");
                        Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
                    }
                }
                else//验证失败
                {
                    // The signature check failed, so no rows were read or changed.
                    WriteLog("支付宝", "步骤6", "付款失败");
                    Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
                }
            }
            else
            {
                // No query parameters were present.
                WriteLog("支付宝", "步骤7", "付款失败");
                Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
            }

        }
        else
        {
            //付款成功后的参数获取
            WriteLog("支付宝", "步骤1", "开始准本获取参数");
            // Same flow as the "0" branch, but without a shipment step, and TRADE_SUCCESS also
            // counts as paid.
            SortedDictionary<string, string> sArray = GetRequestGet();
            if (sArray.Count > 0)//判断是否有带返回参数
            {
                WriteLog("支付宝", "步骤2", "有返回值");
                // Notify is used here, where the "0" branch uses Notify2.
                Com.Alipay.Notify aliNotify = new Com.Alipay.Notify();
                bool verifyResult = aliNotify.Verify(sArray, Request.QueryString["notify_id"], Request.QueryString["sign"]);

                if (verifyResult)//验证成功
                {
                    WriteLog("支付宝", "步骤3", "验证成功");
                    //支付宝交易号

                    string out_trade_no = Request.QueryString["trade_no"];

                    //商户订单号

                    string trade_no = Request.QueryString["out_trade_no"];

                    //交易金额

                    string total_fee = Request.QueryString["total_fee"];

                    string subject = Request.QueryString["subject"];

                    string body = Request.QueryString["body"];

                    //买家支付宝账号

                    string buyer_email = Request.QueryString["buyer_email"];

                    string trade_status = Request.QueryString["trade_status"];
                    WriteLog("支付宝", "步骤3", "参数：trade_no：" + out_trade_no + "   order_no：" + trade_no + "   total_fee：" + total_fee + "   subject：" + subject + "   body：" + body + "   buyer_email：" + buyer_email + "   trade_status：" + trade_status);
                    IList<LogicLayer.Model.UserScoreInfo> us = new List<LogicLayer.Model.UserScoreInfo>();
                    // Same single pending-row lookup by merchant order number as in the other
                    // branch.
                    us = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", EscapeSql(trade_no)), "");
                    try
                    {
                        if (us.Count > 0)
                        {
                            LogicLayer.Model.UserScoreInfo usUpdate = new LogicLayer.Model.UserScoreInfo();
                            usUpdate.ID = us[0].ID;
                            usUpdate.trade_no = out_trade_no;
                            HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(usUpdate);
                            WriteLog("支付宝", "步骤4", "更新交易号成功");
                            //更新用户级别
                            if (us[0].RelID > 0 && (trade_status == "TRADE_FINISHED" || trade_status == "TRADE_SUCCESS"))
                            {
                                try
                                {
                                    LogicLayer.Model.UsersInfo u = new LogicLayer.Model.UsersInfo();
                                    u.ID = us[0].UserID;
                                    u.UsersLevelID = us[0].RelID;
                                    u.UsersLevelBeginDate = DateTime.Now;
                                    HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(u);
                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch (Exception ex) { WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + trade_no + "，" + ex.Message); }

                            }
                        }
                        // Runs inside the try, so an exception thrown before it skips it. It is
                        // called again at 384 on the success path.
                        Global.LoginUserReset();
                        WriteLog("支付宝", "步骤4", "更新交易号成功，订单号：" + trade_no);
                    }
                    catch { }
                    // Either completed status marks the row paid and redirects.
                    if (Request.QueryString["trade_status"] == "TRADE_FINISHED" || Request.QueryString["trade_status"] == "TRADE_SUCCESS")
                    {
                        if (us.Count > 0)
                        {
                            try
                            {
                                LogicLayer.Model.UserScoreInfo usUpdate = new LogicLayer.Model.UserScoreInfo();
                                usUpdate.Flag = 0;
                                usUpdate.ID = us[0].ID;
                                HostControler.BaseDalControl.Update<LogicLayer.Model.UserScoreInfo>(usUpdate);
                                // A level purchase (RelID > 0) gets no top-up message here. It
                                // gets the upgrade message built at 365 instead.
                                if (us[0].RelID == 0)
                                {

                                    LogicLayer.Model.MessageInfo mInfo = new LogicLayer.Model.MessageInfo();
                                    mInfo.UserID = 1;
                                    mInfo.Subject = string.Format("{0}", string.Format("在线充值积分获取{0}{1}", us[0].Score, Global.WebSite_ScoreName()));
                                    mInfo.Content = string.Format("您在{3}{0}{1}{2}。", "在线充值获取", us[0].Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    mInfo.Flag = 0;
                                    mInfo.IsRead = 0;
                                    mInfo.ToUserIsRead = 1;
                                    mInfo.CreateTime = DateTime.Now;
                                    mInfo.Type = 1;
                                    mInfo.SysType = 2;
                                    mInfo.ToUserID = us[0].UserID;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(mInfo);
                                    Global.GetUsersMsgInfo(true);
                                }
                                WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + trade_no);
                            }
                            catch
                            {
                                WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + trade_no);
                            }
                            // Level purchase: a second UserScore row is inserted with Type 30,
                            // Flag 0 and the negated score, offsetting the credited amount (Score
                            // 200 gives a row of -200).
                            if (us[0].RelID > 0)
                            {
                                try
                                {
                                    LogicLayer.Model.UserScoreInfo us1 = new LogicLayer.Model.UserScoreInfo();
                                    us1.UserID=us[0].UserID;
                                    us1.RelID = us[0].RelID;
                                    us1.Score = -us[0].Score;
                                    us1.CreateTime = DateTime.Now;
                                    us1.Type = 30;
                                    us1.Flag = 0;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(us1);
                                    LogicLayer.Model.UsersInfo u = new LogicLayer.Model.UsersInfo();
                                    u.ID = us[0].UserID;
                                    u.UsersLevelID = us[0].RelID;
                                    u.UsersLevelBeginDate = DateTime.Now;
                                    HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(u);
                                    // The level name is read only for the notice text; a missing
                                    // level row throws and the catch logs the failure.
                                    LogicLayer.Model.UsersLevelInfo ul = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(us[0].RelID);
                                    LogicLayer.Model.MessageInfo mInfo = new LogicLayer.Model.MessageInfo();
                                    mInfo.UserID = 1;
                                    mInfo.Subject = string.Format("{0}{1}{2}", "用户升级消耗" ,us[0].Score, Global.WebSite_ScoreName());
                                    // The message names the level read at 364 and the score spent.
                                    mInfo.Content = string.Format("您在{3} 在线充值升级到用户级别【{0}】消耗{1}{2}。", ul.Name, us[0].Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    mInfo.Flag = 0;
                                    mInfo.IsRead = 0;
                                    mInfo.ToUserIsRead = 1;
                                    mInfo.CreateTime = DateTime.Now;
                                    mInfo.Type = 1;
                                    mInfo.SysType = 2;
                                    mInfo.ToUserID = us[0].UserID;
                                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(mInfo);
                                    Global.GetUsersMsgInfo(true);
                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch (Exception ex) { WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + trade_no + "，" + ex.Message); }

                            }
                        }
                        // The success path; redirect rules are the same as at 149.
                        Global.LoginUserReset();
                        if (aplipayFrom == "0")
                        {
                            Response.Redirect("orderend.aspx");
                        }
                        if (aplipayFrom == "1")
                        {
                            //返回会议
                            Response.Redirect("../MeetingApplyOK.aspx");
                        }
                    }
                    else
                    {

                        // A verified return whose status is neither completed value counts as
                        // failure, and the row stays pending.
                        WriteLog("支付宝", "步骤5", "付款失败");
                        Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
                    }
                }
                else//验证失败
                {
                    // The signature check failed, so no database work was done.
                    WriteLog("支付宝", "步骤6", "付款失败");
                    Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
                }
            }
            else
            {
                WriteLog("支付宝", "步骤7", "付款失败");
                Common.Text.Tools.AlertAndRedirect("付款失败，请重试！", Session["show_url"] != null ? Session["show_url"].ToString() : "Recharge.aspx");
            }
        }
    }

    /// <summary>
    /// Copies every query-string key and its value into a SortedDictionary, so verification sees
    /// the parameters in key order. NameValueCollection merges a repeated key into one entry with
    /// comma-joined values, so Add gets each key once. With no query string the result is empty.
    /// </summary>
    public SortedDictionary<string, string> GetRequestGet()
    {
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        System.Collections.Specialized.NameValueCollection coll;
        coll = Request.QueryString;

        String[] requestarr = coll.AllKeys;
        for (i = 0; i < requestarr.Length; i++)
        {
            sArray.Add(requestarr[i], Request.QueryString[requestarr[i]]);
        }
        return sArray;
    }

}
