/*
 * Edits the content of a reply and whether it is pinned. Page_Load decodes the reply id from the
 * query string on every request and redirects when it is 0. On the first load, LoadMsgReply fills
 * the form and stores the parent message id in ViewState. btnSubmit_Click saves through
 * EditMsgReply. Both it and btnCancel_Click return to MessageReply.aspx with that parent id
 * encoded, so they depend on LoadMsgReply having stored it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class MessageManage_MessageReplyEdit : System.Web.UI.Page
{
    #region 变量定义
    private int rid = 0;//回复的ID
    #endregion
    #region 属性定义
    /// <summary>
    /// Kept in ViewState because only the first load reads the reply, and a plain field would be
    /// lost by the postback. It reads as 0 when the reply was not found.
    /// </summary>
    protected int mid
    {
        get {
            return Convert.ToInt32( ViewState["MSGIDOFREPLY"]);
        }
        set {
            ViewState["MSGIDOFREPLY"] = value;
        }
    }
    #endregion
    #region 生命周期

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

    #endregion

    #region 自定义方法

    /// <summary>
    /// 绑定留言回复的信息
    /// </summary>
    protected void LoadMsgReply()
    {
        MessageReplyInfo reply = MessageReply.GetMsgReplyById(rid);
        if (reply != null)
        {
            litAuthor.Text = reply.UserName;
            litTime.Text = reply.CreateTime.ToString();
            // HtmlDecode turns stored HTML entities back into characters so the editor shows
            // readable text.
            txtContent.Value = Server.HtmlDecode(reply.Content);

            if (reply.OrderID == 0)
            {
                // Only the pinned case is selected here; otherwise the list keeps the selection
                // set in its markup.
                rlstIsTop.SelectedIndex = 0;
            }
            mid = reply.MsgID;
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string content = txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("请填写回复内容！");
            txtContent.Focus();
            return;
        }
        // The selected list value is saved as the reply's new OrderID.
        int orderid = Convert.ToInt32(rlstIsTop.SelectedValue);
        
        bool b = MessageReply.EditMsgReply(rid, content, orderid);
        if (b)
        {
            Tools.AlertAndRedirect("编辑成功！", "MessageReply.aspx?id=" + HttpUtility.UrlEncode(Encrypt.Encode(mid.ToString())));
        }
        else
        {
            Tools.Alert("编辑失败，请重试！");
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageReply.aspx?id=" + HttpUtility.UrlEncode(Encrypt.Encode(this.mid.ToString())));
    }

    #endregion
}
