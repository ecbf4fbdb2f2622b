/*
 * Opens one message by its encoded id and records that it was read. Types 2 and 0 are forwarded to
 * MessageReply.aspx with the same id. For type 1, the read state goes into a new MessageInfo that
 * holds the ID and only the field that changed, and BaseDalControl.Update saves it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;
using HostControler;
using LogicLayer.BLL;

public partial class MessageView : System.Web.UI.Page
{
    protected MessageInfo curMsg;


    protected void Page_Load(object sender, EventArgs e)
    {
        int mid = 0;
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out mid);

        if (mid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageManage/MessageList.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {

            MessageInfo minfo = HostControler.BaseDalControl.GetObjectByPK<MessageInfo>(mid);

            // Changes go into this separate object holding the ID, rather than into minfo.
            MessageInfo info = new MessageInfo();
          
            info.ID = minfo == null ? 0 : minfo.ID;

            this.curMsg = minfo;

            if (minfo != null)
            {
                Title = minfo.Subject;
                if (minfo.Type == 2 || minfo.Type == 0)
                {
                    
                    // Forwards the id still in its encoded form, as it arrived in the request.
                    Response.Redirect("MessageManage/MessageReply.aspx?id=" + Request["id"]);

                    info.ToUserIsRead = 0;
                }
                else if (minfo.Type == 1)
                {
                    if (minfo.SysType == 2)
                    {
                        info.ToUserIsRead = 0;
                    }
                    else if (minfo.SysType ==1 ||minfo.SysType ==0 )
                    {
                        // Commas around both sides make the check match whole IDs only. The user's
                        // ID is appended, with a trailing comma, only when it is absent, so each
                        // reader appears once.
                        if(("," + minfo.ReaderList + ",").IndexOf("," + Global.LoginUser.ID.ToString() + ",") ==-1)
                        {
                            info.ReaderList = minfo.ReaderList + Global.LoginUser.ID.ToString() + ",";
                        }

                    }


                }
                BaseDalControl.Update<MessageInfo>(info);
            }

        }

    }
}
