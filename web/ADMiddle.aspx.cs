/*
 * Logs a click on an advertisement and sends the visitor on to the ad's target. Page_Load reads
 * the ad id "t" from the request URL and rejects "0" with an alert. On the first, non-postback
 * request, LoadContents loads the ad by that id, inserts a log row, then redirects to the ad's
 * Url.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using Dalrizo.WebControls;
using Common;
using LogicLayer.Model;

using HostControler;
using Common.Text;
using Common.Web;

public class ADMiddle : System.Web.UI.Page
{
    /// <summary>
    /// Ad id as text, read in Page_Load and parsed as an integer by LoadContents.
    /// </summary>
    string t;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {


        // Spaces in the URL become '+' before ShareUrl.UrlPro reads the "t" value.
        t = ShareUrl.UrlPro("t", Request.Url.ToString().Replace(" ", "+"));
        if (t == "0")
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
        //记录

        LogicLayer.Model.EU_ADInfo info = HostControler.BaseDalControl.GetObjectByPK<EU_ADInfo>(int.Parse(t));
        if (info != null)
        {

            string url = info.Url;

            LogicLayer.Model.EU_ADLogInfo infolog = new EU_ADLogInfo();
            infolog.ListID = Convert.ToInt32(t);

            infolog.Ip = Common.Web.IP.GetIPAddress();
            infolog.UserID = Global.LoginUser.ID.ToString();
            infolog.RegTime = DateTime.Now;
            // The log row is written before Redirect, because Response.Redirect ends the response
            // and later code does not run.
            HostControler.BaseDalControl.Insert<EU_ADLogInfo>(infolog);
            Response.Redirect(url);

        }
        else
        {
            // An id with no matching ad gets the same alert as a "0" id.
            Response.Write("<script>alert('参数错误！');window.close();</script>");
        }
    }

    #region AppPage autogen fixup
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::Global ApplicationInstance
    {
        get
        {
            return ((global::Global)(this.Context.ApplicationInstance));
        }
    }
    #endregion
}
