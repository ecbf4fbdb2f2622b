/*
 * Shows one message and its replies as a thread. Page_Load decodes mid from "id" and, on first
 * load, binds the message into fvMsg and the first page of replies. A reply is saved through
 * MessageReply.AddMsgReply with a label naming who is being answered. The label comes from
 * hfReply, or, when that is empty, is built from the original poster's name shown in fvMsg. After
 * success the inputs are cleared and the replies reloaded.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using Common.ControlOperation;
using LogicLayer;
using HostControler;
using Common.Text;
using System.Collections.Generic;

/// <summary>
/// 消息详细
/// </summary>
public partial class MessageManage_MessageShow : System.Web.UI.Page
{
    int mid;
    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out mid);
        if (mid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }

        if (!IsPostBack)
        {
            LoadMsg();
            LoadReplys();
        }
    }

    protected void LoadMsg()
    {
        MessageInfo msg = LogicLayer.BLL.Message.GetMessageById(mid);
        if (msg != null)
        {
            // The FormView is bound to a one-item list holding the message; a missing message
            // leaves fvMsg unbound.
            IList<MessageInfo> list = new List<MessageInfo>();
            list.Add(msg);
            fvMsg.DataSource = list;
            fvMsg.DataBind();
        }
    }

    protected void LoadReplys()
    {
        int RecordCount = 0;

        // Null is passed for the content and date filters that MessageReply.aspx takes from its
        // text boxes.
        DataTable dt = LogicLayer.BLL.MessageReply.GetMessageReplys(mid,
             null,
             null,
             null,
             this.AspNetPager1.StartRecordIndex,
             this.AspNetPager1.PageSize, out RecordCount);

        this.AspNetPager1.RecordCount = RecordCount;
        rpReplys.DataSource = dt;
        rpReplys.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadReplys();
    }

    protected void btnReply_Click(object sender, EventArgs e)
    {
        string toFloor = hfReply.Value;
        if (string.IsNullOrEmpty(toFloor))
        {
            Literal user = fvMsg.FindControl("litUserName") as Literal;
            // The fallback label joins the poster's name with &nbsp; entities, so it is meant for
            // HTML output.
            toFloor = "回复&nbsp;楼主&nbsp;" + user.Text;
        }
        string content = txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("回复内容不能为空！");
            return;
        }
        // A result above 0 counts as success; anything else alerts and keeps the typed content.
        int flag = LogicLayer.BLL.MessageReply.AddMsgReply(mid, Global.LoginUser.ID, toFloor, content);
        if (flag > 0)
        {
            Tools.Alert("回复成功！");
            txtContent.Value = "";
            hfReply.Value = "";
            LoadReplys();
        }
        else
        {
            Tools.Alert("回复失败！");
        }
    }
}
