/*
 * Lists operation log entries filtered by start time, end time and action type, one pager page at
 * a time, and can export every matching entry. On first request it fills the action-type dropdown
 * and binds page one. Queries and page changes both rebind through BindLogs. Export reruns the
 * same filters in a single request sized by the pager's stored record count.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using LogicLayer.BLL;
using LogicLayer.Model;
using static Common.ControlOperation.BindControl;
using static Common.Text.Tools;

public partial class MMLogs_MLogsList : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip this, so the dropdown keeps the user's selection for BindLogs to read.
        if (!IsPostBack)
        {
            IList<OperateLogInfo> actionList = OperateLog.GetActionType();
            BindList(ddlActionType, actionList, "ActionType", "ActionType", true);
            BindLogs();
        }
    }
    protected void BindLogs()
    {
        string startTime = txtStartTime.Text.Trim();
        string endTime = txtEndTime.Text.Trim();
        string actionType = ddlActionType.SelectedValue;
        int totalCount = 0;

        // totalCount receives the full match count by reference, and the pager uses it to compute
        // its pages.
        IList<OperateLogInfo> logList = OperateLog.GetLogList(startTime, endTime, actionType,
            AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref totalCount);
        AspNetPager1.RecordCount = totalCount;
        retUserList.DataSource = logList;
        retUserList.DataBind();
    }
    protected void Querybutton_Click(object sender, EventArgs e)
    {
        // New filters restart at page one, so an old page index isn't reused.
        AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindLogs();
    }
    protected void btnExportAll_Click(object sender, EventArgs e)
    {
        string startTime = txtStartTime.Text.Trim();
        string endTime = txtEndTime.Text.Trim();
        string actionType = ddlActionType.SelectedValue;
        int totalCount = 0;

        // Starts at record 1 and uses as the page size the record count saved by the most recent
        // BindLogs.
        IList<OperateLogInfo> logList = OperateLog.GetLogList(startTime, endTime, actionType,
            1, AspNetPager1.RecordCount, ref totalCount);

        if (logList.Count == 0)
        {
            Alert("没有要导出的数据！");
            return;
        }
        OperateLog.ExportLogs(logList, this.Page);

    }
}
