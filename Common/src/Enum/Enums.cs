namespace Common.Enums
{
    /// <summary>
    /// 积分类型（值即 UserScore.Type）
    /// </summary>
    public enum ScoreType
    {
        注册加分 = Common.Enum.UserScoreType.Reg,
        登录加分 = Common.Enum.UserScoreType.Login
    }

    /// <summary>
    /// 广告位（值即广告栏目 AdColumnID）
    /// </summary>
    public enum APOSADType
    {
        首页轮播 = 1
    }
}
