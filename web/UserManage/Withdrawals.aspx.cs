/*
 * Withdrawal request page for the logged-in user. Every request reads the minimum and maximum
 * amounts from appSettings and reloads the user together with the withdrawable amount, which the
 * submit handler depends on. The bank dropdown is filled only on the first request. Submitting
 * checks the amount, bank fields, captcha and account password. It then stores a negative withdraw
 * record with a new GUID as transaction id, sends the user a confirmation message and redirects to
 * the score list.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

using Common;
using Common.Text;

using HostControler;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class UserManage_Withdrawals : System.Web.UI.Page
{
    protected UsersInfo curUser;

    protected int userLevelCount;
    protected double Withdrawals_Min;
    protected double Withdrawals_Max;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both limits are parsed on every request, postbacks included, and a missing or
        // non-numeric setting throws here.
        Withdrawals_Min = double.Parse(ConfigurationManager.AppSettings["Withdrawals_Min"].ToString().ToLower());
        Withdrawals_Max = double.Parse(ConfigurationManager.AppSettings["Withdrawals_Max"].ToString().ToLower());

        if (!IsPostBack)
        {
            // The bank list setting is split on ';' into lowercase names, each used as both text
            // and value. The empty-valued placeholder is put at the top afterwards, and the submit
            // handler rejects that empty value.
            string[] array1 = ConfigurationManager.AppSettings["Withdrawals_BankList"].ToString().ToLower().Split(';');
            foreach (var itemStr in array1)
            {
                DropDownListBankList.Items.Add(new ListItem(itemStr,itemStr));
            }
            DropDownListBankList.Items.Insert(0, new ListItem("--请选择--", ""));
        }
        
        // Runs on postbacks too, because btnModify_Click fires after Page_Load and reads
        // curUser.giveScore.
        LoadCurUser();

        linkRefreshVerifierCode.NavigateUrl = "#";
        // The link keeps '#' as its target and refreshes the captcha image through the verifier's
        // script on click.
        linkRefreshVerifierCode.Attributes["onclick"] = BmImageVerifier1.RefreshCode;
    }

    protected void LoadCurUser()
    {
        curUser = LogicLayer.BLL.Users.GetUserViewInfoByID(Global.LoginUser.ID);
        // For a missing, deleted or non-normal user, the login is reset and no balance is
        // computed.
        if (curUser == null || curUser.Status == (int)DataStatus.Delete || curUser.Flag != (int)DataFlag.Normal)
        {
            Global.LogReset();
            return;
        }
        curUser.Score = curUser.Score;

        #region 当前可提回余额

        // Sums the scores of records in flag 0 or 20 whose type is withdraw, tychongzhi or
        // withdrawfaild. Withdraw records are stored negative, so counted withdrawals lower the
        // total.
        string sqlSelectTable = @" select isnull(sum(score),0) as CostBack 
            from userscore as b 
            where  b.userid = {0} and (flag = 0 or flag=20) and type in ('{1}','{2}','{3}') ";

        sqlSelectTable = string.Format(sqlSelectTable, curUser.ID, (int)ScoreInfoType.withdraw
            , (int)ScoreInfoType.tychongzhi
            , (int)ScoreInfoType.withdrawfaild);

        double CostBack = 0;

        DataTable exchangeSaleScoreSet = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new System.Text.StringBuilder(sqlSelectTable));
        if (exchangeSaleScoreSet.Rows.Count > 0)
        {
            CostBack = double.Parse(exchangeSaleScoreSet.Rows[0][0].ToString());
        }
        // giveScore is the smaller of that sum and the user's score. With a sum of 500 and a score
        // of 300, the user can withdraw 300; with a sum of 200 and a score of 300, only 200.
        curUser.giveScore = CostBack > curUser.Score ? curUser.Score : CostBack;
        #endregion
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {
        string txtscore = txtScore.Text.Trim();

        string pwd = TextBoxPwd.Text.Trim();
        if (String.IsNullOrEmpty(pwd))
        {
            Tools.Alert("请填写用户密码！");
            TextBoxPwd.Focus();
            return;
        }

        if (String.IsNullOrEmpty(txtscore))
        {
            Tools.Alert("请填写提现金额！");
            txtScore.Focus();
            return;
        }
        double score = 0;
        try
        {
            score = double.Parse(txtscore);
        }
        catch
        {
            Tools.Alert("提现金额请填写数字！");
            txtScore.Focus();
            return;
        }

        // The amount checks run in order: available amount, configured minimum, then configured
        // maximum. The first failure raises an alert and stops.
        if (score > curUser.giveScore)
        {
            Tools.Alert("提现金额不能大于当前可提现金额！");
            txtScore.Focus();
            return;
        }

        if (score < Withdrawals_Min)
        {
            Tools.Alert("提现金额不能小于“" + Withdrawals_Min + "”！");
            txtScore.Focus();
            return;
        }

        if (score > Withdrawals_Max)
        {
            Tools.Alert("提现金额不能大于“" + Withdrawals_Max + "”！");
            txtScore.Focus();
            return;
        }


        if (string.IsNullOrEmpty(DropDownListBankList.SelectedValue.Trim()))
        {
            Tools.Alert("请选择提现银行！");
            DropDownListBankList.Focus();
            return;
        }
        if (string.IsNullOrEmpty(txtBankCard.Text.Trim()))
        {
            Tools.Alert("请填写提现帐号！");
            txtBankCard.Focus();
            return;
        }
        if (string.IsNullOrEmpty(txtBankCardUserName.Text.Trim()))
        {
            Tools.Alert("请填写帐号姓名！");
            txtBankCardUserName.Focus();
            return;
        }

        if (!BmImageVerifier1.IsCorrect(textBoxVarifierCode.Text.Trim(), true))
        {
            textBoxVarifierCode.Text = String.Empty;
            Tools.Alert("验证码输入错误！");
            textBoxVarifierCode.Focus();
            return;
        }

        // The password is hashed two ways, and it is accepted if either hash equals the stored
        // one.
        string powStr = MD5Def.GetMD5(pwd, "utf-8");
        string powStr_New = MD5Def.GetMD5_New(pwd);
        UsersInfo itemUser = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);
        if (itemUser == null || (powStr != itemUser.Password && powStr_New != itemUser.Password))
        {
            Tools.Alert("用户密码输入错误！");
            TextBoxPwd.Focus();
            return;
        }

        // Card number, holder name and mobile are joined with ';' into BankCard. An empty mobile
        // leaves a trailing ';'.
        string bankCardInfo = string.Format("{0};{1};{2}", txtBankCard.Text.Trim(), txtBankCardUserName.Text.Trim(), txtBankCardMobile.Text.Trim());

        // Score is negated, so a request for 100 is stored as -100. The GUID gives each request
        // its own transaction_id.
        UserScoreInfo usInfo = new UserScoreInfo()
        {
            UserID = Global.LoginUser.ID,
            RelID = Global.LoginUser.ID,
            Score = -score,
            CreateTime = DateTime.Now,
            Type = (int)ScoreInfoType.withdraw,
            transaction_id = Guid.NewGuid().ToString(),
            Flag = (int)PaymentStatusType.NotPaid,
            BankName = DropDownListBankList.SelectedValue,
            BankCard = bankCardInfo
        };
        BaseDalControl.Insert<UserScoreInfo>(usInfo);

        MessageInfo e_mail = new MessageInfo();
        e_mail.UserID = 1;
        e_mail.Subject = string.Format("{0}{1}{2}", "申请提现", score, Global.WebSite_ScoreName());
        e_mail.Content = string.Format("您在{3}申请提现{0}{1}{2}，我们会尽快处理。", "", score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        e_mail.Flag = (int)DataFlag.Normal;
        e_mail.IsRead = (int)ReadType.unRead;
        e_mail.ToUserIsRead = (int)ReadType.read;
        e_mail.CreateTime = DateTime.Now;
        e_mail.Type = (int)MessageType.email;
        e_mail.SysType = (int)ToType.people;
        e_mail.ToUserID = itemUser.ID;
        BaseDalControl.Insert<MessageInfo>(e_mail);

        Global.GetUsersMsgInfo(true);

        Tools.AlertAndRedirect("提现申请成功，我们会尽快处理，您也可以随时登录系统查看提现订单状态！", "UserScore.aspx?f=3");
    }
}
