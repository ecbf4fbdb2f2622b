/*
 * Reads optional request values id, cid, cvid, o, t and k, keeps a default for any that are absent
 * or unparsable, and passes them all to the AD2 control as its keywords, IDs, order type and item
 * count.
 */
using System;
using System.Security.Principal;
using System.Web.Security;
using LogicLayer.Model;
using System.Web.Caching;
using Common.Text;
using System.Web;
using LogicLayer.BLL;

public partial class BookRelList : System.Web.UI.Page
{
    /// <summary>
    /// Defaults are 1 for the IDs and order type and 10 for Total, used when a value is missing or
    /// bad.
    /// </summary>
    int _id = 1;
    int _cid = 1;
    int _cvid = 1;
    int OrderType = 1;
    int Total = 10;
    string _nodecode = "";
    protected void Page_Load(object sender, EventArgs e)
    {


        if (Request["id"] != null)
        {
            try
            {
                // int.Parse throws on text such as "abc" or on overflow, and the empty catch
                // leaves _id at 1.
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
                OrderType = int.Parse(Request["o"].Trim());
            }
            catch { }

        }
        if (Request["t"] != null)
        {
            try
            {
                Total = int.Parse(Request["t"].Trim());
            }
            catch { }

        }




        if (Request["k"] != null)
        {
            // The keyword is only taken after Tools.SqlNoHtml processes it; with no "k" it stays
            // empty.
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
