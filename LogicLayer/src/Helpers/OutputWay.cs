namespace LogicLayer.Helpers
{
    /// <summary>
    /// 积分的来源（值即 UserScore.Type）
    /// </summary>
    public enum OutputWay
    {
        /// <summary>
        /// 创建专题（审核通过）获得的积分
        /// </summary>
        BookGroup = 24,

        /// <summary>
        /// 获取积分：与 BookGroup 同值，查重时按 BookGroup 查
        /// </summary>
        Require = 24
    }
}
