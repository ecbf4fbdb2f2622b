/*
 * Paging contract; implementations run their queries through the IDBHelper set on Db.
 */
using Framework.Core.DAO;

namespace Framework.Core.Data
{
    /// <summary>
    /// 分页接口
    /// </summary>
    public interface IPageSplit
    {
        IDBHelper Db { get; set; }
    }
}
