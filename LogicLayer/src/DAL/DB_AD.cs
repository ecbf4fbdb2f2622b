/*
 * Reads and writes advertisement data for one company: ad lists filtered by column, name and
 * registration day, per-day click statistics, click detail exports, click logging and a single ad
 * column lookup. Each reader builds its SQL in a StringBuilder, binds some values as SqlParameter
 * objects, and hands both to ExpandDalControl.GetList, which maps result rows onto the model type;
 * the one writer goes through BaseDalControl.Insert. Every date filter compares only the day part
 * of RegTime, converted with style 126 to a ten-character yyyy-MM-dd string, so an inclusive end
 * day keeps rows from any time that day. The methods share no state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using HostControler;
using LogicLayer.Model;
using LogicLayer.DAL;

namespace LogicLayer.DAL
{
    public class DB_AD
    {
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="companyid"></param>
        /// <param name="columnID"></param>
        /// <param name="adName"></param>
        /// <param name="where"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static IList<EU_ADInfo> GetAdList(int companyid, int columnID, string adName, string where, DateTime? startTime, DateTime? endTime)
        {
            IList<EU_ADInfo> adList = new List<EU_ADInfo>();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>();
            // The caller's where text is placed right after the flag test with no connective
            // added, so it has to be empty or start with something like " and "; rows whose flag
            // is 9 are always left out.
            str.AppendLine("select  * from EU_ADView  where flag<>9 " + where);
            // Column and company IDs are written into the text as quoted literals rather than
            // bound as parameters, and both filters are always applied.
            str.AppendFormat(" and ADColumnID='{0}'", columnID);
            str.AppendFormat(" and companyid='{0}'", companyid);
            DateTime dt;
            if (!string.IsNullOrEmpty(adName))
            {
                // The name is bound as @AdName and wrapped in % on the SQL side, so it matches
                // anywhere in AdName; an empty or null name adds no filter.
                str.Append(" and AdName like '%'+@AdName+'%' ");
                parameters.Add(new System.Data.SqlClient.SqlParameter("@AdName", adName));
            }
            // The nullable start is turned into text and parsed back into dt, and only its day
            // part goes into the text, so a start of 15:30 still includes that day's earlier rows.
            if (startTime != null && DateTime.TryParse(Convert.ToDateTime(startTime).ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),RegTime,126)>='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            // Mirrors the start filter but inclusive at the top: the ten-character day string of
            // RegTime is compared to the end day, so every row registered during the end day
            // passes.
            if (endTime != null && DateTime.TryParse(endTime.ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),RegTime,126)<='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            // Lower OrderID comes first, and within equal OrderID the newest registration comes
            // first.
            str.AppendLine(" order by OrderID,RegTime desc ");
            // Passes null instead of an empty array when no name parameter was added.
            adList = ExpandDalControl.GetList<EU_ADInfo>(str, parameters.Count > 0 ? parameters.ToArray() : null);
            return adList;
        }
        /// <summary>
        /// 获取广告点击统计列表
        /// AdName,TIme,LogCount,IPCount
        /// </summary>
        /// <param name="listID"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static IList<EU_ADLogCountInfo> GetADPointLog(string listID, DateTime? startTime, DateTime? endTime)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            // Each result row is one ad on one day: ADLogCount counts that day's click rows and
            // IPCount the distinct IPs among them, so three clicks from two addresses give 3 and
            // 2.
            str.AppendLine(@"select b.AdName,Convert(nvarchar(10),a.RegTime,126) RegTime,
                    count(Convert(nvarchar(10),a.RegTime,126)) ADLogCount,
                    count(distinct Ip) IPCount");
            str.AppendLine(" from EU_ADLog a  ");
            // The left join keeps clicks whose ListID has no EU_AD row; AdName is then null for
            // them.
            str.AppendLine(" left join EU_AD b on a.ListID=b.ListID ");
            // Only one ad's clicks are counted; a null listID is bound as an empty string rather
            // than left unbound.
            str.Append(" where a.ListID=@ListID ");
            DateTime dt;
            if (startTime != null && DateTime.TryParse(startTime.ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),a.RegTime,126)>='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            if (endTime != null && DateTime.TryParse(endTime.ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),a.RegTime,126)<='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            // Grouping by the day string and AdName matches the select list, so the counts are per
            // ad per day.
            str.AppendLine(" group by Convert(nvarchar(10),a.RegTime,126),b.AdName ");
            str.AppendLine(" order by Convert(nvarchar(10),a.RegTime,126) desc ");
            System.Data.SqlClient.SqlParameter[] arraySqlParameter = new System.Data.SqlClient.SqlParameter[]
            {
                new System.Data.SqlClient.SqlParameter("@ListID", listID ?? string.Empty)
            };
            IList<EU_ADLogCountInfo> lstAdLogCount = new List<EU_ADLogCountInfo>();
            lstAdLogCount = ExpandDalControl.GetList<EU_ADLogCountInfo>(str, arraySqlParameter);
            return lstAdLogCount;
        }
        /// <summary>
        /// 导出广告点击统计详细记录
        /// </summary>
        /// <param name="listID"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static IList<EU_AdLogExportInfo> GetADPointExport(string listID, DateTime? startTime, DateTime? endTime)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            // One row per click with no grouping: user details come from EU_Users, and province,
            // city, ad type and column names are looked up by scalar subqueries, each giving null
            // when no match exists.
            str.AppendLine(@"select b.ChineseName,b.Sex,b.Department,b.Title,b.Mobile,b.CompanyName,
                            (select ProvinceName from P_Province where P_Province.ProvinceID=b.ProvinceID) Province,
                            (select CityName from P_City where P_City.CityID=b.CityID) City,c.AdName,
                            (select AdTypeName from EU_AdType where EU_AdType.AdTypeID=c.AdTypeID) AdType,
                            (select ColumnName from EU_AdColumn where EU_AdColumn.ID=c.AdColumnID) AdColumnID,
                            a.Ip,Convert(nvarchar(10),a.RegTime,126) RegTime from EU_ADLog a 
                            left join EU_Users b on a.UserID=b.UserID 
                            left join EU_AD c on a.ListID=c.ListID ");
            str.Append(" where a.ListID=@ListID ");
            DateTime dt;
            if (startTime != null && DateTime.TryParse(startTime.ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),a.RegTime,126)>='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            if (endTime != null && DateTime.TryParse(endTime.ToString(), out dt))
            {
                str.AppendFormat(" and Convert(nvarchar(10),a.RegTime,126)<='{0}' ", dt.ToString("yyyy-MM-dd"));
            }
            // Newest day first; within a day the row order is not fixed by this query.
            str.AppendLine(" order by Convert(nvarchar(10),a.RegTime,126) desc ");
            System.Data.SqlClient.SqlParameter[] arraySqlParameter = new System.Data.SqlClient.SqlParameter[]
            {
                new System.Data.SqlClient.SqlParameter("@ListID", listID ?? string.Empty)
            };
            IList<EU_AdLogExportInfo> exportInfo = new List<EU_AdLogExportInfo>();
            exportInfo = ExpandDalControl.GetList<EU_AdLogExportInfo>(str, arraySqlParameter);
            return exportInfo;
        }
        /// <summary>
        /// 添加广告点击记录
        /// </summary>
        /// <param name="listID"></param>
        /// <param name="userID"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool InsertAdPoint(int listID, string userID, string ip)
        {
            // Builds the log row from the arguments and stamps RegTime with the server's local
            // time at the moment of the call.
            EU_ADLogInfo adLogInfo = new EU_ADLogInfo();
            adLogInfo.ListID = listID;
            adLogInfo.UserID = userID;
            adLogInfo.Ip = ip;
            adLogInfo.RegTime = System.DateTime.Now;
            // Reports success when Insert returns a value above zero.
            return (BaseDalControl.Insert<EU_ADLogInfo>(adLogInfo) > 0 ? true : false);
        }
        /// <summary>
        /// 获得广告列表信息
        /// </summary>
        /// <param name="top">前几条</param>
        /// <param name="adTypeID">广告栏目ID</param>
        /// <param name="companyid">集团ID</param>
        /// <returns></returns>
        public static IList<EU_ADInfo> GetADList(int top, int adTypeID, int companyid)
        {
            IList<EU_ADInfo> adList = new List<EU_ADInfo>();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            // The top count is written into the text; only rows with flag 0 for the given company
            // are selected.
            str.Append("select  top " + top + " a.* from EU_AD as a ");
            str.Append(" where a.flag=0  and a.companyid=@companyid");
            // -1 means any column; any other value restricts the list to ads whose AdColumnID
            // equals it.
            if (adTypeID != -1) str.Append(" and a.AdColumnID=" + adTypeID);
            str.Append(" order by a.OrderID,a.RegTime desc ");
            System.Data.SqlClient.SqlParameter[] arraySqlParameter = new System.Data.SqlClient.SqlParameter[]
            {
                new System.Data.SqlClient.SqlParameter("@companyid", companyid)
            };
            adList = ExpandDalControl.GetList<EU_ADInfo>(str, arraySqlParameter);
            return adList;
        }

        /// <summary>
        /// 获得广告栏目信息
        /// </summary>
        /// <param name="id">栏目ID</param>
        /// <returns></returns>
        public static EU_AdColumnInfo GetAdDesc(int id)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append("select * from EU_AdColumn where ID=@ID");
            System.Data.SqlClient.SqlParameter[] arraySqlParameter = new System.Data.SqlClient.SqlParameter[]
            {
                new System.Data.SqlClient.SqlParameter("@ID", id)
            };
            IList<EU_AdColumnInfo> list = new List<EU_AdColumnInfo>();
            list = ExpandDalControl.GetList<EU_AdColumnInfo>(str, arraySqlParameter);
            EU_AdColumnInfo column = new EU_AdColumnInfo();
            // Returns the first row when one is found, otherwise a freshly constructed
            // EU_AdColumnInfo, so callers never get null and an unknown ID is not signalled any
            // other way.
            if (list != null && list.Count > 0)
            {
                column = list[0];
            }
            return column;
        }
    }
}
