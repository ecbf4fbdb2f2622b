/*
 * Reads the optional id and nd query values and passes them to AD2.CID and AD2.NodeCode on every
 * load; if id cannot be parsed as an integer, the default of 1 is kept.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using System.Data.SqlClient;

public partial class AD : System.Web.UI.Page
{
    private int _id = 1;
    private string _nodecode = "";

    protected void Page_Load(object sender, EventArgs e)
    {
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
        if (Request["nd"] != null)
        {
            _nodecode = Request["nd"].Trim();
        }
        AD2.CID = _id;
        AD2.NodeCode = _nodecode;
    }
}
