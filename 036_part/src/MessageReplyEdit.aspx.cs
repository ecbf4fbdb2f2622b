/*
 * Edits one reply. Page_Load decodes the reply ID from "id" into rid on every request. On first
 * load it fills the author, time, content and pin choice, and keeps the parent message ID in view
 * state. Saving calls MessageReply.EditMsgReply with the text and the selected pin value. Save and
 * cancel both return to MessageReply.aspx with the parent ID encrypted again.
 */
using System;
using System.Web;
using LogicLayer.Model;
using Common.Text;
using LogicLayer.BLL;
using Common.ControlOperation;
using HostControler;

public partial class MessageManage_MessageReplyEdit : System.Web.UI.Page
{
    int rid;
    /// <summary>
    /// Kept in ViewState because it is set only during the first load. A postback reads it back,
    /// and a missing entry converts to 0.
    /// </summary>
    protected int mid 
    {
        get { return Convert.ToInt32(ViewState["MSGIDOFREPLY"]); }
        set { ViewState["MSGIDOFREPLY"] = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out rid);
        if (rid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageReply.aspx");
            return;
        }

        if (!IsPostBack)
        {
            LoadMsgReply();
        }
    }

    //根据回复ID加载回复内容
    protected void LoadMsgReply()
    {
        MessageReplyInfo reply = MessageReply.GetMsgReplyById(rid);
        if (reply != null)
        {
            litAuthor.Text = reply.UserName;
            litTime.Text = reply.CreateTime.ToString();
            txtContent.Value = Server.HtmlDecode(reply.Content);
            // OrderID 0 selects the first option; otherwise the list keeps its existing selection.
            if (reply.OrderID == 0)
            {
                rlstIsTop.SelectedIndex = 0;
            }
            mid = reply.MsgID;
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string reply = txtContent.Value;
        if (string.IsNullOrEmpty(reply))
        {
            Tools.Alert("请填写回复内容！");
            txtContent.Focus();
            return;
        }
        // Convert.ToInt32 throws when SelectedValue is empty or not numeric.
        int isTop = Convert.ToInt32(rlstIsTop.SelectedValue);
        bool flag = MessageReply.EditMsgReply(rid, reply, isTop);
        if (flag)
        {
            Tools.AlertAndRedirect("编辑成功！", "MessageReply.aspx?id=" + HttpUtility.UrlEncode(Encrypt.Encode(mid + "")));
        }
        else
        {
            Tools.Alert("编辑失败，请重试！");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageReply.aspx?id=" + HttpUtility.UrlEncode(Encrypt.Encode(mid + "")));
    }
}
