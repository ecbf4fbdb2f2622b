/*
 * Read-only description of what to delete: the table, its key column and the comma-separated key
 * values.
 */
namespace SolreNix.Core.DAO
{
    /// <summary>
    /// 要删除的数据：表名、主键名和主键值（多个值以逗号分隔）
    /// </summary>
    public interface IDeleteData
    {
        string TableCode { get; }

        string PTKName { get; }

        string PTKValue { get; }
    }
}
