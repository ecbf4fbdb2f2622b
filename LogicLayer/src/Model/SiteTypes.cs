namespace LogicLayer.Model
{
    /// <summary>
    /// 记录状态（Flag、Status、IsRead 等）：0 正常，1 已读/免费/默认，-1 删除（用户为未激活，Status 为锁定）
    /// </summary>
    public enum FlagType
    {
        Normal = 0,
        UnDelete = 1,
        Delete = -1
    }

    /// <summary>
    /// 积分记录类型（UserScore.Type）
    /// </summary>
    public enum LogType
    {
        RegGiveScore = 1,
        UserSellBook = 3,
        DownloadBook = 10,
        Login = 11
    }

    /// <summary>
    /// 角色（Users.RoleID）
    /// </summary>
    public enum RoleLevel
    {
        Administrator = 9
    }

    /// <summary>
    /// 查重的用户角色（Users.IsExistEmail 的 roleID）
    /// </summary>
    public enum UserNameTypeLevel
    {
        MobilePhone = 1
    }

    /// <summary>
    /// 消息类型（Message.Type）
    /// </summary>
    public enum MsgReadType
    {
        Notice = 1
    }

    /// <summary>
    /// 系统消息类别（Message.SysType）
    /// </summary>
    public enum SysMsgType
    {
        Default = 2
    }

    /// <summary>
    /// 站点文字的新闻ID（News.NewsID）：注册邮箱验证的邮件模板
    /// </summary>
    public enum NewsType
    {
        RegEmailValidate = 7
    }

    /// <summary>
    /// 固定值：系统消息的发送者（Message.UserID）
    /// </summary>
    public enum ConstrVal
    {
        SysMng = 1
    }
}
