/*
 * Handles the buyer's browser being sent back from Alipay after payment, reading the result from
 * the query string. Page_Load collects every query item with GetRequestGet and has
 * Com.Alipay.Notify verify them. It then finds the Flag -1 UserScore row for out_trade_no and
 * stores Alipay's trade number on it. For WAIT_SELLER_SEND_GOODS it asks Alipay to confirm
 * delivery. On success it sets Flag to 0, then either records a negative score entry and changes
 * the user's level when the row has a positive RelID, or only sends a top-up message. The browser
 * is then redirected to orderend.aspx.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer;
using LogicLayer.Model;
using HostControler;

public partial class return_url : System.Web.UI.Page
{
    /// <summary>
    /// Any exception from the log store is swallowed so that logging cannot break the return page.
    /// </summary>
    private void WriteLog(string type, string message, string content)
    {
        try
        {
            Common.Log.WebLogs.Add(type, "", message, content, Common.Web.IP.GetIPAddress(), "", "", "");
        }
        catch { }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        //获取支付宝GET过来反馈信息

        SortedDictionary<string, string> sPara = GetRequestGet();

        // An empty query string means no return parameters were passed, so verification is skipped
        // and a plain message is written.
        if (sPara.Count > 0)//判断是否有带返回参数
        {
            Com.Alipay.Notify aliNotify = new Com.Alipay.Notify();
            // Every query item is checked, with notify_id and sign also taken from the query
            // string. The database work below happens only when this returns true.
            bool verifyResult = aliNotify.Verify(sPara, Request.QueryString["notify_id"], Request.QueryString["sign"]);


            if (verifyResult)//验证成功
            {
                //获取支付宝的通知返回参数

                //商户订单号

                string out_trade_no = Request.QueryString["out_trade_no"];

                //支付宝交易号

                string trade_no = Request.QueryString["trade_no"];


                // Here server_no and out_trade_no come from the same query item, so the log lines
                // using either show the same order number.
                string server_no = Request.QueryString["out_trade_no"];
                //交易状态
                string trade_status = Request.QueryString["trade_status"];


                IList<UserScoreInfo> list_temp_user_sroce = new List<UserScoreInfo>();
                // Same lookup as the notify page: at most one Flag -1 row for the order, with
                // single quotes doubled (ab'c becomes ab''c) and null treated as an empty string.
                list_temp_user_sroce = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", (out_trade_no ?? "").Replace("'", "''")), "");

                //修改支付记录里的支付宝交易号
                try
                {

                    // Skipped when no pending row matches, for example after the notify page has
                    // already set Flag to 0. Exceptions are swallowed so processing continues.
                    if (list_temp_user_sroce.Count > 0)
                    {
                        UserScoreInfo info_update_trade_no = new UserScoreInfo();
                        info_update_trade_no.ID = list_temp_user_sroce[0].ID;
                        info_update_trade_no.trade_no = trade_no;
                        BaseDalControl.Update<UserScoreInfo>(info_update_trade_no);

                        WriteLog("支付宝", "步骤4", "更新交易号成功");
                    }
                }
                catch
                {
                }

                // Written after the attempt whether or not a row was found or the update
                // succeeded.
                WriteLog("支付宝", "步骤4", "更新交易号成功，订单号：" + out_trade_no);

                
                // Only this status changes data. Any other status is echoed back before the
                // redirect below.
                if (Request.QueryString["trade_status"] == "WAIT_SELLER_SEND_GOODS")
                {
                    //虚拟发货状态发货时 支付宝会发送消息给客户要求确认

                    string logistics_name = Global.WebSite_Name();
                    string invoice_no = "";
                    string transport_type = "EXPRESS";

                    // Delivery confirmation request: the site name is the logistics name,
                    // invoice_no is empty, and the transport type is EXPRESS.
                    SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();

                    sParaTemp.Add("partner", Com.Alipay.Config2.Partner);
                    sParaTemp.Add("_input_charset", Com.Alipay.Config2.Input_charset.ToLower());
                    sParaTemp.Add("service", "send_goods_confirm_by_platform");
                    sParaTemp.Add("trade_no", trade_no);
                    sParaTemp.Add("logistics_name", logistics_name);
                    sParaTemp.Add("invoice_no", invoice_no);
                    sParaTemp.Add("transport_type", transport_type);

                    //建立请求
                    string sHtmlText = Com.Alipay.Submit2.BuildRequest(sParaTemp);

                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    string is_success = "";
                    // A reply that fails to parse, or lacks an /alipay root, leaves is_success
                    // empty and is handled as a failed shipment.
                    try
                    {
                        //解析XML返回结果
                        xmlDoc.LoadXml(sHtmlText);
                        //得到返回状态
                        is_success = xmlDoc.SelectSingleNode("/alipay").InnerText.ToLower();
                    }
                    catch (Exception err)
                    {
                    }
                    // The lowercased text only has to start with t, so "True" passes as "true",
                    // while an empty string fails the length test first.
                    if (is_success.Length > 0 && is_success.Substring(0, 1) == "t")    //T开头
                    {
                        WriteLog("支付宝", "步骤4_0", "发货成功，订单号：" + server_no);
                        // Setting Flag to 0 removes the row from the Flag -1 lookup, so a second
                        // return or notification for the same order finds nothing and skips this
                        // whole block.
                        if (list_temp_user_sroce.Count > 0)
                        {
                            try
                            {

                                UserScoreInfo info_update_user_score = new UserScoreInfo();
                                info_update_user_score.Flag = 0;
                                info_update_user_score.ID = list_temp_user_sroce[0].ID;
                                BaseDalControl.Update<UserScoreInfo>(info_update_user_score);

                                WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + out_trade_no);

                                //获取充值记录
                                UserScoreInfo tmpUserScore = list_temp_user_sroce[0];

                                // A positive RelID is written to the user as the new UsersLevelID,
                                // and the paid score is spent again at once. Zero or a negative
                                // RelID only produces a top-up message.
                                if (tmpUserScore.RelID > 0)
                                {
                                    //升级 - 需要消耗积分
                                    try
                                    {
                                        UserScoreInfo tmpUserLevelScore = new UserScoreInfo();
                                        tmpUserLevelScore.UserID = tmpUserScore.UserID;
                                        tmpUserLevelScore.RelID = tmpUserScore.RelID;
                                        // The spending entry mirrors the top-up with the score
                                        // negated: a 500 top-up is offset by a -500 entry for the
                                        // same user and RelID, inserted with Flag 0.
                                        tmpUserLevelScore.Score = -tmpUserScore.Score;
                                        tmpUserLevelScore.CreateTime = DateTime.Now;
                                        tmpUserLevelScore.Type = 30;
                                        tmpUserLevelScore.Flag = 0;
                                        BaseDalControl.Insert<UserScoreInfo>(tmpUserLevelScore);

                                        //升级
                                        LogicLayer.Model.UsersInfo usersInfo_level = new LogicLayer.Model.UsersInfo();
                                        // Only ID, UsersLevelID and UsersLevelBeginDate are set,
                                        // and the level start is the current time.
                                        usersInfo_level.ID = tmpUserScore.UserID;
                                        usersInfo_level.UsersLevelID = tmpUserScore.RelID;
                                        usersInfo_level.UsersLevelBeginDate = DateTime.Now;
                                        BaseDalControl.Update<UsersInfo>(usersInfo_level);

                                        // An exception from here on is caught below and logged
                                        // with the order number. The score entry and level change
                                        // already written stay in place.
                                        UsersLevelInfo userlevel = BaseDalControl.GetObjectByPK<UsersLevelInfo>(tmpUserScore.RelID);
                                        MessageInfo MessageInfo = new MessageInfo();
                                        MessageInfo.UserID = 1;
                                        // Subject and Content show the stored positive Score, for
                                        // example 500, not the negated amount inserted above.
                                        MessageInfo.Subject = string.Format("{0}{1}{2}", "用户升级消耗", tmpUserScore.Score, Global.WebSite_ScoreName());
                                        MessageInfo.Content = string.Format("您在{3} 在线充值升级到用户级别【{0}】消耗{1}{2}。", userlevel.Name, tmpUserScore.Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                        MessageInfo.Flag = 0;
                                        MessageInfo.IsRead = 0;
                                        MessageInfo.ToUserIsRead = 1;
                                        MessageInfo.CreateTime = DateTime.Now;
                                        MessageInfo.Type = 1;
                                        MessageInfo.SysType = 2;
                                        MessageInfo.ToUserID = tmpUserScore.UserID;
                                        BaseDalControl.Insert<MessageInfo>(MessageInfo);

                                        Global.GetUsersMsgInfo(true);

                                        WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteLog("支付宝", "步骤3", "更新用户级别失败，订单号：" + out_trade_no + "，" + ex.Message);
                                    }
                                }
                                else
                                {
                                    //充值增加积分
                                    MessageInfo MessageInfo = new MessageInfo();
                                    // In this branch no score entry is inserted. The UserScore
                                    // row, now at Flag 0, is the only score record this page
                                    // writes for a plain top-up.
                                    MessageInfo.UserID = 1;
                                    MessageInfo.Subject = string.Format("{0}", string.Format("在线充值积分获取{0}{1}", tmpUserScore.Score, Global.WebSite_ScoreName()));
                                    // Placeholder {3} puts the timestamp first, followed by the
                                    // fixed text, the score and the score name; a 500 top-up reads
                                    // timestamp, text, 500, score name.
                                    MessageInfo.Content = string.Format("您在{3}{0}{1}{2}。", "在线充值获取", tmpUserScore.Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    MessageInfo.Flag = 0;
                                    MessageInfo.IsRead = 0;
                                    MessageInfo.ToUserIsRead = 1;
                                    MessageInfo.CreateTime = DateTime.Now;
                                    MessageInfo.Type = 1;
                                    MessageInfo.SysType = 2;
                                    MessageInfo.ToUserID = tmpUserScore.UserID;
                                    BaseDalControl.Insert<MessageInfo>(MessageInfo);

                                    Global.GetUsersMsgInfo(true);
                                }
                            }
                            catch (Exception err)
                            {
                                WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + out_trade_no);
                            }
                        }
                        // After a confirmed shipment the login state is reset before redirecting.
                        // Response.Redirect with one argument ends the response, so the statements
                        // after this if/else are not reached on this path.
                        Global.LoginUserReset();

                        Response.Redirect("../orderend.aspx");
                    }
                    else
                    {
                        WriteLog("支付宝", "步骤4_0", "发货失败，订单号：" + server_no);
                    }
                }
                else
                {
                    Response.Write("trade_status=" + Request.QueryString["trade_status"]);
                }

                // Reached after a failed shipment or for any other status. The text written above
                // is discarded in favour of the redirect.
                Response.Redirect("../orderend.aspx");
                Response.Write("验证成功<br />");
            }
            else//验证失败
            {
                Response.Write("验证失败");
            }
        }
        else
        {
            Response.Write("无返回参数");
        }


    }
    /// <summary>
    /// Copies every query item into a dictionary sorted by the default string comparer, for the
    /// signature check. AllKeys lists each name once, and a repeated item arrives as one
    /// comma-joined value.
    /// </summary>
    public SortedDictionary<string, string> GetRequestGet()
    {
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        NameValueCollection coll;
        //Load QueryString variables into NameValueCollection variable.
        coll = Request.QueryString;

        // Get names of all query string items into a string array.
        String[] requestItem = coll.AllKeys;

        for (i = 0; i < requestItem.Length; i++)
        {
            sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);
        }

        return sArray;
    }
}
