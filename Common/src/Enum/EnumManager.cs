namespace Common
{
    /// <summary>
    /// 枚举管理
    /// </summary>
    public static class EnumManager
    {
        /// <summary>
        /// 用户积分类型（值即 UserScore.Type）
        /// </summary>
        public enum UserScoreType
        {
            登录 = 11,
            页面推广 = 15,
            注册推广 = 16,
            结责专辑 = 24,
            删除专题退积分 = 34,
            兑换 = 30
        }

        /// <summary>
        /// 案例管理类型
        /// </summary>
        public enum CaseManageType
        {
            FlexPaper = 1
        }
    }
}
