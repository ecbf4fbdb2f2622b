/*
 * Shows one message with its paged replies and lets the user add, delete or pin replies. Page_Load
 * decodes the "id" query value into mid and loads the message. It sends the user back to
 * MessageList.aspx when the ID is invalid or the user is neither sender nor recipient. On first
 * load it marks the message read for the viewer's side and binds the replies. Adding a reply
 * inserts a MessageReplyInfo, bumps the message's reply count and date, flags it unread for the
 * other party, and jumps to the last page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using Common.Text;
using LogicLayer.BLL;
using Common.ControlOperation;
using HostControler;

/// <summary>
/// 消息回复
/// </summary>
public partial class MessageManage_MessageReply : System.Web.UI.Page
{
    /// <summary>
    /// The decoded message ID; it is 0 when "id" is missing or does not parse.
    /// </summary>
    protected int mid;
    protected LogicLayer.Model.MessageInfo curMsg;
    protected void Page_Load(object sender, EventArgs e)
    {
        // On failure TryParse leaves mid at 0, which the next check catches.
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out mid);
        if (mid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }

        curMsg = LogicLayer.BLL.Message.GetMessageById(mid);
        if (curMsg == null)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }
        if (curMsg.UserID != Global.LoginUser.ID && curMsg.ToUserID != Global.LoginUser.ID)
        {
            // Response.Redirect(string) ends the response, so nothing below it runs for other
            // users.
            Response.Redirect("MessageList.aspx");
        }
        if (!IsPostBack)
        {
            //将相应的IsRead和ToUserIsRead设置为0（已读）
            MessageInfo msg = new MessageInfo();
            msg.ID = this.mid;
            // A user who is both sender and recipient gets both flags cleared.
            if (curMsg.UserID == Global.LoginUser.ID)
            {
                msg.IsRead = 0;
            }
            if (curMsg.ToUserID == Global.LoginUser.ID)
            {
                msg.ToUserIsRead = 0;
            }
            HostControler.BaseDalControl.Update(msg);

            LoadMessageReply();
        }
    }


    /// <summary>
    /// 带查询条件加载指定消息的所有回复
    /// </summary>
    protected void LoadMessageReply()
    {
        string content = txtContent.Text.Trim();
        string start = txtStart.Text.Trim();
        string end = txtEnd.Text.Trim();
        int RecordCount = 0;

        // The search strings are passed as typed, and RecordCount comes back as the total number
        // of matching replies for the pager.
        DataTable dt =LogicLayer.BLL.MessageReply.GetMessageReplys(mid,
             content,
             start,
             end,
             this.AspNetPager1.StartRecordIndex,
             this.AspNetPager1.PageSize, ref RecordCount);

        this.AspNetPager1.RecordCount = RecordCount;
        rpMsgReplys.DataSource = dt;
        rpMsgReplys.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        LoadMessageReply();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessageReply();
    }

    /// <summary>
    /// 删除回复
    /// </summary>
    protected void rpMsgReplys_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = Convert.ToInt32(e.CommandArgument);
        string command = e.CommandName;
        switch (command)
        {
            case "del":
                #region 删除
                // The list is rebound only when the delete succeeds; otherwise an alert is shown.
                bool flag = LogicLayer.BLL.MessageReply.DelMsgReply(id);
                if (flag)
                {
                    LoadMessageReply();
                }
                else
                {
                    Tools.Alert("删除失败，请重试！");
                }
                #endregion
                break;
            case "top":
                // On success the list is rebound so the pinned reply's new position shows.
                bool ret = LogicLayer.BLL.MessageReply.TopMsgReply(id);
                if (ret)
                {
                    this.LoadMessageReply();
                }
                else
                {
                    Tools.Alert("置顶失败，请重试！");
                }
                break;
            default:
                break;
        }
    }


    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageList.aspx");
    }


    /// <summary>
    /// Same encoding as MessageList's EncryptID, so links built here decode with Encrypt.Decode.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

    /// <summary>
    /// 管理员回复留言板
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnUpload_Click(object sender, EventArgs e)
    {

        string content = textboxcontent.Text.Trim();

        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("回复内容不能为空！");
            textboxcontent.Focus();
            return;
        }

        MessageReplyInfo msgReply = new MessageReplyInfo();
        msgReply.UserID = Global.LoginUser.ID;
        msgReply.MsgID = mid;
        msgReply.Content = content;
        msgReply.Flag = 0;
        // The new reply itself starts with IsRead 1.
        msgReply.IsRead = 1;
        msgReply.UserID = Global.LoginUser.ID;
        msgReply.CreateTime = DateTime.Now;
     
        int newMsgReplyID = HostControler.BaseDalControl.Insert(msgReply);//添加新消息回复
        if (newMsgReplyID > 0)
        {
            MessageInfo msg = new MessageInfo();
            msg.ID = mid;
            msg.ReplyDate = DateTime.Now;
            // curMsg was loaded in Page_Load during this request, so the count is incremented from
            // that value.
            msg.ReplyCount = curMsg.ReplyCount + 1;
            // A recipient replying sets the sender's IsRead to 1, and a sender replying sets
            // ToUserIsRead to 1. When the user is both, neither flag changes.
            if (curMsg.ToUserID == Global.LoginUser.ID && curMsg.UserID != Global.LoginUser.ID)
            {
                msg.IsRead = 1;
            }
            if (curMsg.UserID == Global.LoginUser.ID && curMsg.ToUserID != Global.LoginUser.ID)
            {
                msg.ToUserIsRead = 1;
            }
            HostControler.BaseDalControl.Update(msg);
            this.textboxcontent.Text = string.Empty;
            // The page index uses the count from the previous bind: 20 replies with a page size of
            // 10 give page 3, where the 21st reply lands; 9 replies give page 1.
            AspNetPager1.CurrentPageIndex = AspNetPager1.RecordCount / AspNetPager1.PageSize + 1;
            LoadMessageReply();
            this.textboxcontent.Focus();
        }
        else
        {
            Tools.Alert("回复失败！");
        }
    }
}
