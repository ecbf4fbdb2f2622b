/*
 * An ASP.NET module that, on every BeginRequest, leaves requests for existing files alone and
 * otherwise rewrites the path in three stages: first a case-insensitive search for the file on
 * disk (with index.aspx for the site root or a path ending in "/"), then the same name with .aspx
 * in place of .html, and finally the Rules table, tried in order until one pattern matches. Find
 * resolves each path segment against the real file system and returns the names in their on-disk
 * casing. Requests that nothing matches pass through unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Common.Text;

/// <summary>
/// 链接与文件名大小写不同时（Linux 上路径区分大小写），把请求转到大小写不同的那个文件；
/// 目录请求转到其中的 index.aspx，不存在的 .html 转到同名的 .aspx，代码写出的伪静态地址（p-1.html 等）转到 Rules 中的页面。
/// </summary>
public class CaseInsensitivePathModule : IHttpModule
{
    /// <summary>
    /// 地址 → 页面和参数：$n 照原样代入；{n} 代入 Encrypt.Encode 后的值（页面用 Encrypt.Decode 读 id）
    /// </summary>
    private static readonly string[,] Rules =
    {
        { @"^p-(\d+)\.html$", "book.aspx?id={1}" },                  // 文档
        { @"^d-(\d+)\.html$", "DownLoad.aspx?id=$1" },               // 下载
        { @"^u-(\d+)\.html$", "User.aspx?id={1}" },                  // 用户主页
        { @"^c-(\w+)\.html$", "List.aspx?id=$1" },                   // 分类（分页时 ?page=n）
        { @"^[gz]-(\d+)\.html$", "GroupDetail.aspx?id={1}" },        // 专题
        { @"^t-(\d+)\.html$", "TaskReply.aspx?id=$1" },              // 任务
        { @"^i-(\d+)\.html$", "InfoView.aspx?id=$1" },               // 资讯（站点地图）
        { @"^task-(\d+)-(\d+)\.html$", "TaskList.aspx?id=$1&page=$2" },  // 任务列表：分类-页码
        { @"^info-(\d+)-(\d+)\.html$", "InfoList.aspx?id=$1&page=$2" },  // 资讯列表：分类-页码
        { @"^FlexPaper/BookList\.aspx$", "UserManage/BookList.aspx" },   // 以下是别名：唯一的文档列表页
        { @"^FlexPaper/DownLoad\.aspx$", "DownLoad/admin.aspx" },        // 读 id、ad、f 的后台下载页
        { @"^reg\.aspx$", "Reg2.aspx" },                                 // 注册页
    };

    public void Init(HttpApplication app)
    {
        // Rewriting happens in BeginRequest, before ASP.NET chooses a handler, so the rewritten
        // path decides which page runs.
        app.BeginRequest += (sender, e) => Rewrite(((HttpApplication)sender).Context);
    }

    private static void Rewrite(HttpContext context)
    {
        string root = context.Request.PhysicalApplicationPath;
        // AppRelativeCurrentExecutionFilePath starts with "~/", which is removed; a request for
        // the site root gives an empty string.
        string path = context.Request.AppRelativeCurrentExecutionFilePath.Substring(2);
        string full = Path.Combine(root, path);
        // An exact file, or an existing directory requested without a trailing slash, is returned
        // untouched; the root and paths ending in "/" go on to the index.aspx search.
        if (File.Exists(full) || (path != string.Empty && !path.EndsWith("/") && Directory.Exists(full)))
        {
            return;
        }
        // Example: "Admin/" is searched as "Admin/index.aspx", and "" as "index.aspx".
        string found = Find(root, path.EndsWith("/") || path == string.Empty ? path + "index.aspx" : path);
        if (found == null && path.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
        {
            // Example: "About.HTML" with no file of that name is searched again as "About.aspx",
            // in any casing.
            found = Find(root, path.Substring(0, path.Length - 5) + ".aspx");
        }
        if (found != null)
        {
            // The found path keeps the request's PathInfo and query string.
            context.RewritePath("~/" + found, context.Request.PathInfo, context.Request.QueryString.ToString());
            return;
        }
        for (int i = 0; i < Rules.GetLength(0); i++)
        {
            // IgnoreCase lets "P-12.HTML" match the p- rule; the first matching rule wins, so
            // order in Rules matters.
            Match m = Regex.Match(path, Rules[i, 0], RegexOptions.IgnoreCase);
            if (m.Success)
            {
                // Result fills $n from the match; a single-digit {n} is then replaced with the
                // URL-encoded Encrypt.Encode of group n, and the text is split at "?". Example:
                // "u-5.html" becomes "User.aspx?id=" plus the encoded 5, while "task-3-2.html"
                // becomes ["TaskList.aspx", "id=3&page=2"].
                string[] url = Regex.Replace(m.Result(Rules[i, 1]), @"\{(\d)\}", x => HttpUtility.UrlEncode(Encrypt.Encode(m.Groups[int.Parse(x.Groups[1].Value)].Value))).Split('?');
                // The rule's own query comes first, then the request's, with empty parts dropped;
                // "c-1.html?page=2" gives "id=1&page=2".
                string query = string.Join("&", url.Skip(1).Concat(new[] { context.Request.QueryString.ToString() }).Where(q => q != string.Empty));
                context.RewritePath("~/" + url[0], string.Empty, query);
                return;
            }
        }
    }

    /// <summary>
    /// 逐级不分大小写地找，返回文件相对站点根的实际路径，找不到时返回 null
    /// </summary>
    private static string Find(string root, string path)
    {
        // Starts at the physical root and moves down one matched segment at a time.
        string dir = root;
        string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < parts.Length; i++)
        {
            bool last = i == parts.Length - 1;
            // Intermediate segments are matched only against directories and the last only against
            // files, so a path that ends in a directory name is not found here.
            string match = (last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir)).Select(Path.GetFileName)
                .FirstOrDefault(n => string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase));
            // Any unmatched segment makes the whole search fail.
            if (match == null)
            {
                return null;
            }
            // The segment is replaced with the real casing; "images/Logo.PNG" may come back as
            // "Images/logo.png".
            parts[i] = match;
            dir = Path.Combine(dir, match);
        }
        // An empty path has no segments and yields null rather than the root.
        return parts.Length == 0 ? null : string.Join("/", parts);
    }

    /// <summary>
    /// The module holds no resources; the handler added in Init is not removed.
    /// </summary>
    public void Dispose()
    {
    }
}
