/*
 * Edits the text and pin state of one reply. Page_Load decodes the encrypted "id" into rid and, on
 * first load, fills in the author, time, content and pin choice. The parent message ID is kept in
 * ViewState through mid so that it survives postbacks. After a save or cancel, that ID builds the
 * link back to MessageReply.aspx.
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
using Common.Web;

public partial class MessageManage_MessageReplyEdit : System.Web.UI.Page
{
    private int rid;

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

    protected void LoadMsgReply()
    {
        MessageReplyInfo info = BLL.MessageReply.GetMsgReplyById(rid);
        if (info != null)
        {
            this.litAuthor.Text = info.UserName;
            this.litTime.Text = info.CreateTime.ToString();
            this.txtContent.Value = Server.HtmlDecode(info.Content);
            // Only an OrderID of 0 selects the first option; other values leave the selection the
            // markup sets.
            if (info.OrderID == 0)
            {
                this.rlstIsTop.SelectedIndex = 0;
            }
            // Saved here because rid alone does not give the parent message on later postbacks.
            this.mid = info.MsgID;
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string content = this.txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("请填写回复内容！");
            this.txtContent.Focus();
            return;
        }

        int isTop = Convert.ToInt32(this.rlstIsTop.SelectedValue);
        bool result = BLL.MessageReply.EditMsgReply(rid, content, isTop);
        if (result)
        {
            Tools.AlertAndRedirect("编辑成功！", "MessageReply.aspx?id=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(mid.ToString())));
            return;
        }

        Tools.Alert("编辑失败，请重试！");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageReply.aspx?id=" + HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(mid.ToString())));
    }

    /// <summary>
    /// Reads 0 when ViewState holds nothing, since Convert.ToInt32 of null returns 0.
    /// </summary>
    protected int mid
    {
        get { return Convert.ToInt32(ViewState["MSGIDOFREPLY"]); }
        set { ViewState["MSGIDOFREPLY"] = value; }
    }

}
