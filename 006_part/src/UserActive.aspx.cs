/*
 * Shows a paged feed of user score records from UserScore_AllView when the Index_IsUserActive app
 * setting is "1". The feed is limited to the type codes listed in useractive_showtype. The markup
 * helpers turn each record into text: GetType gives the action label, GetTypeName says whether
 * points were paid or gained, and GetDateString gives a relative time.
 */
using System;
using System.Web;
using System.Web.Profile;
using Common.Text;
using HostControler;
using System.Configuration;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class UserActive : System.Web.UI.Page
{
    #region Models
    protected string _userinfo = string.Empty;
    protected int page = 1;
    #endregion
    #region Profile and ApplicationInstance Properties

    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        // There is no catch here, so a non-numeric page value makes int.Parse throw.
        if (Request["page"] != null)

            page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));

        if (!IsPostBack)
            LoadNews();
    }

    /// <summary>
    /// Compares the value's string form with each UserScoreType value's integer string, so a boxed
    /// int or a numeric string both match. Any code that matches none of the listed types,
    /// OnlinePay included, goes to the final test: OnlinePay gives "充值" and anything else gives
    /// "其他".
    /// </summary>
    public string GetType(object type)
    {
        string sttype;
        if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Reg).ToString())
            sttype = "注册";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Score).ToString())
            sttype = "给资源评分";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_View).ToString())
            sttype = "浏览资源";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Payment_download).ToString())
            sttype = "资源被全文下载";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Payment_read).ToString())
            sttype = "资源被全文阅读";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Down).ToString())
            sttype = "下载资源";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Login).ToString())
            sttype = "登录";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Read_Back).ToString())
            sttype = "全文阅读退费";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Payment_Download_Back).ToString())
            sttype = "全文下载付出退费";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Read_Back).ToString())
            sttype = "全文阅读获取退费";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Download_Back).ToString())
            sttype = "全文下载获取退费";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Payment_Read).ToString())
            sttype = "购买全文阅读";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Reg_Tuiguang).ToString())
            sttype = "注册推广";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Score_Page_Tuiguang).ToString())
            sttype = "页面推广";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Attendance_Up_Card).ToString())
            sttype = "上班打卡";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Attendance_Off_Card).ToString())
            sttype = "下班打卡";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Level_Upgrade).ToString())
            sttype = "升级用户级别";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Up_Resource).ToString())
            sttype = "上传资源";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Delete_GiveScore_Resource_Back).ToString())
            sttype = "删除资源退还赠送积分";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Up_Subject).ToString())
            sttype = "创建专题";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Delete_GiveScore_Subject_Back).ToString())
            sttype = "删除专题退还赠送积分";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Read_Doc).ToString())
            sttype = "浏览文档";
        else if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Withdrawals).ToString())
            sttype = "提现";
        else
            sttype = type.ToString() == ((int)UserScoreInfo.UserScoreType.OnlinePay).ToString() ? "充值" : "其他";
        return sttype;
    }

    /// <summary>
    /// Types in the list are labelled "支付" (paid). Every other type, including unknown codes, is
    /// "获取" (gained).
    /// </summary>
    public string GetTypeName(object type)
    {
        string typename;
        if (type.ToString() == ((int)UserScoreInfo.UserScoreType.Down).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Level_Upgrade).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Read_Back).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Payment_Read).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Delete_GiveScore_Resource_Back).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Payment_Download).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Level_Upgrade).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Delete_GiveScore_Subject_Back).ToString() ||
            type.ToString() == ((int)UserScoreInfo.UserScoreType.Level_Upgrade).ToString())
            typename = "支付";
        else
            typename = "获取";
        return typename;
    }

    public void LoadNews()
    {

        // When the setting is not "1", nothing is bound and the pager keeps its default record
        // count.
        if (ConfigurationManager.AppSettings["Index_IsUserActive"] == "1")
        {
            string strOrderBy = "ID DESC";
            string showTypes = ConfigurationManager.AppSettings["useractive_showtype"];
            // Outer commas are removed so the list fits the IN clause. For example, ",1,5,"
            // becomes "1,5" and gives " where type in (1,5)".
            showTypes = showTypes.TrimStart(',').TrimEnd(',');

            string strWhere = string.Format(" where type in ({0})", showTypes);

            int records = 0;
            // The start row is (page - 1) * PageSize + 1. Results are newest first by ID.
            System.Data.DataTable dt = LogicLayer.BLL.Message.GetTableInfo(strWhere, "UserScore_AllView", strOrderBy, (page - 1) * AspNetPager1.PageSize + 1, AspNetPager1.PageSize, out records);
            AspNetPager1.RecordCount = records;
            Repeater2.DataSource = dt;
            Repeater2.DataBind();
        }
    }


    /// <summary>
    /// Reports only the largest nonzero unit of the elapsed time. For example, 1 day 3 hours gives
    /// "1天前", 2 hours 40 minutes gives "2小时前" and 45 seconds gives "45秒钟前". A zero or future time
    /// falls through to "1秒钟".
    /// </summary>
    protected string GetDateString(object date)
    {
        string datestr = "1天前";
        TimeSpan ts = DateTime.Now - DateTime.Parse(date.ToString());

        if (ts.Days > 0)
        {
            datestr = string.Format("{0}天前", ts.Days);
        }
        else if (ts.Hours > 0)
        {
            datestr = string.Format("{0}小时前", ts.Hours);
        }
        else if (ts.Minutes > 0)
        {
            datestr = string.Format("{0}分钟前", ts.Minutes);
        }
        else if (ts.Seconds > 0)
        {
            datestr = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {
            datestr = string.Format("1秒钟", ts.Days);
        }
        return datestr;
    }


    /// <summary>
    /// Reloads the feed for the current page field.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }

    /// <summary>
    /// Encodes the ID, then URL-encodes it for safe use in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string str = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str;
    }
}
