/*
 * The site's application class, whose static helpers every page calls. Settings are read through
 * ConfigurationManager with typed defaults (empty string, 0, false), so they work without a
 * request. The logged-in user lives in Session, and guests get a fresh empty UsersInfo. Shared
 * lookup data (categories, levels, ads, barred IPs, black words) is loaded into Application state
 * on first use under fixed keys and reloaded only after some code removes the key, as LegalIPAdd
 * does. Most other helpers go through HttpContext.Current and need a live request.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using HostControler;
using LogicLayer.Model;
using Common.Text;

/// <summary>
/// 站点类（Global.asax）：登录用户、站点设置（web.config 的 appSettings，由 SiteConfig 等页面通过
/// ConfigurationOperator 修改）和各页共用的缓存数据（Application 中，键名与各管理页清除的一致）。
/// </summary>
public class Global : HttpApplication
{
    /// <summary>
    /// 无权限时转向的页面（相对站点根），PermValidator 会改成用户的第一个菜单
    /// </summary>
    public static string DefaultUrl = "index.aspx";

    /// <summary>
    /// Null outside a request; only UrlRoot and the LoginUser getter check for that, and the other
    /// members use it directly.
    /// </summary>
    private static HttpContext Context_ { get { return HttpContext.Current; } }

    #region 站点设置

    private static string Setting(string name)
    {
        // A missing key becomes an empty string, so callers never get null.
        return ConfigurationManager.AppSettings[name] ?? string.Empty;
    }

    private static int SettingInt(string name)
    {
        int value;
        // A failed parse leaves 0, so a missing, empty or non-numeric value such as "abc" reads as
        // 0.
        int.TryParse(Setting(name), out value);
        return value;
    }

    private static bool SettingBool(string name)
    {
        string value = Setting(name).Trim();
        // Only "1" or "true" in any case count as on; "yes" or "0" give false.
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    public static string WebSite_Name() { return Setting("WebSite_Name"); }
    public static string WebSite_ScoreName() { return Setting("WebSite_ScoreName"); }
    /// <summary>
    /// Non-numeric, zero or negative rates fall back to 1; "2.5" gives 2.5 and "0" gives 1.
    /// </summary>
    public static double WebSite_ScoreRate() { double rate; return double.TryParse(Setting("WebSite_ScoreRate"), out rate) && rate > 0 ? rate : 1; }
    public static string WebSite_SearchType() { return Setting("WebSite_SearchType"); }
    public static string NewsName() { return Setting("NewsName"); }
    public static string meta_keywords() { return Setting("meta_keywords"); }
    public static string meta_description() { return Setting("meta_description"); }
    public static int GetCompanyID() { return SettingInt("CompanyID"); }

    public static string Login_GetScore() { return Setting("Login_GetScore"); }
    public static string Reg_GetScore() { return Setting("Reg_GetScore"); }
    public static string View_GetScore() { return Setting("View_GetScore"); }
    public static int View_GetScore_DayCount() { return SettingInt("View_GetScore_DayCount"); }
    public static string Upload_GetScore() { return Setting("Upload_GetScore"); }
    public static string BookScore_GetScore() { return Setting("BookScore_GetScore"); }
    public static int BookScore_GetScoreDayLimit() { return SettingInt("BookScore_GetScoreDayLimit"); }
    public static string BookGroup_GetScore() { return Setting("BookGroup_GetScore"); }
    public static string Daka_GetScore() { return Setting("Daka_GetScore"); }
    public static string Daka_IsOpen() { return Setting("Daka_IsOpen"); }
    public static string Tuiguang_IsOpen() { return Setting("Tuiguang_IsOpen"); }
    public static string Tuiguan_Reg_GetScore() { return Setting("Tuiguan_Reg_GetScore"); }
    public static string Tuiguan_Hit_GetScore() { return Setting("Tuiguan_Hit_GetScore"); }

    public static int Reg_IsAllow() { return SettingInt("Reg_IsAllow"); }
    public static int Reg_IsAllowForRegCode() { return SettingInt("Reg_IsAllowForRegCode"); }
    public static bool Reg_IsEmailValidate() { return SettingBool("Reg_IsEmailValidate"); }
    /// <summary>
    /// Read through ConfigurationManager only, so it also works in an AppDomain with no
    /// HttpContext.
    /// </summary>
    public static int Reg_RewardsCount() { return SettingInt("Reg_RewardsCount"); }
    public static int Reg_IPRewardsCount() { return SettingInt("Reg_IPRewardsCount"); }

    public static int Full_DownLoadLimitDays() { return SettingInt("Full_DownLoadLimitDays"); }
    public static int Full_ReadLimitDays() { return SettingInt("Full_ReadLimitDays"); }
    public static bool IsBookComment() { return SettingBool("IsBookComment"); }
    public static bool IsBookCommentAutoPass() { return SettingBool("IsBookCommentAutoPass"); }
    public static bool IsBookCommentNeedLogin() { return SettingBool("IsBookCommentNeedLogin"); }
    public static int BookCommentLimitCount() { return SettingInt("BookCommentLimitCount"); }
    public static string BlackWordReplaceText() { return Setting("BlackWordReplaceText"); }
    public static bool IsHideDesc() { return SettingBool("IsHideDesc"); }
    public static bool IsShowCategoryDocCount() { return SettingBool("IsShowCategoryDocCount"); }
    public static bool IsUseHubbleSearchKeyWords() { return SettingBool("IsUseHubbleSearchKeyWords"); }
    public static string SpiderList() { return Setting("SpiderList"); }

    public static string UploadFile_FileRoot() { return Setting("UploadFile_FileRoot"); }
    public static string UploadFile_VirtualRoot() { return Setting("UploadFile_VirtualRoot"); }
    public static int FileSizeLimit() { return SettingInt("FileSizeLimit"); }
    public static string GetFileType() { return Setting("FileType"); }
    public static string FileType_mp3() { return Setting("FileType_mp3"); }
    public static string FileType_mp4() { return Setting("FileType_mp4"); }
    public static string DealFileType() { return Setting("DealFileType"); }
    public static bool IsUpload_CutExt() { return SettingBool("IsUpload_CutExt"); }
    public static bool IsMakeFreeFlv() { return SettingBool("IsMakeFreeFlv"); }
    public static bool IsOnlyConvertLimitPageToSwf() { return SettingBool("IsOnlyConvertLimitPageToSwf"); }
    public static bool IsAllowMulityPage() { return SettingBool("IsAllowMulityPage"); }
    public static string DefaultMulityPage() { return Setting("DefaultMulityPage"); }
    public static int EncryptFilePath() { return SettingInt("EncryptFilePath"); }
    public static string Picture_Shuiyin() { return Setting("Picture_Shuiyin"); }

    public static string SingleSignOnID() { return Setting("SingleSignOnID"); }
    public static string SingleSignOnCookieName() { return Setting("SingleSignOnCookieName"); }
    public static string SingleSignOnCookieDomain() { return Setting("SingleSignOnCookieDomain"); }

    #endregion

    #region 地址与样式

    /// <summary>
    /// 每个页面（母版页）在 Page_Init 里先调用：被屏蔽的 IP 到此为止
    /// </summary>
    public static void Init()
    {
        HttpContext context = Context_;
        // Null when no barred IPs are stored, in which case every visitor passes.
        Regex barred = GetIPBarredRegex();
        if (barred != null && barred.IsMatch(Common.Web.IP.GetIPAddress()))
        {
            context.Response.StatusCode = 403;
            context.Response.Write("您的IP已被禁止访问本站！");
            // Response.End stops the page, so nothing after Init runs for a barred IP.
            context.Response.End();
        }
    }

    /// <summary>
    /// 站点根地址，如 http://127.0.0.1:8080/ ；设置 UrlRoot 不为空时用设置的值
    /// </summary>
    public static string UrlRoot()
    {
        string root = Setting("UrlRoot");
        // A configured value is returned as written, so it should end with "/"; with no request
        // and no setting the result is empty.
        if (root != string.Empty || Context_ == null)
        {
            return root;
        }
        HttpRequest request = Context_.Request;
        return request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath.TrimEnd('/') + "/";
    }

    /// <summary>
    /// 后台菜单链接的前缀
    /// </summary>
    public static string BackBaseUrl()
    {
        return UrlRoot();
    }

    /// <summary>
    /// 站点样式表（设置 SiteCss 为样式文件名，位于 css/ 下）
    /// </summary>
    public static string SiteCss()
    {
        // If SiteCss is not set, the link points at the css/ folder itself.
        return string.Format("<link href=\"{0}css/{1}\" rel=\"stylesheet\" type=\"text/css\" />", UrlRoot(), Setting("SiteCss"));
    }

    #endregion

    #region 登录用户

    private const string LoginUserKey = "LoginUser";

    /// <summary>
    /// 当前登录用户（Session 中）；未登录时为游客（ID 为 0）
    /// </summary>
    public static UsersInfo LoginUser
    {
        get
        {
            // A missing session, as in handlers without session state, counts as a guest.
            UsersInfo user = Context_ != null && Context_.Session != null ? Context_.Session[LoginUserKey] as UsersInfo : null;
            // Each guest read returns a new object, so changes made to it are not kept.
            return user ?? new UsersInfo();
        }
        set
        {
            // Needs a request with session state, because there is no null check here.
            Context_.Session[LoginUserKey] = value;
        }
    }

    /// <summary>
    /// 从数据库重新读取登录用户（积分、下载数等变化后）
    /// </summary>
    public static void LoginUserReset()
    {
        if (!LoginUser.IsGuest)
        {
            // Reloads by the session user's ID and stores the result back in Session; guests are
            // skipped.
            LoginUser = LogicLayer.BLL.Users.GetUserViewInfoByID(LoginUser.ID);
        }
    }

    /// <summary>
    /// 上传、删除资源后重新读取登录用户（已用空间）
    /// </summary>
    public static void LoginUserUseSpaceReset()
    {
        // Same reload as LoginUserReset; space usage is refreshed because the whole user is read
        // again.
        LoginUserReset();
    }

    /// <summary>
    /// 登录用户的等级
    /// </summary>
    public static UsersLevelInfo LoginUserLevel()
    {
        // Looks up the user's level in the cached level list; an unknown level ID gives an empty
        // UsersLevelInfo instead of null.
        UsersLevelInfo level = GetUsersLevelInfo().FirstOrDefault(l => l.ID == LoginUser.UsersLevelID);
        return level ?? new UsersLevelInfo();
    }

    public static void Logout()
    {
        HttpContext context = Context_;
        context.Session.Remove(LoginUserKey);
        string cookieName = SingleSignOnCookieName();
        // The single sign-on cookie is expired only when a cookie name is configured and the
        // browser actually sent that cookie.
        if (cookieName != string.Empty && context.Request.Cookies[cookieName] != null)
        {
            HttpCookie cookie = new HttpCookie(cookieName);
            // A copy dated one day in the past makes the browser delete it; the domain is set to
            // match the configured one, or the browser would keep the original cookie.
            cookie.Expires = DateTime.Now.AddDays(-1);
            if (SingleSignOnCookieDomain() != string.Empty)
            {
                cookie.Domain = SingleSignOnCookieDomain();
            }
            context.Response.Cookies.Add(cookie);
        }
    }

    /// <summary>
    /// 帐户失效（锁定、删除）：注销并转到登录页
    /// </summary>
    public static void LogReset()
    {
        Logout();
        Tools.AlertAndRedirect("对不起，您的帐户已经被锁定，请联系管理员！", UrlRoot() + "Login.aspx");
    }

    /// <summary>
    /// 帐户失效时只注销（Ajax 请求由调用方输出结果）
    /// </summary>
    public static void LogReset2()
    {
        Logout();
    }

    /// <summary>
    /// 后台页面：只允许管理员（RoleID 为 9）
    /// </summary>
    public static void IsAdminLegal()
    {
        if (LoginUser.IsGuest || LoginUser.RoleID != 9)
        {
            // The requested URL is kept in Session["currentUrl"] before the redirect to the login
            // page.
            Context_.Session["currentUrl"] = Context_.Request.RawUrl;
            // Response.Redirect with only a URL ends the response, so the protected page does not
            // go on running.
            Context_.Response.Redirect(UrlRoot() + "Login.aspx");
        }
    }

    /// <summary>
    /// 后台框架内的页面：不是管理员时整个窗口转到登录页
    /// </summary>
    public static void IsAdminLegal_Nav()
    {
        if (LoginUser.IsGuest || LoginUser.RoleID != 9)
        {
            // The URL is JavaScript-string-encoded because it is placed inside a quoted script
            // literal that sends the whole top window to the login page.
            Context_.Response.Write("<script type=\"text/javascript\">top.location.href='" + HttpUtility.JavaScriptStringEncode(UrlRoot() + "Login.aspx") + "';</script>");
            Context_.Response.End();
        }
    }

    /// <summary>
    /// 登录用户的消息数：{ 未读数, 总数 }，缓存在 Session，refresh 为 true 时重新统计
    /// </summary>
    public static string[] GetUsersMsgInfo(bool refresh)
    {
        HttpContext context = Context_;
        string[] arr = context.Session["UsersMsgInfo"] as string[];
        if (arr == null || refresh)
        {
            // Guests get an empty list without a query; logged-in users get their messages with
            // Flag 0 and Type 1.
            IList<MessageInfo> list = LoginUser.IsGuest ? new List<MessageInfo>()
                : ExpandDalControl.GetList<MessageInfo>(new StringBuilder("select * from Message where Flag=0 and Type=1 and ToUserID=@ToUserID"),
                    new SqlParameter[] { new SqlParameter("@ToUserID", LoginUser.ID) });
            // The first element counts rows whose ToUserIsRead is 1 and the second counts all
            // rows; for example, 3 such rows out of 5 give { "3", "5" }.
            arr = new string[] { list.Count(m => m.ToUserIsRead == 1).ToString(), list.Count.ToString() };
            context.Session["UsersMsgInfo"] = arr;
        }
        return arr;
    }

    public static void ModUserScore(UserScoreInfo userScoreInfo)
    {
        BaseDalControl.Insert<UserScoreInfo>(userScoreInfo);
        // Only the current user's session is reloaded; other users' sessions keep their old score
        // until they reload.
        if (userScoreInfo.UserID == LoginUser.ID)
        {
            LoginUserReset();
        }
    }

    /// <summary>
    /// 用户页面地址里的加密 ID
    /// </summary>
    public static string GetEncrypt(int id)
    {
        // Same encoding as the {n} substitution in CaseInsensitivePathModule, so links built here
        // match what the rewritten addresses produce.
        return HttpUtility.UrlEncode(Encrypt.Encode(id.ToString()));
    }

    #endregion

    #region 访问来源

    /// <summary>
    /// 访问者是否是搜索引擎的爬虫（User-Agent 含 SpiderList 中的一项）
    /// </summary>
    public static bool IsFromPachong()
    {
        // A missing User-Agent is treated as "other"; both sides are lowercased, so matching
        // ignores case.
        string agent = (Context_.Request.UserAgent ?? "other").ToLower();
        foreach (string key in SpiderList().ToLower().Split(','))
        {
            // Empty entries, such as the result of an empty SpiderList or a trailing comma, are
            // skipped, because IndexOf("") would match every agent.
            if (key != string.Empty && agent.IndexOf(key) > -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 把当前 IP 加入黑名单（恶意访问时）
    /// </summary>
    public static void LegalIPAdd()
    {
        IPBarredInfo info = new IPBarredInfo();
        info.IP = Common.Web.IP.GetIPAddress();
        info.Description = "恶意攻击";
        info.CreateTime = DateTime.Now;
        info.Flag = 0;
        BaseDalControl.Insert<IPBarredInfo>(info);
        // Dropping the cached regex makes the next Init call rebuild it with the new IP included.
        Context_.Application.Remove("IPBarredInfoRegex");
    }

    private static Regex GetIPBarredRegex()
    {
        HttpApplicationState app = Context_.Application;
        if (app["IPBarredInfoRegex"] == null)
        {
            IList<IPBarredInfo> list = ExpandDalControl.GetList<IPBarredInfo>(new StringBuilder("select * from IPBarred where Flag=0"), null);
            string[] ips = list.Where(i => !string.IsNullOrEmpty(i.IP)).Select(i => Regex.Escape(i.IP.Trim()).Replace("\\*", "\\d+")).ToArray();
            // An empty list is cached as an empty string rather than null, so the table is not
            // queried again; the "as Regex" below then yields null.
            app["IPBarredInfoRegex"] = ips.Length == 0 ? (object)string.Empty : new Regex("^(" + string.Join("|", ips) + ")$");
        }
        return app["IPBarredInfoRegex"] as Regex;
    }

    /// <summary>
    /// 首页等缓存是否该刷新：距上次刷新超过设置 CacheMinutes 分钟时返回 true 并记下时间
    /// </summary>
    public static bool IsBeginCache(DateTime now)
    {
        HttpApplicationState app = Context_.Application;
        object last = app["CacheBeginTime"];
        // The stored value must be a DateTime; with CacheMinutes unset (0), every call returns
        // true and resets the time.
        if (last == null || (now - (DateTime)last).TotalMinutes >= SettingInt("CacheMinutes"))
        {
            app["CacheBeginTime"] = now;
            return true;
        }
        return false;
    }

    #endregion

    #region 缓存数据

    public static IList<BookCategoryInfo> GetBookCategoryInfo()
    {
        HttpApplicationState app = Context_.Application;
        if (app["BookCategoryInfo"] == null)
        {
            // Loaded once; nothing here refreshes it, so a change shows only after something
            // removes this key.
            app["BookCategoryInfo"] = LogicLayer.BLL.FlexPaper.GetBookCategory();
        }
        return (IList<BookCategoryInfo>)app["BookCategoryInfo"];
    }

    /// <summary>
    /// 一级分类（NodeCode 为 5 位）
    /// </summary>
    public static IList<BookCategoryInfo> GetFirstBookCategoryInfo()
    {
        HttpApplicationState app = Context_.Application;
        if (app["BookCategoryInfo_Level1"] == null)
        {
            // Built from the full category list but cached under its own key, so both keys must be
            // cleared for a category change to show.
            app["BookCategoryInfo_Level1"] = GetBookCategoryInfo().Where(c => c.NodeCode != null && c.NodeCode.Length == 5).ToList();
        }
        return (IList<BookCategoryInfo>)app["BookCategoryInfo_Level1"];
    }

    public static IList<UsersLevelInfo> GetUsersLevelInfo()
    {
        HttpApplicationState app = Context_.Application;
        if (app["UsersLevelInfo"] == null)
        {
            app["UsersLevelInfo"] = ExpandDalControl.GetList<UsersLevelInfo>(new StringBuilder("select * from UsersLevel where Flag=0 order by ID"), null);
        }
        return (IList<UsersLevelInfo>)app["UsersLevelInfo"];
    }

    /// <summary>
    /// 所有有效广告（缓存），广告管理页修改后清除
    /// </summary>
    private static IList<EU_ADInfo> GetAllAD()
    {
        HttpApplicationState app = Context_.Application;
        if (app["GetPrefixADList"] == null)
        {
            // Every ad is fetched once and filtered in memory by GetAD and GetPrefixADList.
            app["GetPrefixADList"] = LogicLayer.DAL.DB_AD.GetADList(int.MaxValue, -1, GetCompanyID());
        }
        return (IList<EU_ADInfo>)app["GetPrefixADList"];
    }

    /// <summary>
    /// 广告栏目 cid 的广告
    /// </summary>
    public static IList<EU_ADInfo> GetAD(int cid)
    {
        // Filters the cached list on each call and returns a new list, so callers cannot alter the
        // cache through it.
        return GetAllAD().Where(a => a.AdColumnID == cid).ToList();
    }

    /// <summary>
    /// 广告栏目 cid 中投放到分类 nodecode（或其上级分类）的广告；没有指定分类的广告处处投放
    /// </summary>
    public static IList<EU_ADInfo> GetPrefixADList(int cid, string nodecode)
    {
        // Categories are semicolon-separated prefixes: with BookCategory "00001;00003", nodecode
        // "0000100002" matches through "00001"; an empty nodecode shows every ad of the column.
        return GetAD(cid).Where(a => string.IsNullOrEmpty(a.BookCategory) || string.IsNullOrEmpty(nodecode)
            || a.BookCategory.Split(';').Any(c => c != string.Empty && nodecode.StartsWith(c))).ToList();
    }

    /// <summary>
    /// 把文字中的屏蔽词换成其替换词，没有替换词的换成 @black@（显示时换成 BlackWordReplaceText）
    /// </summary>
    public static string GetBlackWordRegex(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        HttpApplicationState app = Context_.Application;
        if (app["BlackWordsInfoRegex"] == null)
        {
            IList<BlackWordsInfo> list = ExpandDalControl.GetList<BlackWordsInfo>(new StringBuilder("select * from BlackWords where Flag=0"), null);
            Dictionary<string, string> words = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (BlackWordsInfo word in list)
            {
                // Names are trimmed and compared without case; when two rows have the same name,
                // the later one wins.
                if (!string.IsNullOrEmpty(word.Name)) words[word.Name.Trim()] = string.IsNullOrEmpty(word.ReplaceName) ? "@black@" : word.ReplaceName;
            }
            app["BlackWordsInfoRegex"] = words;
        }
        Dictionary<string, string> replaces = (Dictionary<string, string>)app["BlackWordsInfoRegex"];
        // With no words, the text is returned unchanged, which avoids building an empty pattern
        // that would match at every position.
        if (replaces.Count == 0)
        {
            return text;
        }
        // Longer words come first in the alternation, so with "ab" and "abc" the text "abc" is
        // replaced as a whole; the regex is rebuilt on every call.
        Regex regex = new Regex(string.Join("|", replaces.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape).ToArray()), RegexOptions.IgnoreCase);
        // The lookup by m.Value works despite case differences because the dictionary ignores
        // case.
        return regex.Replace(text, m => replaces[m.Value]);
    }

    #endregion

    #region 文字与文件

    /// <summary>
    /// 从标题等文字中取关键词：按空白和标点分开，去掉重复的，以逗号连接
    /// </summary>
    public static string GetKeywords(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        // Splits on whitespace, punctuation and symbols, drops one-character pieces and keeps the
        // first of any duplicates; "Hello, world! A test" gives "Hello,world,test", and Chinese
        // text without separators stays a single keyword.
        string[] words = Regex.Split(NoHTML(text), @"[\s\p{P}\p{S}]+").Where(w => w.Length > 1).Distinct().ToArray();
        return string.Join(",", words);
    }

    public static string NoHTML(string html)
    {
        if (string.IsNullOrEmpty(html))
        {
            return string.Empty;
        }
        // Script and style blocks are removed together with their content before the generic tag
        // strip, which would otherwise leave their code as text.
        string text = Regex.Replace(html, @"<script[\s\S]*?</script>|<style[\s\S]*?</style>", "", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "<[^>]*>", "");
        // Entities are decoded after the tags are gone, so an encoded "&lt;b&gt;" ends up as the
        // text "<b>" and is not treated as a tag.
        return HttpUtility.HtmlDecode(text).Trim();
    }

    /// <summary>
    /// 去掉 HTML 和引号等会破坏 meta 标签、标题的字符
    /// </summary>
    public static string StringFilter(string text)
    {
        // Removes quotes, angle brackets and line breaks that would end an attribute or a tag
        // early.
        return Regex.Replace(NoHTML(text), "[\"'<>\r\n]", "");
    }

    /// <summary>
    /// 评分（0~5）的星级图片
    /// </summary>
    public static string GetScoreImage(double score)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 1; i <= 5; i++)
        {
            // Example: 3.5 gives three full stars, one half star (3.5 >= 3.5) and one empty star.
            string img = score >= i ? "star_full.gif" : (score >= i - 0.5 ? "star_half.gif" : "star_empty.gif");
            sb.AppendFormat("<img src=\"{0}images/{1}\" alt=\"{2}\" />", UrlRoot(), img, score);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 文件扩展名（小写，不带点）
    /// </summary>
    public static string GetFileFormat(object fileName)
    {
        // A null name becomes an empty string; "a.tar.GZ" gives "gz" and a name with no dot gives
        // "".
        string name = Convert.ToString(fileName);
        int dot = name.LastIndexOf('.');
        return dot < 0 ? string.Empty : name.Substring(dot + 1).ToLower();
    }

    /// <summary>
    /// 能在线阅读（转换）的格式，设置 OnlineFileFormat 如 "doc,docx,pdf"
    /// </summary>
    public static bool IsOnlineFileFormat(string format)
    {
        // Needs an exact match in the list; with OnlineFileFormat empty, only an empty format
        // matches.
        return Setting("OnlineFileFormat").ToLower().Split(',').Contains((format ?? string.Empty).ToLower());
    }

    /// <summary>
    /// 资源列表里显示文件类型图标的样式名
    /// </summary>
    public static string GetFileFormatCss2(string fileName, string attachmentPath)
    {
        // Falls back to the attachment path when the file name is empty; no extension gives
        // "ico_other".
        string format = GetFileFormat(string.IsNullOrEmpty(fileName) ? attachmentPath : fileName);
        return "ico_" + (format == string.Empty ? "other" : format);
    }

    /// <summary>
    /// 文件大小（字节）显示为 KB 或 MB
    /// </summary>
    public static string GetFileSize(object size)
    {
        // A null size converts to 0 and shows as "0KB".
        double bytes = Convert.ToDouble(size);
        if (bytes >= 1024 * 1024)
        {
            return (bytes / 1024 / 1024).ToString("0.##") + "MB";
        }
        // Values under 1 MB are shown in KB, for example 1536 gives "1.5KB", 512 gives "0.5KB" and
        // 1048576 gives "1MB".
        return (bytes / 1024).ToString("0.##") + "KB";
    }

    #endregion
}
