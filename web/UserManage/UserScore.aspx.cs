/*
 * Shows the logged-in user's score records, filtered by type and date range and split into pages.
 * The query-string value "f" picks the view. 0 lists earning types, 1 lists spending types, 2
 * lists recharge payments and 3 lists goods-exchange payments. On the first load InitType fills
 * ddlType for views 0 and 1 from site settings, and then LoadAwards queries
 * Users.GetQueryUserScore for the current user and binds one page. _flag is read from the request
 * on every load, so postbacks stay in the same view as long as the URL keeps "f".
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

public partial class UserManage_UserScore : System.Web.UI.Page
{
    /// <summary>
    /// Stays 0 when "f" is absent or is not an integer. Any value other than 0 or 1 hides the type
    /// list.
    /// </summary>
    protected int _flag = 0;//0:积分消费记录列表;1:经验值消费记录列表;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A parse failure is swallowed, and _flag keeps its default of 0.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
            }
        }

        if (!IsPostBack)
        {
            // InitType must run before LoadAwards, because LoadAwards reads ddlType's selected
            // value for views 0 and 1.
            InitType();
            LoadAwards();
        }
    }

    /// <summary>
    /// 初始化类别
    /// </summary>
    void InitType()
    {
        // Some earning types are always listed. Others appear only when the matching site score
        // setting parses to more than 0; for example, a login score of "0" leaves out the login
        // entry. double.Parse throws if a setting is not numeric.
        if (_flag == 0)
        {

            ddlType.Items.Add(new ListItem("资源被全文下载", ((int)EnumUserScoreType.UploadBookDown).ToString()));
            ddlType.Items.Add(new ListItem("资源被全文阅读", ((int)EnumUserScoreType.UploadBookView).ToString()));
            ddlType.Items.Add(new ListItem("全文阅读获取退费", ((int)EnumUserScoreType.ViewBookSaveMoney).ToString()));
            ddlType.Items.Add(new ListItem("奖励积分", ((int)EnumUserScoreType.Award).ToString()));

            if (double.Parse(Global.View_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("浏览资源", ((int)EnumUserScoreType.View).ToString()));
            }

            if (double.Parse(Global.BookScore_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("资源评分", ((int)EnumUserScoreType.BookScore).ToString()));
            }

            if (double.Parse(Global.Upload_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("上传资源", ((int)EnumUserScoreType.Upload).ToString()));
            }

            if (double.Parse(Global.BookGroup_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("创建专题", ((int)EnumUserScoreType.BookGroup).ToString()));
            }

            if (double.Parse(Global.Reg_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("注册赠送", ((int)EnumUserScoreType.Reg).ToString()));
            }

            if (double.Parse(Global.Login_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("登录", ((int)EnumUserScoreType.Login).ToString()));
            }

            ddlType.Items.Add(new ListItem("任务求助获取赏金", ((int)EnumUserScoreType.EarnedReward).ToString()));

            // Promotion types and clock-in types are offered only when their feature switch is
            // exactly "1".
            if (Global.Tuiguang_IsOpen() == "1")
            {
                ddlType.Items.Add(new ListItem("注册推广", ((int)EnumUserScoreType.TuiguangReg).ToString()));
                ddlType.Items.Add(new ListItem("页面推广", ((int)EnumUserScoreType.TuiguangPage).ToString()));
            }
            if (Global.Daka_IsOpen() == "1")
            {
                ddlType.Items.Add(new ListItem("上班打卡", ((int)EnumUserScoreType.BeginWork).ToString()));
                ddlType.Items.Add(new ListItem("下班打卡", ((int)EnumUserScoreType.EndWork).ToString()));
            }

            // The "all" entry with value -1 is inserted at index 0 after the other items, so it
            // comes first and is the default selection.
            ddlType.Items.Insert(0, new ListItem("-全部-", "-1"));
        }
        else if (_flag == 1)
        {
            // Spending types follow the same rule: fixed entries, plus the refund entries only
            // when the upload or topic score setting is above 0.
            ddlType.Items.Add(new ListItem("全文下载资源", ((int)EnumUserScoreType.DownBook).ToString()));
            ddlType.Items.Add(new ListItem("全文阅读资源", ((int)EnumUserScoreType.ViewBook).ToString()));
            ddlType.Items.Add(new ListItem("全文阅读付出退费", ((int)EnumUserScoreType.ViewBookMoney).ToString()));
            ddlType.Items.Add(new ListItem("升级用户级别", ((int)EnumUserScoreType.UpUserLevel).ToString()));

            if (double.Parse(Global.Upload_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("删除资源退还赠送积分", ((int)EnumUserScoreType.DelUploadBookBackScore).ToString()));
            }

            if (double.Parse(Global.BookGroup_GetScore()) > 0)
            {
                ddlType.Items.Add(new ListItem("删除专题退还赠送积分", ((int)EnumUserScoreType.DeleteBookGroup).ToString()));
            }

            ddlType.Items.Add(new ListItem("惩罚积分", ((int)EnumUserScoreType.Punishment).ToString()));
            ddlType.Items.Add(new ListItem("任务求助打赏", ((int)EnumUserScoreType.GiftReward).ToString()));

            ddlType.Items.Insert(0, new ListItem("-全部-", "-1"));

        }
        else
        {
            // Views 2 and 3 hide the list because LoadAwards fixes the type for them.
            ddlType.Visible = false;
        }
    }

    protected void LoadAwards()
    {
        string startDate = this.txtStartDate.Text.Trim();
        string endDate = this.txtEndDate.Text.Trim();
        IList<UserScoreInfo> uList = new List<UserScoreInfo>();
        int count = 0;
        // Views 2 and 3 ignore ddlType and query one fixed type, with -1 as the third argument.
        if (_flag == 2)
        {
            uList = Users.GetQueryUserScore(Global.LoginUser.ID, (int)EnumUserScoreType.AddMoneyPay, -1, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }
        else if (_flag == 3)
        {
            uList = Users.GetQueryUserScore(Global.LoginUser.ID, (int)EnumUserScoreType.ExchangeGoodsPay, -1, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }
        else
        {
            int type = int.Parse(ddlType.SelectedValue);

            // When a specific type is chosen, that type is sent and the third argument is -1. When
            // "all" (-1) is chosen, _flag is sent as the third argument instead; view 1 with "all"
            // sends (-1, 1).
            uList = Users.GetQueryUserScore(Global.LoginUser.ID, type, type == -1 ? _flag : -1, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        }

        // The pager needs the total count from the query to work out how many pages there are.
        AspNetPager1.RecordCount = count;
        rpAwards.DataSource = uList;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Goes back to page 1 so a narrower filter does not leave the pager past its last page.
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
        // URL-encodes the output of Encrypt.Encode so the ID can be carried in a link or command
        // argument.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
