/*
 * Shows one message with its replies, which can be filtered and paged, and lets the user post,
 * delete or pin replies. Page_Load decodes the message ID and loads the message into curMsg on
 * every request. On first load it also clears the viewer's read flag before filling the repeater.
 * LoadMessageReply is the one refresh path, used by the query button, the pager and every
 * successful reply action. Posting a reply inserts it, then updates the parent message's reply
 * date, count and the other party's flag, using the curMsg loaded in the same request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;
using HostControler;
using Common.Text;
using LogicLayer;
using LogicLayer.Model;
using Modulebiz = Common.Text.Check;
using Common.ControlOperation;
using System.Data;
using Common.Web;

public partial class MessageManage_MessageReply : System.Web.UI.Page
{
    /// <summary>
    /// Zero when the id is missing, does not decode to a number, or is 0; each of these redirects
    /// to the list.
    /// </summary>
    protected int mid;
    protected MessageInfo curMsg;

    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out this.mid);
        if (mid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }

        curMsg = BLL.Message.GetMessageById(mid);
        if (curMsg == null)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }

        if (!IsPostBack)
        {
            //设置已读
            MessageInfo msg = new MessageInfo();
            msg.ID = mid;
            // Only the ID and the viewer's own flag are set on the model. A sender gets IsRead 0,
            // a recipient gets ToUserIsRead 0, and a user who is both gets both.
            if (curMsg.UserID == Global.LoginUser.ID)
            {
                msg.IsRead = 0;
            }
            if (curMsg.ToUserID == Global.LoginUser.ID)
            {
                msg.ToUserIsRead = 0;
            }

             
            BaseDalControl.Update<MessageInfo>(msg);
             
            LoadMessageReply();
        }
    }

    protected void LoadMessageReply()
    {
        string content = this.txtContent.Text.Trim();
        string start = this.txtStart.Text.Trim();
        string end = this.txtEnd.Text.Trim();
        int totalCount = 0;
        // The content and date textboxes act as filters. totalCount comes back by ref so the pager
        // can work out its page count.
        DataTable dtMessageReply = BLL.MessageReply.GetMessageReplys(mid, content, start, end, this.AspNetPager1.StartRecordIndex, this.AspNetPager1.PageSize, ref totalCount);
        this.AspNetPager1.RecordCount = totalCount;
        this.rpMsgReplys.DataSource = dtMessageReply;
        this.rpMsgReplys.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        LoadMessageReply();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessageReply();
    }

    protected void rpMsgReplys_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // CommandArgument must hold a numeric reply ID; command names other than "del" and "top"
        // do nothing.
        int id = Convert.ToInt32(e.CommandArgument);
        string commandname = e.CommandName;
        if (commandname == "del")
        {
            bool flag = BLL.MessageReply.DelMsgReply(id);
            if (flag)
            {
                LoadMessageReply();
            }
            else
            {
                Tools.Alert("删除失败，请重试！");
            }
        }
        else if (commandname == "top")
        {
            bool flag = BLL.MessageReply.TopMsgReply(id);
            if (flag)
            {
                LoadMessageReply();
            }
            else
            {
                Tools.Alert("置顶失败，请重试！");
            }
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageList.aspx");
    }

    protected string EncryptID(string ID)
    {
        // Encrypted and then URL-encoded so the value can sit in a query string, where Page_Load
        // decodes it.
        string r = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return r;
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string content = this.textboxcontent.Text.Trim();
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("回复内容不能为空！");
            this.textboxcontent.Focus();
            return;
        }

        MessageReplyInfo info = new MessageReplyInfo();
        info.UserID = Global.LoginUser.ID;
        info.MsgID = mid;
        info.Content = content;
        info.Flag = 0;
        info.IsRead = 1;
        info.UserID = Global.LoginUser.ID;
        info.CreateTime = DateTime.Now;
        int result = BaseDalControl.Insert<MessageReplyInfo>(info);
        if (result > 0)
        {
            MessageInfo msg = new MessageInfo();
            msg.ID = mid;
            msg.ReplyDate = DateTime.Now;
            // Incremented from the count loaded at the start of this request.
            msg.ReplyCount = curMsg.ReplyCount + 1;
            // Flags the other party's side. A recipient's reply sets IsRead, a sender's reply sets
            // ToUserIsRead, and a user replying to a message addressed to themself changes
            // neither.
            if (curMsg.ToUserID == Global.LoginUser.ID
                && curMsg.UserID != Global.LoginUser.ID)
            {
                msg.IsRead =1;
            }

            if (curMsg.UserID == Global.LoginUser.ID
                && curMsg.ToUserID != Global.LoginUser.ID)
            {
                msg.ToUserIsRead = 1;
            }

            BaseDalControl.Update<MessageInfo>(msg);

            this.textboxcontent.Text = string.Empty;
            // Jumps to the page meant to hold the new reply. With 25 replies before this one and a
            // page size of 10, 25/10+1 gives page 3, where reply 26 falls.
            this.AspNetPager1.CurrentPageIndex = AspNetPager1.RecordCount / AspNetPager1.PageSize + 1;
            LoadMessageReply();
            this.textboxcontent.Focus();
        }
        else
        {
            Tools.Alert("回复失败！");
            return;
        }
    }
}
