namespace LogicLayer.Model
{
    /// <summary>
    /// 文档页提交的类型：Read 全文阅读（BookDownLoad.Type，0 为下载），Msg 文档评论（UserMessage.Type）
    /// </summary>
    public enum SubmitType
    {
        Read = 1,
        Msg = 8
    }
}
