using System.Data;
using Framework.Core.DAO;

namespace Framework.Core.Data
{
    /// <summary>
    /// 分页接口
    /// </summary>
    public interface IPageSplit
    {
        IDBHelper Db { get; set; }

        int PageSize { get; set; }

        int GetRowCount();

        int GetPageCount();

        DataSet GetPage(int pageIndex);
    }
}
