/*
 * Records a click on an advertisement and then sends the visitor to the ad. The ad ID comes from
 * the "t" query value, and the ad record is loaded by that key. A log row with the ID, client IP,
 * current user ID and time is inserted, then the response redirects to the ad's Url. A "0" value
 * or an unknown ID writes an alert script that closes the window instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer;
using HostControler;

public class ADMiddle : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    private string t;
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
            t = Common.Text.ShareUrl.UrlPro("t", Request.Url.ToString().Replace(" ", "+"));
            if (t=="0")
            {
                Response.Write("<script>alert('参数错误！');window.close();</script>");
                return;
            }
            if (!IsPostBack)
            {
                LoadContents();
            }
    }
    private void LoadContents()
    {
        LogicLayer.Model.EU_ADInfo ea = BaseDalControl.GetObjectByPK<LogicLayer.Model.EU_ADInfo>(int.Parse(t));
        if (ea != null)
        {
            string url = ea.Url;
            //增加广告统计
            LogicLayer.Model.EU_ADLogInfo ea1 = new LogicLayer.Model.EU_ADLogInfo();
            ea1.ListID = Convert.ToInt32(t);
            ea1.Ip = Common.Web.IP.GetIPAddress();
            ea1.UserID = Global.LoginUser.ID.ToString() ;
            ea1.RegTime = DateTime.Now;
            // The log row is written before Redirect, because Redirect ends the response and
            // anything after it would not run.
            BaseDalControl.Insert(ea1);
            Response.Redirect( url);
        }
        else
        {
            Response.Write("<script>alert('参数错误！');window.close();</script>");
        }
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected Global ApplicationInstance
    {
        get { return (Global)Context.ApplicationInstance; }
    }
}
