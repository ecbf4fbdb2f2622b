/*
 * Loads one UserTypeInfo record into the protected newsInfo field for the page to show. Page_Load
 * sends the visitor to list.html when id is missing, zero, unparsable or matches no record.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Dalrizo.WebControls;
using HostControler;
using Common.Text;
using Wuqi.Webdiyer;

public class UserIdentity : System.Web.UI.Page
{
   protected int _id;

    protected UserTypeInfo newsInfo;


    protected void Page_Load(object sender, EventArgs e)
    {


        if (Request["id"] != null)
        {
            // The check uses Request["id"] but parses only the query string. An id that is not in
            // the query string, or is not a number, leaves _id at 0.
            int.TryParse(Request.QueryString["id"], out _id);
            if (_id == 0)
            {
                // Response.Redirect ends the response here, so the lookup below never runs with id
                // 0.
                Response.Redirect("list.html");
            }

            newsInfo = HostControler.BaseDalControl.GetObjectByPK<UserTypeInfo>(_id);

            if (newsInfo == null)
            {
                Response.Redirect("list.html");
            }

        }
        else
        {
            Response.Redirect("list.html");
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
