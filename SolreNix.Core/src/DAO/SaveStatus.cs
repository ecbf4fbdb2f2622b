namespace SolreNix.Core.DAO
{
    /// <summary>
    /// 行的保存状态（数据集中 RowStatus 列的值）
    /// </summary>
    public enum SaveStatus
    {
        Insert,
        Update,
        Delete,
        All
    }
}
