/*
 * Shows a check-in list: when the host version check passes, the first request loads up to 15
 * newest UserScore_AllView rows of Type 13 or 14 into Repeater2 and puts the count of matching
 * UserScore rows in LabelTotal.
 */
using System;
using System.Text;
using System.Data;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web.Security;
using System.Web.Caching;
using System.Web;
public partial class DaKa : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
        // A version below 1 alerts and redirects to index.html, and the return stops the list from
        // loading.
        if (HostControler.Hosts.GetHostBanben() < 1) {
            Tools.AlertAndRedirect("对不起，您所用系统的版本不支持打卡功能，请联系官网www.dratemex.example 升级版本！", "index.html");
            return;
        }
        // Postbacks skip the reload, so the list is only queried on the first request.
        if (!IsPostBack) {
            LoadDaka();

        }
    }

    //加载打卡列表
    public void LoadDaka() {
        IList<UserScoreInfo> list = new List<UserScoreInfo>();
        // The format uses only arguments 1 and 2, so the condition becomes " Type in (14,13) " and
        // the date at index 0 is not used.
        list = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>("UserScore_AllView", 15, string.Format(" Type in ({1},{2})  ", DateTime.Now.ToString("yyyy-MM-dd"), 14, 13), " ID desc ");
        StringBuilder strSql = new StringBuilder();
        strSql.AppendFormat("select count(*) from UserScore where Type in ({2},{1})  ", DateTime.Now.ToString("yyyy-MM-dd"), 14, 13);
        Repeater2.DataSource = list;
        Repeater2.DataBind();
        LabelTotal.Text = HostControler.SQLPlus.ExecuteScalar(CommandType.Text, strSql).ToString();
    }

    //内容ID加密
    protected string EncryptID(string ID) {
        // The encoded ID is URL-encoded so it can be placed in a query string.
        string jiami = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return jiami;
    }

    #region 用户操作登陆信息
    protected string _userinfo = string.Empty;
    #endregion
}
