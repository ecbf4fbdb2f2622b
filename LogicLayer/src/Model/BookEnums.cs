namespace LogicLayer.Model
{
    /// <summary>
    /// 积分记录类型（UserScore.Type）
    /// </summary>
    public enum ScoreOperate
    {
        Star = Common.Enum.UserScoreType.BookScore,
        ReadBook = Common.Enum.UserScoreType.BookFullRead_CostScore,
        BookByRead = Common.Enum.UserScoreType.BookFullRead_GetScore,
        ViewBook = Common.Enum.UserScoreType.View_GetScore
    }

    /// <summary>
    /// 消息的已读状态（Message.Flag、IsRead）
    /// </summary>
    public enum ReadStatus { UnRead = 0 }

    /// <summary>
    /// 收件人的已读状态（Message.ToUserIsRead）
    /// </summary>
    public enum ToUserReadStatus { UnRead = 1 }

    /// <summary>
    /// 系统消息的类别（Message.SysType）
    /// </summary>
    public enum MessageSysType { SysType = 2 }

    /// <summary>
    /// 书评状态（BookComment.Flag）：0 通过，-2 待审核
    /// </summary>
    public enum BookCommentFlag { Pass = 0, UnPass = -2 }

    /// <summary>
    /// 书评的 IsRead
    /// </summary>
    public enum BookCommentIsRead { False = 1 }

    /// <summary>
    /// 文档状态（Book.Flag）
    /// </summary>
    public enum FlexPaperFlag { Normal = Common.Enum.BookFlag.BookFlag_Pass, Delete = Common.Enum.BookFlag.BookFlag_Delete }

    /// <summary>
    /// 文档类型（Book.FileType）
    /// </summary>
    public enum FlexPaperType
    {
        mp3 = Common.Enum.BookFileType.MP3,
        wmv = Common.Enum.BookFileType.MP4,
        flv = Common.Enum.BookFileType.Flash,
        zip = Common.Enum.BookFileType.RAR
    }

    /// <summary>
    /// 公开方式（Book.OpenType）：1 只对选定的用户公开
    /// </summary>
    public enum FlexPaperOpenType { Password = (int)FlexPaperInfo.OpenTypeFlag.SELECT_USER }

    /// <summary>
    /// 下载方式（Book.DownLoadType）：1 不允许下载
    /// </summary>
    public enum FlexPaperDownLoadType { Open = (int)FlexPaperInfo.DownLoadTypeFlag.IS_NOT_DOWN }

    /// <summary>
    /// 转换状态（Book.Status）
    /// </summary>
    public enum ConvertStatus { Success = (int)FlexPaperInfo.StatusFlag.RUNREADY }

    /// <summary>
    /// 购买记录类型（BookDownLoad.Type）
    /// </summary>
    public enum BookDownType { Download = (int)BookDownLoadInfo.DownLoadType.DownLoadBookType, Read = (int)BookDownLoadInfo.DownLoadType.ReadBookType }

    /// <summary>
    /// 购买记录状态（BookDownLoad.Flag）
    /// </summary>
    public enum BookDownLoadFlag { Success = 0 }

    /// <summary>
    /// 文档页上点的操作：1 全文阅读，2 付费下载，3 免费下载
    /// </summary>
    public enum ClickNode { ReadBook = (int)BookDownLoadInfo.DownLoadType.ReadBookType, PayDownload = 2, FreeDownload = 3 }
}
