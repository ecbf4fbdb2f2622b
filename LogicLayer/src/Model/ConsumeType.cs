namespace LogicLayer.Model
{
    /// <summary>
    /// 打卡的积分类型（值即 UserScore.Type）
    /// </summary>
    public enum ConsumeType
    {
        /// <summary>
        /// 上班打卡
        /// </summary>
        Daka = Common.Enum.UserScoreType.Daka_Shangban,

        /// <summary>
        /// 下班打卡
        /// </summary>
        Gouka = Common.Enum.UserScoreType.Daka_Xiaban
    }
}
