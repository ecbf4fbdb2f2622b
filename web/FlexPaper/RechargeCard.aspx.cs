/*
 * Lists, filters, edits, soft-deletes and adds recharge cards on a paged admin page. LoadAwards
 * builds a where-clause string from the filter boxes and the status drop-down. It passes that
 * string, the pager's start index and the page size to the business layer, then binds the result
 * to the repeater. The query button, the pager and each successful change call LoadAwards again.
 * Repeater rows carry an ID made by EncryptID, which the item command handler decodes before
 * switching a row between display literals and edit text boxes, saving it or flagging it. The add
 * form builds a new card and inserts it through the shared data control.
 */
using System;
using Common.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using LogicLayer.Model;

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session access during its requests.
/// </summary>
public class FlexPaper_RechargeCard : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// ASP.NET fills these fields from the markup controls with matching IDs.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox TextBoxUserName;    
    protected global::System.Web.UI.WebControls.TextBox TextBoxBeginUseDate;    
    protected global::System.Web.UI.WebControls.TextBox TextBoxEndUseDate;    
    protected global::System.Web.UI.WebControls.DropDownList DropDownListFlag;
    protected global::System.Web.UI.WebControls.Button btnQuery;    
    protected global::System.Web.UI.WebControls.Repeater rpAwards;    
    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;    
    protected global::System.Web.UI.WebControls.TextBox txtCardNo2;    
    protected global::System.Web.UI.WebControls.TextBox txtPassword2;    
    protected global::System.Web.UI.WebControls.TextBox txtType2;    
    protected global::System.Web.UI.WebControls.TextBox txtAmount2;    
    protected global::System.Web.UI.WebControls.TextBox txtBeginDate2;    
    protected global::System.Web.UI.WebControls.TextBox txtEndDate2;    
    protected global::System.Web.UI.WebControls.Button btnAddAward;

    /// <summary>
    /// Casts the context profile to DefaultProfile; a profile of another type would throw
    /// InvalidCastException here.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Casts the running application object to Global, so it throws if the application class is a
    /// different type.
    /// </summary>
    protected Global ApplicationInstance
    {
        get
        {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Lists only on the first request; on postbacks the query, pager and command handlers
            // rebind, so the rows built before the postback are still there when their command
            // events fire.
            LoadAwards();

        }
    }

    /// <summary>
    /// 加载充值卡列表
    /// </summary>
    protected void LoadAwards()
    {
        //查询条件
        string Name = txtName.Text.Trim().Replace("'", "‘");
        // Straight apostrophes become a curly quote, so typed text does not end the quoted
        // literals the condition string builds.
        string FlexPaperUserName = TextBoxUserName.Text.Trim().Replace("'", "‘");
        string BeginUseDate = TextBoxBeginUseDate.Text.Trim().Replace("'", "‘");
        string EndUseDate = TextBoxEndUseDate.Text.Trim().Replace("'", "‘");
        string Status = DropDownListFlag.SelectedValue;

        //查询的条件
        string Condition = " where flag = 0 ";
        // Every condition starts from flag = 0, so only rows with that flag value are listed; the
        // del command changes Flag.
        if (Name != string.Empty)
        {
            // Matches a substring of the card number, e.g. typing 123 finds any CardNo containing
            // 123.
            Condition = Condition + String.Format(" and CardNo like '%{0}%'", Name);
        }
        if (FlexPaperUserName != string.Empty)
        {
            Condition = Condition + String.Format(" and userName like '%{0}%'", FlexPaperUserName);
        }
        if (BeginUseDate != string.Empty)
        {
            // An unparsable date throws a FormatException out of LoadAwards; a parsed value is
            // rewritten in a fixed pattern before it enters the condition.
            DateTime BeginDate = DateTime.Parse(BeginUseDate);
            Condition = Condition + String.Format(" and UseDate >= '{0}'", BeginDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        if (EndUseDate != string.Empty)
        {
            DateTime EndDate = DateTime.Parse(EndUseDate);
            // Adding a day and using < makes the end date inclusive: for an end date D the bound
            // is midnight at the start of D+1, so uses late on D still match.
            Condition = Condition + String.Format(" and UseDate < '{0}'", EndDate.AddDays(1));
        }
        int StatusValue;
        // -1 means no status filter, and a non-numeric value is skipped as well.
        if (Status != "-1" && int.TryParse(Status, out StatusValue))
        {
            //查询过期的充值卡
            if (StatusValue == 2)
            {
                // Expiry is not a stored status: choosing 2 becomes status 0 with EndDate earlier
                // than the current time.
                Condition = Condition + String.Format(" and Status =0 and EndDate < '{0}'",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                Condition = Condition + String.Format(" and Status = '{0}'", StatusValue);
            }
        }
        
        int RecordCount = 0;
        IList<RechargeCardInfo> List = new List<RechargeCardInfo>();
        // The pager supplies a start record index, not a page number; RecordCount comes back out
        // so the pager can compute its page count.
        List = LogicLayer.BLL.FlexPaper.GetRechargeCard(Condition, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out RecordCount);
        AspNetPager1.RecordCount = RecordCount;
        rpAwards.DataSource = List;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Restarts at page one so a narrower filter does not leave the pager past its last page.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }


    /// <summary>
    /// 处理提交信息
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // The argument holds the value from EncryptID, so it is URL-decoded and then decoded; text
        // that does not parse gives 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;
        Literal LiteralCardNo = e.Item.FindControl("litCardNo") as Literal;
        TextBox TextBoxCardNo = e.Item.FindControl("txtCardNo") as TextBox;
        Literal LiteralType = e.Item.FindControl("LiteralType") as Literal;
        TextBox TextBoxType = e.Item.FindControl("TextBoxType") as TextBox;
        Literal LiteralPassword = e.Item.FindControl("LiteralPassword") as Literal;
        TextBox TextBoxPassword = e.Item.FindControl("TextBoxPassword") as TextBox;
        Literal LiteralAmount = e.Item.FindControl("LiteralAmount") as Literal;
        TextBox TextBoxAmount = e.Item.FindControl("TextBoxAmount") as TextBox;
        Literal LiteralBeginDate = e.Item.FindControl("LiteralBeginDate") as Literal;
        TextBox TextBoxBeginDate = e.Item.FindControl("TextBoxBeginDate") as TextBox;
        Literal LiteralEndDate = e.Item.FindControl("LiteralEndDate") as Literal;
        TextBox TextBoxEndDate = e.Item.FindControl("TextBoxEndDate") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        if (LiteralCardNo == null || TextBoxCardNo == null 
            || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;
        // Edit only swaps each display literal for its text box and shows OK and Cancel in place
        // of Edit; nothing is saved.
        if (e.CommandName == "edit")
        {
            LiteralCardNo.Visible = false;
            TextBoxCardNo.Visible = true;
            LiteralType.Visible = false;
            TextBoxType.Visible = true;
            LiteralPassword.Visible = false;
            TextBoxPassword.Visible = true;
            LiteralAmount.Visible = false;
            TextBoxAmount.Visible = true;
            LiteralBeginDate.Visible = false;
            TextBoxBeginDate.Visible = true;
            LiteralEndDate.Visible = false;
            TextBoxEndDate.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
            return;
        }
        if (e.CommandName == "ok")
        {
            RechargeCardInfo info = new RechargeCardInfo();
            //修改条件，根据ID修改
            info.ID = ID;
            //要修改的字段

            string CardNo = TextBoxCardNo.Text.Trim();
            if (string.IsNullOrEmpty(CardNo))
            {
                Tools.Alert("请填写卡号！");
                TextBoxCardNo.Focus();
                return;
            }
            // Card numbers must be at least six characters after trimming, the same rule the add
            // form uses.
            if (CardNo.Length < 6)
            {
                Tools.Alert("卡号最少6位！");
                TextBoxCardNo.Focus();
                return;
            }
            string Password = TextBoxPassword.Text.Trim();
            if (string.IsNullOrEmpty(Password))
            {
                Tools.Alert("请填写密码！");
                TextBoxPassword.Focus();
                return;
            }
            string Amount = TextBoxAmount.Text.Trim();
            if (string.IsNullOrEmpty(Amount))
            {
                Tools.Alert("请填写金额！");
                TextBoxAmount.Focus();
                return;
            }
            string BeginDate = TextBoxBeginDate.Text.Trim();
            if (string.IsNullOrEmpty(BeginDate))
            {
                Tools.Alert("请填写开始有效期！");
                TextBoxBeginDate.Focus();
                return;
            }
            string EndDate = TextBoxEndDate.Text.Trim();
            if (string.IsNullOrEmpty(EndDate))
            {
                Tools.Alert("请填写结束有效期！");
                TextBoxEndDate.Focus();
                return;
            }
            // An amount that does not parse as a double is stored as 0 rather than rejected.
            double Amount2 = 0;
            try
            {
                Amount2 = double.Parse(Amount);
            }
            catch { }
            info.CardNo = CardNo;
            // Type has no emptiness check here, unlike the add form.
            info.Type = TextBoxType.Text.Trim();
            info.Password = Password;
            info.Amount = Amount2;
            // DateTime.Parse throws on text that is not a date, so a bad date ends the request
            // with an exception instead of an alert.
            info.BeginDate = DateTime.Parse(BeginDate);
            info.EndDate = DateTime.Parse(EndDate);
            //更新数据，得到返回信息
            bool Result = HostControler.BaseDalControl.Update(info);
            // When Update returns false, only the failure alert is shown and the row stays in edit
            // mode with the typed values.
            if (Result)
            {
                // Rebinds the list first, then sets this row's controls back to display mode and
                // copies the text-box values into the literals.
                LoadAwards();
                LiteralCardNo.Visible = true;
                TextBoxCardNo.Visible = false;
                LiteralType.Visible = true;
                TextBoxType.Visible = false;
                LiteralPassword.Visible = true;
                TextBoxPassword.Visible = false;
                LiteralAmount.Visible = true;
                TextBoxAmount.Visible = false;
                LiteralBeginDate.Visible = true;
                TextBoxBeginDate.Visible = false;
                LiteralEndDate.Visible = true;
                TextBoxEndDate.Visible = false;
                LiteralCardNo.Text = TextBoxCardNo.Text;
                LiteralType.Text = TextBoxType.Text;
                LiteralPassword.Text = TextBoxPassword.Text;
                LiteralAmount.Text = TextBoxAmount.Text;
                LiteralBeginDate.Text = TextBoxBeginDate.Text;
                LiteralEndDate.Text = TextBoxEndDate.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;

            }
            else
            {
                Tools.Alert("编辑失败！");

            }
            return;
        }
        if (e.CommandName == "cancel")
        {
            LiteralCardNo.Visible = true;
            TextBoxCardNo.Visible = false;
            LiteralType.Visible = true;
            TextBoxType.Visible = false;
            LiteralPassword.Visible = true;
            TextBoxPassword.Visible = false;
            LiteralAmount.Visible = true;
            TextBoxAmount.Visible = false;
            LiteralBeginDate.Visible = true;
            TextBoxBeginDate.Visible = false;
            LiteralEndDate.Visible = true;
            TextBoxEndDate.Visible = false;
            // Cancel copies the literals back into the text boxes, which discards typed edits, and
            // restores display mode without a database call.
            TextBoxCardNo.Text = LiteralCardNo.Text;
            TextBoxType.Text = LiteralType.Text;
            TextBoxPassword.Text = LiteralPassword.Text;
            TextBoxAmount.Text = LiteralAmount.Text;
            TextBoxBeginDate.Text = LiteralBeginDate.Text;
            TextBoxEndDate.Text = LiteralEndDate.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
            return;
        }
        if (e.CommandName == "del")
        {
            RechargeCardInfo info = new RechargeCardInfo();
            //修改条件，根据ID修改
            info.ID = ID;
            // Delete changes only Flag on the row; on success LoadAwards rebinds, and the flag = 0
            // condition decides whether the row is still listed.
            info.Flag = (int)AbleFlag.不可用;
            //更新数据，得到返回信息
            bool Result = HostControler.BaseDalControl.Update(info);
            if (!Result)
            {
                Tools.Alert("删除失败！");
                return;
            }
            LoadAwards();
        }

    }
    protected string EncryptID(string ID)
    {
        // Produces the row command argument that rpAwards_ItemCommand decodes; URL encoding keeps
        // the encoded text intact through the postback.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        RechargeCardInfo info = new RechargeCardInfo();
        string CardNo = txtCardNo2.Text.Trim();
        // The add form requires card number, password, type, amount and both dates, checked in
        // that order; the first empty one gets an alert and focus.
        if (string.IsNullOrEmpty(CardNo))
        {
            Tools.Alert("请填写卡号！");
            txtCardNo2.Focus();
            return;
        }
        if (CardNo.Length < 6)
        {
            Tools.Alert("卡号最少6位！");
            txtCardNo2.Focus();
            return;
        }
        string Password = txtPassword2.Text.Trim();
        if (string.IsNullOrEmpty(Password))
        {
            Tools.Alert("请填写密码！");
            txtPassword2.Focus();
            return;
        }
        string Type = txtType2.Text.Trim();
        if (string.IsNullOrEmpty(Type))
        {
            Tools.Alert("请填写类型！");
            txtType2.Focus();
            return;
        }
        string Amount = txtAmount2.Text.Trim();
        if (string.IsNullOrEmpty(Amount))
        {
            Tools.Alert("请填写金额！");
            txtAmount2.Focus();
            return;
        }
        string BeginDate = txtBeginDate2.Text.Trim();
        if (string.IsNullOrEmpty(BeginDate))
        {
            Tools.Alert("请填写开始有效期！");
            txtBeginDate2.Focus();
            return;
        }
        string EndDate = txtEndDate2.Text.Trim();
        if (string.IsNullOrEmpty(EndDate))
        {
            Tools.Alert("请填写结束有效期！");
            txtEndDate2.Focus();
            return;
        }
        double Amount2 = 0;
        try
        {
            // As in the edit path, an amount that fails to parse is saved as 0.
            Amount2 = double.Parse(Amount);
        }
        catch { }
        info.CardNo = CardNo;
        info.Password = Password;
        info.Amount = Amount2;
        info.BeginDate = DateTime.Parse(BeginDate);
        info.EndDate = DateTime.Parse(EndDate);
        // The creator is the logged-in user; a new card starts with status
        // RechargeCardInfoFlag.未使用, flag AbleFlag.可用 and the current time as CreateTime.
        info.CreateUserID = Global.LoginUser.ID;
        info.Type = Type;
        info.Status = (int)RechargeCardInfoFlag.未使用;
        info.CreateTime = System.DateTime.Now;
        info.Flag = (int)AbleFlag.可用;

        //添加数据，得到返回信息
        int NewID = HostControler.BaseDalControl.Insert(info);
        // Insert returns the new ID, and 0 counts as failure; the form keeps its values so the
        // user can retry.
        if (NewID == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }
        // On success the form is cleared, focus returns to the card number for the next entry, and
        // the list reloads.
        txtCardNo2.Text = "";
        txtType2.Text = "";
        txtCardNo2.Focus();
        txtAmount2.Text = "";
        txtBeginDate2.Text = "";
        txtEndDate2.Text = "";
        txtPassword2.Text = "";
        LoadAwards();
    }
}
