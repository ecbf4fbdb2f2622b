/*
 * Lets a manager review the membership requests of one reader group. A manager can refuse, approve
 * or remove a member, and the applicant is sent a system message on refusal or approval. Page_Load
 * decodes the group id, shows the group name, restores the page size saved in Session (default 10)
 * and on first load lists members through LoadAwards. LoadAwards filters members by the "f" flag
 * value, so one page serves both pending and decided requests. rpAwards_ItemCommand acts on the
 * encrypted row id carried by each repeater button and reloads the list after each successful
 * action.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Collections;

using LogicLayer.BLL;
using LogicLayer.Model;

using Common.Text;
using HostControler;

using Wuqi.Webdiyer; //分页
public partial class FlexPaper_BookUserGroupUser : System.Web.UI.Page
{
    /// <summary>
    /// Decoded reader group id; 0 means missing or undecodable.
    /// </summary>
    protected int _id;

    /// <summary>
    /// Member Flag value to list, taken from "f"; a non-numeric value leaves it at 0.
    /// </summary>
    protected int _flag = 0;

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
        try
        {
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookUserGroup.aspx");
                return;
            }

            BookUserGroupInfo baseInfo = BaseDalControl.GetObjectByPK<BookUserGroupInfo>(_id);
            labelName.Text = baseInfo.Name;

        }
        catch { }
        if (!IsPostBack)
        {
            if (Session["PageSize"] != null)
            {
                try
                {
                    // FindByValue returns null for an unknown value; the resulting exception is
                    // swallowed and the default selection stays.
                    DropDownListPageSize.Items.FindByValue(Session["PageSize"].ToString()).Selected = true;
                }
                catch { }
            }
            else
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue("10").Selected = true;
                }
                catch { }
            }
            // The pager size always follows the drop-down, including when neither selection above
            // succeeded.
            AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
            LoadAwards();
        }
    }
    protected void btnQuery1_Click(object sender, EventArgs e)
    {
        AspNetPager1.PageSize = int.Parse(DropDownListPageSize.SelectedValue);
        // The chosen size is kept in Session, so later visits to this page start with it.
        Session["PageSize"] = DropDownListPageSize.SelectedValue;
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void LoadAwards()
    {
        string key = Server.HtmlEncode(txtName.Text.Trim());
        IList<BookUserGroupUserInfo> list = new List<BookUserGroupUserInfo>();
        int rowCount = 0;

        // Unlike the document picker, this query takes a page number rather than a start record.
        // The count is refreshed on every load.
        list = FlexPaper.GetBookUserGroupUserInfo(_id, key, " Flag = " + _flag.ToString()
        , AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, ref rowCount);
        AspNetPager1.RecordCount = rowCount;
        rpAwards.DataSource = list;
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
    /// <summary>
    /// rp事件
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int rid = 0;
        // The command argument is URL-decoded and then decrypted; an id that does not decode to a
        // nonzero number ignores the click.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out rid);

        if (rid == 0)
        {
            return;
        }
        if (e.CommandName == "ref")//退回
        {
            System.Web.UI.WebControls.TextBox txt = e.Item.FindControl("TextMark") as System.Web.UI.WebControls.TextBox;
            // Refusal needs a reason, which is also sent to the applicant.
            if (txt.Text.Trim() == string.Empty)
            {
                Tools.Alert("请填写拒绝原因！");
                txt.Focus();
                return;
            }

            BookUserGroupUserInfo info = BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(rid);
            info.ID = rid;
            info.Flag = 1;//拒绝
            // Existing "|" characters in Mark become "·", and the reason is appended, so "a|b"
            // plus "full" gives "a·bfull".
            info.Mark = info.Mark.Replace("|", "·") + txt.Text.Trim();
            BaseDalControl.Update<BookUserGroupUserInfo>(info);
            //写消息
            MessageInfo message = new MessageInfo();
            message.UserID = Global.LoginUser.ID;
            message.Subject = string.Format("{0}【{1}】被拒绝！", "申请加入读者群", labelName.Text);
            message.Content = string.Format("拒绝原因：{0}", txt.Text.Trim());
            message.Flag = 0;
            message.IsRead = 0;
            message.ToUserIsRead = 1;
            message.CreateTime = DateTime.Now;
            message.Type = 2; //2表示系统消息
            // Type 2 and SysType 2 mark this as a system message about a reader-group join
            // request.
            message.SysType = 2; //0表示管理发送,1表示领导银行家分析稿,2表示读者群组加入申请
            message.ToUserID = info.UserID;
            BaseDalControl.Insert<MessageInfo>(message);

            LoadAwards();
        }
        // Approval works like refusal, but the note is optional and Flag becomes 0.
        if (e.CommandName == "pass")//通过
        {
            System.Web.UI.WebControls.TextBox txt = e.Item.FindControl("TextMark") as System.Web.UI.WebControls.TextBox;

            BookUserGroupUserInfo info = BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(rid);
            info.ID = rid;
            info.Flag = 0;//通过
            info.Mark = info.Mark.Replace("|", "·") + txt.Text.Trim();
            BaseDalControl.Update<BookUserGroupUserInfo>(info);
            //写消息
            MessageInfo message = new MessageInfo();
            message.UserID = Global.LoginUser.ID;
            message.Subject = string.Format("{0}【{1}】已经通过！", "申请加入读者群", labelName.Text);
            message.Content = string.Format("欢迎您加入！备注：{0}", txt.Text.Trim());
            message.Flag = 0;
            message.IsRead = 0;
            message.ToUserIsRead = 1;
            message.CreateTime = DateTime.Now;
            message.Type = 2; //2表示系统消息
            message.SysType = 2; //0表示管理发送,1表示领导银行家分析稿,2表示读者群组加入申请
            message.ToUserID = info.UserID;
            BaseDalControl.Insert<MessageInfo>(message);

            LoadAwards();
        }
        if (e.CommandName == "del2")//移除
        {
            System.Web.UI.WebControls.TextBox txt = e.Item.FindControl("TextMark") as System.Web.UI.WebControls.TextBox;

            // del2 deletes through an object carrying only the id; del first loads the record.
            BookUserGroupUserInfo info = new BookUserGroupUserInfo();
            info.ID = rid;
            bool flag = BaseDalControl.Delete<BookUserGroupUserInfo>(info);
            if (!flag)
            {
                Tools.Alert("移除失败！");
                return;
            }
            LoadAwards();
        }
        if (e.CommandName == "del")//移除
        {
            BookUserGroupUserInfo info = BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(rid);
            info.ID = rid;

            bool flag = BaseDalControl.Delete<BookUserGroupUserInfo>(info);
            if (!flag)
            {
                Tools.Alert("移除失败！");
                return;
            }
            LoadAwards();
        }
    }

    #region -----------自定义方法-------------

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    #endregion
}
