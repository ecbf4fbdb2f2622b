/*
 * Serves the home page and also a small POST endpoint. A POST carrying "icon" stores the value in
 * session and ends the request with "1". On any other first request from a non-crawler, the page
 * fills three public dictionaries with carousel ads and binds announcements to Repeater2. The
 * dictionaries share keys 1..n, one per ad. Announcements are kept in Application["News_index"],
 * shared by every visitor, and are queried again when that entry is missing or holds an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;

/// <summary>
///Index1 的摘要说明
/// </summary>
public class Index1 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    ///HiddenBookCount 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenBookCount;

    /// <summary>
    ///HiddenBookCount2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenBookCount2;

    /// <summary>
    ///HiddenNewsCount 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HiddenNewsCount;

    /// <summary>
    ///AD2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::UserControl_AD AD2;

    /// <summary>
    ///AD4 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::UserControl_AD AD4;

    /// <summary>
    ///AD1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::UserControl_AD AD1;

    /// <summary>
    ///Repeater7 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater7;

    /// <summary>
    ///Repeaterzt 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeaterzt;

    /// <summary>
    ///Repeater8 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater8;

    /// <summary>
    ///Repeater1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    /// <summary>
    ///Repeater2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater2;

    /// <summary>
    ///AD3 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::UserControl_AD AD3;

    /// <summary>
    ///Index1 构造函数。
    /// </summary>
    public Index1()
    {
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Session.Timeout is in minutes, so the session is stretched to 300 minutes. Response.End
        // then stops the page before any list is loaded.
        if (Request.HttpMethod == "POST" && Request["icon"] != null)
        {
            string systemicon = Request["icon"].Trim();
            Session["systemicon"] = systemicon;
            Session.Timeout = 300;
            Response.Write("1");
            Response.End();
        }


        // When this block is skipped the dictionaries stay empty and Repeater2 is left unbound.
        if (!IsPostBack && !Global.IsFromPachong()) //爬虫不加载
        {
            LoadFlashList();
            BindBook();
        }

    }


    /// <summary>
    /// Turns a date into a relative label using only the largest nonzero unit of elapsed time: 1
    /// day 3 hours gives "1天前", and 2 hours 5 minutes gives "2小时前". A zero or future time leaves
    /// every part at or below zero and falls to the last branch. date.ToString() must parse with
    /// DateTime.Parse under the current culture, or the method throws.
    /// </summary>
    protected string GetDateString(object date)
    {
        string ret = "1天前";
        TimeSpan ts = DateTime.Now - DateTime.Parse(date.ToString());

        if (ts.Days > 0)
        {
            ret = string.Format("{0}天前", ts.Days);

        }
        else if (ts.Hours > 0)
        {
            ret = string.Format("{0}小时前", ts.Hours);

        }
        else if (ts.Minutes > 0)
        {
            ret = string.Format("{0}分钟前", ts.Minutes);

        }
        else if (ts.Seconds > 0)
        {
            ret = string.Format("{0}秒钟前", ts.Seconds);

        }
        else
        {
            ret = string.Format("1秒钟", ts.Days);

        }

        return ret;


    }
    /// <summary>
    /// Rebuilds the three dictionaries from the home-page carousel ad list. The ad at list index i
    /// is stored under key i+1 in each dictionary, so the image, link and title for one slide share
    /// a key.
    /// </summary>
    private void LoadFlashList()
    {
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();

        //动态得到图片和链接地址   
        IList<EU_ADInfo> flashs = Global.GetPrefixADList((int)Common.Enums.APOSADType.首页轮播, string.Empty);
        if (flashs != null && flashs.Count > 0)
        {
            for (int i = 0; i < flashs.Count; i++)
            {
                var listid = Convert.ToString(flashs[i].ListID);
                // The encoded ListID is used only if the link below gets rewritten.
                string id = ShareUrl.IDEncryTo(listid);


                images.Add(i + 1, GetUrl(flashs[i].ImagePath));

                //动态得到图片和链接地址   
                string adurl = (flashs[i].Url ?? "").Trim();
                if (adurl.ToLower().Contains(@"http:"))
                {
                    adurl = @"admiddle.aspx?t=" + id;
                }
                imageUrl.Add(i + 1, adurl);
                imageTitle.Add(i + 1, flashs[i].AdName);


            }
        }
    }


    /// <summary>
    /// Joins Global.UrlRoot() and the path as plain text, adding no separator between them.
    /// </summary>
    protected string GetUrl(string url)
    {
        return Global.UrlRoot() + url;
    }


    /// <summary>
    /// The announcement count is parsed from HiddenNewsCount.Value, so that hidden field must hold
    /// an integer. The fetched list is stored application-wide between Lock and UnLock, so later
    /// requests reuse it without a query.
    /// </summary>
    protected void BindBook()
    {
        Global.IsBeginCache(System.DateTime.Now);

        IList<NewsInfo> news = new List<NewsInfo>();
        if (HttpContext.Current.Application["News_index"] == null)
        {
            news = HostControler.BaseDalControl.GetTopListByCondition(new NewsInfo(), int.Parse(HiddenNewsCount.Value), string.Format(" NewsFlag=0 and IsDisplay=0 and NewsType='公告' ", Global.LoginUser.ID), " OrderID,CreateDate desc ");
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application["News_index"] = news;
            HttpContext.Current.Application.UnLock();
        }
        else
        {
            news = HttpContext.Current.Application["News_index"] as IList<NewsInfo>;
            // An empty cached list is treated like a missing one, so it is queried again on each
            // request until some announcement exists.
            if (news.Count == 0)
            {
                news = HostControler.BaseDalControl.GetTopListByCondition(new NewsInfo(), int.Parse(HiddenNewsCount.Value), string.Format(" NewsFlag=0 and IsDisplay=0 and NewsType='公告' ", Global.LoginUser.ID), " OrderID,CreateDate desc ");
                HttpContext.Current.Application.Lock();
                HttpContext.Current.Application["News_index"] = news;
                HttpContext.Current.Application.UnLock();
            }
        }

        Repeater2.DataSource = news;
        Repeater2.DataBind();
    }

    protected string EncryptID(string ID)
    {
        string str = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return str;
    }

    /// <summary>
    /// LoadFlashList replaces all three dictionaries with new instances; they stay empty on
    /// requests where it does not run.
    /// </summary>
    public Dictionary<int, string> images = new Dictionary<int, string>();
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>();
}
