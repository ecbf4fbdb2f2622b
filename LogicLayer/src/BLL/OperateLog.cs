/*
 * Records user actions with a timestamp and lists the action types that have been used. It pages
 * through logs by optional time range and type using the DB_Users helpers. ExportLogs writes a
 * given list straight to the page's response as a CSV download and then ends the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using HostControler;
using LogicLayer.DAL;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class OperateLog
    {
        /// <summary>
        /// 记录一条操作日志
        /// </summary>
        public static int Add(int userId, string actionType, string actionContent, string ip)
        {
            OperateLogInfo info = new OperateLogInfo();
            info.UserID = userId;
            info.ActionType = actionType;
            info.ActionContent = actionContent;
            info.IP = ip;
            // The time comes from the web server's local clock, not the database.
            info.OperateDate = DateTime.Now;
            return BaseDalControl.Insert(info);
        }

        /// <summary>
        /// 日志中出现过的操作类型
        /// </summary>
        public static IList<OperateLogInfo> GetActionType()
        {
            // Returns one object per distinct ActionType, in name order, for filling a type list.
            return ExpandDalControl.GetList<OperateLogInfo>(new StringBuilder("select distinct ActionType from OperateLog order by ActionType"), null);
        }

        /// <summary>
        /// 按时间段和操作类型分页查询日志
        /// </summary>
        public static IList<OperateLogInfo> GetLogList(string startTime, string endTime, string actionType, int pageStartIndex, int pageSize, ref int recordNum)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            // Both time bounds are inclusive here, unlike the reply query's exclusive end.
            DB_Users.AddCondition(where, prms, "OperateDate>=@startTime", "@startTime", startTime);
            DB_Users.AddCondition(where, prms, "OperateDate<=@endTime", "@endTime", endTime);
            DB_Users.AddCondition(where, prms, "ActionType=@actionType", "@actionType", actionType);
            // Sorted with the highest ID first.
            return DB_Users.Page<OperateLogInfo>("OperateLog", "ID desc", where, prms, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 把日志导出为CSV文件下载
        /// </summary>
        public static void ExportLogs(IList<OperateLogInfo> logList, Page page)
        {
            StringBuilder sb = new StringBuilder("用户编号,操作类型,操作内容,IP,操作时间\r\n");
            foreach (OperateLogInfo info in logList)
            {
                // ActionType and ActionContent are HTML-decoded, their quotes doubled and each
                // wrapped in quotes. UserID and IP are written bare. The time uses a 24-hour
                // format, so 2 PM is written as 14:00:00.
                sb.AppendFormat("{0},\"{1}\",\"{2}\",{3},{4:yyyy-MM-dd HH:mm:ss}\r\n", info.UserID, HttpUtility.HtmlDecode(info.ActionType).Replace("\"", "\"\""),
                    HttpUtility.HtmlDecode(info.ActionContent).Replace("\"", "\"\""), info.IP, info.OperateDate);
            }
            HttpResponse response = page.Response;
            response.Clear();
            response.ContentType = "text/csv";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment;filename=OperateLog.csv");
            response.Write(sb.ToString());
            // Response.End ends the request after the CSV, so no page markup is added to the file.
            response.End();
        }
    }
}
