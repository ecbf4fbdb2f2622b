namespace SendEmailList
{
    /// <summary>
    /// 发送邮件状态
    /// </summary>
    public enum EmailSendStatus
    {
        /// <summary>
        /// 1.等待发送
        /// </summary>
        WaitSending = 0,
        /// <summary>
        /// 2.发送成功
        /// </summary>
        SendSuccess = 1,
        /// <summary>
        /// 3.发送失败
        /// </summary>
        SendFail = 2,
    }
}
