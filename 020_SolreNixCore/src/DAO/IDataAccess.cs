using System.Collections.Generic;
using System.Data;
using Framework.Core.DAO;

namespace SolreNix.Core.DAO
{
    /// <summary>
    /// 数据访问接口
    /// </summary>
    public interface IDataAccess
    {
        IDBHelper DBHelper { get; set; }

        void SaveData(DataSet dsSave);

        void DeleteData(DataSet dsSave);

        void DeleteData(List<IDeleteData> deleteList);
    }
}
