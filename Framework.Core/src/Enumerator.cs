namespace Framework.Core
{
    /// <summary>
    /// 枚举类型定义
    /// </summary>
    public class Enumerator
    {
    }
    /// <summary>
    /// 数据库助手类型
    /// </summary>
    public class DbHelperName
    {
        /// <summary>
        /// 流程助手类型数据
        /// </summary>
        public const string WorkFlow = "workflow";
        /// <summary>
        /// 系统管理助手类型
        /// </summary>
        public const string SystemManager = "systemmanager";
        /// <summary>
        /// These two values are mixed case, unlike the lowercase names above, and must be matched
        /// exactly as written.
        /// </summary>
        public const string MessageCenter = "MessageCenter";
        public const string ElrerenSystemManager = "ElrerenSystemManager";
    }
}
