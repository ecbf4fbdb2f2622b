/*
 * Shows recent score records of two consumption types, ConsumeType.Daka and ConsumeType.Gouka,
 * together with the total count of such records. Page_Load first turns away hosts whose
 * GetHostBanben value is below 1. It then binds the list and total only on first load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using LogicLayer.BLL;
using LogicLayer.Model;

using HostControler;
using System.Collections;
using System.Text;
using Common.Text;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.Serialization.Json;
using Common;

public partial class DaKa : System.Web.UI.Page
{

    protected string _userinfo = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A value below 1 alerts, redirects to index.html and returns, so LoadDaka never runs.
        if (HostControler.Hosts.GetHostBanben() < 1)
        {
            Tools.AlertAndRedirect("对不起，您所用系统的版本不支持打卡功能，请联系官网www.vendor.example 升级版本！", "index.html");
            return;
        }
        if (!this.IsPostBack)
        {
            LoadDaka();
        }
    }

    public void LoadDaka()
    {
        IList<UserScoreInfo> daka = new List<UserScoreInfo>();
        // Requests up to 15 rows from UserScore_AllView with either Type value, highest ID first.
        daka = BaseDalControl.GetTopListByCondition<UserScoreInfo>("UserScore_AllView"
            , 15
            , string.Format(" Type in ({1},{2})  ", DateTime.Now.ToString("yyyy-MM-dd"), (int)ConsumeType.Daka, (int)ConsumeType.Gouka)
            , " ID desc ");

        StringBuilder sbsql = new StringBuilder();
        sbsql.AppendFormat("select count(*) from UserScore where Type in ({2},{1})  ", DateTime.Now.ToString("yyyy-MM-dd"), (int)ConsumeType.Daka, (int)ConsumeType.Gouka);

        Repeater2.DataSource = daka;
        Repeater2.DataBind();

        // The count covers every UserScore row with either Type, not just the 15 listed.
        LabelTotal.Text = SQLPlus.ExecuteScalar(CommandType.Text, sbsql).ToString();
    }

    protected string EncryptID(string ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str2;
    }

}
