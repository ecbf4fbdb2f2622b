/*
 * Sends a private message to one user. The encrypted "id" query value names the recipient, whose
 * display name is shown on first load. Submit inserts a MessageInfo addressed to that user. The ID
 * is decoded again on every request, so the submit handler targets the same user as the first
 * view.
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

public partial class MessageManage_MessageSend2 : System.Web.UI.Page
{
    protected int _flag = 2;
    protected int _id = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            Int32.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
        }

        if (!this.Page.IsPostBack)
        {
            // A missing user only raises an alert; the page still renders, and this code does not
            // block the submit.
            UsersInfo model =LogicLayer.BLL.Users.GetUserViewInfoByID(_id);
            if (model == null)
            {
                Tools.Alert("您要发送私信的用户不存在！"); 
                return;
            }

            // FromType 0 shows the account's UserName; any other value shows Name.
            if(model.FromType==0)
            {
                this.LabelUserName.Text = model.UserName;
            }
            else
            {
                this.LabelUserName.Text = model.Name;
            }
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string subject = this.txtSubject.Text.Trim();
        if (string.IsNullOrEmpty(subject))
        {
            Tools.Alert("标题不能为空！");
            this.txtSubject.Focus();
            return;
        }

        string content = this.txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("内容不能为空！");
            this.txtContent.Focus();
            return;
        }

        MessageInfo info = new MessageInfo();
        info.UserID = Global.LoginUser.ID;
        info.Subject = subject;
        info.Content = content;
        info.Flag = 0;
        info.IsRead = 0;
        info.ToUserIsRead = 1;
        info.CreateTime = DateTime.Now;
        // Type and SysType are both fixed at 2 here, while the general add page takes the type
        // from its list and uses SysType 0.
        info.Type = 2;

        info.SysType = 2;
        info.ToUserID = _id;

        int result = BaseDalControl.Insert<MessageInfo>(info);
        if (result > 0)
        {
            // On success an alert confirms the send, then the client-side Success() function runs.
            Tools.ExeScript("alert('私信发布成功！');Success();");
        }
        else
        {
            Tools.Alert("私信发布失败！");
            return;
        }
    }
}
