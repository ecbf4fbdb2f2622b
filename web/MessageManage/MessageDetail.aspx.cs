/*
 * Shows one message read-only. Page_Load decodes the id query value; any value that fails to
 * decode or parse leaves mid at 0 and sends the user back to MessageList.aspx. Otherwise
 * LoadMessage fills the literals on the first load only, and leaves them empty when no message is
 * found.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class MessageManage_MessageDetail : System.Web.UI.Page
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
            LoadMessage();
        }
    }

    #endregion

    #region 自定义方法
    /// <summary>
    /// 绑定留言信息
    /// </summary>
    protected void LoadMessage()
    {
        MessageInfo msg = Message.GetMessageById(mid);
        if (msg != null)
        {
            litAuthor.Text = msg.UserName;
            litTime.Text = msg.CreateTime.ToString();
            litTitle.Text = msg.Subject;
            litContent.Text = msg.Content;
            // An OrderID of 0 is shown as pinned, and any other value as not pinned.
            litTop.Text = msg.OrderID == 0 ? "已置顶" : "未置顶";
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("MessageList.aspx");
    }



    #endregion
}
