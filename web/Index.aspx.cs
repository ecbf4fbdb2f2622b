/*
 * Handles two kinds of request. A POST carrying "icon" stores that value in the session, writes
 * "1" and ends the response. Otherwise, on the first load, the page fills three slideshow
 * dictionaries from the ad list and binds up to seven user rows cached in Application state.
 * Global.IsFromPachong() decides whether the slideshow is loaded and which control, RepeaterDoc or
 * DataList1, receives the rows. The other members are helpers that turn data values into display
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Text;
using System.Data;

public partial class Index : System.Web.UI.Page
{
    /// <summary>
    /// 实现图片缓轮换
    /// </summary>
    public Dictionary<int, string> images = new Dictionary<int, string>();
    /// <summary>
    /// All three dictionaries share the same keys, the 1-based position of each ad in the list, so
    /// a key finds the image, link and title of one ad.
    /// </summary>
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>(); 
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.End stops the request here, so a POST with "icon" never reaches the slideshow
        // or book binding below.
        if (Request.HttpMethod == "POST" && Request["icon"] != null)
        {
            string icon = Request["icon"].Trim();
            Session["systemicon"] = icon; //记住图标状态
            // Timeout applies to the whole session, not just this value.
            Session.Timeout = 300; //设置Session的过期时间，单位是"分钟"
            Response.Write("1");
            Response.End();
        }
        if (!IsPostBack)
        {
            //绑定幻灯图片
            if (!Global.IsFromPachong())
            {
                LoadFlashList();
            }

            BindBook();
        }
    }

    /// <summary>
    /// 获取描述,比如多少秒前，多少分钟前，多少小时.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    protected string GetDateString(object date)
    {
        string result = "1天前";
        // The value is parsed from its string form, and the largest non-zero component picks the
        // unit; e.g. 2 days 5 hours gives "2天前" and 90 minutes gives Hours=1, so "1小时前".
        TimeSpan Timespan = DateTime.Now - DateTime.Parse(date.ToString());
        if (Timespan.Days > 0)
            result = string.Format("{0}天前", Timespan.Days);
        else if (Timespan.Hours > 0)
            result = string.Format("{0}小时前", Timespan.Hours);
        else if (Timespan.Minutes > 0)
            result = string.Format("{0}分钟前", Timespan.Minutes);
        else if (Timespan.Seconds > 0)
            result = string.Format("{0}秒钟前", Timespan.Seconds);
        else
            result = string.Format("1秒钟", Timespan.Days);
        return result;
    }

    #region 加载主页的flaplayer list
    private void LoadFlashList()
    {
        // Fresh dictionaries are needed because Dictionary.Add throws on a key that is already
        // present, which a second load into the old ones would hit.
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();
        IList<EU_ADInfo> list = Global.GetPrefixADList(1,string.Empty);
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {

                string adid = Convert.ToString(list[i].ListID);
                string adidHex = Common.Text.ShareUrl.IDEncryTo(adid);
                images.Add(i + 1, GetUrl(list[i].ImagePath));
                string url = (list[i].Url ?? "").Trim();
                // The check is case-insensitive. A link containing "http:" is replaced by an
                // admiddle.aspx link carrying the encoded ad ID; any other value, including one
                // with "https:", is kept as it is.
                if (url.ToLower().Contains("http:"))
                {
                    url = "admiddle.aspx?t=" + adidHex;
                }
                imageUrl.Add(i + 1, url);
                imageTitle.Add(i + 1, list[i].AdName);
            }
        }
    }
    #endregion

    #region
    protected string GetUrl(string url)
    {
        // Plain concatenation, so the stored path must fit directly after the root with no
        // separator added.
        return Global.UrlRoot() + url;
    }
    #endregion






    protected void rpSubMenu_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Only data rows carry a BookCategoryInfo in DataItem, so headers, footers and separators
        // are skipped.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;

        BookCategoryInfo item = e.Item.DataItem as BookCategoryInfo;

        IList<BookCategoryInfo> categoryList = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> subSubList = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo bookCategoryInfo in categoryList)
        {
            // A child is a category whose code starts with the parent's code and is exactly five
            // characters longer; e.g. parent "00010" matches "0001000002" but not
            // "000100000200003".
            if (bookCategoryInfo.NodeCode.Length == item.NodeCode.Length + 5 && bookCategoryInfo.NodeCode.IndexOf(item.NodeCode) == 0)
            {
                subSubList.Add(bookCategoryInfo);
            }
        }

        // If the item template has no rpThirdMenu, the filtered list is built and then dropped.
        Repeater thirdMenu = (e.Item.FindControl("rpThirdMenu") as Repeater);

        if (thirdMenu != null)
        {
            thirdMenu.DataSource = subSubList;
            thirdMenu.DataBind();
        }
    }

    protected string EncryptID(object ID)
    {
        // ID.ToString() throws when ID is null; the encoded result is URL-encoded so it can sit in
        // a query string.
        string encryStr = HttpUtility.UrlEncode(Encrypt.Encode(ID.ToString()));
        return encryStr;
    }





    #region 绑定最新图书

    protected void BindBook()
    {
        // The query reruns when Global.IsBeginCache reports true for the current time or nothing
        // has been cached yet; otherwise the shared table is reused.
        bool beginTime = Global.IsBeginCache(DateTime.Now);
        DataTable dt = new DataTable();
        if (beginTime || HttpContext.Current.Application["UserTop_index"] == null)
        {

            string strSql = string.Format("select top 7 * from Users where  Flag=0 and Fax = '1' order by updatedate desc");
            dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(strSql));
            // The lock keeps concurrent requests from writing the shared entry at the same time.
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application["UserTop_index"] = dt;
            HttpContext.Current.Application.UnLock();
        }
        else
        {
            dt = HttpContext.Current.Application["UserTop_index"] as DataTable;
            // An empty cached table is treated like a missing one, so an empty result is queried
            // again on every request.
            if (dt.Rows.Count == 0)
            {

                string strSql = string.Format("select top 7 * from Users where  Flag=0 and Fax = '1' order by updatedate desc");
                dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(strSql));
                HttpContext.Current.Application.Lock();
                HttpContext.Current.Application["UserTop_index"] = dt;
                HttpContext.Current.Application.UnLock();
            }
        }
        // Same test as in Page_Load, so the control that gets the rows matches whether the
        // slideshow was loaded.
        if (!Global.IsFromPachong())
        {
            RepeaterDoc.DataSource = dt;
            RepeaterDoc.DataBind();
        }
        else
        {
            DataList1.DataSource = dt;
            DataList1.DataBind();
        }
        
    }

    /// <summary>
    /// String overload; which EncryptID runs depends on the static type of the argument.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string encryStr = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return encryStr;
    }

    #endregion 
}
