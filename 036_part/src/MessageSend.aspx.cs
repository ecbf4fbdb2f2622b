/*
 * Sends a private message to one user. Page_Load decodes the recipient's ID from "id" into _id on
 * every request. On first load it shows that user's name, or redirects when the user does not
 * exist. btnUpload_Click checks the subject and content and inserts a Type 2, SysType 2 message
 * addressed to _id. MessageList treats that combination as addressed to a single user. The window
 * closes after a successful send.
 */
using System;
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

/// <summary>
/// 发送私信
/// </summary>
public partial class MessageManage_MessageSend : System.Web.UI.Page
{
    protected int _id;
    protected int _flag = 2;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // Decoded again on postbacks so the send handler still knows the recipient, and it
            // stays 0 when the value cannot be read.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
        }

        if (!this.Page.IsPostBack)
        {
            UsersInfo user = LogicLayer.BLL.Users.GetUserViewInfoByID(this._id);
            if (user == null)
            {
                Tools.AlertAndRedirect("您要发送私信的用户不存在！", "MessageList.aspx");
                return;
            }
            // FromType 0 shows the login name; any other value shows the Name field.
            LabelUserName.Text = user.FromType == 0 ? user.UserName : user.Name;
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        #region 数据验证
        string subject = txtSubject.Text.Trim();
        if (string.IsNullOrEmpty(subject))
        {
            Tools.Alert("标题不能为空！");
            txtSubject.Focus();
            return;
        }
        string content = txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("内容不能为空！");
            txtContent.Focus();
            return;
        }
        #endregion

        MessageInfo msg = new MessageInfo();
        msg.UserID = Global.LoginUser.ID;
        msg.Subject = subject;
        msg.Content = content;
        msg.Flag = 0;
        msg.IsRead = 0;
        // Follows the convention in MessageReply, where 0 means read: the sender starts as read
        // and the recipient as unread.
        msg.ToUserIsRead = 1;
        msg.CreateTime = DateTime.Now;
        msg.Type = 2;
        msg.SysType = 2;
        msg.ToUserID = _id;
        int newMsgID = HostControler.BaseDalControl.Insert(msg);//添加新消息
        // Insert returns the new ID, and a value of 0 or below is reported as failure.
        if (newMsgID > 0)
        {
            Tools.ExeScript("alert('私信发布成功！');window.close();");
        }
        else
        {
            Tools.Alert("私信发布失败！");
        }
    }
}
