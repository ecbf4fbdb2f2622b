/*
 * Starts an Alipay payment, either to buy a user level or to top up points. On the first GET,
 * Page_Load reads t and pt from the request and works out the points to credit (cz) and the money
 * to charge (price). It then inserts a UserScore row with Flag -1, Type 20 and a new
 * transaction_id, and calls Alipay. Alipay builds the request parameters for one of three modes
 * picked by the Aplipay_Type setting and writes the HTML returned by BuildRequest into the
 * response. The transaction_id is sent as out_trade_no, which is how the return handler later
 * finds this pending row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserManage_cz_apliy : System.Web.UI.Page
{
    private string idlist = "-1";
    /// <summary>
    /// Parsed when the page object is created, so the Recharege_Min setting must exist and be
    /// numeric for the page to load at all.
    /// </summary>
    protected double Recharege_Min = double.Parse(System.Configuration.ConfigurationManager.AppSettings["Recharege_Min"].ToString().ToLower());
    /// <summary>
    /// Subject for a level purchase; the top-up branch replaces it, and Alipay sends it as the
    /// order subject.
    /// </summary>
    string subject = "在线升级用户级别-" +Global.WebSite_Name();
    protected double totalprice;
    protected int score;
    string transaction_id;
    protected int total;


    protected void Page_Load(object sender, EventArgs e)
    {
        // Guests are sent to the login page; Response.Redirect ends the response, so nothing below
        // runs for them.
        if (Global.LoginUser.IsGuest)
        {
            Response.Redirect("../login.aspx");
            return;
        }
        // With Aplipay_Enable set to 0, the user is sent to the other payment page instead; the
        // key must be present for this check.
        if (System.Configuration.ConfigurationManager.AppSettings["Aplipay_Enable"].ToString().ToLower() == "0")
        {
            Response.Redirect("Recharge_caifutong.aspx");
        }
        if (!IsPostBack)
        {
            // A 19-character order number: the 14-digit local timestamp followed by the first 5
            // hex characters of a new GUID. It is made on every first load, so a refresh starts a
            // new order.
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
                    // Both values are parsed in one try. If pt is not an integer, type and
                    // cz_price both stay 0; if only t fails, type keeps its value and cz_price is
                    // 0.
                    type = int.Parse(Request["pt"].ToString());
                    cz_price = double.Parse(Request["t"].ToString());
                }
                catch
                {
                }

                // Type 0 is a level purchase, where t is a level ID, not an amount.
                if (type == 0)
                {
                    try
                    {
                        // t must parse as an integer here; a value like 12.5 throws, is swallowed,
                        // and leaves price at 0, so the page stops below.
                        int cid = int.Parse(Request["t"].ToString());
                        LogicLayer.Model.UsersLevelInfo u =
                            HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersLevelInfo>(cid);
                        if (u != null)
                        {
                            userlevelid = cid;
                            cz = u.Score;
                            // The money price is the level's points divided by the site's point
                            // rate; for example, 500 points at a rate of 10 costs 50.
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
                    // Any other pt is a top-up, where t is the amount of money; the default credit
                    // is amount times rate, so 100 at rate 10 gives 1000 points.
                    cz = cz_price*Global.WebSite_ScoreRate();


                    string Chongzhiset = System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"] == null
                                             ? ""
                                             : System.Configuration.ConfigurationManager.AppSettings["Chongzhiset"];
                    // Chongzhiset holds comma-separated amount-points pairs that override the
                    // credit for exact amounts, so "100-1200,200-2500" turns a top-up of 100 into
                    // 1200 points. An empty or missing setting yields one empty entry, which fails
                    // the length check and is skipped.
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


                    // A top-up below the minimum alerts and stops before price is set, so no row
                    // is inserted; level purchases are not held to this minimum.
                    if (cz_price < Recharege_Min)
                    {
                        Common.Text.Tools.Alert("充值金额最低不能小于" + Recharege_Min + "元");
                        return;
                    }


                    price = cz_price;
                }
            }

            // Price 0 covers a missing or unparsable t or pt, an unknown level ID and a top-up of
            // 0; nothing is stored or sent.
            if (price == 0)
            {
                return;
            }

            IList<LogicLayer.Model.UserScoreInfo> usi = new List<LogicLayer.Model.UserScoreInfo>();
            // Looks for a pending row that already carries the transaction_id made above; the row
            // and the payment request are only created when none is found.
            usi = HostControler.BaseDalControl.GetTopListByCondition(new LogicLayer.Model.UserScoreInfo(), "UserScore",
                                                                     1,
                                                                     string.Format(" Flag=-1 and   transaction_id='{0}'",
                                                                                   transaction_id));
            if (usi.Count == 0)
            {
                    {
                        LogicLayer.Model.UserScoreInfo ci = new LogicLayer.Model.UserScoreInfo();
                        ci.UserID = Global.LoginUser.ID;
                        // RelID holds the bought level ID, or 0 for a top-up; the return handler
                        // grants the level only when it is positive.
                        ci.RelID = userlevelid == 0 ? 0 : userlevelid;
                        ci.Score = cz;
                        ci.CreateTime = DateTime.Now;
                        ci.Type = 20;
                        ci.transaction_id = transaction_id;
                        // Flag -1 marks the row as unpaid; the return handler only matches rows in
                        // this state and then sets them to 0.
                        ci.Flag = -1;
                        ci.BankName = "支付宝";
                        HostControler.BaseDalControl.Insert(ci);
                        // The pending row is inserted before the payment request is written, so
                        // every started payment leaves a row even if the user never pays.
                        Alipay(price, transaction_id);
                    }
            }

        }
    }

    protected void Alipay(double totalprice, string transaction_id)
    {



        // A missing Aplipay_Type falls back to mode 0. The three mode checks are separate ifs, so
        // any value other than 0, 1 or 2 writes nothing to the response.
        string buy_type = System.Configuration.ConfigurationManager.AppSettings["Aplipay_Type"] == null
                           ? "0"
                           : System.Configuration.ConfigurationManager.AppSettings["Aplipay_Type"].Trim();



        if (buy_type == "0")
        {


            /**请求参数说明


            序号	参数名	非空	描述
            1	service	Y	接口类型，通过service定义不同的接口。
            2	partner	Y	合作者身份ID，支付宝提供。
            3	_input_charset	Y	请求参数编码类型，参数camera_info,body,receive_address中不能使用“|”和回车字符。请检查以上几个参数的值中是否存在“|”和回车字符，如果存在请统一转换成其他的非法字符。
            4	notify_url	N	支付宝通知卖家付款成功的后台异步通知URL，不允许加？id=123这类自定义参数。
            5	return_url	N	支付宝通知该笔交易付款成功的页面同步通知URL，该URL必须可以访问（不允许加？id=123这类自定义参数，交易过程中买家点击“返回商家”的时候会同步通知到这个页面）。
            6	seller_email	Y	卖家支付宝账号（邮箱或手机号码格式）。
            7	out_trade_no	Y   商户网站交易号，商户系统内部的定单号，目前支持数字和字母。
            8	subject	Y	商品名称，该参数最长128个汉字。
            9	price	Y	交易单价总额（总价，该总额为当面付时一次性支付的总额）。该参数与count不可同时使用；并且值必须匹配，具体值可参照picks表单值匹配规则表（点击查看）
            10	quantity	N	购买数量，必须为大于0的整数；该参数与price不可同时使用；具体值可参照picks表单值匹配规则表（点击查看）
            11	payment_type	Y	支付类型，不能为空；当使用group_buy接口时，该参数必须为4；可选值1（商品付费）、4（拍卖）；【支付宝提示：如果该值为空，或除了以上两个值以外的其它任何值，支付宝会把payment_type设置为缺省值1】
            12	body	N	商品描述，该参数可选。
            13	show_url	N	收银台页面上，商品展示的超链接；支付宝会对该链接参考商品图片进行展示（目前图片会展示为80×80px像素）；成交状态通知被触发后可以同步发送，也可以异步服务器端发送，具体值可参照picks表单值匹配规则表（点击查看）
            14	logistics_fee	Y	物流费用，即运费。具体值可参照picks表单值匹配规则表（点击查看）
            15	logistics_type	Y	物流类型，必填，值为EXPRESS（快递）、POST（平邮）、EMS（EMS）之一。
            16	logistics_payment	Y	物流支付方式，必填，SELLER_PAY（卖家承付运费）、BUYER_PAY（买家承付运费）之一。
            17	receive_name	Y	收货人姓名，如：张三。
            18	receive_address	Y	收货人地址，如：XX省XXX市XXX区XXX路XXX小区XXX栋XXX单元XXX号。
            19	receive_zip	Y	收货人邮编，如：123456。
            20	receive_phone	Y	收货人电话号码，如：0571-88158090。
            21	receive_mobile	Y	收货人手机号码，如：13312341234。
           */



            string body = "";
            // "F2" with the invariant culture formats with two decimals and no group separators,
            // so 1234.5 becomes "1234.50".
            string price = totalprice.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            // Mode 0 uses the Config2 settings and Submit2 with the trade_create_by_buyer service,
            // sending the amount as price with quantity 1 and no shipping cost.
            string payment_type = "1";
            string v_url = Com.Alipay.Config2.Notify_url;//服务器异步通知页面路径
            string o_url = Com.Alipay.Config2.Return_url;//页面跳转同步通知页面路径


            string email = Com.Alipay.Config2.Seller_email;
            string out_trade_no = transaction_id;
            string total_fee = price;
            string quantity = "1";
            string logistics_fee = "0.00";
            string logistics_type = "EXPRESS";
            string logistics_payment = "SELLER_PAY";
            string show_url = Global.UrlRoot() + "UserManage/Recharge.aspx";

            // Receiver fields are filled from the user name and site name, with a fixed postcode
            // and an empty phone; a user with no mobile gets a fixed number.
            string receive_name = Global.LoginUser.UserName;
            string receive_address = Global.WebSite_Name();
            string receive_zip = "100001";
            string receive_phone = "";
            string receive_mobile = Global.LoginUser.Mobile == string.Empty ? "13800138000" : Global.LoginUser.Mobile;


            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>
												{			
												{"partner", Com.Alipay.Config2.Partner},
												{"_input_charset", Com.Alipay.Config2.Input_charset.ToLower()},
												{"service", "trade_create_by_buyer"},
  												{"payment_type", payment_type},
												{"notify_url", v_url},
        										{"return_url", o_url},
        										{"seller_email", email},
        										{"out_trade_no", out_trade_no},
        										{"subject", subject},
        										{"price", total_fee},
        										{"quantity", quantity},
        										{"logistics_fee",logistics_fee},
        										{"logistics_type", logistics_type},
        										{"logistics_payment", logistics_payment},
    											{"body", body},
    										    {"show_url", show_url},
												{"receive_name", receive_name},
												{"receive_address", receive_address},
												{"receive_zip", receive_zip},
												{"receive_phone", receive_phone},
												{"receive_mobile", receive_mobile}
										};


            // The HTML from BuildRequest is written straight into the page output.
            string sHtmlText = Com.Alipay.Submit2.BuildRequest(sParaTemp, "get", "确认");

            Response.Write(sHtmlText);
        }



        // Mode 1 uses the Config settings and the create_direct_pay_by_user service, which takes
        // total_fee instead of price and quantity and has no shipping or receiver fields.
        if (buy_type == "1")
        {

            /************************************************************/

            //请求参数
            string payment_type = "1";
            //必填，不能修改

            string notify_url = "http://www.xxx.com/create_direct_pay_by_user-CSHARP-UTF-8/notify_url.aspx";
            //服务器异步通知页面路径
            string return_url = "http://www.xxx.com/create_direct_pay_by_user-CSHARP-UTF-8/return_url.aspx";

            // The literal URLs above are replaced at once by the site's own UserManage return and
            // notify pages.
            return_url = Global.UrlRoot() + "UserManage/return_url.aspx";
            notify_url = Global.UrlRoot() + "UserManage/notify_url.aspx";

            //需http://格式的完整路径，不能加?id=123这类自定义参数

            string out_trade_no = transaction_id;
            //商户网站唯一订单号


            string total_fee = totalprice.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            //必填

            string seller_email = Com.Alipay.Config.Seller_email;
            //必填

            string body = "在线充值";
            //商品描述，可以为空


            string show_url = Global.UrlRoot() + "UserManage/Recharge.aspx";
            //商品相关网站，如商品的少数网址，可以为空


            string anti_phishing_key = "";
            //防钓鱼时间戳，需要使用时间戳加密方法，请参考文档操作

            string exter_invoke_ip = Common.Web.IP.GetIPAddress();
            //客户端的IP地址


            /************************************************************/

            //构造请求函数
            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>
												{
												   {"partner", Com.Alipay.Config.Partner},
                                                  {"_input_charset", Com.Alipay.Config.Input_charset.ToLower()},
												{"service", "create_direct_pay_by_user"},
												{"payment_type", payment_type},
												{"notify_url", notify_url},
        										{"return_url", return_url},
        										{"seller_email", seller_email},
        										{"out_trade_no", out_trade_no},
        										{"subject", subject},
        										{"total_fee", total_fee},
    											{"body", body},
    										    {"show_url", show_url},
												{"anti_phishing_key", anti_phishing_key},
												{"exter_invoke_ip", exter_invoke_ip}
										};

            // Built with Submit, not Submit2, to match the Config settings used in this mode.
            string sHtmlText = Com.Alipay.Submit.BuildRequest(sParaTemp, "get", "确认");
            Response.Write(sHtmlText);
        }


        // Mode 2 uses create_partner_trade_by_buyer with the Config settings, return and notify
        // pages under UserManage/danbao, and price with quantity 1 as in mode 0.
        if (buy_type == "2")
        {

            /************************************************************/

            //请求参数
            string payment_type = "1";
            //必填，不能修改

            string notify_url = "http://www.xxx.com/create_direct_pay_by_user-CSHARP-UTF-8/notify_url.aspx";
            //服务器异步通知页面路径
            string return_url = "http://www.xxx.com/create_direct_pay_by_user-CSHARP-UTF-8/return_url.aspx";

            return_url = Global.UrlRoot() + "UserManage/danbao/return_url.aspx";
            notify_url = Global.UrlRoot() + "UserManage/danbao/notify_url.aspx";

            //需http://格式的完整路径，不能加?id=123这类自定义参数

            string out_trade_no = transaction_id;
            //商户网站唯一订单号


            string total_fee = totalprice.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            //必填

            string seller_email = Com.Alipay.Config.Seller_email;
            //必填

            string body = "在线充值";
            //商品描述，可以为空


            string show_url = Global.UrlRoot() + "UserManage/Recharge.aspx";
            //商品相关网站，如商品的少数网址，可以为空


            string exter_invoke_ip = Common.Web.IP.GetIPAddress();
            //客户端的IP地址




            //必填
            string quantity = "1";//购买数量，必须是大于0的整数
            string logistics_fee = "0.00";//物流费用，即运费
            string logistics_type = "EXPRESS";//物流类型，三个值可选：EXPRESS（快递）、POST（平邮）、EMS（EMS）
            string logistics_payment = "SELLER_PAY";//物流支付方式，两个值可选：SELLER_PAY（卖家承担运费）、BUYER_PAY（买家承担运费）
            string receive_name = Global.LoginUser.UserName;//收货人姓名，如：张三
            // Receiver address, postcode and phone numbers are fixed literals in this mode; only
            // the name comes from the user.
            string receive_address = "北京市朝阳区建国路1号";//收货人地址，如：XX省XXX市XXX区XXX路XXX小区XXX栋XXX单元XXX号
            string receive_zip = "100010";//收货人邮编，如：123456
            string receive_phone = "0571-88158090";//收货人电话号码，如：0571-88158090
            string receive_mobile = "13312341234";//收货人手机号码，如：13312341234




            /************************************************************/

            //构造请求函数

            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>
												{  //以下四个参数不为空，必填
												   {"partner", Com.Alipay.Config.Partner},
                                                  {"_input_charset", Com.Alipay.Config.Input_charset.ToLower()},
												{"service", "create_partner_trade_by_buyer"},
  												{"payment_type", payment_type},
												{"notify_url", notify_url},
        										{"return_url", return_url},
        										{"seller_email", seller_email},
        										{"out_trade_no", out_trade_no},
        										{"subject", subject},
        										{"price", total_fee},
												{"quantity",quantity},
        										{"logistics_fee",logistics_fee},
        										{"logistics_type", logistics_type},
        										{"logistics_payment",logistics_payment},
    											{"body", body},
    										    {"show_url", show_url},
												{"receive_name",receive_name},
												{"receive_address",receive_address},
												{"receive_zip",receive_zip},
												{"receive_phone",receive_phone},
												{"receive_mobile",receive_mobile}
										};

            string sHtmlText = Com.Alipay.Submit.BuildRequest(sParaTemp, "get", "确认");
            Response.Write(sHtmlText);
        }

    }
}
