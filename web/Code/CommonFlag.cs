/// <summary>
/// 站点用的常量：消息类型、推荐文档的条数与表名
/// </summary>
public class CommonFlag
{
    public enum MessageType { Msg = 1 }

    public enum MessageSysType { Score = 2 }

    /// <summary>
    /// 推荐列表按最新排序时的排序类型
    /// </summary>
    public const int OrderTypeNews = 10;

    /// <summary>
    /// 推荐文档的最少条数，不足时用同分类的最新文档补齐
    /// </summary>
    public const int Limit_Recommove_Count = 10;

    public const string TableBook = "book";
}

/// <summary>
/// 前台查询文档时的条件
/// </summary>
public class WebFlag
{
    /// <summary>
    /// 只列出已转换或可在线阅读的文档
    /// </summary>
    public const string BookSearchWhere = "and (status = 1 or isonline=1)";
}
