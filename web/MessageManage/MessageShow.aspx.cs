/*
 * Shows one message with its replies in pages, plus a reply form. Page_Load rejects an id that
 * decodes to 0. On the first load it binds the message into fvMsg and one page of replies into
 * rpReplys. btnReply_Click adds a reply by the logged-in user and rebinds only the replies, as
 * does the pager event, so fvMsg is bound on the first load alone.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Wuqi.Webdiyer;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using HostControler;
using Common.ControlOperation;

public partial class MessageManage_MessageShow : System.Web.UI.Page
{
    #region 变量定义

    private int mid = 0;

    #endregion

    #region 生命周期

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

    #endregion

    #region 自定义方法

    /// <summary>
    /// 绑定留言信息
    /// </summary>
    protected void LoadMsg()
    {
        MessageInfo minfo = Message.GetMessageById(mid);
        if (minfo != null)
        {
            // The single message is wrapped in a one-item list so that fvMsg can bind to a
            // collection.
            IList<MessageInfo> msgs = new List<MessageInfo>();
            msgs.Add(minfo);
            fvMsg.DataSource = msgs;
            fvMsg.DataBind();
        }
    }

    /// <summary>
    /// 绑定留言回复
    /// </summary>
    protected void LoadReplys()
    {
        int count = 0;
        // Null goes in the three middle arguments. The pager's start index and page size select
        // the page, and count receives the total for the pager.
        DataTable dtReplies = LogicLayer.BLL.MessageReply.GetMessageReplys(mid, null, null, null, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref count);
        AspNetPager1.RecordCount = count;

        rpReplys.DataSource = dtReplies;
        rpReplys.DataBind();
    }

    /// <summary>
    /// 分页事件
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadReplys();
    }

    protected void btnReply_Click(object sender, EventArgs e)
    {
        // When hfReply is empty, the reply header names the message author, read from the
        // litUserName literal inside fvMsg.
        string reply = hfReply.Value;
        if (string.IsNullOrEmpty(reply))
        {
            Literal lit = fvMsg.FindControl("litUserName") as Literal;
            reply = "回复&nbsp;楼主&nbsp;" + lit.Text;
        }
        string Content = txtContent.Value;
        if (string.IsNullOrEmpty(Content))
        {
            Tools.Alert("回复内容不能为空！");
            return;
        }
        int result =LogicLayer.BLL.MessageReply.AddMsgReply(mid, Global.LoginUser.ID, reply, Content);
        if (result > 0)
        {
            Tools.Alert("回复成功！");
            // Clearing both fields stops the next reply from reusing this text or header.
            txtContent.Value = "";
            hfReply.Value = "";
            LoadReplys();
            
        }
        else
        {
            Tools.Alert("回复失败！");
        }
    }

    #endregion
}
