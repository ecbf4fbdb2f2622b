/*
 * Prepares a Yeepay payment for a user level purchase or a points top-up. Page_Load follows the
 * same steps as the Alipay page: it reads t and pt, works out points and price, and inserts a
 * pending UserScore row with Flag -1. It does not write a form itself; instead it fills the
 * protected p-prefixed fields and hmac for the page markup to send to reqURL_onLine. This happens
 * only on a first GET that reaches the insert.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Security.Cryptography;
using com.yeepay;
using com.yeepay.icc;
public partial class UserManage_cz_yibao : System.Web.UI.Page
{
    private string idlist = "-1";
    protected double Recharege_Min = double.Parse(System.Configuration.ConfigurationManager.AppSettings["Recharege_Min"].ToString().ToLower());
    string subject = "在线升级用户级别-" + Global.WebSite_Name();


    /// <summary>
    /// The merchant ID and payment URL come from Buy when the page object is created.
    /// </summary>
    protected string p1_MerId = com.yeepay.icc.Buy.GetMerId() ;
    protected string reqURL_onLine = com.yeepay.icc.Buy.GetBuyUrl() ; //支付请求URL
    protected double totalprice;
    protected int score;
    string transaction_id;
    protected int total;

    /// <summary>
    /// These fields stay empty on postbacks and whenever Page_Load returns early, since they are
    /// set only after the pending row is inserted.
    /// </summary>
    protected string p2_Order;
    protected string p3_Amt;
    protected string p4_Cur;
    protected string p5_Pid;
    protected string p6_Pcat;
    protected string p7_Pdesc;
    protected string p8_Url;
    protected string p9_SAF;
    protected string pa_MP;
    protected string pd_FrpId;
    protected string pr_NeedResponse;
    protected string hmac;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("../login.aspx");
            return;
        }
        // Installs whose GetHostBanben value is below 2 get an alert and nothing else; no row is
        // created.
        if (HostControler.Hosts.GetHostBanben() < 2)
        {
            Common.Text.Tools.Alert("对不起，您所用系统的版本不支持易宝支付，请联系官网www.dratemex.com 升级版本！");
            return;
        }
        if (!IsPostBack)
        {
            transaction_id = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString().Substring(0, 5);
            double cz = 0;
            double price = 0;
            int type = 0;
            double cz_price = 0;
            int userlevelid = 0;
            if (Request["t"] != null && Request["pt"] != null)
            {
                try
                {
                    type = int.Parse(Request["pt"].ToString());
                    cz_price = double.Parse(Request["t"].ToString());
                }
                catch
                {
                }

                if (type == 0) //购买用户级别
                {
                    try
                    {
                        int cid = int.Parse(Request["t"].ToString());
                        LogicLayer.Model.UsersLevelInfo u =
                            HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(cid);
                        if (u != null)
                        {
                            userlevelid = cid;
                            cz = u.Score;
                             price = u.Score/Global.WebSite_ScoreRate();
                        }
                    }
                    catch
                    {
                    }
                }
                else //充值
                {
                    subject = "在线充值积分-" + Global.WebSite_Name();
                    cz = cz_price*Global.WebSite_ScoreRate();


                    string Chongzhiset = System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"] == null
                                             ? ""
                                             : System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"];
                    string[] set_array = Chongzhiset.Split(',');
                    foreach (string set in set_array)
                    {
                        string[] set_array2 = set.Split('-');
                        if (set_array2.Length == 2 && cz_price == double.Parse(set_array2[0]))
                        {
                            cz = double.Parse(set_array2[1]);
                            break;
                        }
                    }

                    // Unlike the Alipay page, price is set before the minimum check, but the
                    // return still comes before any insert.
                    price = cz_price;
                    if (cz_price < Recharege_Min)
                    {
                        Common.Text.Tools.Alert("充值金额最低不能小于" + Recharege_Min + "元");
                        return;
                    }
                }
            }

            if (price == 0)
            {
                return;
            }

            IList<LogicLayer.Model.UserScoreInfo> usi = new List<LogicLayer.Model.UserScoreInfo>();
            usi = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UserScoreInfo(), "UserScore",
                                                                     1,
                                                                     string.Format(" Flag=-1 and   transaction_id='{0}'",
                                                                                   transaction_id));
            if (usi.Count == 0)
            {
                    {
                        LogicLayer.Model.UserScoreInfo ci = new LogicLayer.Model.UserScoreInfo();
                        ci.UserID = Global.LoginUser.ID;
                        ci.RelID = userlevelid == 0 ? 0 : userlevelid;
                        ci.Score = cz;
                        ci.CreateTime = DateTime.Now;
                        ci.Type = 20;
                        ci.transaction_id = transaction_id;
                        ci.Flag = -1;
                        ci.BankName = "易宝支付";
                        HostControler.BaseDalControl.Insert(ci);

                        // The response encoding is switched to GB2312 before the payment fields
                        // are filled.
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");


                         p2_Order=transaction_id;
                         // p3_Amt uses the current culture's default number format, not the fixed
                         // two decimals used for Alipay, so 50 becomes "50".
                         p3_Amt=price.ToString();
                         p4_Cur="CNY";
                         p5_Pid=subject;
                         p6_Pcat="在线充值";

                         p7_Pdesc=subject;
                         p8_Url=Global.UrlRoot() +"cz_yibaoCallback.aspx";
                         p9_SAF = "0";
                         // pa_MP repeats the order number alongside p2_Order.
                         pa_MP =transaction_id;
                         pd_FrpId="";
                         pr_NeedResponse = "1";
                         // The hmac is computed over the fields in this order, so all of them must
                         // already hold their final values.
                         hmac = Buy.CreateBuyHmac(p2_Order, p3_Amt, p4_Cur, p5_Pid, p6_Pcat, p7_Pdesc, p8_Url, p9_SAF, pa_MP, pd_FrpId, pr_NeedResponse);
                    }
            }




        }
    }



   




}
