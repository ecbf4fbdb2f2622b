/*
 * Serves the home page. A POST carrying an "icon" field stores that value in session and answers
 * with just "1". On a first, non-postback load for a request that Global.IsFromPachong does not
 * flag, LoadFlashList fills the three public ad dictionaries and BindBook binds Repeater2 to
 * announcement news. That news list is cached application-wide under "News_index". GetDateString,
 * GetUrl and EncryptID are helpers for the page markup.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LogicLayer;
using LogicLayer.Model;
using Common.Text;

using HostControler;
using System.Web.UI.WebControls;
using System.Collections;
using System.Web;
using System.Web.UI;

using System.Web.UI.WebControls.WebParts;

public partial class Index1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 测试图片问题
        if (Request.HttpMethod == "POST")
        {
            if (Request["icon"] != null)
            {

                string ip = Request["icon"].Trim();

                Session["systemicon"] = ip;
                // Session.Timeout is in minutes, so the session that holds the icon value lasts
                // five hours of inactivity.
                Session.Timeout = 300;
                Response.Write("1");
                // Response.End stops the page here, so the client receives only "1" and the rest
                // of Page_Load never runs for this request.
                Response.End();
            }
        }
        #endregion



        #region 站点不需要正文这里就没读取了
        if (!IsPostBack && !Global.IsFromPachong())
        {
            LoadFlashList();

            BindBook();
        }
        #endregion

    }
    /// <summary>
    /// The three dictionaries share keys: key i+1 holds the image, link and title of the i-th ad,
    /// so the markup can read position 1, 2, 3… across all three.
    /// </summary>
    public Dictionary<int, string> images = new Dictionary<int, string>();
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>();



    /// <summary>
    /// 显示
    /// </summary>
    protected string GetDateString(object date)
    {
        //根据时间距离计算显示天,如果是今天显示具体时间
        string str = "1天前";

        // Only the largest non-zero component is shown, not totals: 1 day 5 hours gives "1天前", and
        // 2 hours 30 minutes gives "2小时前". A future date makes every component negative and falls
        // through to the last branch. The date must be parseable by DateTime.Parse, or the call
        // throws.
        TimeSpan ts = DateTime.Now - DateTime.Parse(date.ToString());
        if (ts.Days > 0)
        {
            str = string.Format("{0}天前", ts.Days);
        }
        else if (ts.Hours > 0)
        {
            str = string.Format("{0}小时前", ts.Hours);
        }
        else if (ts.Minutes > 0)
        {
            str = string.Format("{0}分钟前", ts.Minutes);
        }
        else if (ts.Seconds > 0)
        {
            str = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {
            str = string.Format("1秒钟", ts.Days);
        }

        return str;
    }


    private void LoadFlashList()
    {
        // The dictionaries are recreated on each call, so the Add calls below never meet keys left
        // over from an earlier fill.
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();


        //广告类型(1,首页) 首页广告 除start.html
        var adList = Global.GetPrefixADList(1, string.Empty);

        #region   对应
        if (adList != null && adList.Count > 0)
        {
            for (int i = 0; i < adList.Count; i++)
            {


                //分享推广的地址加密
                string _a = System.Convert.ToString(adList[i].ListID);
                string _ashare = Common.Text.ShareUrl.IDEncryTo(_a);



                images.Add(i + 1, GetUrl(adList[i].ImagePath));

                //文件广告
                {
                    string _imageUrl = adList[i].Url.Trim();
                    // The check is case-insensitive because of ToLower. Any URL containing "http:"
                    // is replaced by an admiddle.aspx link carrying the encoded ad ID, while other
                    // URLs are stored unchanged.
                    if (_imageUrl.ToLower().Contains("http:"))
                    {
                        _imageUrl = "admiddle.aspx?t=" + _ashare;
                    }
                    imageUrl.Add(i + 1, _imageUrl);
                }
                imageTitle.Add(i + 1, adList[i].AdName);
            }
        }
        #endregion

    }



    protected string GetUrl(string url)
    {
        return Global.UrlRoot() + url;
    }

    #region 滚动文章
    protected void BindBook()
    {
        Global.IsBeginCache(DateTime.Now);

        IList<NewsInfo> list = new List<NewsInfo>();

        // The first request queries the database and stores the list in Application state. Later
        // requests reuse it, and an empty cached list is re-queried instead of being served.
        // Lock/UnLock guards only the write. HiddenNewsCount.Value must parse as an int, or
        // int.Parse throws.
        if (HttpContext.Current.Application["News_index"] == null)
        {
            list = HostControler.BaseDalControl.GetTopListByCondition<NewsInfo>
                (new NewsInfo(), int.Parse(HiddenNewsCount.Value),
                   //大厅不显示
                   string.Format(" NewsFlag=0 and IsDisplay=0 and NewsType='公告' ", Global.LoginUser.ID),
                 " OrderID,CreateDate desc ");


            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application["News_index"] = list;
            HttpContext.Current.Application.UnLock();
        }
        else
        {
            list = HttpContext.Current.Application["News_index"] as IList<NewsInfo>;
            if (list.Count == 0)
            {
                list = HostControler.BaseDalControl.GetTopListByCondition<NewsInfo>
                  (new NewsInfo(), int.Parse(HiddenNewsCount.Value),
                     //大厅不显示
                   string.Format(" NewsFlag=0 and IsDisplay=0 and NewsType='公告' ", Global.LoginUser.ID),
                   " OrderID,CreateDate desc ");


                HttpContext.Current.Application.Lock();
                HttpContext.Current.Application["News_index"] = list;
                HttpContext.Current.Application.UnLock();
            }
        }


        Repeater2.DataSource = list;
        Repeater2.DataBind();
    }

    //加密
    protected string EncryptID(string ID)
    {
        // The encoded ID is URL-encoded afterwards so that characters produced by Encrypt.Encode
        // survive inside a query string.
        string str = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return str;

    }


    #endregion

}
