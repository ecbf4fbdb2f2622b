/*
 * Turns query-string values into settings for the AD2 control. Page_Load reads five integer
 * parameters and one keyword and copies them onto AD2's properties, and each field's initializer
 * is the fallback value.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Data.SqlClient;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Web.UI.WebControls;

public partial class BookRelList : System.Web.UI.Page
{
    private int _id = 1;
    private int _cid = 1;
    private int _cvid = 1;
    private int OrderType = 1;
    private int Total = 10;
    private string _nodecode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each integer parameter follows the same rule: a missing or non-numeric value leaves the
        // field at its initializer. For example, ?t=abc keeps Total at 10, while ?o=2 sets
        // OrderType to 2.
        if (Request["id"] != null)
        {
            try
            {
                _id = int.Parse(Request["id"].Trim());
            }
            catch
            {
            }
        }

        if (Request["cid"] != null)
        {
            try
            {
                _cid = int.Parse(Request["cid"].Trim());
            }
            catch
            {
            }
        }

        
        if (Request["cvid"] != null)
        {
            try
            {
                _cvid = int.Parse(Request["cvid"].Trim());
            }
            catch
            {
            }
        }
        if (Request["o"] != null)
        {
            try
            {
                OrderType = int.Parse(Request["o"].Trim());
            }
            catch
            {
            }
        }
        if (Request["t"] != null)
        {
            try
            {
                Total = int.Parse(Request["t"].Trim());
            }
            catch
            {
            }
        }
        if (Request["k"] != null)
        {
            // The keyword is trimmed and passed through Tools.SqlNoHtml before use; without k,
            // KeyWords is set to an empty string.
            _nodecode = Tools.SqlNoHtml(Request["k"].Trim());
        }
        AD2.KeyWords = _nodecode;
        AD2.CID = _cid;
        AD2.BID = _id;
        AD2.CVID = _cvid;
        AD2.OrderType = OrderType;
        AD2.Total = Total;
    }
}
