/*
 * Lists withdrawal requests for administrators and lets them approve or reject each one. The
 * status filter comes from the "f" query value (20 when it is absent or does not parse), the date
 * range from two text boxes, and paging from AspNetPager1; LoadAwards combines them into one query
 * and rebinds the repeater. Approve and reject commands from repeater rows update the record and
 * append the administrator's note to its bank-card field. They then send the requesting user a
 * site message and reload the list so the row shows its new state.
 */
using System;
using Common.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using LogicLayer.Model;

public class UserManage_WithdrawalsList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected global::System.Web.UI.WebControls.TextBox txtStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::System.Web.UI.WebControls.Repeater rpAwards;
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

    /// <summary>
    /// 查询的状态
    /// </summary>
    protected int _flag = 20;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected Global ApplicationInstance
    {
        get
        {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included, so paging and row commands keep the same
        // status filter as long as the URL carries it.
        if (Request["f"] != null)
        {
            try
            {
                // A value that fails to parse is ignored by the empty catch, leaving the default
                // of 20.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        // Later loads go through the query button, the pager and the row commands, each of which
        // calls LoadAwards itself.
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    /// <summary>
    /// 加载提现列表
    /// </summary>
    protected void LoadAwards()
    {
        string StartDate = txtStartDate.Text.Trim();
        string EndDate = txtEndDate.Text.Trim();
        IList<UserScoreInfo> List = new List<UserScoreInfo>();
        int RecordCount = 0;
        // The pager supplies the first record index and the page size. The query returns the total
        // row count through RecordCount, and assigning it to the pager lets the pager work out how
        // many pages to offer. Empty date boxes are passed on as empty strings.
        List = LogicLayer.BLL.Users.GetQueryUserScore(-1, 40, _flag, StartDate, EndDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out RecordCount);
        AspNetPager1.RecordCount = RecordCount;
        rpAwards.DataSource = List;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new filter starts again at page 1, so the new result set is not requested at an old
        // page index.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    /// <summary>
    /// 审核提现申请
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // Concatenating with an empty string turns a null argument into "". A missing or
        // non-numeric argument therefore leaves ID at 0, and the command is ignored.
        int.TryParse(e.CommandArgument + "", out ID);
        if (ID == 0) return;
        TextBox TextBoxDesc = e.Item.FindControl("TextBoxDesc") as TextBox;
        // Both controls are looked up in the clicked row's template, and both branches below read
        // them without a null check, so the row template must contain them.
        HiddenField HiddenFieldBankCard = e.Item.FindControl("HiddenFieldbankcard") as HiddenField;

        if (e.CommandName == "ResetPassword")
        {
            //审核通过
            UserScoreInfo info = new UserScoreInfo();
            info.ID = ID;
            info.Flag = (int)UserScoreFlag.已完成;
            // The stored value becomes card + ";" + note, with any ASCII semicolon in the note
            // turned into a full-width one, so the first ";" still separates the two parts.
            // Example: card 6222 and note "paid;ok" give "6222;paid；ok".
            info.BankCard = HiddenFieldBankCard.Value + ";" + TextBoxDesc.Text.Trim().Replace(";", "；");
            HostControler.BaseDalControl.Update(info);
            // The record is read back after the update because the message needs the amount, bank
            // name, bank card and user ID, and none of these were set on the object used for the
            // update.
            UserScoreInfo scoreInfo = HostControler.BaseDalControl.GetObjectByPK<UserScoreInfo>(ID);

            MessageInfo message = new MessageInfo();
            //消息来自管理员
            message.UserID = 1;
            message.Subject = string.Format("{0}{1}{2}审核通过，提现成功", "在线提现", scoreInfo.Score, Global.WebSite_ScoreName());
            message.Content = string.Format(
                "您在{3} 在线提现{1}{2}已经审核通过，{1}{2}已经打入您的帐户，{0}，请注意查收。",
                scoreInfo.BankName + "(帐号：" + scoreInfo.BankCard + ")", scoreInfo.Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            message.Flag = (int)MessageFlag.显示;
            message.IsRead = (int)MessageIsRead.未读;
            message.ToUserIsRead = (int)MessageIsRead.已读;
            message.CreateTime = DateTime.Now;
            message.Type = (int)MessageType.系统消息;
            message.SysType = (int)SysType.网站消息;
            message.ToUserID = scoreInfo.UserID;
            HostControler.BaseDalControl.Insert(message);
            LoadAwards();
            Tools.Alert("提现成功！");
        }
        // The two command names cannot both match, so at most one branch runs per click.
        if (e.CommandName == "rejust")
        {
            //拒绝提现
            string Reason = TextBoxDesc.Text.Trim();
            // A rejection needs a reason. The reason becomes both the note appended to the
            // bank-card field and the text quoted in the user's message.
            if (string.IsNullOrEmpty(Reason))
            {
                Tools.Alert("请填写拒绝原因！");
                TextBoxDesc.Focus();
                return;
            }
            UserScoreInfo info = new UserScoreInfo();
            info.ID = ID;
            info.BankCard = HiddenFieldBankCard.Value + ";" + TextBoxDesc.Text.Trim().Replace(";", "；");
            //未通过审核
            info.Flag = -2;
            HostControler.BaseDalControl.Update(info);
            UserScoreInfo scoreInfo = HostControler.BaseDalControl.GetObjectByPK<UserScoreInfo>(ID);

            MessageInfo message = new MessageInfo();
            //消息来自管理员
            message.UserID = 1;
            message.Subject = string.Format("{0}{1}{2}未通过审核", "在线提现", scoreInfo.Score, Global.WebSite_ScoreName());
            message.Content = string.Format(
                "您在{3} 在线提现{1}{2}未通过审核，原因：{0}。",
                TextBoxDesc.Text.Trim(), scoreInfo.Score, Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            message.Flag = (int)MessageFlag.显示;
            message.IsRead = (int)MessageIsRead.未读;
            message.ToUserIsRead = (int)MessageIsRead.已读;
            message.CreateTime = DateTime.Now;
            message.Type = (int)MessageType.系统消息;
            message.SysType = (int)SysType.网站消息;
            message.ToUserID = scoreInfo.UserID;
            HostControler.BaseDalControl.Insert(message);
            // Reloading after the insert rebinds the current page, so the handled row shows its
            // new status or drops out of the filtered list.
            LoadAwards();
            Tools.Alert("拒绝成功！");
        }
    }

    /// <summary>
    /// The encoded ID is URL-encoded so that it can be placed in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
