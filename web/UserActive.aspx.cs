/*
 * Shows a paged list of user score records from the UserScore_AllView view, filtered by score
 * types listed in configuration. It also supplies helpers that label each record's type, classify
 * it as paid or obtained, and show its age in relative terms. The page number comes from the query
 * string. LoadNews runs on the first load and again when the pager changes, and it does nothing
 * unless the Index_IsUserActive setting is "1".
 */
using System;
using System.Web;
using System.Web.UI;
using LogicLayer.BLL;
using LogicLayer.Model.Enum;
public partial class UserActive : System.Web.UI.Page
{

    protected string _userinfo = string.Empty;
    protected int page = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        
        // A non-numeric page value makes int.Parse throw, since there is no catch here. The value
        // is HTML-encoded before parsing.
        if (Request["page"] != null)
        {
            page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
        }
        if (!IsPostBack)
        {
            LoadNews();

            
        }
    }
    /// <summary>
    /// Maps a score type value to a display label by comparing its string form with each
    /// UserScoreType member's integer value. For example, a value equal to (int)UserScoreType.Login
    /// gives "登录", and any value not listed gives "其他".
    /// </summary>
    public string GetType(object type)
    {
        string ctype;
        if (type.ToString() == ((int)UserScoreType.Reg).ToString())
        {
            ctype = "注册";
        }
        else if (type.ToString() == ((int)UserScoreType.Mark).ToString())
        {
            ctype = "给资源评分";
        }
        else if (type.ToString() == ((int)UserScoreType.ViewResource).ToString())
        {
            ctype = "浏览资源";
        }
        else if (type.ToString() == ((int)UserScoreType.ResourceDownload).ToString())
        {
            ctype = "资源被全文下载";
        }
        else if (type.ToString() == ((int)UserScoreType.ResourceViewAll).ToString())
        {
            ctype = "资源被全文阅读";
        }
        else if (type.ToString() == ((int)UserScoreType.ViewAll).ToString())
        {
            ctype = "全文阅读退费";
        }
        else if (type.ToString() == ((int)UserScoreType.DownResource).ToString())
        {
            ctype = "下载资源";
        }
        else if (type.ToString() == ((int)UserScoreType.Login).ToString())
        {
            ctype = "登录";
        }
        else if (type.ToString() == ((int)UserScoreType.BuyDownload).ToString())
        {
            ctype = "全文下载付出退费";
        }
        else if (type.ToString() == ((int)UserScoreType.BuyViewAll).ToString())
        {
            ctype = "全文阅读获取退费";
        }
        else if (type.ToString() == ((int)UserScoreType.BuyResourceDownload).ToString())
        {
            ctype = "全文下载获取退费";
        }
        else if (type.ToString() == ((int)UserScoreType.ResourceBuyViewAll).ToString())
        {
            ctype = "购买全文阅读";
        }
        else if (type.ToString() == ((int)UserScoreType.RegTG).ToString())
        {
            ctype = "注册推广";
        }
        else if (type.ToString() == ((int)UserScoreType.PageTG).ToString())
        {
            ctype = "页面推广";
        }
        else if (type.ToString() == ((int)UserScoreType.WorkUp).ToString())
        {
            ctype = "上班打卡";
        }
        else if (type.ToString() == ((int)UserScoreType.WorkDown).ToString())
        {
            ctype = "下班打卡";
        }
        else if (type.ToString() == ((int)UserScoreType.UserLevelUp).ToString())
        {
            ctype = "升级用户级别";
        }
        else if (type.ToString() == ((int)UserScoreType.FlexpaperUpload).ToString())
        {
            ctype = "上传资源";
        }
        else if (type.ToString() == ((int)UserScoreType.SpecialSubjectCreate).ToString())
        {
            ctype = "创建专题";
        }
        else if (type.ToString() == ((int)UserScoreType.FlexpaperDeleteFeeBack).ToString())
        {
            ctype = "删除资源退还赠送积分";
        }
        else if (type.ToString() == ((int)UserScoreType.SpecialSubjectDeleteFeeBack).ToString())
        {
            ctype = "删除专题退还赠送积分";
        }
        else if (type.ToString() == ((int)UserScoreType.GetFinence).ToString())
        {
            ctype = "提现";
        }
        else if (type.ToString() == ((int)UserScoreType.SetMoney).ToString())
        {
            ctype = "充值";
        }

        else
        {
            ctype = "其他";
        }
        return ctype;

    }

    /// <summary>
    /// Labels a record as "支付" for the listed types and the raw value "32", and as "获取" for all
    /// other values. The comparison is by string form, as in GetType.
    /// </summary>
    public string GetTypeName(object type)
    {
        string ctype;

        if (type.ToString() == ((int)UserScoreType.ViewAll).ToString() ||
            type.ToString() == ((int)UserScoreType.UserLevelUp).ToString() ||
            type.ToString() == ((int)UserScoreType.Login).ToString() ||
            type.ToString() == ((int)UserScoreType.ResourceBuyViewAll).ToString() ||
            type.ToString() == ((int)UserScoreType.FlexpaperDeleteFeeBack).ToString() ||
            type.ToString() == "32" ||
             type.ToString() == ((int)UserScoreType.SpecialSubjectDeleteFeeBack).ToString())
        {
            ctype = "支付";
        }
        else
        {
            ctype = "获取";
        }
        return ctype;

    }

    public void LoadNews()
    {
        if (System.Configuration.ConfigurationManager.AppSettings["Index_IsUserActive"] == "1")
        {
            string OrderString = "ID DESC";
            string tempType = System.Configuration.ConfigurationManager.AppSettings["useractive_showtype"];
            // Example: a setting of ",1,2,5," becomes "1,2,5", which gives the condition " where
            // type in (1,2,5)".
            string temp = tempType.TrimStart(',').TrimEnd(',');   //去除前后的逗号
            string SearchString = string.Format(" where type in ({0})", temp);
            int totalCount = 0;
            // The start index is 1-based, so page 3 with a page size of 10 starts at row 21. The
            // row window comes from the page field read from the query string, not from the
            // pager's own index.
            System.Data.DataTable dt = LogicLayer.BLL.Message.GetTableInfo(SearchString, "UserScore_AllView", OrderString, (page - 1) * AspNetPager1.PageSize + 1, AspNetPager1.PageSize, ref totalCount);
            AspNetPager1.RecordCount = totalCount;
            Repeater2.DataSource = dt;
            Repeater2.DataBind();
        }
    }
    /// <summary>
    /// Turns a timestamp into a relative label, checking whole days first and then the hours,
    /// minutes and seconds parts of the span. For example, 2 hours 30 minutes ago gives "2小时前", and
    /// 1 day 5 hours ago gives "1天前".
    /// </summary>
    protected string GetDateString(object date)
    {
        // This start value is always replaced by one of the branches below.
        string dateString = "1天前";
        TimeSpan ts = DateTime.Now - DateTime.Parse(date.ToString());
        if (ts.Days > 0)
        {
            dateString = string.Format("{0}天前", ts.Days);
        }
        else if (ts.Hours > 0)
        {
            dateString = string.Format("{0}小时前", ts.Hours);
        }
        else if (ts.Minutes > 0)
        {
            dateString = string.Format("{0}分钟前", ts.Minutes);
        }
        else if (ts.Seconds > 0)
        {
            dateString = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {
            // Reached for spans under one second and for future timestamps, whose parts are not
            // positive. The format string has no placeholder, so ts.Days is ignored.
            dateString = string.Format("1秒钟", ts.Days);
        }
        return dateString;
    }


    /// <summary>
    /// 再次请求分页控件触发
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }
    /// <summary>
    /// Same encoding as in Search: Encrypt.Encode followed by URL encoding.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string newID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return newID;
    }
}
