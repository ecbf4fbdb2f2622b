/*
 * Starts an online payment through the tenpay request handler for either a user-level upgrade or a
 * score recharge. Guests are sent to login, an edition check can stop the page, and an enable
 * setting of "0" redirects elsewhere. On the first load "pt" and "t" are read. When pt is 0, t is
 * a level ID priced by that level's score; otherwise t is an amount in yuan turned into score by
 * the rate or a configured tier. A pending UserScore row with Flag -1 and a transaction ID is
 * inserted, and then Caifutong builds the gateway URL and redirects, with the price in hundredths.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using System.Collections.Generic;
using LogicLayer.Model;
using HostControler;

public partial class UserManage_cz_tenpay : System.Web.UI.Page
{
    private string idlist = "-1";
    /// <summary>
    /// Read from configuration when the page object is created. It throws if the key is missing or
    /// not numeric.
    /// </summary>
    protected double Recharege_Min = double.Parse(ConfigurationManager.AppSettings["Recharege_Min"].ToString().ToLower()); //最低充值金额
    protected double totalprice = 0;
    protected int score = 0;
    private string transaction_id;//内部订单号
    protected int total;
    /// <summary>
    /// This is the description for a level upgrade. The recharge branch replaces it.
    /// </summary>
    private string subject = "在线升级用户级别-" + Global.WebSite_Name();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("../login.aspx");
            return;
        }
        // An edition number below 1 shows an alert and stops the payment.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            Common.Text.Tools.Alert("对不起，您所用系统的版本不支持财付通支付，请联系官网www.dratemex.com 升级版本！");
            return;
        }
        // Response.Redirect(string) ends the response, so nothing below runs.
        if(System.Configuration.ConfigurationManager.AppSettings["Aplipay_Enable"].ToString().ToLower()=="0")
        {
          Response.Redirect("Recharge_caifutong.aspx");
        }
        if (!IsPostBack)
        {
            // The first ID is a timestamp plus five GUID characters. It is used for the lookup
            // below and is then replaced before the row is stored.
            transaction_id = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString().Substring(0, 5);
            double money = 0;
            double totalprice = 0;
            int pt = 0;
            double totalpriceTemp = 0;
            int userLevelId = 0;
            //充值方式0：升级用户，其他：充值积分
            if (Request["t"] != null && Request["pt"] != null)
            {

                // A failed parse leaves pt at 0, or totalpriceTemp at 0, or both. A bad "pt"
                // therefore falls into the level-upgrade branch.
                try
                {
                    pt = int.Parse(Request["pt"].ToString());
                    totalpriceTemp = double.Parse(Request["t"].ToString());
                }
                catch { }
                if (pt == 0)//升级用户级别
                {
                    try
                    {
                        // In this branch t is parsed again as an integer. A value such as "1.5"
                        // throws, the error is swallowed, and totalprice stays 0.
                        int userlevelid = int.Parse(Request["t"].ToString());
                        UsersLevelInfo uLevel = BaseDalControl.GetObjectByPK<UsersLevelInfo>(userlevelid);
                        if (uLevel != null)
                        {
                            userLevelId = userlevelid;
                            money = uLevel.Score;//以积分为基础
                            // The price is in hundredths: score / rate * 100. A level score of 500
                            // at rate 10 gives 50 yuan, which is 5000.
                            totalprice = uLevel.Score / Global.WebSite_ScoreRate() * 100;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    //pt type:1:固定金额充值,自定义金额，充送积分
                    subject = "在线充值积分-" + Global.WebSite_Name();
           
                    // The default score is amount * rate, so 30 yuan at rate 10 gives 300.
                    money = totalpriceTemp * Global.WebSite_ScoreRate();

                    // Chongzhiset holds comma-separated "amount-score" pairs, and an exact amount
                    // match overrides the default score. With "50-600,100-1300" and t=50 the score
                    // is 600. Entries without exactly one dash, including the empty entry from a
                    // missing setting, are skipped.
                    string chongzhiset = System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"] == null ? "" : System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"];
                    string[] ms = chongzhiset.Split(',');
                    foreach (string ss in ms)
                    {
                        string[] tt = ss.Split('-');
                        if (tt.Length == 2 && totalpriceTemp == double.Parse(tt[0]))
                        {
                            money = double.Parse(tt[1]);
                            break;
                        }
                    }


                    // The minimum is checked after the tier lookup. An amount below it alerts and
                    // returns before anything is stored.
                    if (totalpriceTemp < Recharege_Min)
                    {
                        //最低充值设置
                        Common.Text.Tools.Alert("充值金额最低不能小于" + Recharege_Min + "元");
                        return;
                    }


                    totalprice = totalpriceTemp * 100;

                }
            }

            // A total of zero means there was no usable request: parameters missing, level not
            // found, or a level score of 0.
            if (totalprice == 0)
            {
                return;
            }
            IList<UserScoreInfo> infoList = new List<UserScoreInfo>();
            // Looks for a pending (Flag -1) row with the generated ID. An order is created only
            // when none is found.
            infoList = BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), "UserScore", 1, string.Format(" Flag=-1 and   transaction_id='{0}'", transaction_id), "");
            if (infoList.Count == 0)
            {

                string bargainor_id = System.Configuration.ConfigurationManager.AppSettings["caifutong_bargainor_id"].Trim();
                string key = System.Configuration.ConfigurationManager.AppSettings["caifutong_key"].Trim();//财富通key
                

                string billDate = DateTime.Now.ToString("yyyyMMdd");
                // sp_billno is HHmmss plus four random characters. The transaction ID is the
                // merchant ID, then yyyyMMdd, then sp_billno; this value is stored in the row and
                // sent to the gateway.
                string sp_billno = DateTime.Now.ToString("HHmmss")+tenpay.TenpayUtil.BuildRandomStr(4);

                string transaction_id2 = sp_billno;
                transaction_id = bargainor_id + billDate + transaction_id2;

                UserScoreInfo userScore = new UserScoreInfo();
                userScore.UserID = Global.LoginUser.ID;
                // RelID keeps the level ID for an upgrade and 0 for a recharge. Score holds the
                // score amount, not the price.
                userScore.RelID = pt == 0 ? userLevelId : 0;
                userScore.Score = money;
                userScore.CreateTime = DateTime.Now;
                userScore.Type = (int)EnumUserScoreType.AddMoneyPay;
                userScore.transaction_id = transaction_id;
                // Flag -1 marks the record pending. The admin review page later sets it to 0 or
                // -2.
                userScore.Flag = -1;
                userScore.BankName = "财付通";

                BaseDalControl.Insert<UserScoreInfo>(userScore);

                Caifutong(totalprice, key, bargainor_id, sp_billno, transaction_id);

            }
        }
    }

    protected void Caifutong(double totalprice, string key, string bargainor_id, string sp_billno, string transaction_id)
    {
        // The gateway is told to return to OrderBack.aspx under the site root.
        string return_url = Global.UrlRoot() + "UserManage/OrderBack.aspx";
        tenpay.PayRequestHandler reqHandler = new tenpay.PayRequestHandler(Context);
        reqHandler.setKey(key);
        reqHandler.init();
        reqHandler.setParameter("bargainor_id", bargainor_id);	//商户号
        reqHandler.setParameter("sp_billno", sp_billno);	//商户订单号
        reqHandler.setParameter("transaction_id", transaction_id);	//财付通交易单号
        reqHandler.setParameter("return_url", return_url);	//返回处理地址
        reqHandler.setParameter("desc", subject);
        // Convert.ToInt64 rounds to the nearest whole number instead of cutting off decimals, so
        // 0.29 * 100 = 28.999999999999996 is sent as 29.
        string total_fee = Convert.ToInt64(totalprice).ToString();
        reqHandler.setParameter("total_fee", total_fee);	//商品总金额,以分为单位
        // The client's address is sent as the order's originating IP.
        reqHandler.setParameter("spbill_create_ip", this.Page.Request.UserHostAddress);

        //获取URL
        string reqUrl = reqHandler.getRequestURL();

        // Sends the browser to the gateway URL that getRequestURL built with the merchant key.
        Response.Redirect(reqUrl);
    }
}
