/*
 * Saves a DataSet through a lazily created DataAccessBase and turns any failure into a ResultInfo
 * instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SolreNix.Core.Message;

namespace SolreNix.Common
{
    /// <summary>
    /// 业务基类
    /// </summary>
    public class BusinessBase
    {
        private DataAccessBase dataAccess;

        /// <summary>
        /// 保存用的数据访问对象
        /// </summary>
        public DataAccessBase DataAccess
        {
            get
            {
                // The object is created on first read only; assigning null through the setter
                // makes the next read create a fresh instance.
                if (dataAccess == null)
                    dataAccess = new DataAccessBase();
                return dataAccess;
            }
            set { dataAccess = value; }
        }

        /// <summary>
        /// 保存数据集（按各行 RowStatus 新增、修改、删除），失败时不抛出，记录在结果中
        /// </summary>
        /// <param name="dsSave">要保存的数据</param>
        public ResultInfo Save(DataSet dsSave)
        {
            ResultInfo result = new ResultInfo();
            try
            {
                DataAccess.SaveData(dsSave);
            }
            catch (SqlException ex)
            {
                result.bSuccess = false;
                // SqlException is caught before the general handler so its server error number can
                // be kept in ErrorID; other exceptions leave ErrorID as ResultInfo sets it.
                result.ErrorID = ex.Number.ToString();
                result.ErrorDesc = ex.Message;
            }
            catch (Exception ex)
            {
                result.bSuccess = false;
                result.ErrorDesc = ex.Message;
            }
            return result;
        }
    }
}
