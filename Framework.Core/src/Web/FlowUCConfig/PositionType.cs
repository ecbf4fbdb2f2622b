namespace Framework.Core.Web.FlowUCConfig
{
    /// <summary>
    /// 页面用户控件的位置
    /// </summary>
    public enum PositionType
    {
        /// <summary>
        /// 操作区域
        /// </summary>
        OperationArea = 1
    }
}
