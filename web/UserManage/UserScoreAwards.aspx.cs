/*
 * Admin page for manual score rewards and penalties. LoadAwards queries score records by user
 * name, status dropdown and date range for the current AspNetPager page and binds them to the
 * rpAwards repeater. The query button and the pager both rebind it. Row commands soft-delete a
 * record. The add button inserts a new reward or penalty record for the chosen user, together with
 * an in-site message to that user.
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

public partial class UserManage_UserScoreAwards : System.Web.UI.Page
{
    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A missing or non-numeric f value leaves _flag at 0, because the parse exception
                // is swallowed.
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
        string startDate = txtStartDate.Text.Trim();
        string endDate = txtEndDate.Text.Trim();

        IList<UserScoreInfo> UserScoreInfo = new List<UserScoreInfo>();
        int Count = 0;

        // int.Parse on the status dropdown throws if its selected value is not an integer. Count
        // comes back as the total row count so the pager can size itself.
        UserScoreInfo = Users.GetQueryUserScoreAwards(txtUserName.Text.Trim(), -1, int.Parse(DropDownListStatus.SelectedValue), 0, startDate,
            endDate, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out Count);
        AspNetPager1.RecordCount = Count;
        rpAwards.DataSource = UserScoreInfo;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resetting to page 1 keeps a new filter from opening on a page beyond the end of the new
        // result set.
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
        // CommandArgument is parsed as a plain integer id, and 0 or unparsable input stops the
        // handler.
        int.TryParse(e.CommandArgument + "", out itemId);
        if (itemId == 0) return;

        if (e.CommandName == "delete")
        {
            // Deletion is a soft delete: only ID and Flag=1 are set on the object passed to
            // Update.
            UserScoreInfo item = new UserScoreInfo();
            item.ID = itemId;
            item.Flag = 1;
            BaseDalControl.Update(item);

            LoadAwards();
            Tools.Alert("删除成功！");
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        // hiddenownerid1 must carry the selected user's id, which is parsed as the record's UserID
        // and the message recipient below.
        if (String.IsNullOrEmpty(hiddenownerid1.Value))
        {
            Tools.Alert("请选择用户！");
            return;
        }
        string score = txtScore.Text.Trim();
        if (String.IsNullOrEmpty(score))
        {
            Tools.Alert("请填写积分变动数量！");
            return;
        }
        double db_Score = 0;
        try
        {
            db_Score = double.Parse(score);
        }
        catch
        {
            Tools.Alert("请填写正确的积分变动数量！");
            return;
        }

        string openType = RadioButtonListOpenType.SelectedValue;
        // A penalty always stores a negative score: 5 becomes -5, while -5 is left as it is.
        // Rewards keep the sign that was typed in.
        if (openType == ((int)ImportType.penalty).ToString() && db_Score > 0)
        {
            db_Score = -db_Score;
        }
        UserScoreInfo itemNew = new UserScoreInfo();
        itemNew.UserID = int.Parse(hiddenownerid1.Value);
        // RelID records the logged-in admin who made the change, and BankCard carries the reason
        // text.
        itemNew.RelID = Global.LoginUser.ID;
        itemNew.Score = db_Score;
        itemNew.CreateTime = DateTime.Now;
        itemNew.Type = int.Parse(RadioButtonListOpenType.SelectedValue);
        itemNew.Flag = 0;
        itemNew.BankCard = TextBoxReason.Text.Trim();
        int result = (int)BaseDalControl.Insert(itemNew);

        MessageInfo e_mail = new MessageInfo();
        e_mail.UserID = 1;
        // The message uses the typed amount, not the signed one, so a penalty of 5 reads as 5 here
        // while Score is -5.
        e_mail.Subject = string.Format("{0}{1}{2}", "积分" + (itemNew.Type == (int)ImportType.reward ? "奖励" : "惩罚"), double.Parse(score) , Global.WebSite_ScoreName());
        e_mail.Content = string.Format("您在{3} 被积分" + (itemNew.Type == (int)ImportType.reward ? "奖励" : "惩罚") + "{1}{2}，" + (itemNew.Type == (int)ImportType.reward ? "奖励" : "惩罚") + "原因：{0}。", TextBoxReason.Text.Trim(), double.Parse(score), Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        e_mail.Flag = (int)DataFlag.Normal;
        e_mail.IsRead = (int)ReadType.unRead;
        e_mail.ToUserIsRead = (int)ReadType.read;
        e_mail.CreateTime = DateTime.Now;
        e_mail.Type = (int)MessageType.email;
        e_mail.SysType = (int)ToType.people;
        // The message goes to the affected user and is inserted before the result check below.
        e_mail.ToUserID = int.Parse(hiddenownerid1.Value);
        BaseDalControl.Insert<MessageInfo>(e_mail);



        if (result == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }
        // After a successful insert, the form and the user selection are cleared and the list is
        // reloaded.
        txtScore.Text = "";
        TextBoxReason.Text = string.Empty;
        hiddenownerid1.Value = "";
        hiddenName.Value = "";
        LoadAwards();
    }
}
