/*
 * Code-behind for the Paihang page: the first, non-postback load calls BindFlexPapers, whose body
 * is empty, and EncryptID URL-encodes Encode output for links.
 */
using System;
using System.Web;
using System.Web.UI;
using LogicLayer;
using System.Web.UI.WebControls;

using HostControler;



public partial class Paihang : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            BindFlexPapers();

        }
    }


    protected void BindFlexPapers()
    {
    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
