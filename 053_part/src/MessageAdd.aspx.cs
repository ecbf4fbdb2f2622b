/*
 * Lets a user post a new message. The page reads a type flag from the "t" query value and
 * preselects the matching type option. On submit it checks the subject and content, then inserts a
 * MessageInfo with the chosen type. Only users with RoleID 9 keep the requested flag; every other
 * user is forced to type 0.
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

public partial class MessageManage_MessageAdd : System.Web.UI.Page
{
    /// <summary>
    /// Set again on every request, postbacks included, so the submit handler's redirect links reuse
    /// the flag from the query string.
    /// </summary>
    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["t"] != null)
        {
            try
            {
                // A non-numeric value is swallowed and leaves the flag at 0.
                _flag = int.Parse(Request["t"].Trim());
            }
            catch { }
        }

        if(Global.LoginUser.RoleID!=9)
        {
            _flag = 0;
        }

        if (!IsPostBack)
        try
        {
            // FindByValue returns null when no option has this value; the resulting exception is
            // swallowed and the list keeps its default selection.
            ddlType.Items.FindByValue(_flag.ToString()).Selected = true;
        }
        catch { }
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

        int sytype = 0;

        string content = this.txtContent.Value;
        if (string.IsNullOrEmpty(content))
        {
            Tools.Alert("内容不能为空！");
            this.txtContent.Focus();
            return;
        }

        MessageInfo info = new MessageInfo();
        info.UserID = Global.LoginUser.ID;
        info.OrderID = -1;
        info.Subject = subject;
        info.Content = content;
        info.Flag = 0;
        info.IsRead = 0;
        info.ToUserIsRead = 1;
        info.CreateTime = DateTime.Now;
        info.Type = int.Parse(ddlType.SelectedValue);
        info.SysType = sytype;


        int result = BaseDalControl.Insert<MessageInfo>(info);
        if (result > 0)
        {
            // The confirm dialog either reopens this page or goes to the list. It passes the same
            // flag as "t" to this page and as "f" to the list.
            Tools.ExeScript("if(confirm('发布成功！是否继续添加？'))window.location.href='MessageAdd.aspx?t=" +this._flag+ "';else window.location.href='MessageList.aspx?f="+this._flag+"';");
        }
        else
        {
            Tools.Alert("发布失败！");
            return;
        }
    }
}
