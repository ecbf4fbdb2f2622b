/*
 * Handles the browser's return from Alipay after a payment. Every query-string value is gathered
 * and checked by the Alipay Notify class against notify_id and sign. On success the page finds the
 * pending UserScore order whose transaction_id equals out_trade_no and stores the Alipay trade
 * number on it. If the status is TRADE_FINISHED or TRADE_SUCCESS, the order is marked paid; if the
 * order is tied to a user level, the level purchase is booked and the user is moved to that level.
 * A failed check sends the user back to Recharge.aspx with an alert, while success resets the
 * cached login user and redirects to orderend.aspx.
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

using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using Common;
using Tenpay;

public partial class return_url : System.Web.UI.Page
{
    /// <summary>
    /// Writes a web log entry with the client IP. Every exception from the logger is swallowed, so
    /// logging can never break the payment flow.
    /// </summary>
    void WriteLog(string type, string message, string content)
    {
        try
        {
            Common.Log.WebLogs.Add(type, "", message, content, Common.Web.IP.GetIPAddress(), "", "", "");
        }
        catch
        {
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        #region 接首支付宝参数
        // An empty dictionary means the page was opened without any query string, which falls to
        // the final else branch.
        SortedDictionary<string, string> sPara = GetRequestGet();

        if (sPara.Count > 0)
        {
            Com.Alipay.Notify aliNotify = new Com.Alipay.Notify();
            // The sorted parameter set, notify_id and sign go to the verifier, and only a true
            // result lets the page touch any order.
            bool verifyResult = aliNotify.Verify(sPara, Request.QueryString["notify_id"], Request.QueryString["sign"]);

            if (verifyResult)//验证成功
            {
                //商户订单号
                string out_trade_no = Request.QueryString["out_trade_no"];

                //支付宝交易号

                string trade_no = Request.QueryString["trade_no"];

                //交易状态

                string trade_status = Request.QueryString["trade_status"];

                IList<UserScoreInfo> userInfo = new List<UserScoreInfo>();
                // Finds at most one UserScore row that is still at Flag=-1 and has this
                // transaction id. Single quotes are doubled so the order number stays inside the
                // SQL literal. Once a row is marked paid it no longer matches, so a repeated
                // return finds nothing and skips all the updates below.
                userInfo = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), "UserScore", 1,
                    string.Format(" Flag=-1 and   transaction_id='{0}'", (out_trade_no ?? "").Replace("'", "''")), "");

                // The trade number is saved before the status is checked, so it is recorded even
                // when the payment status is not a success.
                try
                {
                    if (userInfo.Count > 0)
                    {
                        // A fresh object with only ID and trade_no assigned is handed to Update,
                        // and the row is addressed by ID.
                        UserScoreInfo item_Score2 = new UserScoreInfo();
                        item_Score2.ID = userInfo[0].ID;
                        item_Score2.trade_no = trade_no;
                        BaseDalControl.Update<UserScoreInfo>(item_Score2);

                        WriteLog("支付宝", "步骤4", "更新交易号成功");
                    }
                }
                catch
                {
                }
                WriteLog("支付宝", "步骤4", "更新交易号成功，订单号：" + out_trade_no);
                // Only these two Alipay statuses count as paid. Any other verified status takes
                // the else branch back to Recharge.aspx.
                if (Request.QueryString["trade_status"] == "TRADE_FINISHED" ||
                            Request.QueryString["trade_status"] == "TRADE_SUCCESS")//支付成功
                {
                    #region 更新支付数据

                    if (userInfo.Count > 0)
                    {
                        try
                        {
                            UserScoreInfo item_Score = new UserScoreInfo();
                            item_Score.Flag = (int)PaymentStatusType.Paid;
                            item_Score.ID = userInfo[0].ID;
                            BaseDalControl.Update<UserScoreInfo>(item_Score);

                            // 更新用户级别
                            if (userInfo[0].RelID > 0)
                            {
                                // A positive RelID marks the order as a level purchase. Failures
                                // here are swallowed by this inner try, so the outer success log
                                // still runs.
                                try
                                {
                                    UserScoreInfo itemNew = new UserScoreInfo();
                                    itemNew.UserID = userInfo[0].UserID;
                                    itemNew.RelID = userInfo[0].RelID;
                                    // The purchase is booked as a separate openLevel record with
                                    // the order's score negated, so an order of 100 adds a -100
                                    // entry.
                                    itemNew.Score = -userInfo[0].Score;
                                    itemNew.CreateTime = DateTime.Now;
                                    itemNew.Type = (int)ScoreInfoType.openLevel;
                                    itemNew.Flag = (int)DataFlag.Normal;
                                    int result = (int)BaseDalControl.Insert(itemNew);

                                    // The user's level becomes RelID, and the level period starts
                                    // now.
                                    UsersInfo item = new UsersInfo();
                                    item.ID = userInfo[0].UserID;
                                    item.UsersLevelID = userInfo[0].RelID;
                                    item.UsersLevelBeginDate = DateTime.Now;
                                    bool resultW = BaseDalControl.Update(item);


                                    UsersLevelInfo itemUsersLevelInfo = BaseDalControl.GetObjectByPK<UsersLevelInfo>(userInfo[0].RelID);
                                    WriteLog("支付宝", "步骤3", "更新用户级别成功");
                                }
                                catch
                                {
                                }
                            }

                            WriteLog("支付宝", "步骤4", "更新支付数据成功，订单号：" + out_trade_no);
                        }
                        catch
                        {
                            WriteLog("支付宝", "步骤4_1", "更新支付数据失败，订单号：" + out_trade_no);
                        }
                    }
                    #endregion
                    // Resets the cached login user so the new level and balance are read again on
                    // the next page.
                    Global.LoginUserReset();

                    Response.Redirect("orderend.aspx");
                }
                else
                {
                    WriteLog("支付宝", "步骤5", "付款失败");
                    Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
                }
                Response.Write("验证成功<br />");
            }
            else//验证失败
            {
                WriteLog("支付宝", "步骤6", "付款失败");
                Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
            }
        }
        else
        {
            WriteLog("支付宝", "步骤7", "付款失败");
            Tools.AlertAndRedirect("付款失败，请重试！", "Recharge.aspx");
        }
        #endregion
    }

    //获取支付宝GET过来反馈信息
    public SortedDictionary<string, string> GetRequestGet()
    {
        int i = 0;

        // A SortedDictionary keeps the parameters ordered by key.
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();

        NameValueCollection coll;

        //Load query string variables into NameValueCollection variable.

        coll = Request.QueryString;



        // Get names of all query string keys into a string array.

        String[] requestItem = coll.AllKeys;



        // AllKeys holds each key once, so Add never meets a duplicate. A query part without '='
        // has a null key, and SortedDictionary.Add throws on a null key.
        for (i = 0; i < requestItem.Length; i++)
        {
            sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);

        }
        return sArray;
    }

}
