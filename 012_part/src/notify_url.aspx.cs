/*
 * Handles the payment notification that Alipay posts to this page. Page_Load collects every posted
 * form field through GetRequestPost and has Com.Alipay.Notify check them against notify_id and
 * sign. Only after that check passes does it look up the UserScore row with Flag -1 whose
 * transaction_id matches out_trade_no and store Alipay's trade number on it. When the status is
 * WAIT_SELLER_SEND_GOODS, the page asks Alipay to confirm delivery and, if that succeeds, sets the
 * row's Flag to 0. Each status branch writes "success", and a failed check writes "fail".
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
using System.Data.SqlClient;
public partial class notify_url : System.Web.UI.Page
{
    /// <summary>
    /// Logging is best effort: any exception from the log store is swallowed, so a logging failure
    /// cannot interrupt payment handling.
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
        //获取返回的POST参数
        SortedDictionary<string, string> sPara = GetRequestPost();

        // An empty form means the request carried no notification, so verification is skipped and
        // a plain text message is returned.
        if (sPara.Count > 0)//判断是否有返回参数
        {
            Com.Alipay.Notify aliNotify = new Com.Alipay.Notify();
            // The check runs over all posted fields, including notify_id and sign themselves.
            // Nothing below touches the database unless it returns true.
            bool verifyResult = aliNotify.Verify(sPara, Request.Form["notify_id"], Request.Form["sign"]);

            if (verifyResult)//验证成功
            {
                //商户订单号
                string out_trade_no = Request.Form["out_trade_no"];
                // server_no is read from the query string, not the form, and appears only in log
                // text. It is null when the notify URL carries no out_trade_no.
                string server_no = Request.QueryString["out_trade_no"];

                //支付宝交易号
                string trade_no = Request.Form["trade_no"];

                //交易状态
                string trade_status = Request.Form["trade_status"];


                IList<UserScoreInfo> list_temp_user_sroce = new List<UserScoreInfo>();
                // Fetches at most one UserScore row with Flag -1 whose transaction_id equals the
                // merchant order number. Single quotes are doubled before the number is put into
                // the SQL text, so ab'c becomes ab''c, and a missing number becomes an empty
                // string.
                list_temp_user_sroce = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", (out_trade_no ?? "").Replace("'", "''")), "");

                //修改支付记录里的支付宝交易号
                try
                {

                    // An unknown order, or one already moved off Flag -1 by an earlier
                    // notification, leaves the list empty and the update is skipped. The update
                    // object carries only ID and trade_no, and any exception is swallowed so the
                    // status handling below still runs.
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



                // The status is read from the form again. Only the WAIT_SELLER_SEND_GOODS branch
                // changes data; the other branches only acknowledge.
                if (Request.Form["trade_status"] == "WAIT_BUYER_PAY")
                {
                    //该判断表示买家已在支付宝交易管理中产生了交易记录，但没有付款
                    Response.Write("success");
                    return;
                }
                else if (Request.Form["trade_status"] == "WAIT_SELLER_SEND_GOODS")
                {
                    //虚拟发货状态发货时 支付宝会发送消息给客户要求确认

                    string logistics_name = Global.WebSite_Name();
                    string invoice_no = "";
                    string transport_type = "EXPRESS";

                    // Parameters for the send_goods_confirm_by_platform service, kept in key order
                    // by SortedDictionary. The logistics name is the site name and invoice_no is
                    // sent empty.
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
                    // If the reply is not XML or has no /alipay root, the exception is swallowed
                    // and is_success stays empty, which is then treated as a failed shipment.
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
                    // Only the first character is tested after lowercasing, so inner text starting
                    // with T or t counts as success: "T" becomes "t" and passes. An empty string
                    // fails the length test before Substring is reached.
                    if (is_success.Length > 0 && is_success.Substring(0, 1) == "t")    //T开头
                    {
                        WriteLog("支付宝", "步骤4_0", "发货成功，订单号："+server_no);
                        // Flag is updated only after a confirmed shipment. Setting it to 0 takes
                        // the row out of the Flag -1 lookup above, so a repeated notification for
                        // the same order finds no row to change.
                        if (list_temp_user_sroce.Count > 0)
                        {
                            try
                            {

                                UserScoreInfo info_update_user_score = new UserScoreInfo();
                                info_update_user_score.Flag = 0;
                                info_update_user_score.ID = list_temp_user_sroce[0].ID;
                                BaseDalControl.Update<UserScoreInfo>(info_update_user_score);

                                WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号："+server_no);
                               
                            }
                            catch (Exception err)
                            {
                                WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + server_no);
                            }
                        }
                        // Runs after a successful shipment whether or not a matching row was
                        // found.
                        Global.LoginUserReset();
                    }
                    else
                    {
                        WriteLog("支付宝", "步骤4_0", "发货失败，订单号：" + server_no);
                        Common.Text.Tools.AlertAndRedirect("充值订单提交成功，我们会尽快处理！", "UserScore.aspx?f=2");
                    }
                    Response.Write("success");
                    return;
                }
                else if (Request.Form["trade_status"] == "WAIT_BUYER_CONFIRM_GOODS")
                { 
                    //该判断表示卖家已经发了货，但买家还没有做确认收货的操作
                    Response.Write("success");
                    return;
                }
                else if (Request.Form["trade_status"] == "TRADE_FINISHED")
                {
                    //该判断表示买家已经确认收货，这笔交易完成
                    Response.Write("success");
                    return;
                }
                else
                {
                    //其他状态判断
                    Response.Write("success");
                    return;
                }
            }
            else//验证失败
            {
                Response.Write("fail");
            }
        }
        else
        {
            Response.Write("无通知参数");
        }
    }
    /// <summary>
    /// Copies every posted form field into a dictionary keyed by field name and sorted by the
    /// default string comparer, for the signature check. AllKeys lists each name once, so Add meets
    /// no duplicate; a field sent several times arrives as one comma-joined value.
    /// </summary>
    public SortedDictionary<string, string> GetRequestPost()
    {
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        NameValueCollection coll;
        //Load Form variables into NameValueCollection variable.
        coll = Request.Form;

        // Get names of all forms into a string array.
        String[] requestItem = coll.AllKeys;

        for (i = 0; i < requestItem.Length; i++)
        {
            sArray.Add(requestItem[i], Request.Form[requestItem[i]]);
        }

        return sArray;
    }
}
