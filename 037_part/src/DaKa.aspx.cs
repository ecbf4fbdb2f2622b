/*
 * Shows the newest entries of two score types from UserScore_AllView and the total count of those
 * types. A host version gate runs first and sends unsupported installs back to the home page.
 * Page_Load checks the gate on every request and binds the list and count only on the first,
 * non-postback load. EncryptID turns an ID into an encoded, URL-escaped string.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using System.Text;
using System.Security.Cryptography;
using Common.Web;
using Common.Text;
public partial class DaKa : System.Web.UI.Page
{
    protected string _userinfo = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {


        // A version below 1 stops the page here; the return skips the data load after the
        // alert-and-redirect.
        if (Hosts.GetHostBanben() < 1)
        {
            Tools.AlertAndRedirect("对不起，您所用系统的版本不支持打卡功能，请联系官网www.vendor.example 升级版本！", "index.html");
            return;
        }

        if (!IsPostBack)
        {
            LoadDaka();
        }

    }

    public void LoadDaka()
    {
        IList<UserScoreInfo> userScoreInfoList = new List<UserScoreInfo>();
        // The format fills only placeholders 1 and 2, so the filter reads Type in (14,13). At most
        // 15 rows are returned, highest ID first.
        userScoreInfoList = BaseDalControl.GetTopListByCondition<UserScoreInfo>("UserScore_AllView", 15, string.Format(" Type in ({1},{2})  ",DateTime.Now.ToString("yyyy-MM-dd"),14,13), " ID desc ");
        StringBuilder sb = new StringBuilder();
         // The count covers the same two types as the list but has no 15-row limit, so the total
         // label can exceed the rows shown.
         sb.AppendFormat( "select count(*) from UserScore where Type in ({2},{1})  ", DateTime.Now.ToString("yyyy-MM-dd"),14,13);

        Repeater2.DataSource = userScoreInfoList;
        Repeater2.DataBind();
        LabelTotal.Text=SQLPlus.ExecuteScalar(CommandType.Text, sb).ToString();
    }
    protected string EncryptID(string ID)
    {
      string  p = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
       return p;
    }


   

   
}
