/*
 * Admin page for one user's recharge records, where the user id arrives encrypted in the id query
 * value. LoadAwards binds that user's chongzhi-type records for the current pager page to
 * rpAwards. Row commands switch a row between display and inline edit, save a new amount, or
 * soft-delete a record. The add button inserts a new recharge record for the same user. Ids in row
 * commands use the same encoding as EncryptID, so they are decoded before use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using System.Web.Profile;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using HostControler;
using Common;

public partial class UserManage_UserSetScore : System.Web.UI.Page
{
    protected int userId;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The id is decrypted before it is parsed. A missing, undecodable or zero id sends the
        // admin back to UserList.aspx, and the return keeps the rest of the page from loading
        // data.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out userId);
        if (userId == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "UserList.aspx");
            return;
        }
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string startDate = string.Empty;
        string endDate = string.Empty;
        IList<UserScoreInfo> UserScoreInfo = new List<UserScoreInfo>();
        int Count = 0;

        // Empty strings are passed for both dates. Count returns the total for the pager.
        UserScoreInfo = Users.GetQueryUserScore(userId, (int)ImportType.chongzhi, 0, startDate, endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out Count);
        AspNetPager1.RecordCount = Count;
        rpAwards.DataSource = UserScoreInfo;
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
        int itemId = 0;
        // Reverses EncryptID by URL-decoding first, then calling Encrypt.Decode, then parsing. A
        // bad argument yields 0 and ends the handler.
        int.TryParse(Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out itemId);
        if (itemId == 0) return;


        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        // All five controls must exist in the row; if any of them is missing, the command is
        // ignored.
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
        {
            return;
        }
        // The edit, ok and cancel commands swap which of the label, textbox and three buttons are
        // visible. Only ok and del write to the database.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            UserScoreInfo item = new UserScoreInfo();
            item.ID = itemId;
            if (String.IsNullOrEmpty(txtName.Text.Trim()))
            {
                Tools.Alert("请填写充值金额！");
                txtName.Focus();
                return;
            }
            // An empty or non-numeric amount raises an alert and refocuses the textbox without
            // saving.
            double zhvalue = 0;
            try { zhvalue = double.Parse(txtName.Text.Trim()); }
            catch
            {
                Tools.Alert("充值金额格式错误！");
                txtName.Focus();
                return;
            }

            // Only ID and Score are assigned on the object passed to Update.
            item.Score = zhvalue;
            bool result = BaseDalControl.Update<UserScoreInfo>(item);

            if (result)
            {
                Tools.Alert("编辑成功！");
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                litName.Text = txtName.Text;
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
            litName.Visible = true;
            txtName.Visible = false;
            // Cancel restores the textbox from the displayed value, so the discarded edit does not
            // reappear the next time the row is edited.
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            // Delete is a soft delete that sets Flag to 1 on the row.
            UserScoreInfo item = new UserScoreInfo();
            item.ID = itemId;
            item.Flag = 1;
            bool result = BaseDalControl.Update<UserScoreInfo>(item);
            if (!result)
            {
                Tools.Alert("删除失败！");
            }
            else
            {
                Tools.Alert("删除成功！");
                LoadAwards();
            }
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string scoreText = txtAwardName.Text.Trim();
        if (String.IsNullOrEmpty(scoreText))
        {
            Tools.Alert("请填写充值金额！");
            txtAwardName.Focus();
            return;
        }
        double score = 0;
        try
        {
            // Non-numeric text makes double.Parse throw, which raises an alert and stops before
            // anything is inserted.
            score = double.Parse(txtAwardName.Text.Trim());
        }
        catch
        {
            Tools.Alert("充值金额格式错误！");
            txtAwardName.Focus();
            return;
        }

        UserScoreInfo itemNew = new UserScoreInfo();
        itemNew.Score = score;
        itemNew.RelID = 0;
        // New records are stored with type chongzhiscore, RelID 0 and the normal flag, for the
        // user taken from the query string.
        itemNew.Type = (int)ScoreInfoType.chongzhiscore;
        itemNew.UserID = userId;
        itemNew.CreateTime = DateTime.Now;
        itemNew.Flag = (int)DataFlag.Normal;
        int result = (int)BaseDalControl.Insert(itemNew);
        // An insert result of 0 is treated as failure.
        if (result == 0)
        {
            Tools.Alert("充值失败！");
            return;
        }
        Tools.Alert("充值成功！");

        txtAwardName.Text = "";
        txtAwardName.Focus();
        txtName.Text = "";
        LoadAwards();
    }
}
