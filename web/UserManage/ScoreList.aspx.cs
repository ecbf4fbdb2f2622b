/*
 * Lists score records for the user whose id arrives encrypted in the userid query value. Records
 * are filtered by the DropDownListFlag choice and a date range and shown one pager page at a time.
 * Page_Load decodes the id and loads the list on the first request. It then reads the flag and
 * loads the user's view info on every request. The query button and the pager reload the list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LogicLayer.Model;
using HostControler;
using LogicLayer.BLL;
using Common.Text;

public partial class UserManage_ScoreList : System.Web.UI.Page
{

    protected int _flag = 0;//0:积分消费记录列表;1:经验值消费记录列表;
    public int userid = -1;

    protected UsersInfo user = new UsersInfo();

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            if (Request.QueryString["userid"] != null)
            {
                // A missing or undecodable id leaves userid at -1, and any decode exception is
                // swallowed.
                int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["userid"]), out userid);
            }
        }
        catch { }


        if (!IsPostBack)
        {
            LoadAwards();
        }
        // The flag is read after the first-request LoadAwards, so that first listing uses the
        // default 0. On postbacks Page_Load runs before the button and pager handlers, so they see
        // the selected value.
        _flag = int.Parse(this.DropDownListFlag.SelectedValue);

        user = Users.GetUserViewInfoByID(userid);
    }

    protected void LoadAwards()
    {
        string startDate = this.txtStartDate.Text.Trim();
        string endDate = this.txtEndDate.Text.Trim();
        IList<UserScoreInfo> uList = new List<UserScoreInfo>();
        int count = 0;
        // Values 2 and 3 select a record type (AddMoneyPay or ExchangeGoodsPay) with the flag
        // argument -1. Any other value is passed as the flag, with type -1.
        if (_flag == 2)
        {
            uList = Users.GetQueryUserScore(userid, (int)EnumUserScoreType.AddMoneyPay, -1, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }
        else if (_flag == 3)
        {
            uList = Users.GetQueryUserScore(userid, (int)EnumUserScoreType.ExchangeGoodsPay, -1, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }
        else
        {
            uList = Users.GetQueryUserScore(userid, -1, _flag, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }
        

        // The total from the query sizes the pager; the repeater shows only the current page.
        AspNetPager1.RecordCount = count;
        rpAwards.DataSource = uList;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query starts again at page 1, so the start index fits the new result count.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {

    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

}
