/*
 * Logs each visit to this page under the 非法访问 category, with the raw URL capped at 120 characters
 * and the caller's IP.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common;
using Common.Web;
using Common.Text;
using HostControler;
using System.Web.SessionState;

public partial class Illegal : System.Web.UI.Page,IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string _IP = Common.Web.IP.GetIPAddress();
        string msg = Request.RawUrl.ToString();
        if (msg.Length > 120)
        {
            msg = msg.Substring(0, 120);
        }
        // Guests are logged with user ID -1.
        OperateLog.Add(Global.LoginUser.IsGuest ? -1 : Global.LoginUser.ID, "非法访问", msg, _IP);
    }

    /// <summary>
    /// The cast throws if the configured profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

}
