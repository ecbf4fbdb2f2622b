/*
 * Sends a private message to one user. Page_Load decodes the target user id from the "id" query
 * value on every request. On the first load it checks that the user exists and shows their name.
 * btnUpload_Click checks that subject and content are filled in, builds a MessageInfo from the
 * logged-in user to _id, and inserts it. On success it closes the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using HostControler;
using Common;

public partial class MessageManage_MessageSend : System.Web.UI.Page
{
    #region 变量
    protected int _flag = 2;

    protected int _id = 0;
    #endregion

    #region 生命周期
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // With no id in the request, _id stays 0 and is still looked up below.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
        }

        if (!Page.IsPostBack)
        {
            UsersInfo uinfo = Users.GetUserViewInfoByID(_id);
            if (uinfo == null)
            {
                Tools.AlertAndRedirect("您要发送私信的用户不存在！", "MessageList.aspx");
                return;
            }
            // FromType 0 shows the account user name, and any other value shows the Name field.
            this.LabelUserName.Text = uinfo.FromType == 0 ? uinfo.UserName : uinfo.Name;
        }
    }
    #endregion

    #region 自定义方法
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string Subject = txtSubject.Text.Trim();
        if (string.IsNullOrEmpty(Subject))
        {
            Tools.Alert("标题不能为空！");
            txtSubject.Focus();
            return;
        }

        string Content = txtContent.Value;

        if (string.IsNullOrEmpty(Content))
        {
            Tools.Alert("内容不能为空！");
            txtContent.Focus();
            return;
        }

        MessageInfo st1 = new MessageInfo();
        st1.UserID = Global.LoginUser.ID;
        st1.Subject = Subject;
        st1.Content = Content;

        // These field values are the same for every private message; only the sender, recipient,
        // subject, content and time vary.
        st1.Flag = 0;
        st1.IsRead = 0;
        st1.ToUserIsRead = 1;
        st1.CreateTime = DateTime.Now;
        st1.Type = 2;
        st1.SysType = 2;
        st1.ToUserID = _id;

        // A positive return counts as success.
        int result = BaseDalControl.Insert<MessageInfo>(st1);
        if (result > 0) {
            Tools.ExeScript("alert('私信发布成功！');window.close();");
        } else
        {
            Tools.Alert("私信发布失败！");
        }
    }


    #endregion
}
