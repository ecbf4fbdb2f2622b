namespace LogicLayer.Model
{
    /// <summary>
    /// 消息类型：Message.Type 与 UserMessage.Type 的值
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 发给个人的系统消息（Message.Type）
        /// </summary>
        Personal = 1,

        /// <summary>
        /// 投稿页的留言（UserMessage.Type）
        /// </summary>
        MeetingPai = 7,

        /// <summary>
        /// 系统发给个人的消息（Message.Type）
        /// </summary>
        系统消息 = Personal,

        email = Personal
    }
}
