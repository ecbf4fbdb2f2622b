/*
 * Lets an administrator review recharge (AddMoneyPay) records for all users and approve or reject
 * them. The query-string value "f" sets _flag, which is passed unchanged as the status argument of
 * Users.GetQueryUserScore, with user ID -1. Approving sets Flag 0 and rejecting sets Flag -2. Both
 * append the admin note to BankCard, read the record back, insert a message to the record's owner,
 * reload the list and show an alert.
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

public partial class UserManage_UserScoreDeal : System.Web.UI.Page
{
    /// <summary>
    /// Stays 10 when "f" is absent or not an integer.
    /// </summary>
    protected int _flag = 10;//8:人工充值列表;9:人工充值处理列表  10 用户提现列表 11提现处理列表

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string startDate = this.txtStartDate.Text.Trim();
        string endDate = this.txtEndDate.Text.Trim();
        IList<UserScoreInfo> uList = new List<UserScoreInfo>();
        int count = 0;
        // User ID -1 is passed here, where the personal score page passes the logged-in user's ID.
        uList = Users.GetQueryUserScore(-1, (int)EnumUserScoreType.AddMoneyPay, _flag, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);

        AspNetPager1.RecordCount = count;
        rpAwards.DataSource = uList;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int newsId = 0;
        // Here the command argument is the plain numeric ID, not an encrypted one. A non-numeric
        // argument or 0 stops the handler.
        int.TryParse(e.CommandArgument + "", out newsId);
        if (newsId == 0) return;

        TextBox tbDesc = e.Item.FindControl("TextBoxDesc") as TextBox;
        // The hidden field holds the row's existing bank-card text, which is stored again together
        // with the note.
        HiddenField tbBankCard = e.Item.FindControl("HiddenFieldbankcard") as HiddenField;
        if (e.CommandName == "ResetPassword")//充值审核通过
        {

            UserScoreInfo usc = new UserScoreInfo();
            usc.ID = newsId;
            // ASCII semicolons in the note become full-width ones, so the stored value has exactly
            // one ASCII ';' between the card text and the note. For example, card "6222" and note
            // "ok;paid" give "6222;ok；paid".
            usc.BankCard = tbBankCard.Value + ";" + tbDesc.Text.Trim().Replace(";", "；");
            // Flag 0 marks the record approved. The rejection branch uses -2, and the payment page
            // inserts pending records with -1.
            usc.Flag = 0;
            BaseDalControl.Update<UserScoreInfo>(usc);

            //重新获取数据
            UserScoreInfo userscore = BaseDalControl.GetObjectByPK<UserScoreInfo>(newsId);

            MessageInfo msg = new MessageInfo();
            msg.UserID = 1;
            msg.Subject = string.Format("{0}{1}{2}审核通过，充值成功", "在线充值", userscore.Score, Global.WebSite_ScoreName());
            // Argument {0} is an empty string that the template never uses. {3} is the current
            // time, so the message shows when the record was approved.
            msg.Content = string.Format("您在{3} 在线充值{1}{2}已经审核通过，{1}{2}已经充入您的帐户。", "", userscore.Score, Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            msg.Flag = 0;
            msg.IsRead = 0;
            msg.ToUserIsRead = 1;
            msg.CreateTime = System.DateTime.Now;
            msg.Type = 1;
            msg.SysType = 2;
            msg.ToUserID = userscore.UserID;
            BaseDalControl.Insert<MessageInfo>(msg);
            LoadAwards();
            Tools.Alert("充值成功！");
        }
        // This is a separate if, not an else-if. The command names differ, so only one branch runs
        // for each command.
        if (e.CommandName == "rejust")//充值未通过
        {
            string desc = tbDesc.Text.Trim();
            // A rejection needs a reason, but an approval does not.
            if (string.IsNullOrEmpty(desc))
            {
                Tools.Alert("请填写拒绝原因！");
                tbDesc.Focus();
                return;
            }

            UserScoreInfo usc = new UserScoreInfo();
            usc.ID = newsId;
            usc.BankCard = tbBankCard.Value + ";" + tbDesc.Text.Trim().Replace(";", "；");
            usc.Flag = -2;
            BaseDalControl.Update<UserScoreInfo>(usc);

            //重新获取数据
            UserScoreInfo userscore = BaseDalControl.GetObjectByPK<UserScoreInfo>(newsId);

            MessageInfo msg = new MessageInfo();
            msg.UserID = 1;
            msg.Subject = string.Format("{0}{1}{2}未通过审核", "在线充值", userscore.Score, Global.WebSite_ScoreName());
            // The trimmed reason is placed into {0} of the rejection text.
            msg.Content = string.Format("您在{3} 在线充值{1}{2}未通过审核，原因：{0}。", tbDesc.Text.Trim(), userscore.Score, Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            msg.Flag = 0;
            msg.IsRead = 0;
            msg.ToUserIsRead = 1;
            msg.CreateTime = System.DateTime.Now;
            msg.Type = 1;
            msg.SysType = 2;
            msg.ToUserID = userscore.UserID;
            BaseDalControl.Insert<MessageInfo>(msg);
            LoadAwards();
            Tools.Alert("拒绝成功！");
        }
    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

}
