/*
 * Passes listing options from the query string to the AD2 user control. Page_Load reads the
 * integers id, cid, cvid, o and t and the text k. It copies them into AD2's BID, CID, CVID,
 * OrderType, Total and KeyWords properties.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class BookRelList : System.Web.UI.Page
{
    /// <summary>
    /// Each numeric option keeps its default when its parameter is absent or not a valid int,
    /// because the parse exception is swallowed. For example, "?id=abc&amp;t=20" gives BID 1 and
    /// Total 20.
    /// </summary>
    int _id = 1;
    int _cid = 1;
    int _cvid = 1;
    int OrderType = 1;
    int Total = 10;
    /// <summary>
    /// Trimmed text of "k"; it stays empty when "k" is absent.
    /// </summary>
    string _nodecode = "";
    protected UserControl_BookRel2 AD2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            try
            {
                _id = int.Parse(Request["id"].Trim());
            }
            catch { }
        }
        if (Request["cid"] != null)
        {
            try
            {
                _cid = int.Parse(Request["cid"].Trim());
            }
            catch { }
        }
        if (Request["cvid"] != null)
        {
            try
            {
                _cvid = int.Parse(Request["cvid"].Trim());
            }
            catch { }
        }
        if (Request["o"] != null)
        {
            try
            {
                this.OrderType = int.Parse(Request["o"].Trim());
            }
            catch { }
        }
        if (Request["t"] != null)
        {
            try
            {
                this.Total = int.Parse(Request["t"].Trim());
            }
            catch { }
        }
        if (Request["k"] != null)
        {
            _nodecode = Request["k"].Trim();
        }

        AD2.KeyWords = _nodecode;
        AD2.CID = _cid;

        AD2.BID = _id;
        AD2.CVID = _cvid;
        AD2.OrderType = this.OrderType;
        AD2.Total = Total;
      

    }
    #region AppPage autogen fixup
    /// <summary>
    /// Typed access to the request's profile and application objects, cast from Context.
    /// </summary>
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
