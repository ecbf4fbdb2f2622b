/*
 * Composes and saves a new message for the logged-in user. Page_Load reads an optional numeric "t"
 * query value into _flag, resets it to 0 for any role other than 9, and preselects the matching
 * ddlType item. btnUpload_Click checks that subject and content are present, builds a MessageInfo
 * with the selected type and the current time, and inserts it. When the insert returns a positive
 * ID, a confirm script sends the user either back to this page or to MessageList.aspx, passing
 * _flag as "f".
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
/// 发布消息
/// </summary>
public partial class MessageManage_MessageAdd : System.Web.UI.Page
{
    /// <summary>
    /// Starts at 0 each request and is echoed into both redirect URLs after a successful insert.
    /// </summary>
    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["t"] != null)
        {
            try
            {
                // A non-numeric "t" throws here, and the exception is swallowed, so _flag stays 0.
                _flag = int.Parse(Request["t"].Trim());
            }
            catch { }
        }
        // This check runs after the parse, so for any role other than 9 the query value is
        // discarded.
        if (Global.LoginUser.RoleID != 9)
        {
            this._flag = 0;
        }
        try
        {
            // FindByValue returns null when no item has that value, and the resulting exception is
            // swallowed, so the list keeps its default selection.
            ddlType.Items.FindByValue(_flag.ToString()).Selected = true;
        }
        catch
        {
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
        int sysType = 0;

        // Content is not trimmed, so whitespace-only content passes this check.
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
        msg.OrderID = -1;
        msg.Subject = subject;
        msg.Content = content;
        msg.Flag = 0;
        msg.IsRead = 0;
        msg.ToUserIsRead = 1;
        msg.CreateTime = DateTime.Now;
        // int.Parse throws if the selected value is not numeric.
        msg.Type = int.Parse(ddlType.SelectedValue);
        msg.SysType = sysType;

        int newMsgID = HostControler.BaseDalControl.Insert(msg);//添加新消息
        // Insert returns the new ID, and any value of 0 or less is reported as a failure.
        if (newMsgID > 0)
        {
            Tools.ExeScript("if(confirm('发布成功！是否继续添加？'))window.location.href='MessageAdd.aspx?f=" + this._flag + "';else window.location.href='MessageList.aspx?f=" + this._flag + "';");
        }
        else
        {
            Tools.Alert("发布失败！");
        }
    }
}
