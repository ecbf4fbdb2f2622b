/*
 * Business layer for advertising. It keeps the selected ad type and ad column in session state,
 * queries ads and click logs through DB_AD, and writes click details as a CSV download. GetAdList
 * scopes its query by the column stored in session, so when no column has been stored it queries
 * with column ID 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using LogicLayer.DAL;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 广告管理：当前选中的广告类型、栏目（存于 Session），广告列表与点击统计
    /// </summary>
    public class BL_AD
    {
        /// <summary>
        /// 当前广告类型；未选时为空对象（AdTypeID 为 0）
        /// </summary>
        public static EU_AdTypeInfo SessionADType
        {
            // With nothing stored, each read returns a new object, so changes to that object are
            // kept only if it is assigned back.
            get { return HttpContext.Current.Session["SessionADType"] as EU_AdTypeInfo ?? new EU_AdTypeInfo(); }
            set { HttpContext.Current.Session["SessionADType"] = value; }
        }

        public static EU_AdColumnInfo SessionADColumn
        {
            // Unlike SessionADType, this returns null when nothing is stored.
            get { return HttpContext.Current.Session["SessionADColumn"] as EU_AdColumnInfo; }
            set { HttpContext.Current.Session["SessionADColumn"] = value; }
        }

        public static EU_AdColumnInfo GetAdDesc(int id)
        {
            return DB_AD.GetAdDesc(id);
        }

        /// <summary>
        /// 当前栏目（SessionADColumn）的广告
        /// </summary>
        public static IList<EU_ADInfo> GetAdList(int companyid, string adName, string where, DateTime? startTime, DateTime? endTime)
        {
            EU_AdColumnInfo column = SessionADColumn;
            // A null session column is passed to DB_AD as ID 0.
            return DB_AD.GetAdList(companyid, column == null ? 0 : column.ID, adName, where, startTime, endTime);
        }

        public static IList<EU_ADLogCountInfo> GetADPointLog(string listID, DateTime? startTime, DateTime? endTime)
        {
            return DB_AD.GetADPointLog(listID, startTime, endTime);
        }

        /// <summary>
        /// 把广告的点击明细导出为CSV文件下载；没有数据时返回提示，不输出文件
        /// </summary>
        public static string ExportPoint(Page page, string listID, DateTime? startTime, DateTime? endTime)
        {
            IList<EU_AdLogExportInfo> list = DB_AD.GetADPointExport(listID, startTime, endTime);
            // Returns before touching the response, so the page still renders and can show this
            // message.
            if (list == null || list.Count == 0)
            {
                return "没有数据可以导出！";
            }
            // Thirteen header columns, in the same order as the cells array below.
            StringBuilder sb = new StringBuilder("姓名,性别,部门,职务,手机,单位,省份,城市,广告名称,广告类型,广告栏目,IP,点击日期\r\n");
            foreach (EU_AdLogExportInfo info in list)
            {
                string[] cells = { info.ChineseName, info.Sex, info.Department, info.Title, info.Mobile, info.CompanyName, info.Province, info.City,
                    info.AdName, info.AdType, info.AdColumnID, info.Ip, info.RegTime };
                for (int i = 0; i < cells.Length; i++)
                {
                    // Each cell is HTML-decoded, with null turned into empty. Embedded quotes are
                    // doubled and the whole value is wrapped in quotes, so the value 5,"x" is
                    // written as "5,""x""" and its comma stays inside one cell.
                    cells[i] = "\"" + HttpUtility.HtmlDecode(cells[i] ?? string.Empty).Replace("\"", "\"\"") + "\"";
                }
                sb.Append(string.Join(",", cells)).Append("\r\n");
            }
            HttpResponse response = page.Response;
            response.Clear();
            response.ContentType = "text/csv";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment;filename=ADLog.csv");
            response.Write(sb.ToString());
            // Response.End ends the request after the CSV, so no page markup is added to the
            // download.
            response.End();
            return string.Empty;
        }
    }
}
