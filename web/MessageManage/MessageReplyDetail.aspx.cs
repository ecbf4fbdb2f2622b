/*
 * Shows one reply read-only. A query id that decodes to 0 redirects to MessageReply.aspx.
 * Otherwise LoadMsgReply fills the literals on the first load, and leaves them empty when no reply
 * is found.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class MessageManage_MessageReplyDetail : System.Web.UI.Page
{
    #region 变量定义
    private int rid = 0;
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
            litContent.Text = reply.Content;
            // Only an OrderID of 0 is shown as pinned.
            litTop.Text = reply.OrderID == 0 ? "已置顶" : "未置顶";

        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageReply.aspx");
    }

    #endregion
}
