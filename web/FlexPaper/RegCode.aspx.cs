/*
 * Lists registration codes from RegCodeView with filters and paging, and lets an administrator
 * edit a code inline, soft-delete it or add a new one. LoadAwards builds a where clause from the
 * filter boxes, fetches one page through FlexPaper.GetDataTable and tells the pager the total row
 * count. The query button goes back to page 1, while the pager reloads whatever page it now points
 * at. Row commands carry an ID made by EncryptID, and rpAwards_ItemCommand decodes it before
 * acting. Saving and deleting write through BaseDalControl.Update and then reload the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using Common.Text;
using LogicLayer.Model;
using HostControler;

public partial class FlexPaper_RegCode : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // Each single quote becomes the full-width ‘, so a typed apostrophe cannot end the quoted
        // literals that the clause below is built from.
        string txtName = this.txtName.Text.Trim().Replace("'", "‘");
        string TextBoxUserName = this.TextBoxUserName.Text.Trim().Replace("'", "‘");
        string TextBoxBeginUseDate = this.TextBoxBeginUseDate.Text.Trim().Replace("'", "‘");
        string TextBoxEndUseDate = this.TextBoxEndUseDate.Text.Trim().Replace("'", "‘");
        string DropDownListFlag = this.DropDownListFlag.SelectedValue;
        // The clause starts with flag = 0, so rows with any other flag, such as those deleted
        // below with Flag 1, are left out. Each non-empty filter then adds one "and" condition.
        string key = " where flag = 0 ";
        if (txtName != string.Empty) key += string.Format(" and CardNo like '%{0}%'", txtName);
        if (TextBoxUserName != string.Empty) key += string.Format(" and userName like '%{0}%'", TextBoxUserName);
        // DateTime.Parse throws when the box holds text that is not a date.
        if (TextBoxBeginUseDate != string.Empty) key += string.Format(" and UseDate >= '{0}'", DateTime.Parse(TextBoxBeginUseDate));
        // The end date becomes exclusive of the next midnight. An end day D becomes UseDate < D+1
        // 00:00, so records from anywhere in day D still match.
        if (TextBoxEndUseDate != string.Empty) key += string.Format(" and UseDate < '{0}'", DateTime.Parse(TextBoxEndUseDate).AddDays(1));
        // The status list value "-1" means no status filter. Any other value must be an integer.
        if (DropDownListFlag != "-1") key += string.Format(" and Status = '{0}'", int.Parse(DropDownListFlag));

        int count = 0;
        // Rows are sorted by CardNo. StartRecordIndex and PageSize pick one page, and count
        // returns the number of matching rows across all pages.
        DataTable rlt = FlexPaper.GetDataTable("[RegCodeView]", key, "CardNo asc", AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out count);
        AspNetPager1.RecordCount = count;
        rpAwards.DataSource = rlt;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Goes back to page 1 because the new filter may give fewer pages than the current index.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int awardId = 0;
        // CommandArgument is the URL-encoded output of EncryptID. A value that does not decode to
        // an integer leaves awardId at 0, and the handler does nothing.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out awardId);
        if (awardId == 0) return;

        Literal litCardNo = e.Item.FindControl("litCardNo") as Literal;
        TextBox txtCardNo = e.Item.FindControl("txtCardNo") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;        
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        // All five row controls must be found; if any is missing the command is ignored.
        if (litCardNo == null || txtCardNo == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;

        // Edit only swaps which controls are visible in the row and saves nothing.
        if (e.CommandName == "edit")
        {
            litCardNo.Visible = false;
            txtCardNo.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            RegCodeInfo awardsInfo = new RegCodeInfo();
            awardsInfo.ID = awardId;
            string CardNo = txtCardNo.Text.Trim();
            // An empty code is refused with an alert and the focus moves to the box, so no update
            // runs.
            if (string.IsNullOrEmpty(CardNo))
            {
                Tools.Alert("请填写注册码！");
                txtCardNo.Focus();
                return;
            }
            awardsInfo.CardNo = CardNo;


            bool isSuccess = HostControler.BaseDalControl.Update<RegCodeInfo>(awardsInfo);
            if (isSuccess)
            {
                LoadAwards();
                litCardNo.Visible = true;
                txtCardNo.Visible = false;
                litCardNo.Text = txtCardNo.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Tools.Alert("编辑失败！");
            }
        }
        else if (e.CommandName == "cancel")
        {
            litCardNo.Visible = true;
            txtCardNo.Visible = false;
            // Cancel throws away the typed text by copying the displayed value back into the box.
            txtCardNo.Text = litCardNo.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            RegCodeInfo awardsInfo = new RegCodeInfo();
            awardsInfo.ID = awardId;
            // Deletion is soft. The row is kept with Flag 1 and drops out of the listing's flag =
            // 0 filter.
            awardsInfo.Flag = 1;
            bool isSuccess = HostControler.BaseDalControl.Update<RegCodeInfo>(awardsInfo);
            if (!isSuccess)
            {
                Tools.Alert("删除失败！");
                return;
            }
            else
            {
             
                LoadAwards();
            }
        }
    }
    protected string EncryptID(string ID)
    {
        // Runs Encrypt.Encode and then URL-encoding, the reverse of the decode chain in
        // rpAwards_ItemCommand.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        RegCodeInfo awardsInfo = new RegCodeInfo();
        string CardNo = txtCardNo2.Text.Trim();
        if (string.IsNullOrEmpty(CardNo))
        {
            Tools.Alert("请填写注册码！");
            txtCardNo2.Focus();
            return;
        }
        awardsInfo.CardNo = CardNo;
        // The creator is the logged-in user. A new code starts with status NoUse and Flag 0, so it
        // shows up in the list at once.
        awardsInfo.CreateUserID = Global.LoginUser.ID;

        awardsInfo.Status = (int)EnumRegCodeStatus.NoUse;
        awardsInfo.CreateTime = DateTime.Now;
        awardsInfo.Flag = 0;

        int newid = HostControler.BaseDalControl.Insert<RegCodeInfo>(awardsInfo);
        // An insert result of 0 counts as failure. On success the box is cleared for the next
        // entry and the list reloads.
        if (newid == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        txtCardNo2.Text = "";
        txtCardNo2.Focus();
        LoadAwards();
    }
}
