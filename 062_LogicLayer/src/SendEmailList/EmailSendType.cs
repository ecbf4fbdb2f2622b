namespace SendEmailList
{
    /// <summary>
    /// 邮件发送类型
    /// </summary>
    public enum EmailSendType
    {
        /// <summary>
        /// 1.即时发送
        /// </summary>
        Immediate = 0,
        /// <summary>
        /// 2.计划发送
        /// </summary>
        Plan = 1,
    }
}
