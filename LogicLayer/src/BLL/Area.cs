/*
 * Read-only lookups of reference data. It returns all provinces as a DataTable, and the cities of
 * one province and all companies as typed lists. Each query sets its order in SQL.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 省份（P_Province）
    /// </summary>
    public class Province
    {
        /// <summary>
        /// 全部省份：ProvinceID、ProvinceName
        /// </summary>
        public static DataTable GetProvinceList()
        {
            return SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder("select ProvinceID, ProvinceName from P_Province order by ProvinceID"));
        }
    }

    /// <summary>
    /// 城市（P_City）
    /// </summary>
    public class City
    {
        /// <summary>
        /// 某省的城市
        /// </summary>
        public static IList<CityInfo> GetCityByProvinceID(int provinceID)
        {
            // provinceID is bound as a SQL parameter, not concatenated into the query text.
            SqlParameter[] prms = { new SqlParameter("@provinceID", provinceID) };
            return ExpandDalControl.GetList<CityInfo>(new StringBuilder("select * from P_City where ProvinceID=@provinceID order by CityID"), prms);
        }
    }

    /// <summary>
    /// 单位（Company）
    /// </summary>
    public class Company
    {
        /// <summary>
        /// 全部单位，按名称排序
        /// </summary>
        public static IList<CompanyInfo> GetAllCompany()
        {
            // Null is passed for the parameters because this query has none.
            return ExpandDalControl.GetList<CompanyInfo>(new StringBuilder("select * from Company order by CompanyName"), null);
        }
    }
}
