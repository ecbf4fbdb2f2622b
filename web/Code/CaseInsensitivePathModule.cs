using System;
using System.IO;
using System.Linq;
using System.Web;

/// <summary>
/// 链接与文件名大小写不同时（Linux 上路径区分大小写），把请求转到大小写不同的那个文件；
/// 目录请求转到其中的 index.aspx，不存在的 .html 转到同名的 .aspx。
/// </summary>
public class CaseInsensitivePathModule : IHttpModule
{
    public void Init(HttpApplication app)
    {
        app.BeginRequest += (sender, e) => Rewrite(((HttpApplication)sender).Context);
    }

    private static void Rewrite(HttpContext context)
    {
        string root = context.Request.PhysicalApplicationPath;
        string path = context.Request.AppRelativeCurrentExecutionFilePath.Substring(2);
        string full = Path.Combine(root, path);
        if (File.Exists(full) || (path != string.Empty && !path.EndsWith("/") && Directory.Exists(full)))
        {
            return;
        }
        string found = Find(root, path.EndsWith("/") || path == string.Empty ? path + "index.aspx" : path);
        if (found == null && path.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
        {
            found = Find(root, path.Substring(0, path.Length - 5) + ".aspx");
        }
        if (found != null)
        {
            context.RewritePath("~/" + found, context.Request.PathInfo, context.Request.QueryString.ToString());
        }
    }

    /// <summary>
    /// 逐级不分大小写地找，返回文件相对站点根的实际路径，找不到时返回 null
    /// </summary>
    private static string Find(string root, string path)
    {
        string dir = root;
        string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < parts.Length; i++)
        {
            bool last = i == parts.Length - 1;
            string match = (last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir)).Select(Path.GetFileName)
                .FirstOrDefault(n => string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase));
            if (match == null)
            {
                return null;
            }
            parts[i] = match;
            dir = Path.Combine(dir, match);
        }
        return parts.Length == 0 ? null : string.Join("/", parts);
    }

    public void Dispose()
    {
    }
}
